/*
 * Exposes a read-only Name, which IDataValueObject inherits to identify its object.
 */
namespace PritaNor.Blaise.Layout.RenderInformation
{
    public interface IName
    {
        string Name { get; }
    }
}
