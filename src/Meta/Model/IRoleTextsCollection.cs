/*
 * List of role texts that is a meta object. Entries are created from a role name, either added or
 * inserted at a position, and are found by role name.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IRoleTextsCollection : IList<IRoleTexts>, IMetaObject
  {
    IRoleTexts Add(string role);
    IRoleTexts Insert(int index, string role);
    int IndexOf(string role);
  }
}
