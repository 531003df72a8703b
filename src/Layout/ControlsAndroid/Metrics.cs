/*
 * Holds integer layout constants: minimum widths and heights for each control kind, and extra
 * width and height amounts for several kinds.
 */
namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public static class Metrics
    {
        /// <summary>
        /// These values carry no unit in the code. Being const, they are copied into calling code
        /// at compile time, so a caller built separately must be rebuilt to see a changed value.
        /// </summary>
        public const int MinLabelHeight = 20;
        public const int MinLabelWidth = 10;
        public const int MinParallelTabHeight = 35;
        public const int ParallelItemBorderWidth = 10;

        public const int MinTextBoxHeight = 20;
        public const int MinTextBoxWidth = 20;

        public const int MinButtonHeight = 35;
        public const int MinButtonWidth = 40;

        public const int DefaultTextBoxCharLength = 10;

        /// <summary>
        /// The extra amounts come in width and height pairs for each control kind, with width
        /// listed first.
        /// </summary>
        public const int TextBoxWidthToAdd = 30;
        public const int TextBoxHeightToAdd = 5;

        public const int DropDownWidthToAdd = 30;
        public const int DropDownHeightToAdd = 15;

        public const int ButtonWidthToAdd = 5;
        public const int ButtonHeightToAdd = 1;

        public const int LabelWidthToAdd = 2;
        public const int LabelHeightToAdd = 1;

        public const int MinRadioButtonWidth = 30;
        public const int MinRadioButtonHeight = 30;

        public const int MinCheckBoxWidth = 30;
        public const int MinCheckBoxHeight = 20;

        public const int MinSliderHeight = 50;
        public const int MinSliderWidth = 30;

        public const int DefaultFontHeight = 12;

        public const int LanguageSelectorHeightToAdd = 15;
        public const int LanguageSelectorWidthToAdd = 5;
    }
}
