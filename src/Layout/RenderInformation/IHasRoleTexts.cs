using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// In general, all actual RenderInformation-live objects IHasRoleText, 
    /// like the definition-side counterpart (IHasRoleTextDefinitions).
    /// </summary>
    public interface IHasRoleTexts
    {
        /// <summary>
        /// These are the role texts keyed by role name.
        /// </summary>
        Dictionary<string, string> RoleTexts
        {
            get;
        }

        bool RoleTextExists(string role);

        string GetRoleText(string role);
    }
}
