using System;
using System.Text;
using System.ComponentModel;

namespace PritaNor.Blaise.Text
{
	/// <summary>
	/// Category attribute whose name is a resource key.
	/// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple=false, Inherited=true)]
    public class SRCategoryAttribute :  CategoryAttribute
    {
        public SRCategoryAttribute( string name) : base( name )
        {
        }

        /// <summary>
        /// CategoryAttribute calls this to resolve the name. Here the name is used as a resource
        /// key.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            return SR.GetString(value);
        }

	}
}
