using System;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Implementation of the metadefinition collection.
	/// </summary>
	class MetaDefinitionCollection : IdentifiableMetaObjectCollection<MetaDefinition, IMetaDefinition>, IMetaDefinitionCollection
	{
		/// <summary>
		/// True by default from the constructor; the name lookup below only climbs past this
		/// collection when searchRecursively is set, and then drops any check definition found
		/// outside.
		/// </summary>
		private bool _isObjectScopeBorder;
		/// <summary>
		/// When set, Add and Insert reject parameters whose usage is not Import, and parameters
		/// that are accepted or created here get ImportOnly.
		/// </summary>
		private bool _demandsImportParameters;
		/// <summary>
		/// An empty array allows every structure; parameters bypass this filter and go through the
		/// import rule instead.
		/// </summary>
		private DefinitionStructure[] _allowedElements;   

		#region Internal Properties

		/// <summary>
		/// A bool indicating if this collection is the border of an object scope.
		/// </summary>
		internal bool IsObjectScopeBorder 
		{
			get { return _isObjectScopeBorder; }
			set { _isObjectScopeBorder = value;}
		}

		/// <summary>
		/// A bool indicating the definitionstructure collection only may contain import mode parameters.
		/// </summary>
		internal bool DemandsImportParameters
		{
			get { return _demandsImportParameters; }
			set { _demandsImportParameters = value;}
		}

		internal DefinitionStructure[] AllowedElements
		{
			get { return _allowedElements; }
			set { _allowedElements = value; }
		}

		internal const string XmlElementName = "MetaDefinitionCollection";
		/// <summary>
		/// Element name for the Xml start.
		/// </summary>
		protected internal override string XmlStartElementName
		{
			get { return XmlElementName; }
		}

		/// <summary>
		/// Read the meta data object from an Xml element.
		/// Implements the abstract method of MetaObjectCollection
		/// </summary>
		/// <param name="reader">The Xml reader.</param>
		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			MetaDefinition meta;
			do
			{
				// Reads definitions one by one until the factory returns null; items the filter
				// rejects are read but silently dropped by Add.
				meta = MetaFactory.ReadMetaDefinition(reader, true);
				if (meta!=null)
				{
					// To prevent errors if for example the order element is misspelled as namescope this will be checked against the allowed elements.
					Add(meta);					
				}
			}
			while (meta!=null);
			// Reports whether this collection holds anything afterwards, including items added
			// earlier, not only whether this read produced any.
			return Count > 0;
		}

		private bool IsAllowedStructure(DefinitionStructure definitionStructure)
		{
			// An empty allow list means no restriction; for example, the parameterless constructor
			// passes an empty array, so every structure is accepted.
			return _allowedElements.GetLength(0) == 0 || IsInFilter(_allowedElements, definitionStructure);
		}

		private static bool IsInFilter(DefinitionStructure[] filter, DefinitionStructure definitionStructure)
		{
			bool inFilter = false;

			// The loop ends at the first match, so a duplicate entry in the filter does not change
			// the result.
			for (int i = filter.GetLowerBound(0); i <= filter.GetUpperBound(0) && !inFilter; i++)
				inFilter = (filter[i] == definitionStructure);

			return inFilter;
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Returns (optional)IMetaDefinition.
		/// Tries to find name inside collection.
		/// If not found, check for border.
		/// If no border, search containing collection.
		/// </summary>
		/// <param name="name">{DefinitionNamePart}{.Child}{[Index]}[]</param>
		public IMetaDefinition GetDefinition(string name, DefinitionKind kind, bool searchRecursively, out string libraryName)
		{
			return GetDefinition(name, kind, searchRecursively, out libraryName, null);
		}

		#endregion

		#region IMetaNamedObjectCollection Members

		/// <summary>
		/// Create expression from structure, set context.
		/// </summary>
		/// <param name="structure">The expression structure.</param>
		public IExpression CreateExpression(ExpressionStructure structure)
		{
			Expression expr = ExpressionUtil.CreateExpression(structure) as Expression;
			if (expr!=null)
			{
				expr.SetDataModelContext(MainContext);
				expr.SetDefinitionsContext(this);
			}
			return expr;
		}

		/// <summary>
		/// Create blaise type from structure, set context.
		/// </summary>
		/// <param name="structure">The blaisetype structure.</param>
		public IBlaiseType CreateBlaiseType(TypeStructure structure)
		{
			BlaiseType bt = MetaFactory.CreateBlaiseType(structure) as BlaiseType;
			if (bt!=null)
			{
				bt.SetDataModelContext(MainContext);
				// Binds the new type to the most recently added definition when there is one, so
				// names resolve from the position of that definition rather than from the whole
				// collection.
				if (Count > 0)
					bt.SetDefinitionsContext(this[Count-1]);
				else
					bt.SetDefinitionsContext(this);
			}
			return bt;
		}

		#endregion

		/// <summary>
		/// Types and blocks are looked up as types; every other structure, including fields,
		/// parameters and groups, is looked up as an object.
		/// </summary>
		private static DefinitionKind StructureToKind(DefinitionStructure structure)
		{
			if (structure == DefinitionStructure.Type || structure == DefinitionStructure.Block)
				return DefinitionKind.Type;
			return DefinitionKind.Object;
		}

		/// <summary>
		/// Split full definition name in first name parth, index part and child name.
		/// </summary>
		/// <param name="name">Full definition name</param>
		/// <param name="indexPart">Index part</param>
		/// <param name="childName">Child name</param>
		/// <returns>Name first part.</returns>
		/// <remarks>childname never starts with a dot (.).</remarks>
		internal static string SplitFullName(string name, out string indexPart, out string childName)
		{
			string namePart = name;
			int dotIndex = name.IndexOf('.');
			if (dotIndex > 0)
			{
				namePart = name.Substring(0, dotIndex);
				childName = name.Substring(dotIndex + 1);
			}
			else
				childName = String.Empty;
			int indexStart = namePart.IndexOf('[');
			if (indexStart > 0)
			{
				indexPart = namePart.Substring(indexStart);
				namePart = namePart.Remove(indexStart);
			}
			else
				indexPart = String.Empty;
			return namePart;
		}

		/// <summary>
		/// Lookup order is this collection, then the contents of its groups for objects, then the
		/// enclosing context or the data model libraries. libraryName stays null unless a type is
		/// found, and it is an empty string for a type found outside a library.
		/// </summary>
		internal IMetaDefinition GetDefinition(string name, DefinitionKind kind, bool searchRecursively, 
			out string libraryName, IMetaDefinition lastTypeDefinition)
		{
			IMetaDefinition definition = null;
			libraryName = null;
			string indexPart = String.Empty;
			string rest = String.Empty;
			string firstPart = name;
			if (kind == DefinitionKind.Object)
				firstPart = SplitFullName(name, out indexPart, out rest);

			int i = IndexOf(firstPart);
			if (i >= 0)
			{
				definition = this[i];
				// A name of the wrong kind counts as not found here, but the outer search still
				// runs because definition is null.
				if (StructureToKind(definition.DefinitionStructure) != kind)
					definition = null;
				else if (kind == DefinitionKind.Type && lastTypeDefinition != null)
				{
					// A type found at or before lastTypeDefinition is skipped, so a type cannot
					// resolve to itself or to a type declared earlier. Lookup then continues
					// outward.
					int j = IndexOf(lastTypeDefinition);
					// when lastTypeDefinition is direct child skip it
					if (j <= i && j >= 0)
						definition = null;
				}
			}
			// Groups do not open a name scope, so when the name is not found directly, their
			// members are searched as if they belonged here. lastTypeDefinition is skipped to
			// avoid searching back into the caller.
			if (i < 0 && kind == DefinitionKind.Object)
			{
				for (int j = 0; definition == null && j < this.Count; j++)
				{
					IGroupDefinition gd = this[j] as IGroupDefinition;
					if (gd != null && gd != lastTypeDefinition)
						definition = gd.Definitions.GetDefinition(name, kind, false, out libraryName);
				}
			}
			if (definition == null && (searchRecursively || !IsObjectScopeBorder))
			{
				if (DefinitionsContext != null)
				{
					// Only firstPart goes outward, so an indexed or dotted name found in an
					// enclosing scope does not have its child part resolved there.
					definition = DefinitionsContext.GetDefinition(firstPart, kind, searchRecursively, out libraryName);
					// Check definitions from outside an object scope border stay invisible inside
					// it.
					if (IsObjectScopeBorder && definition is CheckDefinition)
						definition = null;
				}
				else if (kind == DefinitionKind.Type && MainContext != null)
				{           
					IDataModel dModel = MainContext as IDataModel;
					if (dModel != null)
						definition = dModel.Libraries.GetTypeDefinition(firstPart, out libraryName);
				}
			}

			if (kind == DefinitionKind.Type && libraryName == null && definition != null)
				libraryName = string.Empty;

			if (definition != null &&
				rest.Length > 0 &&
				definition.DefinitionStructure == DefinitionStructure.Field)
			{
				// route element of array type with field referring to structure with childs.
				// Remove array type
				IBlaiseType bt = (definition as IFieldDefinition).BlaiseType;
				if (bt != null && indexPart.Length > 0)
				{
					// An index in the name selects an array element, so the member type of the
					// array is used. An index on a type that is not an array drops the child
					// lookup.
					IArrayType at = TypeUtils.Unfold(bt) as IArrayType;
					if (at != null)
						bt = at.MemberType;
					else
						bt = null;
				}
				if (bt != null && bt.TypeStructure == TypeStructure.Name)
				{
					IBlockDefinition bd = (bt as INameType).BlockType;
					if (bd != null)
					{
						// A child found inside the block wins. If it is not found, the field
						// itself is returned.
						IMetaDefinition definition2 = bd.Definitions.GetDefinition(rest, kind, false, out libraryName);
						if (definition2 != null)
							return definition2;
					}
				}
			}

			return definition;
		}

		#region Overrides

		/// <summary>
		/// Returns if this definition can be used as datasource.
		/// </summary>
		public bool DefinesRoute
		{
			get
			{
				bool defines = false;
				foreach (IMetaDefinition definition in (this as IMetaDefinitionCollection))
				{
					// One field anywhere is enough to make this collection define a route; groups
					// alone do not count.
					if (((MetaDefinition)definition).DefinitionStructure == DefinitionStructure.Field)
					{
						defines = true;
						break;
					}
				}
				return defines;
			}
		}

		internal MetaDefinitionCollection() : this(new DefinitionStructure[] { })
		{

		}

		/// <summary>
		/// base(false, true) is defined in the base collection class. New collections start as a
		/// scope border and accept every parameter usage.
		/// </summary>
		protected internal MetaDefinitionCollection(params DefinitionStructure[] allowedElements) : base(false, true)
		{
			_allowedElements = allowedElements;
			IsObjectScopeBorder = true;
			DemandsImportParameters = false;
		}

		/// <summary>
		/// Verifies the used name (it 's the key) is valid.
		/// </summary>
		/// <param name="key">The item's name.</param>
		protected override void VerifyKeyAdditionally(string key)
		{
			base.VerifyKeyAdditionally (key);
			if (! SystemContext.IsValidIdentifier(key))
			{
				// Invalid names are recorded as validation errors rather than thrown, so the item
				// is still added.
				ValidationError error = new ValidationError("Used metadefinition name is not allowed.","msgInvalidName", new string[] {key});
				ValidationErrors.Add(error);
			}
		}

		private bool IsAllowedItem(IMetaDefinition item)
		{
			if (item == null)
				return false;
			DefinitionStructure ds = item.DefinitionStructure;
			if (ds == DefinitionStructure.Parameter)
			{
				if (DemandsImportParameters)
				{
					ParameterDefinition parm = item as ParameterDefinition;
					if (parm.Usage != ParameterUsage.Import)
						return false;
					// Accepting the item changes it: the parameter is locked to Import from now
					// on.
					parm.ImportOnly = true;
					return true;
				}
				return true;
			}
			return IsAllowedStructure(ds);
		}

		public override void Add(IMetaDefinition item)
		{
			if (IsAllowedItem(item))
				base.Add(item);
		}

		public override void Insert(int index, IMetaDefinition item)
		{
			if (IsAllowedItem(item))
				base.Insert(index, item);
		}

		/// <summary>
		/// Set context to this.
		/// </summary>
		/// <param name="item"></param>
		internal override void SetContext(IMetaDefinition item)
		{
			base.SetContext (item);
			MetaDefinition md = item as MetaDefinition;
			if (md != null)
				md.SetDefinitionsContext(this);
		}

		private IMetaDefinition CreateItem(string name, DefinitionStructure definitionStructure)
		{
			MetaDefinition md = MetaFactory.CreateMetaDefinition(definitionStructure) as MetaDefinition;
			if (md != null)
			{
				md.Name = name;
				if (definitionStructure == DefinitionStructure.Parameter)
					(md as ParameterDefinition).ImportOnly = DemandsImportParameters;
			}
			return md;
		}

		/// <summary>
		/// Add new MetaDefinition with given structure and name.
		/// </summary>
		/// <param name="name">The name of the metadefinition to add.</param>
		/// <param name="definitionStructure">The definitionstructure the metadefinition must have.</param>
		public IMetaDefinition Add(string name, DefinitionStructure definitionStructure)
		{
			// VerifyKey runs before creation. A rejected item is still returned to the caller even
			// though it was not added.
			VerifyKey(name);
			IMetaDefinition meta = CreateItem(name, definitionStructure);
			if (meta != null)
				Add(meta);
			return meta;
		}

		/// <summary>
		/// Insert new MetaDefinition with given structure and name at given index.
		/// </summary>
		/// <param name="index">Index where to insert.</param>
		/// <param name="name">The name of the metadefinition to insert.</param>
		/// <param name="definitionStructure">The definitionstructure the metadefinition must have</param>
		public IMetaDefinition Insert(int index, string name, DefinitionStructure definitionStructure)
		{
			VerifyKey(name);
			IMetaDefinition meta = CreateItem(name, definitionStructure);
			if (meta != null)
				Insert(index, meta);
			return meta;
		}

		#endregion

		internal AtomicRoutePathCollection GetLocalRoutePath(string blockTypeName)
		{

			AtomicRoutePathCollection localRoutes =  new AtomicRoutePathCollection(blockTypeName);
			for (int i = 0; i < this.Count; i++)
			{
				switch (this[i].DefinitionStructure){
					case (DefinitionStructure.Field):
						(this.GetItem(i) as FieldDefinition).AddToLocalRoutePath(localRoutes);
						break;
					case (DefinitionStructure.Group):
						(this.GetItem(i) as GroupDefinition).AddToLocalRoutePath(localRoutes);
						break;
					default:
						break;
				}
			}
			return localRoutes;
		}



		internal void UpdateChecksum(Checksum checksum)
		{
			uint size = 0;
			foreach (IMetaDefinition item in this)
			{
				switch (item.DefinitionStructure)
				{
					case DefinitionStructure.Field:
						(item as FieldDefinition).UpdateChecksum(checksum);
						break;
					case DefinitionStructure.Check:
						// Check definitions add only their base check count to the checksum, and
						// that count goes in once after the fields as a single total.
						size += (uint)(item as ICheckDefinition).BaseCheckCount;
						break;
				}
			}
			checksum.Next(size);
		}

		internal void RemoveGeneratedLocal()
		{
			bool removed = false;
			// Removes only the last generated local; at most one is expected per validation pass.
			for (int i = Count - 1; ! removed && i >= 0; i--)
				if (this[i].DefinitionStructure == DefinitionStructure.Local && (this[i] as LocalDefinition).IsGenerated)
				{
					RemoveAt(i);
					removed = true;
				}
		}

		protected internal override void BeginValidate()
		{
			base.BeginValidate();
			// Generated locals are dropped before each validation so that a new run does not
			// collect them twice.
			RemoveGeneratedLocal();
		}

		/// <summary>
		/// Write zero or more meta objects to an Xml element
		/// Implements the abstract method of MetaObjectCollection
		/// </summary>
		/// <param name="writer">The Xml writer.</param>
		/// <param name="settings">The document settings.</param>
		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			for (int i = 0; i < Count; i++)
			{
				// Generated locals are not written, so a saved model never contains them.
				if (this[i].DefinitionStructure != DefinitionStructure.Local || ! (this[i] as LocalDefinition).IsGenerated)
					(this[i] as IMetaObject).WriteXml(writer, settings);
			}
		}
	}
}
