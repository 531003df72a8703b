/*
 * A placeholder area for column headers whose arrangement defaults to a fixed arrangement with
 * value 1.
 */
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    public class ColumnHeadersArea : MultiPlaceholder
    {
        #region Overrides
        public ColumnHeadersArea()
            : base()
        { }

        protected override void InitProperties()
        {
            base.InitProperties();
            Arrangement.SetTypedExplicit(new PlaceholderArrangement(1, PlaceholderArrangementType.Fixed));
        }

        public override ControlKind Kind
        {
            get { return ControlKind.ColumnHeadersArea; }
        }

        /// <summary>
        /// Serialized only when the value or the arrangement type differs from the fixed, value 1
        /// default set in InitProperties.
        /// </summary>
        public override bool ShouldSerializeArrangementProperty()
        {
            // return true if arrangement is not the default
            return GetArrangement().Value != 1 ||
                   GetArrangement().ArrangementType != PlaceholderArrangementType.Fixed;
        }
        #endregion
    }
}
