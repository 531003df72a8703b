using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Runtime;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Provide a generic interface to meta objects. All elements in the meta model should implement a class
	/// that is inherited from this abstract type.
	/// </summary>
	public abstract class MetaObject : IMetaObject, INodeIdObject, IXmlSerializable
	{
		#region Data

		private IDefinitionsContext		_definitionsContext	;
		private IMainContext			_dataModelContext	;
		private ISettingsContext		_settingsContext	;
		private bool					_isChangeEventEnabled;
		protected ValidationErrorCollection _validationErrors;

		private	NodeId					_nodeId				;
		private IMetaObject				_owner				;
		private	MetaObjectCollection	_container			;
		protected MetaObjectCollection  _children			;
		#endregion Data

		#region Validation
		[Obsolete("Use ValidationErrors.Add(...) directly")]
		internal void AddValidationError(string message)
		{
			_validationErrors.Add(message);
		}

		public virtual void Validate()
		{
			BeginValidate();
			EndValidate();
		}

		/// <summary>
		/// Clears the validationresults.
		/// N.B. Also always call the base routine.
		/// </summary>
		protected internal virtual void BeginValidate()
		{
			// Derived classes add their errors after this call, so skipping the base call leaves
			// stale errors from an earlier run.
			_validationErrors.Clear();
		}

		/// <summary>
		/// Checks the validation results.
		/// N.B. Also always call the base routine.
		/// </summary>
		protected internal virtual	bool	EndValidate()
		{
			return _validationErrors.Count == 0;
		}

		/// <summary>
		/// Verifies whether a child is valid
		/// </summary>
		/// <param name="child">The nested object that should be checked</param>
		/// <param name="name">The unique name of the nested object</param>
		/// <param name="index">A number that unique identifies the nested object</param>
		internal bool ValidateChild(IMetaObject child, string name, int index)
		{
			// Snapshot of the error count, so only errors added by this call decide the result.
			var count = _validationErrors.Count;
			if (child == null)
			{
				var error = new ValidationError("Child is null.", index, "msgNullChild", new object[]{name});
				ValidationErrors.Add(error);
			}
			else if (!child.IsWellDefined)
			{
				var error = new ValidationError("Child not well defined.", index, "msgChildNotWellDefined", new object[]{name});
				ValidationErrors.Add(error);
			}
			// True when this call added no error; errors already present before the call do not
			// count.
			return _validationErrors.Count == count;
		}

		/// <summary>
		/// This routine add a "Not Valid" error. But only if
		/// one is not already present.
		/// The scenario is that object A cannot be valid because one of the children B of it is not valid
		/// The error about B either is already added to the validationerrors of A, or needs to be added separately
		/// For example because the child itself has no children.
		/// </summary>
		internal void AddChildNotValidError(int childIndex, string name)
		{
			var add = true;
			// Scans every existing error so at most one entry per child index is kept, whatever
			// its message.
			foreach (IValidationError error in ValidationErrors)
			{
				if (error.ChildIndex == childIndex)
				{
					add = false;
				}
			}
			if (add)
			{
				var error = new ValidationError("Child not well defined.", childIndex,"msgChildNotWellDefined", new object[]{name});
				ValidationErrors.Add(error);
			}
		}

		/// <summary>
		/// This routine checks for errors that cannot be covered by validateChild
		/// These errors are null children and children with validationerrors
		/// while they don't contain childerrors (internal object errors)
		/// </summary>
		internal void CheckChildIsValid(IMetaObject child, string name, int index)
		{
			if (child == null)
			{
				var error = new ValidationError("Child is null.", index, "msgNullChild", new object[]{name});
				ValidationErrors.Add(error);
				return;
			}
			// Only the presence of errors on the child is checked here; the child is not
			// revalidated.
			if (child.ValidationErrors.Count > 0)
			{
				AddChildNotValidError(index, name);
			}
		}

		/// <summary>
		/// Check if the object is valid or not.
		/// </summary>
		/// <returns>true  if the object is valid according to the Blaise-specification,
		/// false otherwise.</returns>
		public virtual bool IsWellDefined
		{
			get
			{
				// Each read reruns Validate, which clears and rebuilds the error list, so the
				// getter is not free and replaces earlier results.
				Validate();
				return _validationErrors.Count == 0;
			}
		}
		#endregion Validation

		#region Constructor

		internal MetaObject()
		{
			_validationErrors = new ValidationErrorCollection();
			_nodeId			= new NodeId();
		}

		protected void InitChildren()
		{
			// The collection must know its owner before any child is added, because added children
			// report the collection's owner as theirs.
			_children		= CreateChildren();
			_children.SetOwner(this);
		}

		protected virtual MetaObjectCollection CreateChildren()
		{
			return new MetaObjectContainer<MetaObject>();
		}

		#endregion Constructor

		#region INodeIdObject Members

		public INodeId NodeId
		{
			get { return _nodeId; }
		}

		#endregion

		#region IMetaObject Members

		/// <summary>
		/// Get the ValidationErrors.
		/// </summary>
		/// <returns>A collection containing the ValidationErrors</returns>
		public IList<IValidationError>		ValidationErrors
		{
			get { return _validationErrors; }
		}

		#endregion

		#region DefinitionsContext

		public IDefinitionsContext DefinitionsContext
		{
			get
			{
				return _definitionsContext;
			}
		}

		public virtual void		SetDefinitionsContext(IDefinitionsContext value)
		{
			_definitionsContext	= value;
		}

		#endregion DefinitionsContext

		#region DataModelContext

		public bool InsideManipula
		{
			get
			{
				// Decided by the runtime type name of the context, matched case-insensitively on
				// the substring.
				return MainContext != null && MainContext.GetType().FullName.ToLower().Contains("manipula");
			}
		}

		public IMainContext MainContext
		{
			get { return _dataModelContext; }
		}

		public IDataModelContext DatamodelContext
		{
			get
			{
				return MainContext as IDataModelContext;
			}
		}

		public void	SetDataModelContext(IMainContext value)
		{
			SetDataModelContext(value, true);
		}

		/// <summary>
		/// tests if this object is member of an entity
		/// </summary>
		internal bool IsMemberOfEntity
		{
			get
			{
				return _nodeId.Owner != null;
			}
		}

		/// <summary>
		/// Intializes the datamodel context and initializes the children
		/// </summary>
		/// <remarks>
		/// IsMemberOfEntity is automatically set to true if an nodeid owner is set.
		/// </remarks>
		public virtual void SetDataModelContext(IMainContext value, bool isMemberOfEntity)
		{
			_dataModelContext = value;
			// Entity membership follows the context: a context that is not a node id owner
			// detaches this object from its current node id collection.
			if (isMemberOfEntity)
			{
				INodeIdObjectCollectionOwner owner = value as INodeIdObjectCollectionOwner;

				if (owner != null)
				{
					SetNodeIdObjectCollection(owner.NodeIdObjectCollection as INodeIdObjectCollection);
				}
				else
				{
					SetNodeIdObjectCollection(null);
				}
			}
			// Children get the same context and membership flag, so the whole subtree moves
			// together.
			if (_children != null)
			{
				_children.SetDataModelContext(value, isMemberOfEntity);
			}
		}

		#endregion DataModelContext

		#region SettingsContext

		public ISettingsContext	SettingsContext
		{
			get { return _settingsContext; }
		}

		internal virtual void SetSettingsContext(ISettingsContext value)
		{
			_settingsContext = value;
		}

		#endregion SettingsContext

		/// <summary>
		/// Clear all contexts
		/// </summary>
		internal void ClearContext()
		{
			// The data model context goes first, so the object leaves its node id collection
			// before its container and owner links are dropped.
			SetDataModelContext(null);
			SetContainer(null);
			SetOwner(null);
			SetDefinitionsContext(null);
			SetSettingsContext(null);
		}

		#region NameObjectCollection Association

		public virtual IReadOnlyNodeIdObjectCollection NodeIdObjectCollection
		{
			get { return _nodeId.Owner; }
		}


		internal void SetNodeIdObjectCollection(INodeIdObjectCollection value)
		{
			// Nothing happens when the collection is unchanged; otherwise the object is added to
			// the new one or removed from the old one by id.
			if (value != _nodeId.Owner)
			{
				if (value != null)
				{
					value.Add(this);
				}
				else if (_nodeId.Owner != null)
				{
					_nodeId.Owner.Remove(_nodeId.Id);
				}
			}
		}

		#endregion NameObjectCollection Association

		#region Context

		public IMetaObject Owner
		{
			get
			{
				// An object held in a container reports the container's owner, and its own owner
				// field is ignored.
				if (_container != null)
				{
					return _container.Owner;
				}
				else
				{
					return _owner;
				}
			}
		}

		public	IMetaObject	Successor
		{
			get
			{
				if (_container != null)
				{
					return _container.NextChild(this);
				}

				return null;

			}
		}

		public	IMetaObject	Predecessor
		{
			get
			{
				if (_container != null)
				{
					return _container.PreviousChild(this);
				}
				return null;
			}
		}

		public	virtual IMetaObject	FirstChild
		{
			get
			{
				if (_children != null)
				{
					return _children.FirstChild;
				}
				return null;
			}
		}

		public virtual IChildren Children
		{
			get {return _children;}
		}

		internal void SetContainer(MetaObjectCollection container) { _container = container; }
		internal void SetOwner(IMetaObject value) { _owner = value; }

		#endregion Context

		#region ChangeTracking

		/// <summary>
		/// false if changes should not be propagated, true otherwise
		/// </summary>
		/// <remarks>during object construction (readxml) change propegation can be suspended for reasons
		/// of performance
		/// should not be called by users (except macro's)</remarks>
		internal virtual bool IsChangeEventEnabled
		{
			get { return _isChangeEventEnabled; }
			set { _isChangeEventEnabled = value; }
		}

		/// <summary>
		/// Change notification hook; changes are not propagated.
		/// </summary>
		protected void OnChanged(object sender, ChangeEventArgs e)
		{
		}
		#endregion ChangeTracking

		#region XmlSerialization

		public XmlSchema GetSchema()
		{
			return null;
		}

		protected internal virtual void InitXmlElements()
		{
		}

		public void ReadXml(XmlReader reader)
		{
			ReadXml(reader, false);
		}

		protected internal bool ReadXml(XmlReader reader, bool isOptional)
		{
			// Runs before the element check, so subclasses can prepare their element state even
			// when the element is absent.
			InitXmlElements();
			if (IsStartElement(reader))
			{
				ReadXmlContent(reader);
				return true;
			}
			// A required element that is missing makes ReadStartElement throw on the wrong tag; an
			// optional one just returns false.
			if (!isOptional)
			{
				reader.ReadStartElement(XmlStartElementName);
			}
			return false;
		}

		protected internal virtual void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			if (settings != null && settings.IncludeNodeId)
			{
				WriteNodeId(writer);
			}
		}

		internal void WriteNodeId(XmlWriter writer)
		{
			_nodeId.WriteXml(writer);
		}

		protected internal virtual void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
		}

		protected internal bool IsStartElement(XmlReader reader)
		{
			return reader.IsStartElement(XmlStartElementName);
		}

		protected internal virtual void ReadXmlAttributes(XmlReader reader)
		{
			_nodeId.ReadXml(reader, false);
		}

		/// <summary>
		/// Read Xmlelements/subtree
		/// </summary>
		/// <returns>false if the reader was initially on children </returns>
		protected internal virtual bool ReadXmlElements(XmlReader reader)
		{
			return false;
		}

		public void ReadXmlContent(XmlReader reader)
		{
			// Read before ReadStartElement moves the reader, because an empty element has no end
			// tag to consume.
			var isEmptyElement = reader.IsEmptyElement;
			// Attributes are read while the reader is still on the start tag, because
			// ReadStartElement moves past them.
			ReadXmlAttributes(reader);

			reader.ReadStartElement();
			ReadXmlElements(reader);

			if (!isEmptyElement)
			{
				reader.ReadEndElement();
			}
		}

		/// <summary>
		/// read the next xmlelement, if it exists
		/// </summary>
		/// <returns>true the begintag is read and element in on the endtag</returns>
		internal bool SkipXmlElement(XmlReader reader)
		{
			var result = reader.IsStartElement();
			if (result)
			{
				SkipXmlContent(reader);
			}

			return result;
		}

		/// <summary>
		/// read the next xmlelement, if it exists
		/// </summary>
		/// <returns>true the begintag is read and element in on the endtag</returns>
		internal bool SkipXmlElement(XmlReader reader, string name)
		{
			var result = reader.IsStartElement(name);
			if (result)
			{
				SkipXmlContent(reader);
			}
			return result;
		}

		/// <summary>
		/// skip the content, so the following is read
		/// </summary>
		internal void SkipXmlContent(XmlReader reader)
		{
			var isEmpty = reader.IsEmptyElement;
			reader.ReadStartElement();
			if (!isEmpty)
			{
				SkipXmlElements(reader);
				reader.ReadEndElement();
			}
		}

		internal void SkipXmlElements(XmlReader reader)
		{
			bool skipped;
			// Skips sibling elements until the next node is not a start tag, which is normally the
			// parent's end tag.
			do
			{
				skipped = SkipXmlElement(reader);
			} while (skipped);
		}

		public void WriteXml(XmlWriter writer)
		{
			WriteXml(writer, null);
		}

		public virtual	void WriteXml(XmlWriter writer, IDocumentSettings settings)
		{
			writer.WriteStartElement(XmlStartElementName);
			WriteXmlAttributes(writer, settings);
			WriteXmlElements(writer, settings);
			writer.WriteEndElement();
		}

		const string XmlIDName = "Id";

		/// <summary>
		/// Each concrete type names its element; ReadXml, IsStartElement and WriteXml all use it.
		/// </summary>
		protected internal abstract string XmlStartElementName
		{
			get;
		}

		#endregion
	}
}
