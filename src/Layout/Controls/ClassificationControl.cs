/*
 * An input control with a watermark for field-property classification definitions, the only
 * definition kind it supports. It registers the search, OK and cancel system texts whatever value
 * type it receives.
 */
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Types;

using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls
{
    public class ClassificationControl : WatermarkInputControl

    {
        #region Overrides / Overloads
        
        public override ControlKind Kind
        {
            get { return ControlKind.ClassificationControl; }
        }

        public override bool Supports(ObjectDefinitionKind kind)
        {
            return kind == ObjectDefinitionKind.FieldPropertyClassification;
        }

        protected override void InitSystemTexts(ValueType valuetype)
        {
            AddSystemText("txtSearch");
            AddSystemText("txtOk");
            AddSystemText("txtCancel");
        }

        /// <summary>
        /// Returns a new definition on each call.
        /// </summary>
        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }
        #endregion
    }
}
