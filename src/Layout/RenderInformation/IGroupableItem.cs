using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// A page is grouped in groupableitems, which is a subset of data.
    /// </summary>
    public interface IGroupableItem
    {
        /// <summary>
        /// These are the naming and array position details of a page subset.
        /// </summary>
        string LocalName { get; }
        string Name { get; }
        string TypeName { get; }
        ObjectStructure ObjectStructure { get; }
        int ArrayIndex { get; }
        string ArrayName { get; }
    }
}
