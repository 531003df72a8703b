/*
 * Abstract base for named definitions in the meta model. It writes the DefinitionStructure
 * attribute and has static helpers that test for the element start and read that attribute. Name
 * validation rejects invalid identifiers and, inside a data model, names that clash with mode or
 * special answer names. Definition lookups go through the definitions collection that holds this
 * definition. Dotted route type names and hierarchical names are built by walking up through the
 * owners of successive definitions contexts.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// The base class of all definitions.
	/// </summary>
	public abstract class MetaDefinition : NamedMetaObject, IMetaDefinition
	{
		internal const string XmlElementName = "MetaDefinition";
		internal const string XmlDefinitionStructureName = "DefinitionStructure";

        internal const string XmlRuntimeElementBaseName = "Definition";

		#region getters

		/// <summary>
		/// Gets the structure of the metadefinition.
		/// </summary>
		/// <returns>The definitionstructure of the metadefinition</returns>
		public abstract DefinitionStructure DefinitionStructure
		{
			get;
		}
		#endregion getters

		/// <summary>
		/// InitChildren runs before any derived constructor body; the derived constructors then
		/// fill their child slots with SetItem.
		/// </summary>
		protected MetaDefinition()
		{
			InitChildren();
		}

		protected internal override string XmlStartElementName
		{
			get
			{
				return XmlElementName;
			}
		}

		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
			writer.WriteAttributeString(XmlDefinitionStructureName, XmlMetaConvert.ToString(DefinitionStructure));
		}

		/// <summary>
		/// When the element is present it is not consumed, and the result is true. When it is
		/// absent and optional, the result is false. When it is absent and required,
		/// XmlReader.ReadStartElement throws an XmlException.
		/// </summary>
		protected internal static bool ReadStartElement(XmlReader reader, bool isOptional)
		{
			bool isStartElement = reader.IsStartElement(XmlElementName);
			if ( !isStartElement && !isOptional )
				reader.ReadStartElement(XmlElementName);
			return isStartElement;
		}

		protected internal static DefinitionStructure ReadXmlDefinitionStructure(XmlReader reader)
		{
			return XmlMetaConvert.ToDefinitionStructure(XmlMetaConvert.GetAttribute(reader, XmlDefinitionStructureName));
		}

		/// <summary>
		/// An invalid identifier produces an error carrying the name. The clash check runs only
		/// when there are no earlier errors and the main context is a data model; for example, a
		/// definition named like a mode gets msgDuplicateIdentifier.
		/// </summary>
		protected override void ValidateName()
		{
			base.ValidateName();

			if ( !SystemContext.IsValidIdentifier(Name) )
			{
				ValidationError validationError = new ValidationError("Used metadefinition name is not allowed.", "msgInvalidName", new object[] {Name});
				ValidationErrors.Add(validationError);
			}
			else
            {
                if ( ValidationErrors.Count == 0 )
                {
                    if ( MainContext is IDataModel )
                    {
                        // First validate that there are no identifiers that clash with dataModel.
                        // These are:
                        //      - Mode names
                        //      - Special Answer names

                        IDataModel dataModel = MainContext as IDataModel;
                        if ( dataModel.Modes.IndexOf(Name) >= 0 || dataModel.SpecialAnswers.IsValidSpecialAnswer(Name) )
                        {
                            ValidationError validationError = new ValidationError("Identifier already used", "msgDuplicateIdentifier");
                            ValidationErrors.Add(validationError);
                        }
                    }
                }
			}
		}

		/// <summary>
		/// Works only when the definitions context is a MetaDefinitionCollection, and passes this
		/// definition as the requester. Otherwise it returns null and sets libraryName to null.
		/// </summary>
		public IMetaDefinition GetDefinition(string name, DefinitionKind kind, bool searchRecursively, out string libraryName)
		{
			MetaDefinitionCollection definitions = DefinitionsContext as MetaDefinitionCollection;
			if ( definitions != null )
				return definitions.GetDefinition(name, kind, searchRecursively, out libraryName, this);

			libraryName = null;
			return null;
		}

		/// <summary>
		/// Same as GetDefinition, but always searches for a type and always searches recursively.
		/// </summary>
		public IMetaDefinition GetTypeDefinition(string name, out string libraryName)
		{
			MetaDefinitionCollection definitions = DefinitionsContext as MetaDefinitionCollection;
			if ( definitions != null )
				return definitions.GetDefinition(name, DefinitionKind.Type, true, out libraryName, this);

			libraryName = null;
			return null;
		}

		/// <summary>
		/// The owner of the collection that holds this definition, provided that owner is a name
		/// scope; otherwise null.
		/// </summary>
		public IBaseNameScope DefinitionOwner
		{
			get
			{
				if ( DefinitionsContext != null )
				{
					IMetaObject owner = (DefinitionsContext as IMetaObject).Owner;
					return owner as IBaseNameScope;
				}

				return null;
			}
		}

		internal string GetRouteTypeName(IMetaObject definitionsOwner)
		{
            if (definitionsOwner is NameScopeDefinition)
                return (definitionsOwner as NameScopeDefinition).RouteTypeName;
            else
                return string.Empty;
        }

        internal virtual string LocalRouteTypeName
        {
            get
            {
				return Name;
			}
		}

        /// <summary>
        /// The parent's route type name is prefixed with a dot. For example, a field Age in a block
        /// whose route type name is Person gives Person.Age. An empty local name (a group) yields
        /// just Person, and an empty parent leaves the local name unchanged.
        /// </summary>
        internal string RouteTypeName
		{
			get
			{
				string name = LocalRouteTypeName;
				
				if ( DefinitionsContext != null )
				{
					string routeTypeName = string.Empty;
					if ( (DefinitionsContext as IMetaObject).Owner is NameScopeDefinition )
					{
						routeTypeName = ((DefinitionsContext as IMetaObject).Owner as NameScopeDefinition).RouteTypeName;
						if ( routeTypeName.Length > 0 )
						{
							if ( name.Length > 0 )
								name = routeTypeName + "." + name;
							else
								name = routeTypeName;
						}
					}
				}
				return name;
			}
		}

        /// <summary>
        /// Unlike RouteTypeName, this always uses Name, so a group G inside block Person gets
        /// Person.G here even though its RouteTypeName is only Person.
        /// </summary>
        public string HierarchicalName
        {
            get
            {
                string name = Name;
                
                if ( DefinitionsContext != null )
                {
                    IMetaObject definitionsOwner = (DefinitionsContext as IMetaObject).Owner;
                    string nonGhostGroupQualifiedName = GetRouteTypeName(definitionsOwner);
                    if ( nonGhostGroupQualifiedName.Length > 0 )
                        name = nonGhostGroupQualifiedName + "." + name;
                }

                return name;
            }
        }

	}
}
