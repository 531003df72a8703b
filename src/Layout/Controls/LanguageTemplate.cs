/*
 * Defines a template for language page parts; its default content is whatever the base template
 * creates, followed by one LanguageButton.
 */
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    public class LanguageTemplate : PritaNor.Blaise.Layout.Controls.AutomaticPagePartTemplate
    {
        public LanguageTemplate() : this(false)
        {
        }

        public LanguageTemplate(bool createDefault)
            : base(true, ControlRestrictionMode.None)
        {
        }

        public override PritaNor.Blaise.Layout.Shared.TemplateTarget AppliesTo
        {
            get
            {
                return PritaNor.Blaise.Layout.Shared.TemplateTarget.Language;
            }
        
        }

        public override void CreateBlaiseDefault(int index)
        {
            base.CreateBlaiseDefault(index);
            // Added after the base default, so the button comes last in Items.
            this.Items.Add(new PritaNor.Blaise.Layout.Controls.LanguageButton());
        }
    }
}
