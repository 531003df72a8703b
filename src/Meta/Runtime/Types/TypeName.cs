/*
 * Serves as the common base for named type references that carry a name and a runtime
 * TypeStructure. Convert turns a model name type into a runtime reference: it starts with a
 * datamodel or library name, switches to a system type name when an undefined name matches a
 * built-in system type, and otherwise takes the structure from the unfolded type, falling back to
 * BlockName with the block's hierarchical name. GetTypeStructure maps model structures to runtime
 * ones by member name, and number types by their value DataType name. XML attributes and the
 * checksum both carry the name and the structure.
 */
using System;
using System.Xml;
using M=PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public abstract class TypeName : BaseTypeName, ITypeName
  {
    private string _name;
    private TypeStructure _typeStructure;

    private const string xmlTypeStructure = "TypeStructure";

    protected TypeName()
    : base()
    {
    }

    protected TypeName(TypeStructure typeStructure)
    : base()
    {
      _typeStructure = typeStructure;
    }

    public override TypeStructure TypeStructure
    {
      get
      {
        return _typeStructure;
      }
    }
    internal void SetTypeStructure(TypeStructure value)
    {
      _typeStructure = value;
    }

    public string Name
    {
      get { return _name; }
      internal set { _name = value; }
    }
    public void SetName(string value)
    {
      _name = value;
    }

    const string XmlName = "Name";

    /// <summary>
    /// The mapping goes by member name, so the runtime enum needs a member spelled like the model
    /// member or DataType; otherwise Enum.Parse throws. Name and Unknown are rejected with
    /// ArgumentException.
    /// </summary>
    internal static TypeStructure GetTypeStructure(M.IBlaiseType unfoldedType)
    {
      switch (unfoldedType.TypeStructure)
      {
        case M.TypeStructure.Name :
          throw new ArgumentException("Unexpected nametype"); 
        case M.TypeStructure.Number:
          var numberType = unfoldedType as M.INumberType;
          return (TypeStructure)Enum.Parse(typeof(TypeStructure), Enum.GetName(typeof(PritaNor.Blaise.Meta.ValueTypes.DataType), numberType.AsValueType.DataType));
        case M.TypeStructure.Unknown:
          throw new ArgumentException("Unexpected type " + Enum.GetName(typeof(M.TypeStructure), unfoldedType.TypeStructure));
        default:
          return (TypeStructure)Enum.Parse(typeof(TypeStructure), Enum.GetName(typeof(M.TypeStructure), unfoldedType.TypeStructure));
      }
    }

    internal static TypeName Convert(M.INameType nameType)
    {
      TypeName result;

      // A library reference is used when a library is named or when the name is declared inside a
      // library context; in the second case the library is taken from that context's name.
      if (String.IsNullOrEmpty(nameType.Library) && !(nameType.MainContext is M.ILibrary))
        result = new DatamodelTypeName();
      else
      {
        var ltn = new LibraryTypeName();
        ltn.Library = nameType.Library;
        if (string.IsNullOrEmpty(ltn.Library))
        {
          M.ILibrary li = nameType.MainContext as M.ILibrary;
          ltn.Library = li.Name;
        }
        result = ltn;
      }

      M.IBlaiseType unfolded = null;
      if (nameType.Definition == null)
      {
        // An undefined name that matches a system type replaces the datamodel or library result
        // built above.
        if (M.SystemContext.SystemTypes.ContainsType(nameType.Name))
        {
          result = new SystemTypeName(GetTypeStructure(M.SystemContext.SystemTypes[nameType.Name])) { Name = nameType.Name };
        }
        else if (nameType.DefinedType != null)
        {
          result.Name = nameType.Name;
          result.SetTypeStructure(GetTypeStructure(nameType.Unfold()));
        }
        else
        {
          throw new ArgumentException("Unable to convert nameType " + nameType.Name);
        }
      }
      else
      {
        // Only type definitions give a hierarchical name and an unfolded type; for any other
        // definition, unfolded stays null.
        if (nameType.Definition.DefinitionStructure == M.DefinitionStructure.Type)
        {
          var td = nameType.Definition as M.ITypeDefinition;
          result.Name = td.HierarchicalName;
          unfolded = nameType.Unfold();
        }
        // When unfolding reaches no concrete type, or the definition was not a type, the reference
        // becomes a block name.
        if (unfolded == null || unfolded.TypeStructure == M.TypeStructure.Name)
        {
          var bd = nameType.BlockType;
          result.Name = bd.HierarchicalName;
          result.SetTypeStructure(TypeStructure.BlockName);
        }
        else
        {
          result.SetTypeStructure(GetTypeStructure(unfolded));
        }

      }
      return result;
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      base.WriteXmlAttributes(writer);
      writer.WriteAttributeString(XmlName, this.Name);
      writer.WriteAttributeString(xmlTypeStructure, Enum.GetName(typeof(TypeStructure), this.TypeStructure));
    }

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      Name = reader.GetAttribute(XmlName);
      // Enum.Parse throws if the TypeStructure attribute is missing or names no member.
      _typeStructure = (TypeStructure)Enum.Parse(typeof(TypeStructure), reader.GetAttribute(xmlTypeStructure));
    }

    /// <summary>
    /// The order is fixed: base data first, then the name, then the numeric structure.
    /// </summary>
    internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
    {
      base.UpdateChecksum(checksum, kind, hasSpecialAnswers);
      checksum.Next(Name);
      checksum.Next((uint)TypeStructure);
    }
  }
}
