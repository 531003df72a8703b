/*
 * Root entity of a data model and a name scope, gathering library references, parallel and key
 * definitions, used data models, separate library, data model and external search paths, role
 * texts, special answers and their setting definitions, modes and field property definitions, with
 * a Warning event carrying WarningEventArgs.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IDataModel : IMetaEntity, IMetaNameScope
	{
		ILibraryReferenceCollection Libraries { get;}
		IParallelDefinitionCollection ParallelDefinitions { get;}
		IKeyDefinitionCollection KeyDefinitions { get;}
		IDataModelReferenceCollection UsedDataModels { get;}
		ICollection<System.String> LibrarySearchPaths { get;}
		ICollection<System.String> DataModelSearchPaths { get;}
		ICollection<System.String> ExternalSearchPaths { get;}
		event System.EventHandler<WarningEventArgs> Warning;
		IRoleTextsCollection RoleTexts { get;}
		ISpecialAnswerCollection SpecialAnswers { get;}
		ISpecialAnswerSettingCollectionDefinitionCollection SpecialAnswerSettingCollectionDefinitions { get;}
		IModeCollection Modes { get;}
		IFieldPropertyDefinitionCollection FieldProperties { get;}
	}
}
