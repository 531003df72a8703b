/*
 * A role identified by its name, with a description.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface IRole
    {
        string Name { get; }
        string Description { get; }
    }
}
