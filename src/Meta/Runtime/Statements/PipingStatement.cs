/*
 * Combines two statements: a target route statement created in the constructor and a source
 * statement whose kind follows the old model's second action. Init builds both from an older
 * piping statement, giving each child the MetaEntity and ObjectScope before its own Init runs. The
 * MetaEntity and ObjectScope setters cascade to whichever children exist. In XML the target sits
 * in a TargetAction element and the source in a SourceAction element, read and written in that
 * order.
 */
using System;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
	class PipingStatement : Statement, IPipingStatement
	{
		#region Fields
		/// <summary>
		/// Set in the constructor; it becomes null only if TargetAction is assigned something that
		/// is not a RouteStatement.
		/// </summary>
		private RouteStatement _targetAction;
		/// <summary>
		/// Stays null until Init or ReadXmlElements assigns it, which is why the setters check it.
		/// </summary>
		private Statement _sourceAction;
		private const string xmlSourceAction = "SourceAction";
		private const string xmlTargetAction = "TargetAction";
		#endregion

		#region Constructor
		/// <summary>
		/// Prevents a default instance of the PipingStatement class from being created.
		/// </summary>
		internal PipingStatement()
			: base()
		{
			_targetAction = new RouteStatement();
			_sourceAction = null;
		}
		#endregion
		#region External Definition
		/// <summary>
		/// Initialize a Piping Statement from an old one.
		/// </summary>
		/// <param name="oldPipingStatement">The old piping statement.</param>
		internal void Init(Model.IPipingStatement oldPipingStatement)
		{
			// Scope is given before Init because the child's Init resolves its main field and
			// parameters against it.
			this._targetAction.MetaEntity = this.MetaEntity;
			this._targetAction.ObjectScope = this.ObjectScope;
			// The flag tells the target whether the source is a check; RouteStatement.Init then
			// forces Keep for a main field with a system type name.
			this._targetAction.Init(oldPipingStatement.FirstAction, oldPipingStatement.SecondAction.StatementStructure == Model.StatementStructure.Check);

			switch (oldPipingStatement.SecondAction.StatementStructure)
			{
				case Model.StatementStructure.Route:
					{
						Model.IRouteStatement oldRouteStatement = (oldPipingStatement.SecondAction as Model.IRouteStatement);
						switch (oldRouteStatement.Method)
						{
							// A Lookup method gets a LookupStatement so its key assignments and
							// return field are kept; every other method becomes a plain
							// RouteStatement with the piped-check flag off.
							case Model.RouteMethod.Lookup:
								LookupStatement lookupStatement = new LookupStatement();
								lookupStatement.MetaEntity = this.MetaEntity;
								lookupStatement.ObjectScope = this.ObjectScope;
								lookupStatement.Init(oldRouteStatement);
								this._sourceAction = lookupStatement;
								break;
							default:
								RouteStatement routeStatement = new RouteStatement();
								routeStatement.MetaEntity = this.MetaEntity;
								routeStatement.ObjectScope = this.ObjectScope;
								routeStatement.Init(oldRouteStatement, false);
								this._sourceAction = routeStatement;
								break;
						}
					}
					break;
				case Model.StatementStructure.Check:
					this._sourceAction = new CheckStatement();
					(this._sourceAction as CheckStatement).MetaEntity = this.MetaEntity;
					(this._sourceAction as CheckStatement).ObjectScope = this.ObjectScope;
					(this._sourceAction as CheckStatement).Init(oldPipingStatement.SecondAction as Model.ICheckStatement);
					break;
				// Any other structure of the second action leaves the source null.
				default:
					break;
			}
		}
		#endregion
		#region IPiping implementation
		/// <summary>
		/// Implementation of IPiping.TargetAction
		/// </summary>
		public IRouteStatement TargetAction
		{
			get { return _targetAction; }
			// A value that is not a RouteStatement is stored as null.
			internal set { _targetAction = value as RouteStatement; }
		}
		/// <summary>
		/// Implementation of IPiping.SourceAction
		/// </summary>
		public IStatement SourceAction
		{
			get { return _sourceAction; }
			internal set { _sourceAction = value as Statement; }
		}
		#endregion

		#region IStatement implementation

		/// <summary>
		/// <see cref="IStatement.StatementStructure"/>
		/// </summary>
		public override StatementStructure StatementStructure
		{
			get { return StatementStructure.Piping; }
		}

		#endregion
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
                base.MetaEntity = value;
                if (_targetAction != null)
                {
                    _targetAction.MetaEntity = value;
                }
                if (_sourceAction != null)
                {
                    _sourceAction.MetaEntity = value;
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
                if (_targetAction != null)
                {
                    _targetAction.ObjectScope = value;
                }
                if (_sourceAction != null)
                {
                    _sourceAction.ObjectScope = value;
                }
            }
        }
        #region Serializable implementation
        /// <summary>
        /// Deserialize the needed identifiers for this PipingStatement.
        /// </summary>
        /// <param name="reader">The XmlReader to be read from.</param>
        protected override void ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			// The target is read into the existing instance, while the source is created by
			// GetStatementAhead before ReadXml, because its concrete type varies.
			reader.ReadStartElement(xmlTargetAction);
			_targetAction.ReadXml(reader);
			reader.ReadEndElement();
			reader.ReadStartElement(xmlSourceAction);
			_sourceAction = Statement.GetStatementAhead(reader);
			_sourceAction.ReadXml(reader);
			reader.ReadEndElement();
		}
		/// <summary>
		/// Serialize this PipingStatement.
		/// </summary>
		/// <param name="writer">The XmlWriter to be serialized to.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// Written in the same TargetAction then SourceAction order that ReadXmlElements
			// expects.
			writer.WriteStartElement(xmlTargetAction);
			_targetAction.WriteXml(writer);
			writer.WriteEndElement();
			writer.WriteStartElement(xmlSourceAction);
			_sourceAction.WriteXml(writer);
			writer.WriteEndElement();
		}
		#endregion
	}
}
