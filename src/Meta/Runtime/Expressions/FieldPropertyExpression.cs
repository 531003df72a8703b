using System.Text;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
  /// <summary>
  /// Expression of the form Field.Property, such as a property of a field.
  /// </summary>
  internal class FieldPropertyExpression : NameExpression, IFieldPropertyExpression
  {
    #region Private members
    private const string xmlProperty = "Property";
    private const string xmlField = "Field";
    private AtomicNameExpression _property;
    private NameExpression _field;
    #endregion Private members

    #region IFieldPropertyExpression Member
    public INameExpression Field 
    {
      get { return _field; }
      // The new field takes the current meta entity and scope.
      internal set { _field= value as NameExpression; if (_field!=null) {_field.MetaEntity = MetaEntity; _field.ObjectScope=ObjectScope;} } 
    }

    public IAtomicNameExpression Property
    {
		get
		{
			//Set the external datamodel if not set
			if ((_property != null) && (_property.ExternalDatamodel == null) && (_field != null) && (_field.NameStructure == NameStructure.ExternalField))
			{
				_property.ExternalDatamodel = this.ExternalDatamodel;
				_property.UsedDatamodelName = this.UsedDatamodelName;
			}
			return _property;
		}
		internal set
		{
			_property = value as AtomicNameExpression;
			if (_property != null)
			{
				// Any atomic name given here is marked as a field property, whatever it was
				// before.
				_property.SetObjectStructure(ObjectStructure.FieldProperty);
				_property.MetaEntity = MetaEntity; _property.ObjectScope=ObjectScope;
				_property.ExternalDatamodel = this.ExternalDatamodel;
				_property.UsedDatamodelName = this.UsedDatamodelName;
			}
		}
    }

    public override Types.IBaseTypeName RawTypeName
	{
		get
		{
			if (Property != null)
			{
				return _property.RawTypeName;
			}
			return null;
		}
	}

	public override NameStructure NameStructure
	{
		get { return NameStructure.FieldProperty; }
	}

	public override ObjectStructure ObjectStructure
	{
		get { return ObjectStructure.FieldProperty; }
	}

    public override IObjectInformation GetInformation(int? index)
    {
      // Field properties have no information object, so callers must not ask for one.
      throw new System.NotSupportedException();
    }
    #endregion IFieldPropertyExpression Member

    #region factory method
    /// <summary>
    /// Initializes a new expression with no arguments.
    /// </summary>
    protected override Expression Create()
    {
      return new FieldPropertyExpression();
    }
    #endregion factory method

    #region Expression overrides
    /// <summary>
    /// Returns the textual representation of the expression.
    /// </summary>
    /// <param name="builder">The buffer to which the representation must be appended. </param>
    /// <param name="position">The position where the expression is located.</param>
    /// <param name="operatorPrecedence">The operator precedence of the expression. </param>
    public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
    {
      // Both parts must be set, or this throws.
      _field.AddString(builder);
      builder.Append('.');
      _property.AddString(builder);
    }
    #endregion Expression overrides
    /// <summary>
    /// Sets or gets the datamodel.
    /// </summary>
    public override BasePreparedMetaEntity MetaEntity
    {
        get
        {
            return base.MetaEntity;
        }
        set
        {
        	base.MetaEntity = value;
			if (_field != null)
			{
				_field.MetaEntity = value;
			}
			if (_property != null)
			{
				_property.MetaEntity = value;
			}
        }
    }

    /// <summary>
    /// Sets or returns the objectscope.
    /// </summary>
    public override IObjectScope ObjectScope
    {
        get
        {
            return base.ObjectScope;
        }
        set
        {
        	base.ObjectScope = value;
			if (_field != null)
			{
				_field.ObjectScope = value;
			}
			if (_property != null)
			{
				_property.ObjectScope = value;
			}
        }
    }

    /// <summary>
    /// Sets or returns the external datamodel 
    /// </summary>
    public override IPreparedDatamodel ExternalDatamodel
    {
		get
		{
			// The field takes priority, and the stored base value is used only when there is no
			// field.
			if (_field != null)
			{
				return _field.ExternalDatamodel;
			}
			return base.ExternalDatamodel;
		}
		set
		{
			base.ExternalDatamodel = value;
		}
    }

    /// <summary>
    /// Sets or returns the datamodelname 
    /// </summary>
    public override string UsedDatamodelName
    {
		get
		{
			if (_field != null)
			{
				return _field.UsedDatamodelName;
			}
			return base.UsedDatamodelName;
		}
		set
		{
			base.UsedDatamodelName = value;
		}
    }

    #region Serializable Methods
    /// <summary>
    /// Writes the element of this object.
    /// Descending classes should override this method if they contain elements.
    /// </summary>
    /// <param name="writer"> The XmlWriter to write to.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
        base.WriteXmlElements(writer);
        //Write the first expression within own block
        writer.WriteStartElement(xmlField);
        _field.WriteXml(writer);
        writer.WriteEndElement();
        //Write the second expression within own block
        writer.WriteStartElement(xmlProperty);
        _property.WriteXml(writer);
        writer.WriteEndElement();
    }

    /// <summary>
    /// Reads the element(s) of this object given an XmlReader.
    /// </summary>
    /// <param name="reader">The XmlReader to read from.</param>
    protected override void ReadXmlElements(XmlReader reader)
    {
        base.ReadXmlElements(reader);
        // Read the first expression
        reader.ReadStartElement(xmlField);
        _field = Expression.ReadExpression(reader) as NameExpression;
        reader.ReadEndElement();

        // Read the second expression
        reader.ReadStartElement(xmlProperty);
        // These assignments bypass the setters, so the parts read here do not get the context from
        // the setters.
        _property = Expression.ReadExpression(reader) as AtomicNameExpression;
        reader.ReadEndElement();
    }
    #endregion Serializable Methods
  }
}
