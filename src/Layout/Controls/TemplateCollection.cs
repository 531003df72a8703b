/*
 * Builds a dictionary of layout templates keyed by name, with keys compared without regard to
 * case. The constructor first adds the default templates for each TemplateTarget value, then adds
 * a fixed set of master pages, field panes, input templates and answer-list templates made by the
 * private factory methods. The factories build trees of Grid, Panel, Button and text controls, set
 * their sizes, grid positions, style names and click actions, and wrap the trees in template
 * objects. Button and label captions are markup strings that refer to text keys, built from
 * systemtextCode or by the small tag-writing helpers. Each factory call creates new objects, so
 * keys filled by separate calls never share a control instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Makes a bunch of templates that could be shared between surveys.
    /// </summary>
    public class TemplateCollection : Dictionary<string, Template>
    {
        /// <summary>
        /// Composite format for a caption that refers to a text key. The argument gets a "txt"
        /// prefix, so String.Format(systemtextCode, "Next") yields &lt;text key="txtNext"/&gt; with
        /// the key in quotes. CreateLabel and the pet master page write their keys without quotes.
        /// </summary>
        internal const string systemtextCode = "<text key=\"txt{0}\"/>";

        /// <summary>
        /// Makes the dictionary and fills it with the default templates.
        /// </summary>
        public TemplateCollection()
            :
            base(StringComparer.OrdinalIgnoreCase)
        {
            // The base constructor gets OrdinalIgnoreCase, so names that differ only in case
            // collide in both ContainsKey and Add. The loop walks the TemplateTarget values in the
            // order Enum.GetValues returns them. A name first seen for an earlier target keeps its
            // plain key.
            foreach (TemplateTarget target in Enum.GetValues(typeof(TemplateTarget)))
            {
                foreach (Template template in Template.GetDefaultTemplates(target))
                {
                    string key = template.Name;
                    // On a clash the later template gets the enum member name as a prefix. For
                    // example, a template named "Grid" seen again for a target named Xyz is stored
                    // as "XyzGrid". The prefixed key is not checked again, and Dictionary.Add
                    // throws ArgumentException if it is already present.
                    if (ContainsKey(template.Name))
                    {
                        key = Enum.GetName(typeof(TemplateTarget), target) + key;
                    }
                    Add(key, template);
                }
            }
            // The fixed names below are added after the defaults. None of them may equal a key
            // produced by the loop, case ignored, or Add throws ArgumentException and the
            // constructor fails.
            Add("CruiseDefault", CreateMasterPage());
            Add("DefaultFieldPane", CreateFieldPane());
            Add("CruiseVertical", CreateVerticalFieldPane());
            Add("BlaiseStringTextBox", CreateInputTemplate());
            Add("BlaiseNumberTextBox", CreateInputTemplate());
            Add("BlaiseDateControl", CreateInputTemplate());
            Add("BlaiseTimeControl", CreateInputTemplate());
            Add("BlaiseClassificationControl", CreateInputTemplate());
            Add("Categories", CreateAnswerListTemplate());
            Add("AnswerListItemTemplate", CreateAnswerListItemTemplate());
            Add("SpecialAnswerItemTemplate", CreateSpecialAnswerItemTemplate());
            Add("SetItemTemplate", CreateAnswerListItemTemplate());
            Add("SpecialAnswerSetItemTemplate", CreateSpecialAnswerItemTemplate());
            // The three background master pages differ only in the image id passed to
            // CreateBackgroundMasterPage.
            Add("Tea", CreateBackgroundMasterPage("TeaBackGround"));
            Add("TeaHill", CreateBackgroundMasterPage("TeaHillBackGround"));
            Add("TeaTwo", CreateBackgroundMasterPage("TeaTwoBackGround"));
            // DefaultMasterPage is the header, content and footer layout built by
            // CreatePetMasterPage, with its style and language switch buttons.
            Add("DefaultMasterPage", CreatePetMasterPage());
        }

        /// <summary>
        /// Creates a simple grid.
        /// </summary>
        /// <returns>A stretched grid.</returns>
        private static Grid CreateGrid()
        {
            // Returns a grid whose width is set explicitly, with Unit.Stretch as the last value
            // written. Callers add the rows, columns and children.
            Grid g = new Grid();
            g.Width.SetTypedExplicit(Unit.Auto());
            g.Width.SetTypedExplicit(Unit.Stretch());
            return g;
        }

        /// <summary>
        /// Creates a standard page grid.
        /// </summary>
        /// <param name="headerColor">The background for the header.</param>
        /// <param name="footerColor">The background for the footer.</param>
        /// <param name="buttonColor">The background for the buttons.</param>
        /// <returns>A grid with a header, a question area and a button bar.</returns>
        private Grid CreatePageGrid(string headerColor, string footerColor, string buttonColor)
        {
            // The grid has three rows: 50 pixels for the header, a star row that takes all
            // remaining height for the questions, and 50 pixels for the buttons. In a grid 600
            // pixels high the middle row gets 600 - 50 - 50 = 500 pixels.
            Grid result = new Grid();
            result.Rows.TypedValue.Add(new Row(GridUnit.Pixel(50)));
            result.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            result.Rows.TypedValue.Add(new Row(GridUnit.Pixel(50)));

            // The header text sets no RowIndex, while the other two children set rows 1 and 2.
            // headerColor is a style name applied through SetStyle, not a literal color.
            DatamodelText blockNameText = new DatamodelText();
            blockNameText.HorizontalAlignment.SetTypedExplicit(Types.HorizontalAlignment.Center);
            blockNameText.HorizontalTextAlignment.Value = Types.HorizontalAlignment.Center;
            blockNameText.VerticalTextAlignment.Value = Types.VerticalAlignment.Bottom;
            blockNameText.Background.SetStyle(headerColor);
            result.Children.Add(blockNameText);

            // This pane sits in the star row. It sizes its height automatically and shows a
            // vertical scroll bar when one is needed.
            Panel questionPane = new Panel();
            questionPane.Width.SetTypedExplicit(Unit.Auto());
            questionPane.Width.SetTypedExplicit(Unit.Stretch());
            questionPane.Height.SetTypedExplicit(Unit.Auto());
            questionPane.VerticalScrollBar.SetTypedExplicit(ScrollBarVisibility.Auto);
            questionPane.RowIndex.SetTypedExplicit(new Cardinal(1));
            // CreatePetPageGrid and CreatePetMasterPage use the same QuestionPlaceholder name for
            // their question area, so a change of name here should be matched there.
            ContentArea questionItem = new ContentArea();
            questionItem.Name.SetTypedExplicit("QuestionPlaceholder");
            questionPane.Child = questionItem;
            result.Children.Add(questionPane);

            // The footer grid has a star column that takes the free width and a fixed 100-pixel
            // column. Previous goes in column 0 and Next in column 1.
            Grid buttonPane = CreateGrid();
            buttonPane.Background.SetStyle(footerColor);
            buttonPane.RowIndex.SetTypedExplicit(new Cardinal(2));
            buttonPane.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            buttonPane.Columns.TypedValue.Add(new Column(GridUnit.Pixel(100)));
            buttonPane.VerticalAlignment.SetTypedExplicit(Types.VerticalAlignment.Center);

            // Previous sets no ColumnIndex. It is right-aligned, so it ends against the 100-pixel
            // column.
            Button previousButton = new Button();
            previousButton.Background.SetStyle(buttonColor);
            previousButton.Height.SetTypedExplicit(Unit.Pixel(25));
            previousButton.Width.SetTypedExplicit(Unit.Pixel(75));
            previousButton.OnClick.Actions.Add(new PreviousPageAction());
            // The caption is the text-key reference <text key="txtPrevious"/>, not literal text.
            previousButton.Text.SetValue(String.Format(systemtextCode, "Previous"));
            previousButton.HorizontalAlignment.SetTypedExplicit(Types.HorizontalAlignment.Right);
            previousButton.VerticalAlignment.SetTypedExplicit(Types.VerticalAlignment.Bottom);
            buttonPane.Children.Add(previousButton);

            // Next is centered in the 100-pixel column, which leaves 100 - 75 = 25 spare pixels,
            // 12.5 on each side. The two 75-pixel buttons therefore sit next to each other at the
            // right end of the footer.
            Button nextButton = new Button();
            nextButton.ColumnIndex.SetTypedExplicit(new Cardinal(1));
            nextButton.Background.SetStyle(buttonColor);
            nextButton.Height.SetTypedExplicit(Unit.Pixel(25));
            nextButton.Width.SetTypedExplicit(Unit.Pixel(75));
            nextButton.OnClick.Actions.Add(new NextPageAction());
            nextButton.Text.SetValue(String.Format(systemtextCode, "Next"));
            nextButton.HorizontalAlignment.SetTypedExplicit(Types.HorizontalAlignment.Center);
            nextButton.VerticalAlignment.SetTypedExplicit(Types.VerticalAlignment.Bottom);
            buttonPane.Children.Add(nextButton);

            result.Children.Add(buttonPane);
            return result;
        }

        /// <summary>
        /// Builds the same three-row page as CreatePageGrid with one difference. Clicking the
        /// Previous button runs a SetStyleAction for the style named Orange instead of a
        /// PreviousPageAction. Any change to the shared layout has to be made in both methods to
        /// keep them alike.
        /// </summary>
        private Grid CreatePetPageGrid(string headerColor, string footerColor, string buttonColor)
        {
            Grid result = new Grid();
            result.Rows.TypedValue.Add(new Row(GridUnit.Pixel(50)));
            result.Rows.TypedValue.Add(new Row(GridUnit.Star(1)));
            result.Rows.TypedValue.Add(new Row(GridUnit.Pixel(50)));

            DatamodelText blockNameText = new DatamodelText();
            blockNameText.HorizontalAlignment.SetTypedExplicit(Types.HorizontalAlignment.Center);
            blockNameText.HorizontalTextAlignment.Value = Types.HorizontalAlignment.Center;
            blockNameText.VerticalTextAlignment.Value = Types.VerticalAlignment.Bottom;
            blockNameText.Background.SetStyle(headerColor);
            result.Children.Add(blockNameText);

            Panel questionPane = new Panel();
            questionPane.Width.SetTypedExplicit(Unit.Auto());
            questionPane.Width.SetTypedExplicit(Unit.Stretch());
            questionPane.Height.SetTypedExplicit(Unit.Auto());
            questionPane.VerticalScrollBar.SetTypedExplicit(ScrollBarVisibility.Auto);
            questionPane.RowIndex.SetTypedExplicit(new Cardinal(1));
            ContentArea questionItem = new ContentArea();
            questionItem.Name.SetTypedExplicit("QuestionPlaceholder");
            questionPane.Child = questionItem;
            result.Children.Add(questionPane);

            Grid buttonPane = CreateGrid();
            buttonPane.Background.SetStyle(footerColor);
            buttonPane.RowIndex.SetTypedExplicit(new Cardinal(2));
            buttonPane.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
            buttonPane.Columns.TypedValue.Add(new Column(GridUnit.Pixel(100)));
            buttonPane.VerticalAlignment.SetTypedExplicit(Types.VerticalAlignment.Center);

            Button previousButton = new Button();
            previousButton.Background.SetStyle(buttonColor);
            previousButton.Height.SetTypedExplicit(Unit.Pixel(25));
            previousButton.Width.SetTypedExplicit(Unit.Pixel(75));
            // This SetStyleAction is the only action on the button, and it carries just the style
            // name.
            SetStyleAction setStyle = new SetStyleAction();
            setStyle.StyleName.SetTypedExplicit("Orange");
            previousButton.OnClick.Actions.Add(setStyle);
            previousButton.Text.SetValue(String.Format(systemtextCode, "Previous"));
            previousButton.HorizontalAlignment.SetTypedExplicit(Types.HorizontalAlignment.Right);
            previousButton.VerticalAlignment.SetTypedExplicit(Types.VerticalAlignment.Bottom);
            buttonPane.Children.Add(previousButton);

            Button nextButton = new Button();
            nextButton.ColumnIndex.SetTypedExplicit(new Cardinal(1));
            nextButton.Background.SetStyle(buttonColor);
            nextButton.Height.SetTypedExplicit(Unit.Pixel(25));
            nextButton.Width.SetTypedExplicit(Unit.Pixel(75));
            nextButton.OnClick.Actions.Add(new NextPageAction());
            nextButton.Text.SetValue(String.Format(systemtextCode, "Next"));
            nextButton.HorizontalAlignment.SetTypedExplicit(Types.HorizontalAlignment.Center);
            nextButton.VerticalAlignment.SetTypedExplicit(Types.VerticalAlignment.Bottom);
            buttonPane.Children.Add(nextButton);

            result.Children.Add(buttonPane);
            return result;
        }


        /// <summary>
        /// Writes an opening tag &lt;name&gt; or, when isCloseTag is true, a closing tag
        /// &lt;/name&gt;. The name is written as given, so "H4" gives &lt;H4&gt; or &lt;/H4&gt;.
        /// </summary>
        private static void AppendTag(StringBuilder builder, string name, bool isCloseTag)
        {
            builder.Append('<');
            if (isCloseTag) { builder.Append('/'); }
            builder.Append(name);
            builder.Append('>');
        }

        /// <summary>
        /// Writes &lt;name atName=atValue/&gt;. The value is written as given, without quotes or
        /// escaping.
        /// </summary>
        private static void AppendAttributeTag(StringBuilder builder, string name, string atName, string atValue)
        {
            builder.Append('<');
            builder.Append(name);
            builder.Append(' ');
            builder.Append(atName);
            builder.Append('=');
            builder.Append(atValue);
            builder.Append("/>");
        }

        /// <summary>
        /// Builds markup such as &lt;H4&gt;&lt;bold&gt;&lt;text
        /// key=txtStyle/&gt;&lt;/bold&gt;&lt;/H4&gt; from a heading size and text key.
        /// </summary>
        private static Label CreateLabel(int size, bool bold, string key)
        {
            // For example, size 4, bold true and key "txtStyle" produce <H4><bold><text
            // key=txtStyle/></bold></H4>. With bold false the bold pair is left out. The key is
            // used as given, so callers pass the full key with its txt prefix; systemtextCode adds
            // that prefix itself.
            Label title = new Label();
            StringBuilder sb = new StringBuilder();
            string tag = "H" + size.ToString();
            
            AppendTag(sb, tag, false);
            if (bold)
            {
                AppendTag(sb, "bold", false);
            }
            AppendAttributeTag(sb, "text", "key", key);
            // Closing tags are written in the reverse order of the opening ones so the markup
            // nests: bold closes before the heading.
            if (bold)
            {
                AppendTag(sb, "bold", true);
            }
            AppendTag(sb, tag, true);
            // The markup is stored by assigning Text on the existing TypedValue, not through
            // SetTypedExplicit as most properties in this class are.
            title.Text.TypedValue.Text = sb.ToString();

            return title;
        }

        /// <summary>
        /// Base for the small switch buttons: a 20 by 20 pixel square painted with a
        /// SolidColorBrush built from the color string, not with a style name through SetStyle.
        /// </summary>
        private static Button CreateButton(string backgroundcolor)
        {
            Button button = new Button();
            button.Width.SetTypedExplicit( Unit.Pixel(20));
            button.Height.SetTypedExplicit(Unit.Pixel(20));
            button.Background.SetTypedExplicit(new SolidColorBrush(backgroundcolor));
            return button;
        }

        /// <summary>
        /// styleIndex starts at 1. It names the style and also picks the zero-based column, so
        /// index 3 gives style "Style3" in column 2.
        /// </summary>
        private static Button CreateSetStyleButton(string backgroundcolor, int styleIndex)
        {
            Button button = CreateButton(backgroundcolor);
            SetStyleAction action = new SetStyleAction();
            action.StyleName.SetTypedExplicit("Style" + styleIndex.ToString());
            button.OnClick.Actions.Add(action);
            button.ColumnIndex.SetTypedExplicit(new Cardinal(styleIndex - 1));
            return button;
        }

        /// <summary>
        /// Unlike CreateSetStyleButton, the column is passed separately and used as it is. The
        /// language code goes unchanged into the SetLanguageAction.
        /// </summary>
        private static Button CreateSetLanguageButton(string backgroundcolor, string language, int columnIndex)
        {
            Button button = CreateButton(backgroundcolor);
            SetLanguageAction action = new SetLanguageAction();
            action.Language.SetTypedExplicit(language);
            button.OnClick.Actions.Add(action);
            button.ColumnIndex.SetTypedExplicit(new Cardinal(columnIndex));
            return button;
        }
        
        /// <summary>
        /// Builds a four-row outer grid. The header grid sets no row, the content grid goes in row
        /// 2 and the footer grid in row 3, and nothing is placed in row 1.
        /// </summary>
        private MasterPageTemplate CreatePetMasterPage()
        {
            MasterPageTemplate result = new MasterPageTemplate();

            Grid grid1 = new Grid();
            grid1.Width.SetTypedExplicit(Unit.Auto());
            grid1.Width.SetTypedExplicit(Unit.Stretch());
            grid1.Height.SetTypedExplicit(Unit.Auto());
            grid1.RowCount = 4;

            {
                // The header grid has a default-width column for the block name and subtitle, a
                // 150-pixel column for the style switch and a 100-pixel column for the language
                // switch. Its 10-pixel first and last rows pad the two content rows top and
                // bottom.
                Grid grid2 = CreateGrid();
                grid2.Background.SetStyle("MainColor");
                grid2.Columns.TypedValue.Add(new Column());
                grid2.Columns.TypedValue.Add(new Column(GridUnit.Pixel(150)));
                grid2.Columns.TypedValue.Add(new Column(GridUnit.Pixel(100)));

                grid2.Rows.TypedValue.Add(new Row(GridUnit.Pixel(10)));
                grid2.Rows.TypedValue.Add(new Row());
                grid2.Rows.TypedValue.Add(new Row());
                grid2.Rows.TypedValue.Add(new Row(GridUnit.Pixel(10)));
    
                // The block name and the subtitle share a 40-pixel left margin, so both lines
                // start at the same indent in column 0.
                DatamodelText bockNameText = new DatamodelText();
                bockNameText.RowIndex.SetTypedExplicit(new Cardinal(1));
                bockNameText.Margin.SetTypedExplicit(new Thickness(40, 0, 0, 0));
                bockNameText.HorizontalAlignment.SetTypedExplicit(Types.HorizontalAlignment.Left);
                bockNameText.HorizontalTextAlignment.SetTypedExplicit(Types.HorizontalAlignment.Left);
                bockNameText.VerticalTextAlignment.SetTypedExplicit(Types.VerticalAlignment.Top);
                grid2.Children.Add(bockNameText);

                // The headings sit in row 1 directly above their button groups in row 2: the style
                // heading over grid3 in column 1 and the language heading over grid4 in column 2.
                Label title = CreateLabel(4, true, "txtStyle");
                title.RowIndex.SetTypedExplicit(new Cardinal(1));
                title.ColumnIndex.SetTypedExplicit(new Cardinal(1));
                grid2.Children.Add(title);

                Label subtitle1 = CreateLabel(4, true, "txtLanguage");
                subtitle1.RowIndex.SetTypedExplicit(new Cardinal(1));
                subtitle1.ColumnIndex.SetTypedExplicit(new Cardinal(2));
                grid2.Children.Add(subtitle1);

                Label subtitle2 = CreateLabel(3, false, "txtSubtitle");
                subtitle2.RowIndex.SetTypedExplicit(new Cardinal(2));
                subtitle2.ColumnIndex.SetTypedExplicit(new Cardinal(0));
                subtitle2.Margin.SetTypedExplicit(new Thickness(40, 0, 0, 0));
                grid2.Children.Add(subtitle2);

                {
                    // Three 50-pixel columns make 3 * 50 = 150 pixels, matching the width of the
                    // header's column 1, with one column for each style button.
                    Grid grid3 = new Grid();
                    grid3.RowIndex.SetTypedExplicit(new Cardinal(2));
                    grid3.ColumnIndex.SetTypedExplicit(new Cardinal(1));
                    grid3.Columns.TypedValue.Add(new Column(GridUnit.Pixel(50)));
                    grid3.Columns.TypedValue.Add(new Column(GridUnit.Pixel(50)));
                    grid3.Columns.TypedValue.Add(new Column(GridUnit.Pixel(50)));

                    // Passing 1, 2 and 3 yields the styles Style1 to Style3 in columns 0 to 2. A
                    // fourth button would need a fourth column here and a wider header column.
                    grid3.Children.Add(CreateSetStyleButton("#FFBAD863", 1));
                    grid3.Children.Add(CreateSetStyleButton("#FF76C3FD", 2));
                    grid3.Children.Add(CreateSetStyleButton("#FFFFA41F", 3));

                    grid2.Children.Add(grid3);
                }
                {
                    Grid grid4 = new Grid();
                    grid4.RowIndex.SetTypedExplicit(new Cardinal(2));
                    grid4.ColumnIndex.SetTypedExplicit(new Cardinal(2));

                    // Two 50-pixel columns make 100 pixels, matching the header's column 2. The
                    // language buttons set columns 0 and 1 explicitly.
                    grid4.Columns.TypedValue.Add(new Column(GridUnit.Pixel(50)));
                    grid4.Columns.TypedValue.Add(new Column(GridUnit.Pixel(50)));

                    grid4.Children.Add(CreateSetLanguageButton("#FFFF0000", "ENG", 0));
                    grid4.Children.Add(CreateSetLanguageButton("#FF0000FF", "FRA", 1));

                    grid2.Children.Add(grid4);
                }
                grid1.Children.Add(grid2);
            }

            {
                // The content row has columns of 20, 60 and 20 percent. The question area sits in
                // the middle column between two empty panels, so it is centered at 60 percent of
                // the width. The first panel sets no column and the second sets column 2.
                Grid grid5 = CreateGrid();
                grid5.RowIndex.SetTypedExplicit(new Cardinal(2));
                grid5.Columns.TypedValue.Add(new Column(GridUnit.Percentage(20)));
                grid5.Columns.TypedValue.Add(new Column(GridUnit.Percentage(60)));
                grid5.Columns.TypedValue.Add(new Column(GridUnit.Percentage(20)));
                grid5.Children.Add(new Panel());

                ContentArea itemPlaceholder = new ContentArea();
                itemPlaceholder.ColumnIndex.SetTypedExplicit(new Cardinal(1));
                itemPlaceholder.Name.SetTypedExplicit("QuestionPlaceholder");
                grid5.Children.Add(itemPlaceholder);

                Panel panel1 = new Panel();
                panel1.ColumnIndex.SetTypedExplicit(new Cardinal(2));
                grid5.Children.Add(panel1);

                grid1.Children.Add(grid5);
            }

            {
                // The footer has a 69 percent column and a 248-pixel column. The single button
                // goes in column 1 and sets no row, and no child sets the 30-pixel second row.
                Grid grid6 = CreateGrid();
                grid6.RowIndex.SetTypedExplicit(new Cardinal(3));
                grid6.Columns.TypedValue.Add(new Column(GridUnit.Percentage(69)));
                grid6.Columns.TypedValue.Add(new Column(GridUnit.Pixel(248)));
                grid6.Rows.TypedValue.Add(new Row());
                grid6.Rows.TypedValue.Add(new Row(GridUnit.Pixel(30)));

                Button btBack = new Button();
                btBack.ColumnIndex.SetTypedExplicit(new Cardinal(1));
                btBack.Height.SetTypedExplicit(Unit.Pixel(50));
                btBack.Width.SetTypedExplicit(Unit.Pixel(180));
                btBack.Background.SetStyle("MainColor");
                btBack.OnClick.Actions.Add(new NextPageAction());
                // The caption markup is written out directly with an unquoted key, in the same
                // form CreateLabel builds, not through systemtextCode. The button's click runs a
                // NextPageAction.
                btBack.Text.TypedValue.Text = "<h1><text key=txtNext/></h1>";
                    
                grid6.Children.Add(btBack);
                grid1.Children.Add(grid6);
            }


            result.Items.Add(grid1);

            return result;
        }

        /// <summary>
        /// A single CreatePageGrid page whose header, footer and buttons take the HeaderColor,
        /// FooterColor and ButtonColor styles, sized to fill the page.
        /// </summary>
        private MasterPageTemplate CreateMasterPage()
        {
            MasterPageTemplate result = new MasterPageTemplate();
            Grid testgrid = CreatePageGrid("HeaderColor", "FooterColor", "ButtonColor");
            testgrid.Width.SetTypedExplicit(Unit.Auto());
            testgrid.Width.SetTypedExplicit(Unit.Stretch());
            testgrid.Height.SetTypedExplicit(Unit.Auto());
            result.Items.Add(testgrid);
            return result;
        }

        /// <summary>
        /// Adds four rows of undefined height and five columns of 20 percent each, 5 * 20 = 100
        /// percent. It then places a button, an ellipse, an image-brush rectangle, a hyperlink and
        /// an image across row 1, columns 0 to 4. A language selector and a page index go in row 2.
        /// </summary>
        private void AddControlsToGrid(Grid grid)
        {
            // Content
            grid.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            grid.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            grid.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            grid.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));

            grid.Columns.TypedValue.Add(new Column(GridUnit.Percentage(20)));
            grid.Columns.TypedValue.Add(new Column(GridUnit.Percentage(20)));
            grid.Columns.TypedValue.Add(new Column(GridUnit.Percentage(20)));
            grid.Columns.TypedValue.Add(new Column(GridUnit.Percentage(20)));
            grid.Columns.TypedValue.Add(new Column(GridUnit.Percentage(20)));


            Button btMyButton = new Button();
            btMyButton.Text.SetTypedExplicit(new PritaNor.Blaise.Layout.TextMarkup.RichText("MyButton"));
            btMyButton.FontName.SetTypedExplicit("Verdana");
            btMyButton.RowIndex.SetTypedExplicit(new Cardinal(1));
            btMyButton.ColumnIndex.SetTypedExplicit(new Cardinal(0));
            grid.Children.Add(btMyButton);

            Ellipse ellipse = new Ellipse();
            ellipse.Width.SetTypedExplicit(Unit.Pixel(40));
            ellipse.Height.SetTypedExplicit(Unit.Pixel(40));
            // The gradient runs diagonally from (0,0) at the top left to (1,1) at the bottom
            // right, in relative coordinates. With stops at 0.5 and 0.8, the first color covers
            // the area up to the middle and blends into the second by 80 percent of the way. The
            // second color fills the rest.
            LinearGradientBrush gradbrush = new LinearGradientBrush();
            gradbrush.StartPoint = new Point(0.0, 0.0);
            gradbrush.EndPoint = new Point(1.0, 1.0);
            gradbrush.GradientStops.Add(new GradientStop(0.5, PritaNor.Blaise.Layout.Types.Colors.Magenta));
            gradbrush.GradientStops.Add(new GradientStop(0.8, PritaNor.Blaise.Layout.Types.Colors.Azure));

            ellipse.Background.SetTypedExplicit(gradbrush);
            ellipse.RowIndex.SetTypedExplicit(new Cardinal(1));
            ellipse.ColumnIndex.SetTypedExplicit(new Cardinal(1));
            grid.Children.Add(ellipse);

            Rectangle rect = new Rectangle();
            rect.Width.SetTypedExplicit(Unit.Pixel(60));
            rect.Height.SetTypedExplicit(Unit.Pixel(40));

            // The rectangle's brush and the image control below both refer to the same image id.
            ImageBrush imagebrush = new ImageBrush("myimage");
            rect.Background.SetTypedExplicit(imagebrush);
            rect.RowIndex.SetTypedExplicit(new Cardinal(1));
            rect.ColumnIndex.SetTypedExplicit(new Cardinal(2));
            grid.Children.Add(rect);

            Hyperlink hlink = new Hyperlink();
            hlink.Text.SetTypedExplicit(new PritaNor.Blaise.Layout.TextMarkup.RichText("MyHyperlink"));
            hlink.URI.SetTypedExplicit("http://www.survey-office.example");
            hlink.Width.SetTypedExplicit(Unit.Pixel(60));
            hlink.Height.SetTypedExplicit(Unit.Pixel(40));
            hlink.Background.SetTypedExplicit(new SolidColorBrush("Brown"));
            hlink.RowIndex.SetTypedExplicit(new Cardinal(1));
            hlink.ColumnIndex.SetTypedExplicit(new Cardinal(3));
            grid.Children.Add(hlink);

            ImageControl image = new ImageControl();
            image.Source.SetTypedExplicit("myimage");
            image.Width.SetTypedExplicit(Unit.Pixel(200));
            image.Height.SetTypedExplicit(Unit.Pixel(200));
            image.RowIndex.SetTypedExplicit(new Cardinal(1));
            image.ColumnIndex.SetTypedExplicit(new Cardinal(4));
            grid.Children.Add(image);

            LanguageSelector lselect = new LanguageSelector();
            lselect.Width.SetTypedExplicit(Unit.Pixel(100));
            lselect.Height.SetTypedExplicit(Unit.Pixel(50));
            lselect.RowIndex.SetTypedExplicit(new Cardinal(2));
            lselect.ColumnIndex.SetTypedExplicit(new Cardinal(0));
            grid.Children.Add(lselect);

            PageIndex pageIndex = new PageIndex();
            pageIndex.Text.SetTypedExplicit(new PritaNor.Blaise.Layout.TextMarkup.RichText("yo"));
            pageIndex.Width.SetTypedExplicit(Unit.Pixel(100));
            pageIndex.Height.SetTypedExplicit(Unit.Pixel(50));
            pageIndex.RowIndex.SetTypedExplicit(new Cardinal(2));
            pageIndex.ColumnIndex.SetTypedExplicit(new Cardinal(1));
            grid.Children.Add(pageIndex);

            ParallelTabs ctBlocks = new ParallelTabs();
            ctBlocks.Width.SetTypedExplicit(Unit.Pixel(100));
            ctBlocks.Height.SetTypedExplicit(Unit.Pixel(50));
            ctBlocks.RowIndex.SetTypedExplicit(new Cardinal(2));
            ctBlocks.ColumnIndex.SetTypedExplicit(new Cardinal(3));

            Menu menu = new Menu()
            {
                MenuItems = { new MenuItem("File"), new MenuItem("Edit"), new MenuItem("Help") }
            };
            menu.Orientation.SetTypedExplicit(Types.Orientation.Horizontal);
            menu.RowIndex.SetTypedExplicit(new Cardinal(2));
            menu.ColumnIndex.SetTypedExplicit(new Cardinal(4));
        }

        /// <summary>
        /// Puts a page grid of a fixed 800 by 600 pixels, centered horizontally, inside a grid that
        /// fills the page and uses the image named by imageId as its background. The page grid
        /// takes ThemeColor for its header and footer and ButtonGradient for its buttons, and gets
        /// its own solid background brush.
        /// </summary>
        private MasterPageTemplate CreateBackgroundMasterPage(string imageId)
        {
            MasterPageTemplate result = new MasterPageTemplate();
            Grid testgrid = new Grid();
            testgrid.Width.SetTypedExplicit(Unit.Auto());
            testgrid.Width.SetTypedExplicit(Unit.Stretch());
            testgrid.Height.SetTypedExplicit(Unit.Auto());
            testgrid.Background.SetTypedExplicit(new ImageBrush(imageId));
            Grid pagegrid = CreatePageGrid("ThemeColor", "ThemeColor", "ButtonGradient");
            // A height of 600 pixels, minus the 50-pixel header and footer rows from
            // CreatePageGrid, leaves 600 - 100 = 500 pixels for the scrolling question pane.
            pagegrid.Width.SetTypedExplicit(Unit.Pixel(800));
            pagegrid.Height.SetTypedExplicit(Unit.Pixel(600));
            pagegrid.Background.SetTypedExplicit(new SolidColorBrush(new Color(175, 255, 255, 255)));
            pagegrid.HorizontalAlignment.SetTypedExplicit(Types.HorizontalAlignment.Center);
            testgrid.Children.Add(pagegrid);
            result.Items.Add(testgrid);
            return result;
        }

        /// <summary>
        /// Two equal columns and two rows. The field text goes in row 0, the input area beside it
        /// in column 1, and the error text below the field text in row 1. CreateVerticalFieldPane
        /// uses the same ELN_InputControlPlaceholder name for its input area.
        /// </summary>
        private FieldPaneTemplate CreateFieldPane()
        {
            FieldPaneTemplate template = new FieldPaneTemplate();
            Grid grid = CreateGrid();
            grid.Columns.TypedValue.Add(new Column(GridUnit.Percentage(50)));
            grid.Columns.TypedValue.Add(new Column(GridUnit.Percentage(50)));
            grid.RowCount = 2;
            grid.Margin.SetTypedExplicit(new Thickness(5));
            FieldText t = new FieldText();
            grid.Children.Add(t);
            ResponseValueArea inputItems = new ResponseValueArea();
            inputItems.Name.SetTypedExplicit("ELN_InputControlPlaceholder");
            inputItems.ColumnIndex.SetTypedExplicit(new Cardinal(1));
            grid.Children.Add(inputItems);
            ErrorText errorText = new ErrorText();
            errorText.RowIndex.SetTypedExplicit(new Cardinal(1));
            grid.Children.Add(errorText);
            template.Items.Add(grid);
            return template;
        }

        /// <summary>
        /// Stacks three rows: the field text on its own solid background in row 0, and in row 1 a
        /// subgrid with the error text in a 90 percent column and the suppress button in a 10
        /// percent column. The input area goes in row 2.
        /// </summary>
        private FieldPaneTemplate CreateVerticalFieldPane()
        {
            FieldPaneTemplate template = new FieldPaneTemplate();
            Grid grid = CreateGrid();;
            grid.RowCount = 3;
            grid.Margin.SetTypedExplicit(new Thickness(5));

            FieldText t = new FieldText();
            t.Background.SetTypedExplicit(new SolidColorBrush(new Color() { R = 231, G = 240, B = 247, A=255 }));
            grid.Children.Add(t);

            Grid subGrid = CreateGrid();
            subGrid.Columns.TypedValue.Add(new Column(GridUnit.Percentage(90)));
            subGrid.Columns.TypedValue.Add(new Column(GridUnit.Percentage(10)));
            subGrid.RowIndex.SetTypedExplicit(new Cardinal(1));

            ErrorText errorText = new ErrorText();
            subGrid.Children.Add(errorText);

            SuppressButton suppressButton = new SuppressButton();
            suppressButton.ColumnIndex.SetTypedExplicit(new Cardinal(1));
            suppressButton.Background.SetStyle("ButtonColor");

            subGrid.Children.Add(suppressButton);
            grid.Children.Add(subGrid);

            template.Items.Add(grid);

            // The input area is added after the grid has been put into template.Items. It appears
            // in the template only because Items holds this same grid object.
            ResponseValueArea inputItems = new ResponseValueArea();
            inputItems.Name.SetTypedExplicit("ELN_InputControlPlaceholder");
            inputItems.RowIndex.SetTypedExplicit(new Cardinal(2));
            grid.Children.Add(inputItems);

            return template;
        }

         ResponseValueTemplate CreateInputTemplate()
        {
            // Each call returns a new ResponseValueTemplate, so the five input-control keys in the
            // constructor never share an instance.
            return new ResponseValueTemplate(true);
        }

         Template CreateAnswerListTemplate()
        {
            // InitAnswerList runs on the DataValueTemplate before it is returned. Callers get it
            // typed as the base Template, so they would need a cast to call it afterwards.
            DataValueTemplate template = new DataValueTemplate();
            template.InitAnswerList();
            return template;
        }

         CategoryTemplate CreateAnswerListItemTemplate()
        {
            // Used for both AnswerListItemTemplate and SetItemTemplate, and each call gives a
            // separate instance.
            return new CategoryTemplate(true);
        }

         SpecialAnswerTemplate CreateSpecialAnswerItemTemplate()
        {
            // Used for both SpecialAnswerItemTemplate and SpecialAnswerSetItemTemplate, each time
            // as a new instance.
            return new SpecialAnswerTemplate(true);
        }

         TableTemplate CreateTableTemplate()
        {
            // The table, row and header templates below are built the same way, each as a new
            // instance from a constructor given true.
            return new TableTemplate(true);
        }

         RowTemplate CreateRowTemplate()
        {
            return new RowTemplate(true);
        }

         RowHeaderTemplate CreateRowHeaderTemplate()
        {
            return new RowHeaderTemplate(true);
        }

         ColumnHeaderTemplate CreateColumnHeaderTemplate()
        {
            return new ColumnHeaderTemplate(true);
        }

         /// <summary>
         /// A panel with a one-pixel border wrapping an unnamed ResponseValueArea. CreateFieldPane
         /// and CreateVerticalFieldPane name their input area ELN_InputControlPlaceholder; this one
         /// has no name.
         /// </summary>
         FieldPaneTemplate CreateTableFieldPane()
        {
            FieldPaneTemplate template = new FieldPaneTemplate();
            Panel p = new Panel();
            p.SetBorderWidth(1);
            ResponseValueArea rva = new ResponseValueArea();
            p.Child = rva;
            template.Items.Add(p);
            return template;
        }
    }
}
