/*
 * Holds a reference to a template as a set of named, non-styleable properties kept by the
 * PropertiesObject base, and exposes each one both as a Property object and as a plain XML
 * attribute. Name, Kind, ObjectName, FieldPropertyName and PlaceholderName are written through
 * SetTypedExplicit. Parameters is written as one string attribute and parsed back by the
 * collection's SetValue. CategoryName and SpecialAnswerName are alternate views of ObjectName that
 * read it back only for matching Kind values and are never emitted, so a saved reference carries
 * the value only as ObjectName. The collection class lets a list of these references be enumerated
 * as ITemplateReference.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Controls;

namespace PritaNor.Blaise.Layout.Controls
{
	[XmlRoot("TemplateReference")]
	public class TemplateReferenceProperty : PropertiesObject, ITemplateReference, ICloneable
	{
		// Properties
		internal const string NameName = "Name";
		internal const string KindName = "Kind";
		internal const string ParametersName = "Parameters";
		internal const string ObjectNameName = "ObjectName";
		internal const string FieldPropertyNameName = "FieldPropertyName";
		internal const string PlaceholderNameName = "PlaceholderName";
		
		public TemplateReferenceProperty() : base()
		{
		}

		/// <summary>
		/// Calls the base first, then registers the six properties under the keys that the
		/// accessors below look up. A key or type mismatch would make the accessor's as-cast return
		/// null.
		/// </summary>
		protected override void InitProperties()
		{
			base.InitProperties();
			
			AddProperty(NameName, new Property<string>
			{
				IsStyleable = false,
				IsConditionalValueAllowed = false
			});
			AddProperty(KindName, new Property<TemplateTarget>
			{
				IsStyleable = false,
				IsConditionalValueAllowed = false
			});
			AddProperty(ParametersName, new Property<ParameterValueCollection>(new ParameterValueCollection())
			{
				IsStyleable = false,
				IsConditionalValueAllowed = false
			});
			// ObjectName, FieldPropertyName and PlaceholderName start as empty strings, and the
			// last two also accept empty values. Name and Kind get no explicit default here.
			AddProperty(ObjectNameName, new Property<string>(String.Empty)
			{
				IsStyleable = false,
				IsConditionalValueAllowed = false
			});
			AddProperty(FieldPropertyNameName, new Property<string>(String.Empty)
			{
				IsStyleable = false,
				IsConditionalValueAllowed = false,
				IsEmptyAllowed = true
			});
			AddProperty(PlaceholderNameName, new Property<string>(String.Empty)
			{
				IsStyleable = false,
				IsConditionalValueAllowed = false,
				IsEmptyAllowed = true
			});
		}

		public Property<string> NameProperty
		{
			get { return GetProperty(NameName, true) as Property<string>; }
		}

		public Property<TemplateTarget> KindProperty
		{
			get { return GetProperty(KindName, true) as Property<TemplateTarget>; }
		}

		public Property<ParameterValueCollection> ParametersProperty
		{
			get { return GetProperty(ParametersName, true) as Property<ParameterValueCollection>; }
		}

		public Property<string> ObjectNameProperty
		{
			get { return GetProperty(ObjectNameName, true) as Property<string>; }
		}

		public Property<string> FieldPropertyNameProperty
		{
			get { return GetProperty(FieldPropertyNameName, true) as Property<string>; }
		}

		public Property<string> PlaceholderNameProperty
		{
			get { return GetProperty(PlaceholderNameName, true) as Property<string>; }
		}

		[XmlAttribute]
		public string Name
		{
			get { return NameProperty.TypedValue; }
			set { NameProperty.SetTypedExplicit(value); }
		}

		[XmlAttribute]
		public TemplateTarget Kind
		{
			get { return KindProperty.TypedValue; }
			set { KindProperty.SetTypedExplicit(value); }
		}

		[XmlIgnore]
		public IParameterValueCollection Parameters
		{
			get { return ParametersProperty.TypedValue; }
		}

		/// <summary>
		/// The serializer consults this and leaves out the Parameters attribute while the
		/// collection is empty.
		/// </summary>
		public bool ShouldSerializeParametersAttribute()
		{
			return Parameters.Count > 0;
		}

		[XmlAttribute(AttributeName = "Parameters")]
		public string ParametersAttribute
		{
			// The whole collection round-trips through one attribute string: ToString on write and
			// SetValue on read.
			get { return Parameters.ToString(); }
			set { Parameters.SetValue(value); }
		}

		#region ICloneable Members

		public object Clone()
		{
			// The clone copies Name, Kind, ObjectName, FieldPropertyName and
			// PlaceholderName; parameters are copied pair by pair so the clone gets its own
			// collection.
			TemplateReferenceProperty result = new TemplateReferenceProperty() 
			{ 
				Name = this.Name, 
				Kind = this.Kind, 
				ObjectName = this.ObjectName,
				FieldPropertyName = this.FieldPropertyName,
				PlaceholderName = this.PlaceholderName
			};
			// Each key/value pair is added to the clone's own collection, which the clone's
			// InitProperties created empty.
			foreach (KeyValuePair<string,string> p in Parameters)
			  result.Parameters.Add(p.Key, p.Value);
			return result;
		}

		#endregion

    [XmlAttribute]
 		public string CategoryName 
		{ 
			get
			{
				// For example, with Kind TableCategory and ObjectName "A", CategoryName returns
				// "A", while with Kind SpecialAnswer it returns null. The setter writes ObjectName
				// whatever the Kind, so a CategoryName attribute read from XML lands in
				// ObjectName.
				switch (Kind)
				{
					case TemplateTarget.BlockAnswerCategory:
					case TemplateTarget.BlockCategory:
					case TemplateTarget.TableCategory:
					case TemplateTarget.TableAnswerCategory:
						return ObjectName;
				}
				return null;
			}
			set { ObjectName = value; }
		}

		/// <summary>
		/// This returns false so the alias is never written, and ObjectName alone carries the
		/// value.
		/// </summary>
		public bool ShouldSerializeCategoryName()
		{
			return false;
		}

    [XmlAttribute]
		public string SpecialAnswerName 
		{ 
			get
			{
				switch (Kind)
				{
					case TemplateTarget.SpecialAnswer:
					case TemplateTarget.TableSpecialAnswer:
						return ObjectName;
				}
				return null;
			}
			set { ObjectName = value; }
		}

		public bool ShouldSerializeSpecialAnswerName()
		{
			return false;
		}

    [XmlAttribute]
    public string ObjectName
    {
      get { return ObjectNameProperty.TypedValue; }
      set { ObjectNameProperty.SetTypedExplicit(value); }
    }

    /// <summary>
    /// Null or empty ObjectName is left out of the XML. The two checks below follow the same rule.
    /// </summary>
    public bool ShouldSerializeObjectName()
    {
      return !String.IsNullOrEmpty(ObjectName);
    }

    [XmlAttribute]
    public string FieldPropertyName
    {
      get { return FieldPropertyNameProperty.TypedValue; }
      set { FieldPropertyNameProperty.SetTypedExplicit(value); }
    }

    public bool ShouldSerializeFieldPropertyName()
    {
      return !String.IsNullOrEmpty(FieldPropertyName);
    }

    [XmlAttribute]
    public string PlaceholderName
    {
      get { return PlaceholderNameProperty.TypedValue; }
      set { PlaceholderNameProperty.SetTypedExplicit(value); }
    }

    public bool ShouldSerializePlaceholderName()
    {
      return !String.IsNullOrEmpty(PlaceholderName);
    }
  }

  public class TemplateReferencePropertyCollection : CloneableList<TemplateReferenceProperty>, IEnumerable<ITemplateReference>
  {
    public TemplateReferencePropertyCollection()
    {
    }

    IEnumerator<ITemplateReference> IEnumerable<ITemplateReference>.GetEnumerator()
    {
      return new PritaNor.Blaise.Shared.Collections.EnumerableConvertor<TemplateReferenceProperty, ITemplateReference>(this).GetEnumerator();
    }

    /// <summary>
    /// Returns a new empty instance of this type, so lists that the base builds through Create keep
    /// this collection type.
    /// </summary>
    public override CloneableList<TemplateReferenceProperty> Create()
    {
      return new TemplateReferencePropertyCollection();
    }
  }
}
