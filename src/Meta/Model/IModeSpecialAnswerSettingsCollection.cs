/*
 * List of per-mode special answer settings that is a meta object, with entries created, inserted
 * and found by mode name.
 */
using System.Collections.Generic;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IModeSpecialAnswerSettingsCollection : IList<IModeSpecialAnswerSettings>, IMetaObject
  {
    int IndexOf(string mode);
    IModeSpecialAnswerSettings Add(string mode);
    IModeSpecialAnswerSettings Insert(int index, string mode);
  }
}
