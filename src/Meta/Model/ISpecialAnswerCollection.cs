/*
 * Named list of special answers that is a meta object. Entries are added or inserted by name, and
 * IsValidSpecialAnswer tests a name.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
namespace PritaNor.Blaise.Meta.Model
{
  public interface ISpecialAnswerCollection : INamedList<ISpecialAnswer>, IMetaObject
  {
    bool IsValidSpecialAnswer(
      string name
    );
    ISpecialAnswer Add(
      string name
    );
    ISpecialAnswer Insert(
      int index,
      string name
    );
  }
}
