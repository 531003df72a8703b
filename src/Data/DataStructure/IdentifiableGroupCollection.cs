/*
 * Holds the groups of a data block by name and serialises them as a Groups XML element. A new
 * group gets the main data owner and the parent block. If it is not yet initialised, its rules are
 * started in Checking mode or it is set off route in Checked mode. Reading hands each group
 * element to the group the parent block returns for its identifier, and writing emits nothing for
 * an empty collection.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
  public class IdentifiableGroupCollection : NamedDataObjectCollection<Group>,
                                             IGroupCollection,
                                             IXmlSerializable
  {
    const string xmlElementName = "Groups";
    private DataBlock _parentBlock;

    protected internal IdentifiableGroupCollection(DataBlock parentBlock) : base(parentBlock.OwnerName)
    {
      _parentBlock = parentBlock;
    }

    protected override Group CreateItem(IObjectDefinition definition, CheckMode mode)
    {
      var groupdef = definition as IGroupDefinition;
      var group = CreateGroup(groupdef);
      InitGroup(group, mode);
      return group;
    }

    /// <summary>
    /// Gets the parent block.
    /// </summary>
    /// <value>The parent block.</value>
    protected internal DataBlock ParentBlock
    {
      get
      {
        return _parentBlock;
      }
    }

    /// <summary>
    /// Each group takes the value current when it is created, and this code does not pass later
    /// changes on to it.
    /// </summary>
    protected internal IMainDataOwner MainDataOwner
    {
      get;
      set;
    }

    protected virtual Group CreateGroup(IGroupDefinition groupdef)
    {
      return new Group(groupdef);
    }

    protected virtual void InitGroup(Group group, CheckMode mode)
    {
      group.MainDataOwner = MainDataOwner;
      group.Parent = ParentBlock;
      CheckIfNeeded(group, mode);
    }


    /// <summary>
    /// Runs only when a group is created, because this collection does not override GetItem the way
    /// the field collection does.
    /// </summary>
    protected virtual void CheckIfNeeded(Group group, CheckMode mode)
    {
      if ((group != null) && (!group.IsInitialized))
      {
        switch (mode)
        {
          case CheckMode.Checking:
            group.InitExecuteRules();
            break;
          case CheckMode.Checked:
            group.SetOffRoute();
            break;
        }
      }
    }

    #region IXmlSerializable Members

    /// <summary>
    /// Returns null as the IXmlSerializable convention expects, so no schema is described.
    /// </summary>
    public XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(XmlReader reader)
    {
      if (reader.IsStartElement(xmlElementName))
      {
        // Read first because an empty Groups element has no end tag, so ReadEndElement is called
        // only for a non-empty one.
        var isEmptyElement = reader.IsEmptyElement;

        // Read in all attributes and elements
        reader.ReadStartElement();

        if (!isEmptyElement)
        {
          while (Group.IsGroupAhead(reader, out var identifier))
          {
            (ParentBlock.GetLocalObject(ObjectStructure.Group, identifier) as Group).ReadXml(reader);
          }

          reader.ReadEndElement();
        }
      }
    }

    public static bool Skip(XmlReader reader)
    {
      return XmlUtil.SkipElement(reader, xmlElementName);
    }


    public void WriteXml(XmlWriter writer)
    {
      // An empty collection writes no element, so a later ReadXml finds no Groups element and
      // leaves the collection as it is.
      if (Count > 0)
      {
        writer.WriteStartElement(xmlElementName);
        {
          using (var enumerator = GetEnumerator())
          {
            while (enumerator.MoveNext())
            {
              enumerator.Current.WriteXml(writer);
            }
          }
        }
        writer.WriteEndElement();
      }
    }

    #endregion
    public static bool GroupsAhead(XmlReader reader)
    {
      return reader.IsStartElement(xmlElementName);
    }
    #region IGroupCollection Members

    IEnumerator<IGroup> IEnumerable<IGroup>.GetEnumerator()
    {
      return new EnumeratorConvertor<Group, IGroup>(GetEnumerator());
    }

    #endregion
  }
}
