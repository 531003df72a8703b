/*
 * List of per-mode role texts that is also a meta object. Entries are created from a mode name,
 * either added or inserted at a position, and are found by mode name.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IModeRoleTextsCollection : IList<IModeRoleTexts>, IMetaObject
  {
    IModeRoleTexts Add(string mode);
    IModeRoleTexts Insert(int index, string mode);
    int IndexOf(string mode);
  }
}
