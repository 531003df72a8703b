/*
 * Contract for storing category entries and looking them up by type name and integer code.
 */
namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public interface ICategoryInfoManager
    {
        void Delete();

        void Add(CategoryInfo value);

        string GetContentByCode(string typeName, int code);

        CategoryInfo GetItemByCode(string typeName, int code);
    }
}
