/*
 * Holds the field-property definitions of a prepared meta entity, seeded at construction with one
 * IsVisited definition of enumeration type TBoolean. Init(fieldProperties) rebuilds the set from a
 * model collection: it registers each property's type with the entity's local types and maps its
 * data kind by enum member name. XML is written only when IsUserDefined holds, and read only when
 * this collection's start element comes next. Checksums take in the definitions, chosen per
 * checksum kind, only when more than one definition exists.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using TypeStructure = PritaNor.Blaise.Meta.Runtime.Types.TypeStructure;

namespace PritaNor.Blaise.Meta.Runtime
{
  internal class FieldPropertyDefinitionCollection : IdentifiableSerializableMetaEntityCollection<FieldPropertyDefinition, IFieldPropertyDefinition>,
        IFieldPropertyDefinitionCollection
  {
    /// <summary>
    /// The base collection receives false, and the parameterless Init then adds the IsVisited
    /// entry, so every collection built here starts with exactly one item.
    /// </summary>
    internal FieldPropertyDefinitionCollection()
      : base(false)
    {
      Init();
    }

    internal void Init()
    {
      // The entry takes the collection's MetaEntity as it is at the moment Init runs.
      base.Add(new FieldPropertyDefinition
      {
        Name = "IsVisited",
        TypeName = new SystemTypeName(TypeStructure.Enumeration) { Name = "TBoolean" },
        MetaEntity = this.MetaEntity
      }
      );
    }

    internal void Init(PritaNor.Blaise.Meta.Model.IFieldPropertyDefinitionCollection fieldProperties)
    {
      if (fieldProperties != null)
      {
        // When the model defines its own IsVisited, base.Clear removes every entry, including the
        // seeded one, so the loop cannot add a second IsVisited. Otherwise the seeded entry stays
        // and the model entries are added after it.
        if (fieldProperties.IndexOf("IsVisited") >= 0)
        {
          base.Clear();
        }
        LocalTypeCollection collection = this.MetaEntity.LocalTypes as LocalTypeCollection;
        foreach (PritaNor.Blaise.Meta.Model.IFieldPropertyDefinition definition in fieldProperties)
        {
          FieldPropertyDefinition newDefinition = new FieldPropertyDefinition { Name = definition.Name };
          // The type is registered under a qualified name, for example FieldProperties.Status for
          // a property named Status, and the returned type name is stored on the definition.
          newDefinition.TypeName = collection.AddNonNameType(definition.BlaiseType, "FieldProperties." + definition.Name);
          // The data kind moves from the model enum to the runtime enum by member name, so both
          // enums need a member of the same name. If no name matches, Enum.Parse throws.
          newDefinition.DataKind = (FieldPropertyDataKind)Enum.Parse(typeof(FieldPropertyDataKind), Enum.GetName(typeof(PritaNor.Blaise.Meta.Model.FieldPropertyDataKind), definition.DataKind));
          base.Add(newDefinition);
        }
      }
    }

    public override void WriteXml(XmlWriter writer)
    {
      // When IsUserDefined is false nothing is written, not even the start element.
      if (IsUserDefined) base.WriteXml(writer);
    }

    public override void ReadXml(XmlReader reader)
    {
      // This matches what WriteXml produces for a collection that is not user defined: no element,
      // so nothing is read.
      if (IsStartElement(reader))
        base.ReadXml(reader);
    }

    /// <summary>
    /// Zero entries gives false. One entry gives true only if that entry's DataKind is Persistent.
    /// Two or more entries always give true.
    /// </summary>
    public bool IsUserDefined
    {
      get
      {
        return (base.Count == 1)
          ? base[0].DataKind == FieldPropertyDataKind.Persistent
          : base.Count > 1;
      }
    }

    protected override FieldPropertyDefinition GetNextItem(XmlReader reader)
    {
      return FieldPropertyDefinition.FieldPropertyDefinitionAhead(reader);
    }

    protected override string XmlStartElementName
    {
      get { return "FieldPropertyDefinitionCollection"; }
    }

    internal void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
    {
      // Nothing is added while the collection holds at most one definition.
      if (base.Count > 1)
      {
        List<string> keys = new List<string>();
        // Data uses only definitions that report themselves relevant for data. Rules takes every
        // key through AddSortedKeys. Any other kind yields no keys.
        switch (kind)
        {
          case ChecksumKind.Data:
            AddRelevantKeys(keys);
            break;
          case ChecksumKind.Rules:
            base.AddSortedKeys(keys);
            break;
        }
        if (keys.Count > 0)
        {
          // The section marker is written only when at least one key was selected, so an empty
          // selection leaves the checksum unchanged.
          checksum.Next("FieldPropertyDefinitions");
          foreach (string key in keys)
          {
            // Each key is looked up again by name, and missing indexes or null entries are
            // skipped.
            int index = base.IndexOf(key);
            if (index >= 0)
            {
              FieldPropertyDefinition definition = base.Items[index];
              if (definition != null)
              {
                definition.UpdateChecksum(checksum, kind, hasSpecialAnswers);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Walks the items in stored order and passes each definition relevant to the Data checksum to
    /// AddSortedKey along with the list.
    /// </summary>
    protected internal void AddRelevantKeys(List<string> keys)
    {
      foreach (FieldPropertyDefinition d in base.Items)
      {
        if (d.IsRelevant(ChecksumKind.Data))
        {
          base.AddSortedKey(keys, d);
        }
      }
    }

    #region IFieldPropertyDefinitionCollection Members

    /// <summary>
    /// The explicit interface members expose the base count and indexer through the model
    /// interface.
    /// </summary>
    int IFieldPropertyDefinitionCollection.Count
    {
      get { return base.Count; }
    }

    IFieldPropertyDefinition IFieldPropertyDefinitionCollection.this[int index]
    {
      get { return base[index]; }
    }

    #endregion
  }
}
