using System;

namespace PritaNor.Blaise.Security.Shared
{
    /// <summary>
    /// Gets the action value for each function on the object and its children. This is not the way WCF operates.
    /// The WpfClient is object orientated and does not interlace in the WebServices.
    /// Can be made more eloberate.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class,AllowMultiple=false)]
    public class ObjectAuthorizeAttribute : Attribute
    {
        /// <summary>
        /// Separator between a prefix and an action, matching the dots in SecurityHierarchy node
        /// names.
        /// </summary>
        public const string PrefixJoinCharacter = ".";
        
        /// <summary>
        /// Gets or sets the prefix of the action (default is empty)
        /// </summary>
        public string ActionPrefix { get; set; }
       
        /// <summary>
        /// Gets or sets the strictness of checking the current identity (default is true)
        /// </summary>
        public bool CheckAccess { get; set; }

        /// <summary>
        /// With no named arguments the attribute checks access and uses an empty, non-null prefix.
        /// </summary>
        public ObjectAuthorizeAttribute()
        {
            this.CheckAccess = true;
            this.ActionPrefix = string.Empty;
        }
    }
}
