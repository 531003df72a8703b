/*
 * Defines bit-flag template kinds, so one value can select several kinds at once. Each named kind
 * is a distinct power of two from 1 to 33554432, combined with bitwise OR and tested with HasFlag
 * or &. For example, MasterPageTemplate | FieldPaneTemplate is 3.
 */
using System;

namespace PritaNor.Blaise.Layout.Shared
{
    [Flags]
    public enum TemplateFilter
    {
        /// <summary>
        /// Zero selects nothing; HasFlag(None) returns true for any value, so test it with equality
        /// instead.
        /// </summary>
        None = 0,
        MasterPageTemplate = 1,
        FieldPaneTemplate = 2,
        DataValueTemplate = 4,
        ResponseValueTemplate = 8,
        CategoryTemplate = 16,
        SpecialAnswerTemplate = 32,
        TableTemplate = 64,
        RowTemplate = 128,
        ColumnHeaders = 256,
        ColumnHeaderTemplate = 512,
        CategoryColumnHeaderTemplate = 1024,
        SpecialAnswerColumnHeaderTemplate = 2048,
        OtherSpecifyColumnHeaderTemplate = 4096,
        OtherCategoryColumnHeaderTemplate = 8192,
        RowHeaders = 16384,
        RowHeaderTemplate = 32768,
        FieldRowHeaderTemplate = 65536,
        OtherSpecifyRowHeaderTemplate = 131072,
        OtherSpecifyTemplate = 262144,
        OtherCategoryTemplate = 524288,
        CustomPages = 1048576,
        ErrorPageTemplate = 2097152,
        IntroPageTemplate = 4194304,
        ReceiptPageTemplate = 8388608,
        FieldPropertyTemplate = 16777216,
        /// <summary>
        /// The highest bit in use is 2^25, well inside the int range.
        /// </summary>
        RowGroupColumnHeaderTemplate = 33554432,
        /// <summary>
        /// Each suffix-free alias has exactly the value of its Template member, so MasterPage ==
        /// MasterPageTemplate and ToString may print either name.
        /// </summary>
        Category = CategoryTemplate, CategoryColumnHeader = CategoryColumnHeaderTemplate, ColumnHeader = ColumnHeaderTemplate, DataValue = DataValueTemplate, ErrorPage = ErrorPageTemplate, FieldPane = FieldPaneTemplate, FieldRowHeader = FieldRowHeaderTemplate, IntroPage = IntroPageTemplate, MasterPage = MasterPageTemplate, OtherCategory = OtherCategoryTemplate, OtherCategoryColumnHeader = OtherCategoryColumnHeaderTemplate, OtherSpecify = OtherSpecifyTemplate, OtherSpecifyColumnHeader = OtherSpecifyColumnHeaderTemplate, OtherSpecifyRowHeader = OtherSpecifyRowHeaderTemplate, ReceiptPage = ReceiptPageTemplate, ResponseValue = ResponseValueTemplate, Row = RowTemplate, RowGroupColumnHeader = RowGroupColumnHeaderTemplate, RowHeader = RowHeaderTemplate, SpecialAnswer = SpecialAnswerTemplate, SpecialAnswerColumnHeader = SpecialAnswerColumnHeaderTemplate, Table = TableTemplate,
    }
}
