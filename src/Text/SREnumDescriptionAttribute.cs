/*
 * Resolves a resource key to display text when the attribute is built, and lets an enum value be
 * shown by that text. GetDescription finds the enum member by its name and returns the attribute's
 * resolved text, or the member name if the attribute is absent.
 */
using System;
using System.Text;

namespace PritaNor.Blaise.Text
{
    /// <summary>
    /// Enum description attribute whose text is a resource key.
    /// </summary>
    [AttributeUsage( AttributeTargets.All, Inherited=true, AllowMultiple=false ) ]
    public class SREnumDescriptionAttribute : Attribute
    {
        string _description;
        public SREnumDescriptionAttribute( string key )
        {
            // The key is resolved when reflection creates the attribute, so the text is in the
            // language selected at that moment.
            _description = SR.GetString(key);
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public static string GetDescription( Enum en )
        {
            // GetMember looks up the name from ToString; a combined flags value ("A, B") or an
            // undefined number matches no member, so the plain ToString text is returned.
            System.Reflection.MemberInfo[] memInfo = en.GetType().GetMember(en.ToString());
            if ((memInfo != null) && (memInfo.Length > 0))
            {
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(SREnumDescriptionAttribute), false);
                if ((attrs != null) && (attrs.Length > 0))
                    return ((SREnumDescriptionAttribute)attrs[0]).Description;
            }
            return en.ToString();
        }
    }
}
