using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.RenderInformation.TextDefinitions
{
    public class ModeRoleTextsDefinitionCollection : IdentifiableCollection<ModeRoleTextsDefinition>
    {
        /// <summary>
        /// Copies the role texts for the specified mode to a target role text collection. Existing role texts in the target are removed.
        /// </summary>
        /// <param name="mode">the mode to copy the role texts of</param>
        /// <param name="target">the collection to copy the role texts to</param>
        public void CopyModeRoleTextsTo(string mode, RoleTextDefinitionCollection target)
        {
            int indexOfMode = IndexOf(mode);
            if (indexOfMode >=0)
            {
                this[indexOfMode].RoleTexts.CopyTo(target);
            }
        }
    }
}
