/*
 * Defines a watermark input control for lookups that binds only to field object definitions. It
 * registers ten fixed system text keys.
 */
using System;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Layout.Types;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Actions;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;

namespace PritaNor.Blaise.Layout.Controls
{
    public class LookupControl : WatermarkInputControl
    {
        public override ControlKind Kind
        {
            get { return ControlKind.LookupControl; }
        }

        public override bool Supports(ObjectDefinitionKind kind)
        {
            // Any other kind of object definition is rejected.
            return kind == ObjectDefinitionKind.Field;
        }

        protected override void InitSystemTexts(ValueType valuetype)
        {
            // The keys are added in this order, whatever the valuetype argument holds.
            this.AddSystemText("txtSearch");
            this.AddSystemText("txtEnterSearchTerm");
            this.AddSystemText("txtSearchTerm");
            this.AddSystemText("txtSelectRow");
            this.AddSystemText("txtOk");
            this.AddSystemText("txtCancel");
            this.AddSystemText("txtNext");
            this.AddSystemText("txtPrevious");
            this.AddSystemText("txtSearchReturned");
            this.AddSystemText("txtCurrentResults");
        }

        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }
    }
}
