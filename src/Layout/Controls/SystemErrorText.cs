using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    ///<summary>
    /// a special system texts that is source to unexpected system errors - nontranslatable<br/>
    /// occurs only as visibleElement in surveys, not in resourceset<br/>
    ///</summary>
    public class SystemErrorText : GeneralTextControl
    {
        /// <summary>
        /// Gets an object representing the kind of this control.
        /// </summary>
        public override ControlKind Kind
        {
            get { return ControlKind.SystemErrorText; }
        }

        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            StyleableFontDefinition def = new StyleableFontDefinition(false);
            // Error texts default to bold so they stand out from normal question text.
            def.Bold.SetTypedExplicit(true);
            return def;
        }

        /// <summary>
        /// Initializes custom properties.<br/>
        /// This method is used within the ctor
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            //Keep the base's text property - useful for preview mode
            Text.SetTypedExplicit(new RichText("System Error Text"));
            //hide this property
            Text.ShowInPropertyGrid = false;
        }

        /// <summary>
        /// not allowed for a system error text.
        /// </summary>
        public override bool ShouldSerializeRichTextProperty()
        {
            return false;
        }

    }
}
