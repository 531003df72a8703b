/*
 * Named list of special answer setting collection definitions that is a meta object. New
 * definitions are created by name, either added or inserted at a position.
 */
namespace PritaNor.Blaise.Meta.Model
{
  public interface ISpecialAnswerSettingCollectionDefinitionCollection : INamedList<ISpecialAnswerSettingCollectionDefinition>, IMetaObject
  {
    ISpecialAnswerSettingCollectionDefinition Add(string name);
    ISpecialAnswerSettingCollectionDefinition Insert(int index, string name);
  }
}
