using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// A page template for an Intro page
    /// </summary>
    public class IntroPageTemplate : PageTemplate
    {
        #region Static & Local Variables

        /// <summary>
        /// Name of element
        /// </summary>
        public const String ElementName = "IntroPageTemplate";
        #endregion


        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public IntroPageTemplate()
            : this(false)
        {
        }


        /// <summary>
        /// Constructor option to create default controls
        /// </summary>
        /// <param name="createDefault">Create a default column and row</param>
        public IntroPageTemplate(bool createDefault)
        {
            // Only the default path adds the single star column and row; the parameterless
            // constructor leaves the grid empty so that deserialization or CreateBlaiseDefault can
            // supply them.
            if (createDefault)
            {
                Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
                Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Applies to the Intro page template
        /// </summary>
        public override TemplateTarget AppliesTo { get { return TemplateTarget.IntroPage; } }

        /// <summary>
        /// There is a single default for this template, so DefaultName and DefaultDescription
        /// ignore the index they are given.
        /// </summary>
        protected override int DefaultCount { get { return 1; } }


        /// <summary>
        /// Never applicable based on an object definition
        /// </summary>
        /// <param name="definition"></param>
        /// <param name="parameterValues"></param>
        /// <param name="contextProvider"></param>
        /// <returns></returns>
        public override bool IsApplicable(ObjectDefinition definition, IParameterValueCollection parameterValues, IProvideContext contextProvider)
        {
            // Intro page templates are selected through AppliesTo, never by matching an object
            // definition, so this always returns false whatever the arguments are.
            return false;
        }

        /// <summary>
        /// Create a default intro page template with a single-cell grid.
        /// </summary>
        /// <returns>The default template for a start page.</returns>
        public static IntroPageTemplate GenerateDefaultStartPageTemplate()
        {
            // Passing true gives a 1x1 star grid only, without the text block and button that
            // CreateBlaiseDefault adds.
            return new IntroPageTemplate(true);
        }

        /// <summary>
        /// Gets the name of the template
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        protected override string DefaultName(int index)
        {
            return "Default";
        }

        /// <summary>
        /// Gets the default description
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>Default Intro Page Template</returns>
        protected override string DefaultDescription(int index)
        {
            return "Default Intro Page Template";
        }

        /// <summary>
        /// Create a default template, but for the special case of a start page. In this case 
        /// the default template consists of a block of text and a Start button.
        /// </summary>
        /// <param name="index">Index into the default template names/descriptions/count</param>
        public override void CreateBlaiseDefault(int index)
        {
            // Create/Add template properties
            base.CreateBlaiseDefault(index);

            // Create a 1x1 page grid
            Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            // Do not call this on an instance built with createDefault true, or the grid ends up
            // with two columns and two rows.
            Rows.TypedValue.Add(new Row(GridUnit.Star(1)));

            // Create a 1x2 information box
            Grid grid = new Grid();
            grid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            grid.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            // The undefined second row takes its height from the button placed in it, and the star
            // first row takes the remaining height.
            grid.Rows.TypedValue.Add(new Row(GridUnit.Undefined())); // to be filled with a start-button
            grid.Width.SetTypedExplicit(Unit.Stretch());
            grid.Height.SetTypedExplicit(Unit.Stretch());

            // The grid is added with no row or column index, so it sits in cell 0,0 of the page
            // grid.
            Items.Add(grid);

            // Create a label with information, stretched over the grid
            Label information = new Label();
            information.Width.SetTypedExplicit(Unit.Stretch());
            information.Height.SetTypedExplicit(Unit.Stretch());
            information.Margin.SetTypedExplicit(new Thickness(20));
            // This is a text key placeholder that is resolved at render time, not literal display
            // text.
            information.Text.TypedValue.Text = "<text key=txtIntroPageTitle>";

            // The label has no row index, so it lands in row 0, the star row above the button.
            grid.Children.Add(information);

            // Create a Start button in the second row
            Button button = new Button();
            // Row index 1 puts the button in the auto-sized second row of the information grid.
            button.RowIndex.SetTypedExplicit(new Cardinal(1));
            button.HorizontalAlignment.SetTypedExplicit(HorizontalAlignment.Center);
            button.Height.SetTypedExplicit(Unit.Pixel(25));
            button.Width.SetTypedExplicit(Unit.Pixel(75));
            button.Margin.SetTypedExplicit(new Thickness(10));
            // Clicking runs CurrentPageAction, which is how the start button moves the interview
            // onward.
            button.OnClick.Actions.Add(new CurrentPageAction());
            button.Text.TypedValue.Text = "<text key=txtStart>";
            // This sets the same Center alignment a second time, so the earlier call already
            // covers it.
            button.HorizontalAlignment.SetTypedExplicit(HorizontalAlignment.Center);
            button.VerticalAlignment.SetTypedExplicit(VerticalAlignment.Center);         
            button.Background.SetTypedExplicit(new SolidColorBrush(Colors.LightGray));

            grid.Children.Add(button);
        }
        
        #endregion
    }
}
