/*
 * Drives the Android controls the way a user and the host app would, through typing, seeking,
 * clicking and property updates. Each test then checks what the control did to its data field, to
 * its measured control and to the events it raises. Every control gets a fresh Activity and either
 * a DataField or a data-contract control description. Some tests assign static Helper state
 * (display metrics, context, row and column pools), and that state stays set for the tests that
 * run later. The nested NumberSlider, Row and Result types reach protected slider code and supply
 * minimal search rows and results.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Layout.ControlsAndroid;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using PritaNor.Blaise.Shared.App;
using Xunit;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;

namespace PritaNor.Blaise.Tests.Layout.ControlsAndroid
{
    public class Part036_ControlsAndroidTests
    {
        [Fact]
        public void TextBox_TypedToTheFieldsLength_AnswersTheFieldAndCompletesTheValue()
        {
            // MaxLength is 3 and AutoEnter is on, so the fourth typed letter is not taken: the
            // text stops at "abc", and ValueComplete is expected once the field's length is
            // reached.
            var field = new DataField("Code", new StringType { MaxLength = new OptionalInteger(3) }, false, false);
            var baseControl = new StringTextBox201606 { AutoEnter = true, WatermarkFont = new FontInfo { Family = "Arial", Size = 10, Color = new PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.Color { A = 255 } } };
            var textBox = new BlaiseTextBox(new Activity(), field, baseControl);
            BlaiseControlRoutedEventArgs completed = null;
            // The handler keeps the last event args. If ValueComplete never fires, completed stays
            // null and the assertions on it fail with a NullReferenceException.
            textBox.ValueComplete += (sender, e) => completed = e;

            textBox.PerformTyping("abcd");

            Assert.Equal("abc", textBox.Text);
            Assert.Equal("abc", field.StringValue);
            Assert.True(textBox.Changed);
            Assert.Equal("Code", completed.FieldName);
            Assert.Same(textBox, completed.InputControl);
        }

        [Fact]
        public void Slider_SeekedAndAnswered_AssignsTheValueAndMovesTheThumb()
        {
            var valueType = new IntegerType();
            // The asserted numbers fit a 0 to 100 slider position mapped linearly onto this 0..200
            // range: seeking to 25 gives 25 × 200 / 100 = 50, and the value 150 moves the thumb to
            // 150 × 100 / 200 = 75.
            valueType.Ranges.Add(new NumberRange { MinValue = new RangeLimit(0m), MaxValue = new RangeLimit(200) });
            var field = new DataField("Age", valueType, false, false);
            var slider = new SliderControl(new Activity(), field, new NumberSlider201606());

            slider.PerformSeek(25);
            Assert.Equal(50, field.IntegerValue);

            // The field is assigned directly, not through the slider, and the slider's position
            // must still follow.
            field.DataValue.Assign("150");
            Assert.Equal(75, slider.Progress);
        }

        [Fact]
        public void Slider_OnARealField_KeepsTheFractionOfThePosition()
        {
            var valueType = new RealType();
            valueType.Ranges.Add(new NumberRange { MinValue = new RangeLimit(0m), MaxValue = new RangeLimit(10) });
            var field = new DataField("Hours", valueType, false, false);
            var slider = new SliderControl(new Activity(), field, new NumberSlider201606());

            // On the 0..10 real range, position 37 gives 37 × 10 / 100 = 3.7, and the field keeps
            // that fraction.
            slider.PerformSeek(37);

            Assert.Equal(3.7m, field.RealValue);
        }

        [Fact]
        public void NumberSlider_RangeWithoutAnUpperLimit_KeepsTheSlidersMaximum()
        {
            var valueType = new IntegerType();
            // The range has a lower limit of 10 and no upper limit.
            valueType.Ranges.Add(new NumberRange { MinValue = new RangeLimit(10m), MaxValue = new RangeLimit(RangeLimitKind.PositiveInfinity) });
            // The static Helper pools are set before this slider is built; the grid test below
            // passes its pools to the control instead.
            Helper.ColumnPool = new Pool<MeasuredColumn>(8, p => new MeasuredColumn(p));
            Helper.RowPool = new Pool<MeasuredRow>(8, p => new MeasuredRow(p));
            var slider = new NumberSlider(new DataField("Age", valueType, false, false));

            // Over slider bounds 0..50, the minimum becomes the range's 10 while the maximum stays
            // at the slider's own 50.
            Assert.Equal("10..50", slider.BoundsReadOver(0, 50));
        }

        [Fact]
        public void TextBox_GivenItsDataObjectAfterConstruction_DoesNotCountItAsTyped()
        {
            var textBox = new BlaiseTextBox(new Activity(), new DataField("Name", new StringType(), false, false), null);

            ((IBindToDataObject)textBox).DataObject = new DataField("Town", new StringType(), false, false);

            // The new data object is set through IBindToDataObject after construction, with a null
            // control description, and that alone must not mark the box as changed.
            Assert.False(textBox.Changed);
        }

        [Fact]
        public void Grid_MeasuredAndArranged_CreatesEachChildViewInItsCellInPixels()
        {
            // Density 2 doubles every layout unit into device pixels, as the place asserted below
            // shows.
            Helper.DisplayMetrics = new DisplayMetrics { Density = 2 };
            var activity = new Activity();
            // Column 0 is 100 units wide, column 1 takes the star share of what remains, and the
            // single row is sized by its content.
            var grid = new BlaiseGrid(activity, new Grid201606
            {
                Columns = new[] { new GridUnit { UnitType = GridUnitType.Pixel, Value = 100 }, new GridUnit { UnitType = GridUnitType.Star, Value = 1 } },
                Rows = new[] { new GridUnit { UnitType = GridUnitType.Auto } }
            }, new Pool<MeasuredColumn>(8, p => new MeasuredColumn(p)), new Pool<MeasuredRow>(8, p => new MeasuredRow(p)));
            var measuredGrid = (MeasuredGrid)grid.MeasuredControl;
            measuredGrid.Width = new Unit { UnitType = UnitType.Pixel, Value = 400 };
            var rectangle = new BlaiseRect(activity, new Rectangle201606 { ColSpan = 1, RowSpan = 1 });
            rectangle.MeasuredControl.Width = new Unit { UnitType = UnitType.Pixel, Value = 40 };
            rectangle.MeasuredControl.Height = new Unit { UnitType = UnitType.Pixel, Value = 20 };
            rectangle.MeasuredControl.ColumnIndex = 1;
            // Cells are indexed column first, so [1, 0] is column 1, row 0. The rectangle's
            // measured control is put there and given the grid as its parent by hand.
            measuredGrid.Cells[1, 0] = new MeasuredGridCell();
            measuredGrid.Cells[1, 0].Controls.Add(rectangle.MeasuredControl);
            rectangle.MeasuredControl.Parent = measuredGrid;

            // The measure and arrange passes run in this order, each followed by its post actions,
            // before CreateView builds the Android views.
            measuredGrid.Measure(400, 300);
            measuredGrid.PerformPostMeasureActions();
            measuredGrid.Arrange(400, 300, true);
            measuredGrid.PerformPostArrangeActions();
            grid.CreateView();

            Assert.Same(grid, rectangle.Parent);
            var place = (AbsoluteLayout.LayoutParams)rectangle.LayoutParameters;
            // X is column 0's 100 units × 2 = 200, Y is 0 in the only row, and the 40 × 20
            // rectangle becomes 80 × 40 pixels.
            Assert.Equal(new[] { 200, 0, 80, 40 }, new[] { place.X, place.Y, place.Width, place.Height });
        }

        [Fact]
        public void LookupControl_SearchButtonClicked_AsksTheHostForTheLookupDialog()
        {
            var field = new DataField("Postcode", new StringType(), false, false);
            // The dictionary supplies the caption under the key "txtSearch", and the search button
            // shows it as "Find".
            var lookup = new BlaiseLookupControl(new Activity(), field, new LookupControl201606(), new Dictionary<string, string> { { "txtSearch", "Find" } });
            DialogEventArgs asked = null;
            lookup.OnStartDialog += (sender, e) => asked = e;

            // The search button is the control's second child.
            var searchButton = (Android.Widget.Button)lookup.GetChildAt(1);
            searchButton.PerformClick();

            Assert.Equal("Find", searchButton.Text);
            Assert.Equal(1004, asked.DialogId);
        }

        [Fact]
        public void LookupTextBox_Typed_RequestsASearchForTheTextAndAnswersTheField()
        {
            var field = new DataField("Town", new StringType(), false, false);
            var textBox = new BlaiseLookupTextBox(new Activity(), field, new LookupTextBox201606());
            SearchEventArgs search = null;
            textBox.SearchRequested += (sender, e) => search = e;

            textBox.PerformTyping("O");
            // The handler keeps only the last request; after the second letter its term is the
            // whole text typed so far, "Os", not just "s".
            textBox.PerformTyping("s");

            Assert.Equal("Os", search.SearchTerm);
            Assert.Equal(15, search.MaxResults);
            Assert.Equal("Os", field.StringValue);
        }

        [Fact]
        public void DataGrid_CellClicked_SelectsItsRowsValuesWithTheFieldNames()
        {
            var rows = new[] { "Oslo", "Bergen" }.Select(city =>
            {
                var field = new DataField("City", new StringType(), false, false);
                field.DataValue.Assign(city);
                // Each row holds one data value, the city assigned to its own City field.
                return (IDataRow)new Row { field.DataValue };
            }).ToList();
            // ResultCount 2 matches the two rows; StartIndex stays null.
            var grid = new BlaiseDataGrid(new Activity(), new Result { FieldNames = new[] { "City" }, DataRows = rows, ResultCount = 2 });
            SelectRecordEventArgs selected = null;
            grid.SelectRecord += (sender, e) => selected = e;

            // Child 2 of the grid's first child is taken as the second data row, Bergen, and its
            // first cell is clicked.
            var secondRow = (BlaiseGridRow)((ViewGroup)grid.GetChildAt(0)).GetChildAt(2);
            secondRow.GetChildAt(0).PerformClick();

            Assert.Equal(new[] { "City" }, selected.FieldNames);
            // Assert.Same requires the selection to carry the row's own IDataValue instance, not
            // an equal copy.
            Assert.Same(rows[1].Single(), selected.Values.Single());
        }

        [Fact]
        public void ImageCategoryRadioButton_Clicked_AnswersItsCodeAndShowsCheckedUntilAnotherIsChosen()
        {
            var type = new EnumerationType();
            type.Categories.Add(new PritaNor.Blaise.Meta.ValueTypes.Category { Code = 1, Name = "Yes" });
            type.Categories.Add(new PritaNor.Blaise.Meta.ValueTypes.Category { Code = 2, Name = "No" });
            var field = new DataField("Agree", type, false, false);
            var yes = new BlaiseImageCategoryRadioButton(new Activity(), field.GetCategory(1), new CategoryRadioButton201606());
            var no = new BlaiseImageCategoryRadioButton(new Activity(), field.GetCategory(2), new CategoryRadioButton201606());

            yes.PerformClick();
            Assert.Equal(1, field.EnumerationValue);
            Assert.True(yes.Checked);

            // Nothing but the field connects the two buttons, yet clicking No must uncheck Yes.
            no.PerformClick();
            Assert.False(yes.Checked);
            Assert.True(no.Checked);
        }

        [Fact]
        public void CategoryButton_OfAFieldPropertyCategory_ReportsAFieldProperty()
        {
            // IsVisited is a field property of Age, and its category 1 gives the button a field
            // property as data, not a data field.
            var isVisited = new DataField("Age", new IntegerType(), false, false).FieldProperties.GetProperty("IsVisited");

            var button = new BlaiseCategoryButton(new Activity(), isVisited.GetCategory(1), new CategoryButton201606());

            Assert.Equal(DataKind.FieldProperty, button.DataKind);
        }

        [Fact]
        public void VisibilityChange_HidesTheViewAndItsMeasuredControl()
        {
            var rectangle = new BlaiseRect(new Activity(), new Rectangle201606());

            AndroidConverter.UpdateProperty(rectangle, "Visibility", new VisibilityPropertyValue201606 { Value = Visibility.Collapsed });

            // A single update by property name must change both the Android view state and the
            // measured control's visibility.
            Assert.Equal(ViewStates.Gone, rectangle.Visibility);
            Assert.Equal(Visibility.Collapsed, rectangle.MeasuredControl.Visibility);
        }

        [Fact]
        public void Gravity_OfARightOrCentredControl_AlignsItThatWay()
        {
            // A right-aligned control is also centred vertically; a centred one gets Center, which
            // centres on both axes.
            Assert.Equal(GravityFlags.CenterVertical | GravityFlags.Right, AndroidConverter.Convert2Gravity(Aligned(HorizontalAlignment.Right)));
            Assert.Equal(GravityFlags.Center, AndroidConverter.Convert2Gravity(Aligned(HorizontalAlignment.Center)));
        }

        [Fact]
        public void CategoryDropDown_BuiltTwice_ListsOneSelectEntryAndLeavesTheFieldsCategories()
        {
            var type = new EnumerationType();
            type.Categories.Add(new PritaNor.Blaise.Meta.ValueTypes.Category { Code = 1, Name = "Yes" });
            type.Categories.Add(new PritaNor.Blaise.Meta.ValueTypes.Category { Code = 3, Name = "No" });
            var field = new CategoryField("Agree", type, false, false);

            // The first list is built only for its effect on the field. Building a second one on
            // the same field must neither add another select entry nor change the field's
            // categories.
            new BlaiseCategoryDropDownList2(new Activity(), field, new DropDownList201606());
            var list = new BlaiseCategoryDropDownList2(new Activity(), field, new DropDownList201606());

            Assert.Equal(new[] { 1, 3 }, field.Categories.Keys.ToArray());
            // Three entries: the two categories, codes 1 and 3, plus a single select entry.
            Assert.Equal(3, list.Adapter.Count);
        }

        [Fact]
        public void TableGrid_LeftToRight_GivesTheTextInItsCellsThatDirection()
        {
            // Helper's context and pools are set first, and the same pools are also passed to the
            // table grid.
            Helper.Context = new Activity();
            Helper.ColumnPool = new Pool<MeasuredColumn>(8, p => new MeasuredColumn(p));
            Helper.RowPool = new Pool<MeasuredRow>(8, p => new MeasuredRow(p));
            var paragraph = new Paragraph201606 { Runs = new List<Run201606> { new Run201606 { Elements = new List<RunElement201606> { new TextElement201606 { Text = "Hi" }, new RectangleElement201606 { Background = Brush(), StrokeColor = new Color() } } } } };
            var row = new TableRow201606 { Cells = new List<TableCell201606> { new TableCell201606 { Background = Brush(), Paragraphs = new List<Paragraph201606> { paragraph } } } };
            // One column, one row and one cell hold a paragraph with the text "Hi" and a rectangle
            // element; every brush and colour uses a default Color, and the last argument is true.
            var table = new RichTextTableGrid(Helper.Context, new Table201606 { Background = Brush(), GridColor = new Color(), BorderColor = new Color(), Columns = new List<TableColumn201606> { new TableColumn201606 { Width = new GridUnit() } }, Rows = new List<TableRow201606> { row } }, Helper.ColumnPool, Helper.RowPool, null, null, true);

            // The controls are flattened across nested grids, and only the views that are
            // TextViews are checked.
            var texts = Controls(table.MeasuredGrid).Select(c => c.View).OfType<TextView>().ToList();

            // Assert.All passes on an empty list, so NotEmpty ensures at least one text view was
            // found.
            Assert.NotEmpty(texts);
            Assert.All(texts, text => Assert.Equal(TextDirection.Ltr, text.TextDirection));
        }

        /// <summary>
        /// A solid brush of the default Color, used wherever the table description needs a
        /// background.
        /// </summary>
        private static SolidColorBrush2 Brush() { return new SolidColorBrush2 { SolidColor = new Color() }; }

        /// <summary>
        /// Returns the control itself and then, when it is a MeasuredGrid, every control in each
        /// non-null cell, recursively, so nested grids are walked depth first; any other control
        /// yields only itself.
        /// </summary>
        private static IEnumerable<IMeasuredControl> Controls(IMeasuredControl control)
        {
            var cells = (control as MeasuredGrid)?.Cells?.Cast<MeasuredGridCell>().Where(cell => cell != null);
            return new[] { control }.Concat(cells == null ? Enumerable.Empty<IMeasuredControl>() : cells.SelectMany(cell => cell.Controls).SelectMany(Controls));
        }

        private static Rectangle201606 Aligned(HorizontalAlignment alignment)
        {
            // The rectangle carries only a HorizontalAlignment style entry, so the gravity depends
            // on that value alone.
            return new Rectangle201606 { StylableProperties = new[] { new PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle { Name = "HorizontalAlignment", Value = new HorizontalAlignmentPropertyValue201606 { Value = alignment } } } };
        }

        /// <summary>
        /// Subclasses the slider to reach its protected slider control and bound methods. It always
        /// builds on a fresh Activity, an empty slider description and a new RenderState.
        /// </summary>
        private class NumberSlider : BlaiseNumberSlider
        {
            public NumberSlider(DataField field)
                : base(new Activity(), field, new NumberSlider201606(), new RenderState(new LayoutModelState()), true)
            {
            }

            /// <summary>Reads the field's ranges over the given bounds and returns them as "min..max".</summary>
            public string BoundsReadOver(decimal min, decimal max)
            {
                // The slider's own bounds are set first; GetMinAndMaxValue then runs against the
                // field's ranges, and the two string getters read the bounds it leaves.
                _sliderControl.MinValue = min;
                _sliderControl.MaxValue = max;
                GetMinAndMaxValue();
                return GetMinValueString() + ".." + GetMaxValueString();
            }
        }

        /// <summary>
        /// A data row is just a list of data values.
        /// </summary>
        private class Row : List<IDataValue>, IDataRow
        {
        }

        /// <summary>
        /// A search result with settable members, so a test can fill in the names, rows and count.
        /// </summary>
        private class Result : ISearchResult
        {
            public IEnumerable<string> FieldNames { get; set; }
            public IEnumerable<IDataRow> DataRows { get; set; }
            public int ResultCount { get; set; }
            public int? StartIndex { get; set; }
        }
    }
}
