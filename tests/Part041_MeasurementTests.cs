/*
 * Tests ControlMeasurement and MeasuredGrid against a fake platform view whose text is 10 pixels
 * wide per character and 16 pixels high. Each test links the view and its MeasuredControl both
 * ways before measuring, because View.GetIntrinsicSize calls back into ControlMeasurement with the
 * view itself. The grid tests take columns and rows from pools, put controls into Cells and set
 * each control's Parent by hand. They then call Measure, followed by Arrange or
 * PerformPostMeasureActions, before reading actual or desired sizes.
 */
using System.Collections.Generic;
using System.Drawing;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using Xunit;
using ControlKind = PritaNor.Blaise.Layout.Measurement.ControlKind;

namespace PritaNor.Blaise.Tests.Layout.Measurement
{
    public class Part041_MeasurementTests
    {
        /// <summary>The platform side of a measured control, as the Android controls give it.</summary>
        private class View : ICalculatesSize, ICalculatesTextSize
        {
            /// <summary>
            /// Set after the view and the measured control are both created, closing the two-way
            /// link the measurement code follows.
            /// </summary>
            public IMeasuredControl MeasuredControl { get; set; }
            /// <summary>
            /// Delegates back to ControlMeasurement, so measuring through the view and measuring
            /// directly give the same answer.
            /// </summary>
            public SizeF GetIntrinsicSize(float availableWidth, float availableHeight) { return ControlMeasurement.CalculateSize(this, availableWidth, availableHeight); }
            public ICalculatesTextSize CalculatesTextSize { get { return this; } }
            /// <summary>
            /// Fixed metrics that every expected size below is derived from: "Name" measures 4 × 10
            /// = 40 by 16.
            /// </summary>
            public SizeF GetTextSize(string s, FontInfo fontInfo) { return new SizeF(s.Length * 10, 16); }
            /// <summary>
            /// Reports that it does not calculate control dimensions, and CalculateDimensions
            /// returns an empty size.
            /// </summary>
            public bool CalculatesControlDimensions { get { return false; } }
            public bool ContainsImages { get { return false; } }
            public SizeF CalculateDimensions(string s, float availableWidth, float availableHeight, bool multiLine = false, FontInfo fontInfo = null) { return SizeF.Empty; }
            /// <summary>
            /// The remaining providers are null: this view supplies no data value, font, size
            /// constraints or rich text.
            /// </summary>
            public IHasGetDataValueObject HasGetDataValueObject { get { return null; } }
            public IHasFontInfo HasFontInfo { get { return null; } }
            public IHasSizeConstraints HasSizeConstraints { get { return null; } }
            public IContainsRichText ContainsRichText { get { return null; } }
        }

        /// <summary>
        /// Fifty characters measure 500 pixels, wider than the 270 offered, so the width is clipped
        /// to 270. The expected height is 32 (two 16-pixel lines) for Auto height and 48 for
        /// Stretch height.
        /// </summary>
        [Theory]
        [InlineData(UnitType.Auto, 32)]
        [InlineData(UnitType.Stretch, 48)]
        public void Text_WiderThanTheRoom_IsClippedAndWraps(UnitType height, float expectedHeight)
        {
            var view = new View();
            // A zero Thickness keeps margins out of the expected sizes.
            var text = new MeasuredControl { View = view, ControlKind = ControlKind.Text, Margin = new Thickness(), Height = new Unit { UnitType = height }, Width = new Unit { UnitType = UnitType.Stretch } };
            view.MeasuredControl = text;
            text.Text = new RichText6
            {
                IsSimpleText = true,
                TextElements = new List<RichTextElement2> { new Paragraph6 { Runs = new List<Run6> { new Run6 { Elements = new List<RunElement6> { new TextElement6 { Text = new string('x', 50) } } } } } }
            };

            SizeF size = ControlMeasurement.CalculateSize(view, 270, 400);

            Assert.Equal(new SizeF(270, expectedHeight), size);
        }

        [Fact]
        public void Text_ThatFitsTheRoom_TakesItsLineHeight()
        {
            var view = new View();
            var text = new MeasuredControl { View = view, ControlKind = ControlKind.Text, Margin = new Thickness(), Height = new Unit { UnitType = UnitType.Auto }, Width = new Unit { UnitType = UnitType.Stretch } };
            view.MeasuredControl = text;
            text.Text = new RichText6
            {
                IsSimpleText = true,
                TextElements = new List<RichTextElement2> { new Paragraph6 { Runs = new List<Run6> { new Run6 { Elements = new List<RunElement6> { new TextElement6 { Text = "Name" } } } } } }
            };

            // "Name" needs only 40 of the 270 pixels offered, so the expected width is the text
            // width even though Width is Stretch. The height is one line.
            Assert.Equal(new SizeF(40, 16), ControlMeasurement.CalculateSize(view, 270, 400));
        }

        /// <summary>
        /// For each of these kinds, a control with Stretch width and height is expected to fill the
        /// whole 270 by 400 offered.
        /// </summary>
        [Theory]
        [InlineData(ControlKind.NumberSlider)]
        [InlineData(ControlKind.AudioControl)]
        [InlineData(ControlKind.DateControl)]
        [InlineData(ControlKind.TimeControl)]
        public void Control_WithStretchHeight_FillsTheHeightOffered(ControlKind kind)
        {
            var view = new View();
            view.MeasuredControl = new MeasuredControl { View = view, ControlKind = kind, Margin = new Thickness(), Height = new Unit { UnitType = UnitType.Stretch }, Width = new Unit { UnitType = UnitType.Stretch } };

            Assert.Equal(new SizeF(270, 400), ControlMeasurement.CalculateSize(view, 270, 400));
        }

        /// <summary>
        /// Builds a grid column or row size. Auto rows and columns pass 0, and star ones pass their
        /// weight.
        /// </summary>
        private static GridUnit Unit(GridUnitType type, int value) { return new GridUnit { UnitType = type, Value = value }; }

        [Fact]
        public void Grid_WithASlider_MeasuresAndArrangesItsColumns()
        {
            var columns = new Pool<MeasuredColumn>(8, p => new MeasuredColumn(p));
            var rows = new Pool<MeasuredRow>(8, p => new MeasuredRow(p));
            // One Auto column, then one star column with weight 1, over a single Auto row.
            var gridControl = new Grid201606 { Columns = new[] { Unit(GridUnitType.Auto, 0), Unit(GridUnitType.Star, 1) }, Rows = new[] { Unit(GridUnitType.Auto, 0) } };
            var grid = new MeasuredGrid(gridControl, null, columns, rows);
            grid.Width = new Unit { UnitType = UnitType.Pixel, Value = 400 };

            var view = new View();
            var slider = new MeasuredControl(view, new NumberSlider201606 { ColSpan = 1, RowSpan = 1 });
            view.MeasuredControl = slider;
            slider.Width = new Unit { UnitType = UnitType.Pixel, Value = 120 };
            slider.Height = new Unit { UnitType = UnitType.Pixel, Value = 30 };
            // The slider is placed in the top-left cell, and its Parent is pointed back at the
            // grid.
            grid.Cells[0, 0] = new MeasuredGridCell();
            grid.Cells[0, 0].Controls.Add(slider);
            slider.Parent = grid;

            // Measure comes first, and ActualWidth and ActualHeight are read only after Arrange
            // has run.
            grid.Measure(400, 300);
            grid.Arrange(400, 300, true);

            // The Auto column takes the slider's 120 pixels and the star column takes the rest,
            // 400 − 120 = 280. The Auto row takes the slider's 30-pixel height.
            Assert.Equal(120, grid.Columns[0].ActualWidth);
            Assert.Equal(280, grid.Columns[1].ActualWidth);
            Assert.Equal(30, grid.Rows[0].ActualHeight);
        }

        [Fact]
        public void Grid_WithAPercentageSizeInAStarCell_TakesTheCellsWidthAndLeavesTheRowHeight()
        {
            var columns = new Pool<MeasuredColumn>(8, p => new MeasuredColumn(p));
            var rows = new Pool<MeasuredRow>(8, p => new MeasuredRow(p));
            // The outer grid is a single star cell fixed at 400 by 300, so that cell is the whole
            // grid.
            var outer = new MeasuredGrid(new Grid201606 { Columns = new[] { Unit(GridUnitType.Star, 1) }, Rows = new[] { Unit(GridUnitType.Star, 1) } }, null, columns, rows);
            outer.Width = new Unit { UnitType = UnitType.Pixel, Value = 400 };
            outer.Height = new Unit { UnitType = UnitType.Pixel, Value = 300 };

            var inner = new MeasuredGrid(new Grid201606 { ColSpan = 1, RowSpan = 1, Columns = new[] { Unit(GridUnitType.Star, 1) }, Rows = new[] { Unit(GridUnitType.Auto, 0) } }, null, columns, rows);
            // A percentage of 100 asks for the full size of the containing cell.
            inner.Width = new Unit { UnitType = UnitType.Percentage, Value = 100 };
            inner.Height = new Unit { UnitType = UnitType.Percentage, Value = 100 };
            outer.Cells[0, 0] = new MeasuredGridCell();
            outer.Cells[0, 0].Controls.Add(inner);
            inner.Parent = outer;

            outer.Measure(400, 300);
            // Desired sizes are read after PerformPostMeasureActions. The expected results are an
            // inner width of 400 and an outer row height of 300, the whole height the grid was
            // given.
            outer.PerformPostMeasureActions();

            Assert.Equal(400, inner.DesiredWidth);
            Assert.Equal(300, outer.Rows[0].DesiredHeight);
        }

        [Fact]
        public void Grid_WithAControlSpanningTwoRows_GivesTheLastRowItsShareOfTheHeight()
        {
            var columns = new Pool<MeasuredColumn>(8, p => new MeasuredColumn(p));
            var rows = new Pool<MeasuredRow>(8, p => new MeasuredRow(p));
            // One Auto column and two Auto rows. The slider below starts in the first row and
            // spans both.
            var grid = new MeasuredGrid(new Grid201606 { Columns = new[] { Unit(GridUnitType.Auto, 0) }, Rows = new[] { Unit(GridUnitType.Auto, 0), Unit(GridUnitType.Auto, 0) } }, null, columns, rows);
            grid.Width = new Unit { UnitType = UnitType.Pixel, Value = 400 };

            var view = new View();
            var slider = new MeasuredControl(view, new NumberSlider201606 { ColSpan = 1, RowSpan = 2 });
            view.MeasuredControl = slider;
            slider.Width = new Unit { UnitType = UnitType.Pixel, Value = 120 };
            slider.Height = new Unit { UnitType = UnitType.Pixel, Value = 60 };
            grid.Cells[0, 0] = new MeasuredGridCell();
            grid.Cells[0, 0].Controls.Add(slider);
            // The spanning slider is listed in RowSpanControls as well as in its cell.
            grid.RowSpanControls.Add(slider);
            slider.Parent = grid;

            grid.Measure(400, 300);
            grid.PerformPostMeasureActions();

            // The slider's 60 pixels over two rows are expected to give the second row 60 / 2 =
            // 30.
            Assert.Equal(30, grid.Rows[1].DesiredHeight);
        }
    }
}
