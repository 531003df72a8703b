using System.Text;
using System.ComponentModel;

namespace PritaNor.Blaise.Text
{
    /// <summary>
    /// Display name attribute whose name is a resource key.
    /// </summary>
    public class SRDisplayNameAttribute : DisplayNameAttribute
    {
        private string _displayName;

        public SRDisplayNameAttribute(string key)
        {
            // Resolved once, in the language selected when the attribute is constructed. A later
            // SetLanguage does not refresh it.
            _displayName = SR.GetString(key);
        }

        public override string DisplayName
        {
            get { return _displayName; }
        }

    }
}
