/*
 * Looks up a definition by name and kind, optionally recursively, and hands back a library name
 * through an out parameter.
 */
using System;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IDefinitionsContext
	{
		IMetaDefinition GetDefinition (string name, DefinitionKind kind, bool searchRecursively, out System.String libraryName);
	}
}
