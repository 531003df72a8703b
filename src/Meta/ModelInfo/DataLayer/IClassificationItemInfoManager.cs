/*
 * Contract for storing classification items keyed by type name and string code, with lookups of
 * one item, its content, or the children under a parent code.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public interface IClassificationItemInfoManager
    {
        void Delete();

        void Add(ClassificationItemInfo value);

        string GetContentByCode(string typeName, string code);

        ClassificationItemInfo GetItemByCode(string typeName, string code);

        IList<ClassificationItemInfo> GetChildrenByParentCode(string typeName, string parentCode);
    }
}
