/*
 * A language with a name and a description, where IsActive flags whether the language is active.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface ILanguage
    {
        string Name { get; }
        string Description { get; }
        bool IsActive { get; }
    }
}
