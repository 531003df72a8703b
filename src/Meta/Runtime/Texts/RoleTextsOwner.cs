/*
 * Internal list of the kinds of object that can own role texts, from fields through to modes.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    internal enum RoleTextsOwner
    {
        Field,
        Group,
        Category,
        Datamodel,
        Condition,
        ElseBranch,
        SpecialAnswer,
        Mode
    }
}
