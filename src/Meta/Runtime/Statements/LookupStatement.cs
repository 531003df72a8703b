/*
 * Represents a lookup route that carries a set of key assignments and an optional return field,
 * built either from an older statement model or from XML. Init first sets the main field, then
 * resolves the external datamodel named by that field's parameter or external information, and
 * uses it to fill the key assignments and convert the return field. The MetaEntity and ObjectScope
 * setters pass the same values down to the key assignments and the return field. Reading
 * ReturnField binds the return field to the external datamodel on demand whenever that binding is
 * still missing.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
	/// <summary>
	/// Class defining a lookup statement. 
	/// </summary>
	class LookupStatement : BaseRouteStatement, ILookupStatement
	{
		#region Fields
		/// <summary>
		/// Created in the constructor and not replaced anywhere here, so the setters and the XML
		/// methods use it without a null check.
		/// </summary>
		private KeyAssignmentCollection _keyAssignments;
		/// <summary>
		/// Null when the statement has no return field; in that case no ReturnField element is
		/// written.
		/// </summary>
		private NameExpression _returnField;
		private const string xmlReturnField = "ReturnField";
		#endregion
		#region Constructors

		/// <summary>
		/// Prevents a default instance of the LookupStatement class from being created.
		/// </summary>
		internal LookupStatement()
			: base()
		{
			_keyAssignments = new KeyAssignmentCollection();
		}
		#endregion

		#region IStatement implementation

		/// <summary>
		/// The StatementStructure of this statement.
		/// </summary>
		public override StatementStructure StatementStructure
		{
			get { return StatementStructure.Lookup; }
		}

		/// <summary>
		/// The RouteMethod of this statement.
		/// </summary>
		public override RouteMethod Method
		{
			get { return RouteMethod.Lookup; }
		}

		#endregion

		#region Serializable implementation
		/// <summary>
		/// Read the XML attributes belonging to this statement.
		/// </summary>
		/// <param name="reader">The XmlReader to read from.</param>
		protected override void ReadXmlAttributes(XmlReader reader)
		{
		}
		/// <summary>
		/// Serialize this LookupStatement.
		/// </summary>
		/// <param name="writer">The XmlWriter to be serialized to.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Order is base elements, then key assignments, then the optional ReturnField wrapper;
			// ReadXmlElements reads in the same order, so both methods must change together.
			base.WriteXmlElements(writer);
			this._keyAssignments.WriteXml(writer);
			if (this._returnField != null)
			{
				writer.WriteStartElement(xmlReturnField);
				this._returnField.WriteXml(writer);
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Deserialize the needed identifiers for this LookupStatement.
		/// </summary>
		/// <param name="reader">The XmlReader to be read from.</param>
		protected override void ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			this._keyAssignments.ReadXml(reader);
			// The ReturnField element is optional; when it is absent the field keeps its current
			// value, which is null on a new instance.
			if (reader.IsStartElement(xmlReturnField))
			{
				reader.ReadStartElement();
				// An expression that is not a NameExpression becomes null through the as cast, so
				// the statement then behaves as if it had no return field.
				this._returnField = (Expression.ReadExpression(reader) as NameExpression);
				reader.ReadEndElement();
			}
		}
		#endregion
		#region External Definition
		
		/// <summary>
		/// Initialize the MetaStructure of an old this statement.
		/// </summary>
		/// <param name="oldRouteStatement">The old statement.</param>
		internal void Init(Model.IRouteStatement oldRouteStatement)
		{
			// Must run first: ExternalDatamodel below is derived from MainField, which the base
			// Init sets.
			base.Init(oldRouteStatement.MainField);
			BasePreparedDatamodel externalDatamodel = null;
			// The external datamodel is needed only to convert a return field or to pick keys when
			// no key assignments were given. For example, with two old key assignments and no
			// return field it stays null and the assignments are simply copied.
			if ((oldRouteStatement.ReturnField != null) || (oldRouteStatement.LookupKeyAssignments.Count == 0))
			{
				externalDatamodel = this.ExternalDatamodel;
				if (externalDatamodel == null)
				{
					throw new System.ArgumentException("External Datamodel not found for " + this.MainField.ToString());
				}
			}
			// The collection reads externalDatamodel only when the old list is empty, which is
			// exactly the case where it was resolved above.
			_keyAssignments.Init(oldRouteStatement.LookupKeyAssignments, externalDatamodel);
			
			if ((oldRouteStatement.ReturnField != null) && (externalDatamodel != null))
			{
				ConvertedExpression convertedExpression = this.MetaEntity.ExpressionConverter.Convert
					(
					oldRouteStatement.ReturnField,
					this.MetaEntity,
					this.ObjectScope,
					ParameterUsage.Import,
					externalDatamodel, 
					externalDatamodel,
					false, true, false, null);
				// A converted expression that is not a NameExpression leaves the return field
				// null.
				this._returnField = convertedExpression.GetExpression(this.ObjectScope) as NameExpression;
			}
		}
		#endregion

		#region ILookupStatement Members

        /// <summary>
        /// Gets or sets the MetaEntity that this Route belongs to.
        /// </summary>
        public override BasePreparedMetaEntity MetaEntity
        {
            get
            {
                return base.MetaEntity;
            }
            set
            {
                // The base value is set first, then cascaded to the key assignments and, when
                // present, to the return field.
                base.MetaEntity = value;
                _keyAssignments.MetaEntity = value;
                if (_returnField != null)
                {
                    _returnField.MetaEntity = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the ObjectScope of this statement.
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
                _keyAssignments.ObjectScope = value;
                if (_returnField != null)
                {
                    _returnField.ObjectScope = value;
                }
            }
        }

		/// <summary>
		/// Implementation of ILookupStatement.KeyAssignments
		/// </summary>
		public IKeyAssignmentCollection KeyAssignments
		{
			get { return this._keyAssignments; }
		}
		
		/// <summary>
		/// Implementation of ILookupStatement.ReturnField
		/// </summary>
		public INameExpression ReturnField
		{
			get 
			{
				// The getter has a side effect: when the return field exists but has no external
				// datamodel, and the main field names a used datamodel that a provider can supply,
				// it sets the field's datamodel name and datamodel. If the datamodel cannot be
				// found, nothing sticks and the next read tries again.
				if (this._returnField != null)
				{
					if (this._returnField.ExternalDatamodel == null)
					{
						if (this.MainField != null)
						{
							if (!String.IsNullOrEmpty(this.UsedDatamodelName))
							{
								if ((this.HasUsedDatamodels != null) 
									&& (this.HasUsedDatamodels.MetaEntityProvider != null))
								{ 
									string usedDatamodelName = this.UsedDatamodelName;
									if (!String.IsNullOrEmpty(usedDatamodelName))
									{
										this._returnField.UsedDatamodelName = usedDatamodelName;
										this._returnField.ExternalDatamodel = this.ExternalDatamodel;
										if (this._returnField.ExternalDatamodel != null)
										{
											// The local scope is switched to the external
											// datamodel so the return field's name is resolved
											// inside that datamodel.
											this._returnField.LocalObjectScope = this._returnField.ExternalDatamodel;
										}
									}
								}
							}
						}
					}
				}
				return this._returnField; 
			}
			internal set 
			{
				// A value that is not a NameExpression is stored as null; a kept value is tied to
				// the statement's current MetaEntity and ObjectScope.
				this._returnField = value as NameExpression;
				if (this._returnField != null)
				{
					this._returnField.MetaEntity = this.MetaEntity;
					this._returnField.ObjectScope = this.ObjectScope;
				}
			}
		}
		#region ExternalDatamodel Helpers
		internal string UsedDatamodelName
		{
			get
			{
				// Only Parameter and External main fields yield a name; every other structure, or
				// a null main field, returns null.
				string result = null;
				if (this.MainField != null)
				{
					switch (this.MainField.ObjectStructure)
					{
						case ObjectStructure.Parameter:
							result = (this.MainField.Information as IParameterInformation).UsedDatamodelName;
							break;
						case ObjectStructure.External:
							result = (this.MainField.Information as IExternalInformation).DatamodelName;
							break;
					}
				}
				return result;
			}
		}

		internal BasePreparedDatamodel ExternalDatamodel
		{
			get
			{
				BasePreparedDatamodel result = null;
				string usedDatamodelName = this.UsedDatamodelName;
				if ((!String.IsNullOrEmpty(usedDatamodelName))
					  && (this.HasUsedDatamodels != null)
					  && (this.HasUsedDatamodels.MetaEntityProvider != null))
				{
					// The name is looked up among the used datamodels and the match's FileName is
					// loaded; an index of -1 leaves the result null.
					int usedDatamodelIndex = this.HasUsedDatamodels.UsedDatamodels.IndexOf(usedDatamodelName);
					if (usedDatamodelIndex >= 0)
					{
						result = (this.HasUsedDatamodels.MetaEntityProvider.GetDatamodel(this.HasUsedDatamodels.UsedDatamodels[usedDatamodelIndex].FileName) as BasePreparedDatamodel);
					}
				}
				return result;
			}
		}

		#endregion
		#endregion
	}
}
