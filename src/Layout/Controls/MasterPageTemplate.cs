/*
 * Builds the ready-made layouts for master page templates, which the fixed content area is filled
 * into when a page template is constructed. DefaultCount, DefaultName, DefaultDescription and
 * CreateBlaiseDefault all key off the same index: 1 selects the left-panel layout and every other
 * index selects the plain layout. Each layout method builds a tree of grids, panels, labels and
 * buttons in code, adds its root grid to Items, and then registers a parameter tied to the content
 * area. Hooks for properties, expression references and the runtime type context tailor the base
 * template to pages.
 */
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;


namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// A masterpage template needs to define a content area
    /// with the name contentArea.
    /// </summary>
    public class MasterPageTemplate : PageTemplate
    {
        /// <summary>
        /// Name of the element
        /// </summary>
        public new const string ElementName = "MasterPageTemplate";

        /// <summary>
        /// The name of the main grid element that contains all other elements.
        /// </summary>
        public const string MainGridName = "mainGrid";

        /// <summary>
        /// The name of the content area. This is what is replaced when a page template is
        /// constructed.
        /// </summary>
        internal const string ContentAreaName = "contentArea";
        
        /// <summary>
        /// Constructs an instance of <see cref="MasterPageTemplate"/>
        /// </summary>
        public MasterPageTemplate()
            : this(false)
        {
        }

        /// <summary>
        /// Constructor. If true is supplied, a single star-sized column and
        /// a single star-sized row are added.
        /// </summary>
        /// <param name="createDefault"></param>
        public MasterPageTemplate(bool createDefault)
        {
            // Only the template's own Columns and Rows are touched here; with false (the
            // parameterless path) both collections are left as the base created them.
            if (createDefault)
            {
                // Star(1) with a single column and row means that one cell takes the whole
                // template area.
                Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
                Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            }
        }

        /// <summary>
        /// A MasterPageTemplate applies to a MasterPage
        /// </summary>
        public override TemplateTarget AppliesTo
        {
            get
            {
                // Fixed for this class, so any master page template targets master pages
                // regardless of how it was constructed or which default it holds.
                return TemplateTarget.MasterPage;
            }
        }

        /// <summary>
        /// One MasterPageTemplate is very similar to the next, so several default
        /// implementations are included.
        /// </summary>
        protected override int DefaultCount
        {
            get
            {
                // Two defaults exist, which the index checks elsewhere map to 0 and 1. Raising
                // this count without extending those checks would make every new index fall
                // through to the plain default layout, name and description.
                return 2;
            }
        }

        protected override void InitProperties()
        {
            // The base initialisation runs first, and only then is ApplyAtRuntime hidden, so that
            // property is no longer shown in the property grid for master page templates.
            base.InitProperties();
            ApplyAtRuntime.ShowInPropertyGrid = false;
        }

        /// <summary>
        /// Each default instance has a predefined name. 
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        protected override string DefaultName(int index)
        {
            // Must stay in step with CreateBlaiseDefault: index 1 is the left-panel layout, and
            // any other index, including 0 or one out of range, is named "Default".
            if (index == 1)
                return "LeftPanelMasterPage";
            return "Default";
        }

        /// <summary>
        /// Each default instance has a predefined description.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        protected override string DefaultDescription(int index)
        {
            // Same index rule as DefaultName, so a default's name, description and layout always
            // agree.
            if (index == 1)
                return "Left panel Masterpage";
            return "Default Masterpage Template";
        }

        /// <summary>
        /// Creates the default elements in the MasterPageTemplate.
        /// </summary>
        /// <param name="index"></param>
        public override void CreateBlaiseDefault(int index)
        {
            // The base runs before the layout is built, so anything it sets up exists before the
            // main grid is added to Items.
            base.CreateBlaiseDefault(index);
            // Any index other than 1 builds the plain layout; for example index 0 and index 5 both
            // give CreateDefaultMasterPage.
            if (index == 1)
                CreateLeftPanelMasterPage();
            else
                CreateDefaultMasterPage();
        }

        /// <summary>
        /// Constructs default masterpage in code.
        /// </summary>
        private void CreateDefaultMasterPage()
        {
            // The root grid is named MainGridName so other code can find it by that name; it
            // stacks five rows: 0 title, 1 subtitle, 2 content, 3 navigation, 4 menu.
            Grid grid = new Grid();
            grid.Name.SetTypedExplicit(MainGridName);
            grid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            grid.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            grid.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            // Row 2 is the only Star(1) row of the five, so the content row is the one sized by
            // the star share; the other four use Undefined height.
            grid.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            grid.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            grid.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            // Stretch on both axes makes the main grid fill whatever the master page gives it.
            grid.Width.SetTypedExplicit(Unit.Stretch());
            grid.Height.SetTypedExplicit(Unit.Stretch());
            // Background is bound to a named style rather than a fixed value, so a style sheet can
            // change it without touching this code.
            grid.Background.SetStyle("MasterPageBackground");

            // Visibility comes from the "TitleAreaVisibility" style, so a style can hide the whole
            // title band.
            Grid titleAreaGrid = new Grid();
            titleAreaGrid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            titleAreaGrid.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            titleAreaGrid.Width.SetTypedExplicit(Unit.Stretch());
            titleAreaGrid.Height.SetTypedExplicit(Unit.Stretch());
            titleAreaGrid.Visibility.SetStyle("TitleAreaVisibility");
            titleAreaGrid.Background.SetStyle("TitleAreaBackground");
            // RowIndex 0 places the title band in the first row of the main grid.
            titleAreaGrid.RowIndex.SetTypedExplicit(new Cardinal(0));
            grid.Children.Add(titleAreaGrid);
            
            // The data model text is added as a child of the main grid itself; no RowIndex is set
            // on it here.
            DatamodelText datamodelText = new DatamodelText();
            datamodelText.Name.SetTypedExplicit("datamodelText");
            datamodelText.Margin.SetTypedExplicit(new Thickness(10, 10, 10, 10));
            datamodelText.Width.SetTypedExplicit(Unit.Stretch());
            datamodelText.Height.SetTypedExplicit(Unit.Stretch());
            datamodelText.HorizontalTextAlignment.SetTypedExplicit(HorizontalAlignment.Center);
            datamodelText.VerticalTextAlignment.SetTypedExplicit(VerticalAlignment.Center);
            grid.Children.Add(datamodelText);

            // Built like the title band, but styled with the subtitle styles and placed in row 1.
            Grid subTitleAreaGrid = new Grid();
            subTitleAreaGrid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            subTitleAreaGrid.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            subTitleAreaGrid.Width.SetTypedExplicit(Unit.Stretch());
            subTitleAreaGrid.Height.SetTypedExplicit(Unit.Stretch());
            subTitleAreaGrid.Visibility.SetStyle("SubtitleAreaVisibility");
            subTitleAreaGrid.Background.SetStyle("SubtitleAreaBackground");
            subTitleAreaGrid.RowIndex.SetTypedExplicit(new Cardinal(1));
            grid.Children.Add(subTitleAreaGrid);

            Label subtitleText = new Label();
            subtitleText.Name.SetTypedExplicit("subtitleText");
            subtitleText.Margin.SetTypedExplicit(new Thickness(10, 10, 10, 10));
            subtitleText.Width.SetTypedExplicit(Unit.Stretch());
            subtitleText.Height.SetTypedExplicit(Unit.Stretch());
            subtitleText.HorizontalTextAlignment.SetTypedExplicit(HorizontalAlignment.Center);
            subtitleText.VerticalTextAlignment.SetTypedExplicit(VerticalAlignment.Center);
            // The subtitle label is nested inside the subtitle grid, so it shows or hides together
            // with that band's visibility style.
            subTitleAreaGrid.Children.Add(subtitleText);

            // The panel wraps the content area in row 2, the star row, so it gets the space left
            // over by the other rows.
            Panel contentAreaPanel = new Panel();
            contentAreaPanel.Name.SetTypedExplicit("contentAreaPanel");
            contentAreaPanel.Width.SetTypedExplicit(Unit.Stretch());
            contentAreaPanel.Height.SetTypedExplicit(Unit.Stretch());
            // Scroll bars in both directions let a content area larger than the row still be
            // reached.
            contentAreaPanel.ScrollBars.SetTypedExplicit(ScrollBars.Both);
            contentAreaPanel.RowIndex.SetTypedExplicit(new Cardinal(2));
            grid.Children.Add(contentAreaPanel);
            
            ContentArea contentArea = new ContentArea();
            // The name must equal ContentAreaName, because that is the element replaced when a
            // page template is constructed and the name that the parameter registered at the end
            // of this method uses.
            contentArea.Name.SetTypedExplicit(ContentAreaName);
            // just to give sensible defaults
            contentArea.DesignWidth.SetTypedExplicit(800);
            // 800 by 500 here; the left-panel layout uses 650 by 500 for its narrower content
            // column.
            contentArea.DesignHeight.SetTypedExplicit(500);
            contentAreaPanel.Child = contentArea;
            
            // The Navigation Area
            Grid navigationArea = new Grid();
            // The navigation band holds the previous and next buttons and sits in row 3 of the
            // main grid.
            navigationArea.Name.SetTypedExplicit("navigationArea");
            navigationArea.Visibility.SetStyle("NavigationAreaVisibility");
            navigationArea.Background.SetStyle("NavigationAreaBackground");
            navigationArea.Width.SetTypedExplicit(Unit.Stretch());
            navigationArea.Height.SetTypedExplicit(Unit.Stretch());
            // the four columns: leftmost is the status text column, then previous, then next, then filler
            navigationArea.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            // The two Undefined columns hold the buttons and lie between two equal Star(1)
            // columns, which take the rest of the width.
            navigationArea.Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
            navigationArea.Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
            navigationArea.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            // one row, 35 pixels high
            navigationArea.Rows.TypedValue.Add(new Row(GridUnit.Pixel(35)));
            // place it in the masterpage (row 3)
            navigationArea.RowIndex.SetTypedExplicit(new Cardinal(3));
            // No margins, please.
            navigationArea.Margin.SetTypedExplicit(new Thickness(0, 0, 0, 0));
            // Children are added after their properties are set, so the band is complete when it
            // joins the tree.
            grid.Children.Add(navigationArea);

            Button previousPageButton = new Button();
            previousPageButton.Name.SetTypedExplicit("previousPageButton");
            // place it in column 1 of the navigation area
            previousPageButton.HorizontalAlignment.SetTypedExplicit(HorizontalAlignment.Left);
            previousPageButton.VerticalAlignment.SetTypedExplicit(VerticalAlignment.Top);
            // The caption is text markup with a key rather than literal text, so the label comes
            // from that key when rendered.
            previousPageButton.Text.SetTypedExplicit(new RichText("<text key=txtPrevious>"));
            // The click behaviour is a list of actions; this button gets one action that moves to
            // the previous page.
            previousPageButton.OnClick.Actions.Add(new PreviousPageAction());
            previousPageButton.Background.SetStyle("ButtonBackground");
            previousPageButton.Width.SetTypedExplicit(Unit.Pixel(75));
            // 25 pixels of height plus 5 of margin above and 5 below gives 35, exactly the height
            // of the navigation row.
            previousPageButton.Height.SetTypedExplicit(Unit.Pixel(25));
            // Column 1 is the first Undefined column, just right of the Star(1) status column 0.
            previousPageButton.ColumnIndex.SetTypedExplicit(new Cardinal(1));
            previousPageButton.Margin.SetTypedExplicit(new Thickness(5, 5, 5, 5));
            navigationArea.Children.Add(previousPageButton);

            Button nextPageButton = new Button();
            nextPageButton.Name.SetTypedExplicit("nextPageButton");
            // place it in column 2 of the navigation area
            nextPageButton.HorizontalAlignment.SetTypedExplicit(HorizontalAlignment.Left);
            nextPageButton.VerticalAlignment.SetTypedExplicit(VerticalAlignment.Top);
            nextPageButton.Text.SetTypedExplicit(new RichText("<text key=txtNext>"));
            // Mirrors the previous button except for the caption key, the next-page action and
            // column 2.
            nextPageButton.OnClick.Actions.Add(new NextPageAction());
            nextPageButton.Background.SetStyle("ButtonBackground");
            nextPageButton.Width.SetTypedExplicit(Unit.Pixel(75));
            nextPageButton.Height.SetTypedExplicit(Unit.Pixel(25));
            nextPageButton.ColumnIndex.SetTypedExplicit(new Cardinal(2));
            nextPageButton.Margin.SetTypedExplicit(new Thickness(5, 5, 5, 5));
            navigationArea.Children.Add(nextPageButton);

            // The menu band in row 4 gets four Undefined columns and a final Star(1) column; no
            // buttons are added to it here.
            Grid menuGrid = new Grid();
            menuGrid.Name.SetTypedExplicit("menuGrid");
            menuGrid.Visibility.SetStyle("MenuAreaVisibility");
            menuGrid.Background.SetStyle("MenuAreaBackground");
            menuGrid.Width.SetTypedExplicit(Unit.Stretch());
            menuGrid.Height.SetTypedExplicit(Unit.Stretch());
            // Five columns with one button in each column
            menuGrid.Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
            menuGrid.Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
            menuGrid.Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
            menuGrid.Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
            // The last Star(1) column takes the width not used by the four Undefined columns.
            menuGrid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            // One row, with exactly the 35 pixels the buttons need
            menuGrid.Rows.TypedValue.Add(new Row(GridUnit.Pixel(35)));
            // place it in the masterpage (row 4)
            menuGrid.RowIndex.SetTypedExplicit(new Cardinal(4));
            // No margins, please.
            menuGrid.Margin.SetTypedExplicit(new Thickness(0, 0, 0, 0));
            // Row 4 is the last row of the main grid, so the menu band sits below the navigation
            // band.
            grid.Children.Add(menuGrid);
            // Only the root grid goes into Items; every other element reaches the template through
            // its parent's Children or Child.
            Items.Add(grid);
            // Registers a parameter that names the content area (ContentAreaName) and its
            // Arrangement property; it uses the same contentArea instance placed in the tree
            // above, so the names must stay in step.
            Parameters.TypedValue.Add(new Parameter(this, contentArea.Arrangement.Name, ContentAreaName, contentArea.Arrangement.Name));
        }

        /// <summary>
        /// Builds the index 1 default: a fixed 150-pixel left column next to a right column holding
        /// the same five bands as the plain layout.
        /// </summary>
        private void CreateLeftPanelMasterPage()
        {
            Grid grid = new Grid();
            grid.Name.SetTypedExplicit(MainGridName);
            // Column 0 is fixed at 150 pixels and column 1 takes the rest, so only the right side
            // changes width with the window.
            grid.Columns.TypedValue.Add(new Column(GridUnit.Pixel(150)));
            grid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));

            // A single Star(1) row lets both columns span the full height.
            grid.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            grid.Width.SetTypedExplicit(Unit.Stretch());
            grid.Height.SetTypedExplicit(Unit.Stretch());
            grid.Background.SetStyle("MasterPageBackground");

            // No ColumnIndex is set on the left panel here, unlike rightGrid, which is placed
            // explicitly in column 1.
            Panel leftPanelArea = new Panel();
            leftPanelArea.Name.SetTypedExplicit("leftPanelArea");
            leftPanelArea.Width.SetTypedExplicit(Unit.Stretch());
            leftPanelArea.Height.SetTypedExplicit(Unit.Stretch());
            leftPanelArea.Background.SetStyle("LeftPanelAreaBackground");
            grid.Children.Add(leftPanelArea);

            Grid rightGrid = new Grid();
            rightGrid.Name.SetTypedExplicit("rightGrid");
            rightGrid.Width.SetTypedExplicit(Unit.Stretch());
            rightGrid.Height.SetTypedExplicit(Unit.Stretch());
            // Column 1 is the Star(1) column of the main grid, so the five stacked bands fill the
            // width beside the left panel.
            rightGrid.ColumnIndex.SetTypedExplicit(new Cardinal(1));
            rightGrid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            // Same row plan as the plain layout: rows 0, 1, 3 and 4 Undefined, row 2 Star(1) for
            // content.
            rightGrid.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            rightGrid.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            rightGrid.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            rightGrid.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            rightGrid.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            grid.Children.Add(rightGrid);

            Grid titleAreaGrid = new Grid();
            titleAreaGrid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            titleAreaGrid.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            titleAreaGrid.Width.SetTypedExplicit(Unit.Stretch());
            titleAreaGrid.Height.SetTypedExplicit(Unit.Stretch());
            titleAreaGrid.Visibility.SetStyle("TitleAreaVisibility");
            titleAreaGrid.Background.SetStyle("TitleAreaBackground");
            titleAreaGrid.RowIndex.SetTypedExplicit(new Cardinal(0));
            // Here the bands are children of rightGrid, not of the main grid, so their RowIndex
            // values count rows of rightGrid.
            rightGrid.Children.Add(titleAreaGrid);

            DatamodelText datamodelText = new DatamodelText();
            datamodelText.Name.SetTypedExplicit("datamodelText");
            // The right margin is 160 while the other three sides are 10; in this layout the title
            // text is a child of the title grid.
            datamodelText.Margin.SetTypedExplicit(new Thickness(10, 10, 160, 10));
            datamodelText.Width.SetTypedExplicit(Unit.Stretch());
            datamodelText.Height.SetTypedExplicit(Unit.Stretch());
            datamodelText.HorizontalTextAlignment.SetTypedExplicit(HorizontalAlignment.Center);
            datamodelText.VerticalTextAlignment.SetTypedExplicit(VerticalAlignment.Center);
            // Unlike the plain layout, the data model text is nested in the title band, so the
            // title visibility style hides it as well.
            titleAreaGrid.Children.Add(datamodelText);

            Grid subTitleAreaGrid = new Grid();
            subTitleAreaGrid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            subTitleAreaGrid.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            subTitleAreaGrid.Width.SetTypedExplicit(Unit.Stretch());
            subTitleAreaGrid.Height.SetTypedExplicit(Unit.Stretch());
            subTitleAreaGrid.Visibility.SetStyle("SubtitleAreaVisibility");
            subTitleAreaGrid.Background.SetStyle("SubtitleAreaBackground");
            subTitleAreaGrid.RowIndex.SetTypedExplicit(new Cardinal(1));
            rightGrid.Children.Add(subTitleAreaGrid);

            Label subtitleText = new Label();
            subtitleText.Name.SetTypedExplicit("subtitleText");
            subtitleText.Margin.SetTypedExplicit(new Thickness(10, 10, 10, 10));
            subtitleText.Width.SetTypedExplicit(Unit.Stretch());
            subtitleText.Height.SetTypedExplicit(Unit.Stretch());
            subtitleText.HorizontalTextAlignment.SetTypedExplicit(HorizontalAlignment.Center);
            subtitleText.VerticalTextAlignment.SetTypedExplicit(VerticalAlignment.Center);
            subTitleAreaGrid.Children.Add(subtitleText);

            Panel contentAreaPanel = new Panel();
            contentAreaPanel.Name.SetTypedExplicit("contentAreaPanel");
            contentAreaPanel.Width.SetTypedExplicit(Unit.Stretch());
            contentAreaPanel.Height.SetTypedExplicit(Unit.Stretch());
            // Only vertical scrolling here, where the plain layout allows both directions.
            contentAreaPanel.ScrollBars.SetTypedExplicit(ScrollBars.Vertical);
            contentAreaPanel.RowIndex.SetTypedExplicit(new Cardinal(2));
            // A 10-pixel left margin separates the content from the left panel; the other sides
            // are 0.
            contentAreaPanel.Margin.SetTypedExplicit(new Thickness(10, 0, 0, 0));
            rightGrid.Children.Add(contentAreaPanel);

            ContentArea contentArea = new ContentArea();
            // As in the plain layout, this name must equal ContentAreaName so the content can be
            // replaced and the parameter below matches.
            contentArea.Name.SetTypedExplicit(ContentAreaName);
            // just to give sensible defaults
            contentArea.DesignWidth.SetTypedExplicit(650);
            // Design size 650 by 500, narrower than the plain layout's 800 to suit the column
            // beside the 150-pixel left panel.
            contentArea.DesignHeight.SetTypedExplicit(500);
            contentAreaPanel.Child = contentArea;

            // The Navigation Area
            Grid navigationArea = new Grid();
            navigationArea.Name.SetTypedExplicit("navigationArea");
            navigationArea.Visibility.SetStyle("NavigationAreaVisibility");
            navigationArea.Background.SetStyle("NavigationAreaBackground");
            navigationArea.Width.SetTypedExplicit(Unit.Stretch());
            navigationArea.Height.SetTypedExplicit(Unit.Stretch());
            // the five columns: leftmost is the status text column, then previous, then next, then filler and a fixed column
            navigationArea.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            navigationArea.Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
            navigationArea.Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
            navigationArea.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            // The fifth column is fixed at 150 pixels, the same width as the left panel column of
            // the main grid.
            navigationArea.Columns.TypedValue.Add(new Column(GridUnit.Pixel(150)));
            // one row, 35 pixels high
            navigationArea.Rows.TypedValue.Add(new Row(GridUnit.Pixel(35)));
            // place it in the right grid (row 3)
            navigationArea.RowIndex.SetTypedExplicit(new Cardinal(3));
            // No margins, please.
            navigationArea.Margin.SetTypedExplicit(new Thickness(0, 0, 0, 0));
            // The navigation band goes into rightGrid row 3, not into the main grid.
            rightGrid.Children.Add(navigationArea);

            // Same button set-up as in the plain layout: 75 by 25 with 5-pixel margins, column 1,
            // previous-page action.
            Button previousPageButton = new Button();
            previousPageButton.Name.SetTypedExplicit("previousPageButton");
            // place it in column 1 of the navigation area
            previousPageButton.HorizontalAlignment.SetTypedExplicit(HorizontalAlignment.Left);
            previousPageButton.VerticalAlignment.SetTypedExplicit(VerticalAlignment.Top);
            previousPageButton.Text.SetTypedExplicit(new RichText("<text key=txtPrevious>"));
            previousPageButton.OnClick.Actions.Add(new PreviousPageAction());
            previousPageButton.Background.SetStyle("ButtonBackground");
            previousPageButton.Width.SetTypedExplicit(Unit.Pixel(75));
            previousPageButton.Height.SetTypedExplicit(Unit.Pixel(25));
            previousPageButton.ColumnIndex.SetTypedExplicit(new Cardinal(1));
            previousPageButton.Margin.SetTypedExplicit(new Thickness(5, 5, 5, 5));
            navigationArea.Children.Add(previousPageButton);

            // Same as the plain layout's next button, placed in column 2 of this navigation band.
            Button nextPageButton = new Button();
            nextPageButton.Name.SetTypedExplicit("nextPageButton");
            // place it in column 2 of the navigation area
            nextPageButton.HorizontalAlignment.SetTypedExplicit(HorizontalAlignment.Left);
            nextPageButton.VerticalAlignment.SetTypedExplicit(VerticalAlignment.Top);
            nextPageButton.Text.SetTypedExplicit(new RichText("<text key=txtNext>"));
            nextPageButton.OnClick.Actions.Add(new NextPageAction());
            nextPageButton.Background.SetStyle("ButtonBackground");
            nextPageButton.Width.SetTypedExplicit(Unit.Pixel(75));
            nextPageButton.Height.SetTypedExplicit(Unit.Pixel(25));
            nextPageButton.ColumnIndex.SetTypedExplicit(new Cardinal(2));
            nextPageButton.Margin.SetTypedExplicit(new Thickness(5, 5, 5, 5));
            navigationArea.Children.Add(nextPageButton);

            // The menu band mirrors the plain layout but is placed in row 4 of rightGrid.
            Grid menuGrid = new Grid();
            menuGrid.Name.SetTypedExplicit("menuGrid");
            menuGrid.Visibility.SetStyle("MenuAreaVisibility");
            menuGrid.Background.SetStyle("MenuAreaBackground");
            menuGrid.Width.SetTypedExplicit(Unit.Stretch());
            menuGrid.Height.SetTypedExplicit(Unit.Stretch());
            // Five columns with one button in each column
            menuGrid.Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
            menuGrid.Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
            menuGrid.Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
            menuGrid.Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
            menuGrid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            // One row, with exactly the 35 pixels the buttons need
            menuGrid.Rows.TypedValue.Add(new Row(GridUnit.Pixel(35)));
            // place it in the right grid (row 4)
            menuGrid.RowIndex.SetTypedExplicit(new Cardinal(4));
            // No margins, please.
            menuGrid.Margin.SetTypedExplicit(new Thickness(0, 0, 0, 0));
            // Added to rightGrid, so row 4 refers to rightGrid's last row.
            rightGrid.Children.Add(menuGrid);
            // As with the plain layout, only the root grid goes into Items.
            Items.Add(grid);
            // Same parameter as the plain layout, tied to this layout's own content area instance.
            Parameters.TypedValue.Add(new Parameter(this, contentArea.Arrangement.Name, ContentAreaName, contentArea.Arrangement.Name));
        }
        /// <summary>
        /// The base references are added first, then one page reference marked as created by the
        /// template, so a master page template always has a page reference in addition to the base
        /// ones.
        /// </summary>
        protected override void AddReferences(ExpressionReferenceCollection references)
        {
            base.AddReferences(references);
            // IsCreatedByTemplate marks this reference as added by the template rather than by an
            // expression.
            references.Add(new PageExpressionReference() { IsCreatedByTemplate = true });
        }

        /// <summary>
        /// Supplies the type context used for ApplyAtRuntime, the property hidden from the property
        /// grid in InitProperties.
        /// </summary>
        protected override PritaNor.Blaise.Layout.Types.IProvideTypeContext GetApplyAtRuntimeTypeContextProvider()
        {
            // A new provider bound to this template is created on each call; none is cached.
            return new PageTypeContextProvider(this);
        }
    }
}
