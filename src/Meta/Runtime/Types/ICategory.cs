/*
 * One category of an enumeration, identified by an integer code and a name, with simple texts and
 * simple role texts.
 */
using PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public interface ICategory
    {
        int                     Code        { get; }
        string                  Name        { get; }

        ISimpleTextCollection         Texts       { get; }
        ISimpleRoleTextsCollection RoleTexts    { get; }
    }
}
