/*
 * Internal list of the kinds of meta object that role texts can belong to, numbered from zero.
 */
namespace PritaNor.Blaise.Meta.Model
{
    internal enum RoleTextsOwner
    {
        Field = 0,
        Group = 1,
        Category = 2,
        Datamodel = 3,
        Condition = 4,
        ElseBranch = 5,
        SpecialAnswer = 6,
        Mode = 7
    }
}
