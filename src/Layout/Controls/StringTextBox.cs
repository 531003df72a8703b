using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// the StringTextBox allows a free alphanumeric textinput<br/>
    /// it does not have additional properties.<br/>
    /// No range check and no default text must be defined in the fields description.<br/>
    /// this can't be tested at design time as designtime changes cannot affect a blaise resource file.
    /// </summary>
    public class StringTextBox : PasswordCharInputControl
    {
        /// <summary>
        /// Gets an object representing the kind of this control.
        /// </summary>
        public override ControlKind Kind
        {
            get { return ControlKind.StringTextBox; }
        }

        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }

        /// <summary>
        /// The empty override stops the base control from creating system texts for the value type,
        /// since a free text box has no range or default to describe.
        /// </summary>
        protected override void InitSystemTexts(ValueType valuetype)
        {
            //redefines base method to prevent the generation of relevant texts
        }
    }
}
