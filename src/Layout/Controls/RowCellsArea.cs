/*
 * A placeholder area for row cells that sets its arrangement type to ColumnText and leaves the
 * arrangement out of XML while it still matches that default.
 */
namespace PritaNor.Blaise.Layout.Controls
{
    #region Using Directives

    using PritaNor.Blaise.Layout.Types;

    #endregion

    public class RowCellsArea : MultiPlaceholder
    {
        protected override void InitProperties()
        {
            base.InitProperties();
            // The arrangement object is changed in place after the base setup, which replaces the
            // base's arrangement type.
            this.Arrangement.TypedValue.ArrangementType = PlaceholderArrangementType.ColumnText;
        }

        public override ControlKind Kind
        {
            get { return ControlKind.RowCellsArea; }
        }

        public override bool ShouldSerializeArrangementProperty()
        {
            return this.GetArrangement().ShouldSerializeValueAsString(PlaceholderArrangementType.ColumnText);
        }
    }
}
