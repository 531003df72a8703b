/*
 * Named list of special answer settings for one mode, whose name is settable.
 */
namespace PritaNor.Blaise.Meta.Model
{
  public interface IModeSpecialAnswerSettings : IBaseSpecialAnswerSettingCollection, INamedList<ISpecialAnswerSetting>, IMetaObject
  {
    string Mode
    {
      get;
      set;
    }
  }
}
