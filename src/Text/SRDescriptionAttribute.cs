using System;
using System.Text;
using System.ComponentModel;

namespace PritaNor.Blaise.Text
{
    /// <summary>
    /// The SRDescriptionAttribute handles localization of the DescriptionText.  
    /// The text passed to the constructor is used as resource key; on first
    /// access of Description it is replaced by the localized text.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple=false, Inherited=true)]
    public class SRDescriptionAttribute : DescriptionAttribute
    {
        bool localized = false;

        public SRDescriptionAttribute( string text) : base( text )
        {
        }

        public override string Description
        {
            get
            {
                if( !localized )
                {
                    // The flag is set before the lookup, so the lookup runs at most once. The key
                    // is overwritten by the text, so a later language switch does not change it.
                    localized = true;
                    DescriptionValue = SR.GetString(DescriptionValue); ;
                }

                return base.Description;
            }
        }
	}
}
