/*
 * Describes one field on a rendered page, shaped for XmlSerializer: its value type, allowed
 * special answers, categories, origin, criticality, required flag and type name. The constructor
 * sets the defaults for origin, type name and the required flag. The ShouldSerialize methods write
 * those attributes only when they differ from the defaults. Collections are created lazily with
 * this field as their parent. ClosedAnswerOptions is built once from Categories and
 * AllowedSpecialAnswers, so those two are the collections to edit. Typed accessors such as
 * EnumerationType return null unless ValueType has that runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XS=System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using VT=PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
  public class FieldDefinition : RouteItemDefinition, IFieldDefinition, IName, IHasValueType
  {
    SpecialAnswerDefinitionCollection _allowedSpecialAnswers;
    CategoryDefinitionCollection _categories;
    ClosedAnswerOptionDefinitionCollection _closedAnswers;
    FieldPropertyDefinitionCollection _fieldProperties;
    VT.ValueType _valueType;
    List<RouteMethod> _usedRouteMethods = new List<RouteMethod>();
    FieldOrigin _origin;
    bool _isCritical = false;
    string _typeName;
    bool _isRequired;

    public FieldDefinition()
    {
      // These defaults match the ShouldSerialize checks below: a Route origin, an empty type name
      // and a required field are all left out of the XML.
      _origin = FieldOrigin.Route;
      _typeName = string.Empty;
      _isRequired = true;
    }

    public FieldDefinition(VT.ValueType valueType)
      : this()
    {
      ValueType = valueType;
    }

    /// <summary>
    /// The element name tells XmlSerializer which ValueType subclass to create, and an instance of
    /// the plain base ValueType is written as UnknownValueType. Any new subclass needs its own
    /// entry in this list.
    /// </summary>
    [XS.XmlElement(typeof(PritaNor.Blaise.Meta.ValueTypes.ClassificationPseudoType))]
    [XS.XmlElement(typeof(PritaNor.Blaise.Meta.ValueTypes.DateType))]
    [XS.XmlElement(typeof(PritaNor.Blaise.Meta.ValueTypes.EnumerationType))]
    [XS.XmlElement(typeof(PritaNor.Blaise.Meta.ValueTypes.IntegerType))]
    [XS.XmlElement(typeof(PritaNor.Blaise.Meta.ValueTypes.RealType))]
    [XS.XmlElement(typeof(PritaNor.Blaise.Meta.ValueTypes.SetType))]
    [XS.XmlElement("UnknownValueType", typeof(PritaNor.Blaise.Meta.ValueTypes.ValueType))]
    [XS.XmlElement(typeof(PritaNor.Blaise.Meta.ValueTypes.TimeType))]
    [XS.XmlElement(typeof(PritaNor.Blaise.Meta.ValueTypes.StringType))]
    public VT.ValueType ValueType
    {
      get { return _valueType; }
      set { _valueType = value; }
    }

    public VT.ClassificationPseudoType ClassificationType { get { return ValueType as VT.ClassificationPseudoType; } }

    public VT.EnumerationType EnumerationType { get { return ValueType as VT.EnumerationType; } }

    public VT.IntegerType IntegerType { get { return ValueType as VT.IntegerType; } }

    public VT.SetType SetType { get { return ValueType as VT.SetType; } }

    public VT.StringType StringType { get { return ValueType as VT.StringType; } }

    public VT.RealType RealType { get { return ValueType as VT.RealType; } }

    /// <summary>
    /// Return true if this represents a field type for which Blaise expects user to
    /// specify a maxlength.
    /// </summary>
    public bool HasOpenType
    { get { return ValueType.DataType == Blaise.Meta.ValueTypes.DataType.String && !StringType.MaxLength.HasValue; } }

    [XS.XmlArrayItem(typeof(SpecialAnswerDefinition))]
    public SpecialAnswerDefinitionCollection AllowedSpecialAnswers
    {
      get
      {
        // The collection is created on first read, so calling ShouldSerializeAllowedSpecialAnswers
        // also creates it. The field passes itself in so that each special answer added gets this
        // field as its Parent.
        if (_allowedSpecialAnswers == null) _allowedSpecialAnswers = new SpecialAnswerDefinitionCollection(this);
        return _allowedSpecialAnswers;
      }
    }
    public bool ShouldSerializeAllowedSpecialAnswers()
    {
      return AllowedSpecialAnswers.Count > 0;
    }

    [AllowInExpressionAttribute()]
    public bool IsSpecialAnswerAllowed(string specialAnswer)
    {
      // Reads the backing field rather than the property, so a check never creates the collection.
      // A null answer or a missing collection gives false. Names match ignoring case, so "dk"
      // matches a special answer named "DK".
      return _allowedSpecialAnswers != null &&
        specialAnswer != null &&
        _allowedSpecialAnswers.Any(spec => spec.Name.Equals(specialAnswer, StringComparison.OrdinalIgnoreCase));
    }

    [XS.XmlArrayItem(typeof(CategoryDefinition))]
    public CategoryDefinitionCollection Categories
    {
      get
      {
        if (_categories == null) _categories = new CategoryDefinitionCollection(this);
        return _categories;
      }
    }

    /// <summary>
    /// Not serialized, because it is derived from Categories and AllowedSpecialAnswers, which are.
    /// Once built, it is cached and keeps referring to the two collection instances it was built
    /// from.
    /// </summary>
    [XS.XmlIgnore()]
    public ClosedAnswerOptionDefinitionCollection ClosedAnswerOptions
    {
      get
      {
        if (_closedAnswers == null)
        {
          _closedAnswers = new ClosedAnswerOptionDefinitionCollection(Categories, AllowedSpecialAnswers);
        }
        return _closedAnswers;
      }
    }

    public List<RouteMethod> UsedRouteMethods { get { return _usedRouteMethods; } }

    [XS.XmlAttributeAttribute()]
    public FieldOrigin Origin
    {
      get { return _origin; }
      set { _origin = value; }
    }
    /// <summary>
    /// Route is the default origin, so only other origins are written.
    /// </summary>
    public bool ShouldserializeOrigin()
    {
      return Origin != FieldOrigin.Route;
    }

    [XS.XmlAttributeAttribute()]
    public bool IsCritical
    {
      get { return _isCritical; }
      set { _isCritical = value; }
    }
    /// <summary>
    /// False is the default, so the attribute is written only when it is true.
    /// </summary>
    public bool ShouldSerializeIsCritical()
    { return IsCritical; }

    [XS.XmlAttributeAttribute()]
    public bool IsRequired
    {
      get { return _isRequired; }
      set { _isRequired = value; }
    }
    /// <summary>
    /// Required is the default, so the attribute is written only when it is false.
    /// </summary>
    public bool ShouldSerializeIsRequired()
    {
      return !IsRequired;
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string TypeName
    {
      get { return _typeName; }
      set { _typeName = value; }
    }
    public bool ShouldSerializeTypeName()
    {
      return !string.IsNullOrEmpty(TypeName);
    }

    [PritaNor.Blaise.Layout.Shared.DisallowInExpressionAttribute()]
    public override ObjectDefinitionKind Kind
    { get { return ObjectDefinitionKind.Field; } }

    /// <summary>
    /// Excluded from the XML; it is created on first read with this field as its parent.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore()]
    public FieldPropertyDefinitionCollection FieldProperties
    {
      get
      {
        if (_fieldProperties == null)
        {
          _fieldProperties = new FieldPropertyDefinitionCollection(this);
        }
        return _fieldProperties;
      }
    }

    #region IFieldDefinition Members

    /// <summary>
    /// Exposes Categories through IFieldDefinition as the same collection instance, not a copy.
    /// </summary>
    public IEnumerable<IBaseCategoryDefinition> GetCategories()
    {
      return Categories;
    }

    #endregion
  }
}
