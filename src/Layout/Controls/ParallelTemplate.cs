namespace PritaNor.Blaise.Layout.Controls
{
	using Actions;
	using Shared;

	/// <summary>
	/// Templates a page that contain parallels based on a grid, where the 
	/// parallels are shown as a list of radio buttons
	/// </summary>
	public class ParallelTemplate : AutomaticPagePartTemplate
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PritaNor.Blaise.Layout.Controls.ParallelTemplate"/> class, using the <see cref="PritaNor.Blaise.Layout.Controls.ParallelTemplate.ParallelTemplate(bool)"/> constructor with a <value>false</value> parameter.
		/// </summary>
		public ParallelTemplate()
			: this(false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PritaNor.Blaise.Layout.Controls.ParallelTemplate"/> class.
		/// </summary>
		/// <param name="createDefault">If set to <value>true</value> a default instance will be created by adding the required children with default values</param>
		public ParallelTemplate(bool createDefault)
			: base(true, ControlRestrictionMode.None)
		{
		}

		/// <summary>
		/// Gets the type of the target the template applies to
		/// </summary>
		public override TemplateTarget AppliesTo
		{
			// This template applies only to parallel targets.
			get { return TemplateTarget.Parallel; }
		}

		/// <summary>
		/// Creates a default instance of this template using Blaise concepts
		/// </summary>
		/// <param name="index">1-based Index of this item</param>
		public override void CreateBlaiseDefault(int index)
		{
			// The base default content is created before the single parallel button is added, so
			// the button comes after any default children.
			base.CreateBlaiseDefault(index);
			this.Items.Add(new ParallelButton());
		}
	}
}
