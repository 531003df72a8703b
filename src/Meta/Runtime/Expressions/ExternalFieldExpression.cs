using System.Text;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	/// <summary>
	/// Expression for external fields.
	/// </summary>
  public class ExternalFieldExpression : NameExpression, IExternalFieldExpression
  {
  	#region Private members
  	private const string xmlExternal = "External";
    private const string xmlField = "Field";
  	private NameExpression _external;
    private NameExpression _field;
    #endregion Private members

    #region Expression overrides

	public override NameStructure NameStructure
	{
		get { return NameStructure.ExternalField; }
	}

	public override ObjectStructure ObjectStructure
	{
		get { return ObjectStructure.Field; } 
	}

	/// <summary>
	/// Retrieves the information object of this name expression.
	/// </summary>
	/// <param name="index"> This index is not used. </param>
	/// <returns> The information object of this expression.</returns>
	public override IObjectInformation GetInformation(int? index)
	{
		// Reading Field, not _field, runs the lazy lookup of the external datamodel first.
		if (Field != null)
		{
			// The index argument is ignored, and the field's own information is returned.
			return _field.GetInformation(null);
		}
		return null;
	}

    /// <summary>
    /// Returns the type name of the field.
    /// </summary>
    public override Types.IBaseTypeName RawTypeName
    {
        get 
        {
			if (Field != null)
			{
				return _field.RawTypeName;
			}
			return null;
       }
    }

    /// <summary>
    /// Sets or returns the datamodelname 
    /// </summary>
    public override string UsedDatamodelName
    {
		get
		{
			if (Field != null)
			{
				return _field.UsedDatamodelName;
			}
			return base.UsedDatamodelName;
		}
		// The setter ignores the value, because the name is always taken from the field.
		set
		{			
			//nothing ;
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
        	// Scope and meta entity are also passed down to both parts so that they resolve in the
        	// same context.
        	base.ObjectScope = value;
        
			if (_external != null)
			{
				_external.ObjectScope = value;
			}
			if (_field != null)
			{
				_field.ObjectScope = value;
			}
       }
    }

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
        
			if (_external != null)
			{
				_external.MetaEntity  = value;
			}
			if (_field != null)
			{
				_field.MetaEntity = value;
			}
        }
    }
		
	/// <summary>
	/// Returns the textual representation of the expression.
	/// </summary>
	/// <param name="builder">The buffer to which the representation must be appended. </param>
	/// <param name="position">The position where the expression is located.</param>
	/// <param name="operatorPrecedence">The operator precedence of the expression. </param>
	public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
	{
		// Produces text like External.Field. Both parts must be set, or this throws.
		_external.AddString(builder);
		builder.Append('.');
		_field.AddString(builder);
	}

	#endregion Expression overrides

	#region Serializable Methods

	/// <summary>
	/// Writes the element of this object.
	/// Descending classes should override this method if they contain elements.
	/// </summary>
	/// <param name="writer"> The XmlWriter to write to.</param>
	protected override void WriteXmlElements(XmlWriter writer)
	{
        base.WriteXmlElements(writer);

		//Write every expression within own block
		writer.WriteStartElement(xmlExternal);
		_external.WriteXml(writer);
		writer.WriteEndElement();
		//Write the second expression within own block
		writer.WriteStartElement(xmlField);
		_field.WriteXml(writer);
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
		reader.ReadStartElement(xmlExternal);
		// An external that reads back as something other than a name expression is stored as null.
		_external = Expression.ReadExpression(reader) as NameExpression;
		reader.ReadEndElement();

		// Read the second expression
		reader.ReadStartElement(xmlField);
		_field = Expression.ReadExpression(reader) as NameExpression;
		reader.ReadEndElement();
	}
	#endregion Serializable Methods

	#region Public properties

    /// <summary>
    /// Sets of returns the name of the external world.
    /// </summary>
    public INameExpression External
    {
	get {return _external;}
		set 
	{
        // The new part takes the current meta entity and scope at the moment it is set.
        _external = value as NameExpression;
	    if (_external != null)
	    {
	        _external.MetaEntity = MetaEntity;
	        _external.ObjectScope = ObjectScope;
	    }
	}
    }

	/// <summary>
	/// Returns null when the external has no information or is not an external, file or parameter.
	/// </summary>
	internal static string GetDataModelName(INameExpression external)
	{
		if (external != null)
		{
			switch (external.ObjectStructure)
			{
				case ObjectStructure.External:
				case ObjectStructure.File:
					IFileInformation file;
					file = external.Information as IFileInformation;
					if (file != null)
					{
						return file.DatamodelName;
					}
					break;
				case ObjectStructure.Parameter:
					IParameterInformation parameter;
					parameter = external.Information as IParameterInformation;
					if (parameter != null)
					{
							return parameter.UsedDatamodelName;
					}
					break;
			}
		}
		return null;
	}

	internal static BasePreparedDatamodel GetUsedModel(string datamodelName, IHasUsedDatamodels mainModel)
	{
		if (!string.IsNullOrEmpty(datamodelName) && mainModel != null && mainModel.MetaEntityProvider != null)
		{
			// The name is looked up among the main model's used datamodels. An unknown name gives
			// null.
			int pos = mainModel.UsedDatamodels.IndexOf(datamodelName);
			if (pos >= 0)
			{
				return mainModel.MetaEntityProvider.GetDatamodel(mainModel.UsedDatamodels[pos].FileName) as BasePreparedDatamodel;
			}
		}
		return null;
	}

	/// <summary>
	/// Sets of returns the name of the field used in external world.
	/// </summary>
	public INameExpression Field
	{
		get
		{
			// The field's external datamodel is resolved once, on first access, and only when the
			// external's information and a provider are available. After that the stored model is
			// reused.
			if ((_field != null) && (_field.ExternalDatamodel == null) && (External != null) && (External.Information != null)
				&& (HasUsedDatamodels != null) && (HasUsedDatamodels.MetaEntityProvider != null)
				)
			{
				//Retrieve the used datamodel from the name of the external
				string usedDatamodelName = null;
				switch (External.ObjectStructure)
				{
					case ObjectStructure.External:
					case ObjectStructure.File:
						// Assumes the information has the interface that matches the object
						// structure. If it does not, this cast gives null and the next access
						// throws.
						usedDatamodelName = (External.Information as IFileInformation).DatamodelName;
						break;
					case ObjectStructure.Parameter:
						usedDatamodelName = (External.Information as IParameterInformation).UsedDatamodelName;
						break;
				}
				// The name is set even when the lookup below fails, in which case
				// ExternalDatamodel stays null.
				_field.UsedDatamodelName = usedDatamodelName;
				int pos = HasUsedDatamodels.UsedDatamodels.IndexOf(usedDatamodelName);
				if (pos >= 0)
				{
					_field.ExternalDatamodel = HasUsedDatamodels.MetaEntityProvider.GetDatamodel(HasUsedDatamodels.UsedDatamodels[pos].FileName) as BasePreparedDatamodel;
					_field.LocalObjectScope = _field.ExternalDatamodel;
				}
			}
			return _field;
		}
		set 
	{
        _field = value as NameExpression;
	    if (_field != null)
	    {
	        _field.MetaEntity = MetaEntity;
	        _field.ObjectScope = ObjectScope;
	    }
	}
	}
	#endregion Public properties

	#region factory method
	/// <summary>
	/// Initializes a new expression with no arguments.
	/// </summary>
	protected override Expression Create()
	{
		return new ExternalFieldExpression();
	}
	 #endregion factory method

	#region Internal members
	internal override void CopyTo(Expression target)
	{
		ExternalFieldExpression exTarget = target as ExternalFieldExpression;
		if (exTarget != null)
		{
			// Parts are cloned so the copy shares no subtree with the source. The setters then
			// give the clones the target's context.
			if (_external != null)
			{
				exTarget.External = _external.Clone() as NameExpression;
			}
			if (_field != null)
			{
				exTarget.Field = _field.Clone() as NameExpression;
			}
		}
	}
	#endregion Internal members
  }
}
