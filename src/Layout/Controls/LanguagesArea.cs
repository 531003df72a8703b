/*
 * A multi-placeholder area of kind LanguagesArea whose arrangement defaults to Space in
 * InitProperties. ShouldSerializeArrangementProperty passes that same Space value as the reference
 * when deciding whether the arrangement is written.
 */
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Layout.Controls
{
    public class LanguagesArea : MultiPlaceholder
    {
        public override ControlKind Kind
        {
            get { return ControlKind.LanguagesArea; }
        }

        protected override void InitProperties()
        {
            base.InitProperties();

            Arrangement.TypedValue.ArrangementType = PlaceholderArrangementType.Space;
        }

        public override bool ShouldSerializeArrangementProperty()
        {
            var arrangement = GetArrangement();
            return arrangement.ShouldSerializeValueAsString(PlaceholderArrangementType.Space);
        }
    }
}
