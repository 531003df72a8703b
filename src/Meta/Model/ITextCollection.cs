/*
 * List of texts that is a meta object. Texts can be added or inserted, their position found by
 * language, or the text itself fetched by language.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
namespace PritaNor.Blaise.Meta.Model
{
  public interface ITextCollection : IList<IText>, IMetaObject
  {
    IText Add();
    IText Insert(
      int index
    );
    int IndexOf(
      string language
    );
    IText GetText(string language);
  }
}
