/*
 * Contract for reading all layout set groups, or one by name.
 */
namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public interface ILayoutSetGroupInfoManager
    {
        System.Collections.Generic.IEnumerable<LayoutSetGroupInfo> Read();

        LayoutSetGroupInfo ReadByName(string name);
    }
}
