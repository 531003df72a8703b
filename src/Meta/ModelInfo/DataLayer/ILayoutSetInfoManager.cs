/*
 * Contract for reading all layout sets, or one by name.
 */
namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public interface ILayoutSetInfoManager
    {
        System.Collections.Generic.IEnumerable<LayoutSetInfo> Read();

        LayoutSetInfo ReadByName(string name);
    }
}
