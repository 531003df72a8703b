/*
 * Data contract for a bordered panel in the 201309 namespace that holds one child. It adds a
 * corner radius to the border width, border colour, scroll bar and update-panel settings. Each
 * ...Defined method returns false for a null setting.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

	[DataContract(Namespace = DataEntry.DataNamespace201309)]
	public class Panel2 : ControlContainer2, IPanelExplicit
	{
		[DataMember]
		public Thickness BorderWidth { get; set; }

		[DataMember]
		public ScrollBars ScrollBars { get; set; }

		[DataMember]
		public Color BorderColor { get; set; }

		[DataMember]
		public CornerRadius CornerRadius { get; set; }

		public override ControlKind2 Kind => ControlKind2.Panel;

		/// <summary>
		/// Typed as BaseControl2, so the child must come from that control family. GetChild returns
		/// it widened to IBaseControl.
		/// </summary>
		[DataMember]
		public BaseControl2 Child { get; set; }

		public IBaseControl GetChild()
		{
			return Child;
		}

		[DataMember]
		public bool IsUpdatePanel { get; set; }

		public bool BorderColorDefined(out Color borderColor)
		{
			borderColor = BorderColor;
			return borderColor != null;
		}

		public bool BorderWidthDefined(out Thickness borderWidth)
		{
			borderWidth = BorderWidth;
			return borderWidth != null;
		}

		/// <summary>
		/// Same null test as the border checks: a null CornerRadius returns false and hands back
		/// null.
		/// </summary>
		public bool CornerRadiusDefined(out CornerRadius cornerRadius)
		{
			cornerRadius = CornerRadius;
			return cornerRadius != null;
		}
	}
}
