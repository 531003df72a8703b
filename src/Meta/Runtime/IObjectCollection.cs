/*
 * Contract for the objects declared in a scope. It enumerates the object kinds it holds and
 * supports lookup by kind and name, one collection per kind, special answer settings, and finding
 * field and check names from numeric ids.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Types;
using ISpecialAnswerSettingCollection = PritaNor.Blaise.Meta.Runtime.Types.ISpecialAnswerSettingCollection;

namespace PritaNor.Blaise.Meta.Runtime
{
    public interface IObjectCollection : IMetaEntityScopeItem, IEnumerable<ObjectStructure>
    {
        bool Contains(ObjectStructure kind);

        IObjectDefinition GetObject(ObjectStructure kind, string name);

        IIdentifiableObjectCollection GetCollection(ObjectStructure kind);

        ISpecialAnswerSettingCollection SpecialAnswerSettings { get;}

        // Special Answers of the form <setname>Nin<type>
        string SpecialAnswerSetName { get;}

        string GetFieldName(int id);

        string GetCheckName(int id);
    }
}
