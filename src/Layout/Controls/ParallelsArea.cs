/*
 * A multi-placeholder area of kind ParallelsArea whose arrangement defaults to Space in
 * InitProperties. ShouldSerializeArrangementProperty passes that same Space value as the reference
 * when deciding whether the arrangement is written to XML.
 */
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    public class ParallelsArea : MultiPlaceholder
    {
        public override ControlKind Kind
        {
            get { return ControlKind.ParallelsArea; }
        }

        protected override void InitProperties()
        {
            base.InitProperties();

            Arrangement.TypedValue.ArrangementType = PlaceholderArrangementType.Space;
        }

        public override bool ShouldSerializeArrangementProperty()
        {
            PlaceholderArrangement arrangement = GetArrangement();
            return arrangement.ShouldSerializeValueAsString(PlaceholderArrangementType.Space);
        }
    }
}
