/*
 * Keeps the database's lists of type references, field references and function declarations in
 * step with the templates that use them. Name lookups and name lists come from a case-insensitive
 * sorted dictionary that is rebuilt from the backing list on each call, so names match ignoring
 * case and come back in sorted order. Each operation that reads or edits templates walks the
 * top-level _templates first and then the Templates of each entry in _resourceSets, between
 * NotifyBeginLoadingTemplates and NotifyEndLoadingTemplates. Renames and deletes change the
 * declaring list and the template uses together, so template uses keep matching declared names.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Resource
{
	public partial class ResourceDatabase
	{
		#region methods

			#region ResourceTypeReference

				#region GetResourceTypeReferenceReferenceCount

				/// <summary>
				/// Returns the total number of uses of the type reference's name across all
				/// templates, summed per template collection.
				/// </summary>
				public int GetResourceTypeReferenceReferenceCount( ResourceTypeReference resourceTypeReference )
				{
					int count = 0;

					// Paired with NotifyEndLoadingTemplates below; any new template walk added to
					// this method belongs between the two calls.
					NotifyBeginLoadingTemplates();
					
					// Top-level templates are counted first, then each resource set is added in
					// turn; for example, 2 uses at top level plus 1 and 0 in two sets gives 3.
					count += GetTypeReferenceReferenceCountInTemplates( _templates, resourceTypeReference.Name );

					foreach( ResourceSet resourceSet in _resourceSets )
					{
						count += GetTypeReferenceReferenceCountInTemplates( resourceSet.Templates, resourceTypeReference.Name );
					}

					NotifyEndLoadingTemplates();

					return count;
				}

				#endregion

				#region GetResourceTypeReferenceReferences

				/// <summary>
				/// Collects one ResourceReference per use into a single list, top-level results
				/// first and then each resource set's results in _resourceSets order.
				/// </summary>
				public List< ResourceReference > GetResourceTypeReferenceReferences( ResourceTypeReference resourceTypeReference )
				{
					List< ResourceReference > resourceReferences = new List< ResourceReference >();

					NotifyBeginLoadingTemplates();

					// The empty string stands as the set name for top-level templates, which
					// belong to no resource set; later calls tag their results with the set's
					// Name.
					GetTypeReferenceReferencesInTemplates( "", _templates, resourceTypeReference.Name, resourceReferences );

					foreach( ResourceSet resourceSet in _resourceSets )
					{
						GetTypeReferenceReferencesInTemplates( resourceSet.Name, resourceSet.Templates, resourceTypeReference.Name, resourceReferences );
					}

					NotifyEndLoadingTemplates();

					return resourceReferences;
				}

				#endregion

				#region RenameResourceTypeReference

				/// <summary>
				/// Renames the type reference and every template use of the old name; an invalid
				/// new name throws ArgumentException before anything is changed.
				/// </summary>
				public void RenameResourceTypeReference( string oldResourceTypeReferenceName, string newResourceTypeReferenceName )
				{
					if( Utils.IsValidIdentifier( newResourceTypeReferenceName ) )
					{
    					// A change of case only counts as no change, so renaming "Total" to
    					// "TOTAL" returns without editing anything.
    					if( !oldResourceTypeReferenceName.Equals( newResourceTypeReferenceName, StringComparison.OrdinalIgnoreCase ) )
    					{
    						// An entry already holding the new name is removed first, so only one
    						// entry carries that name once the rename is done.
    						if( ResourceTypeReferenceExists( newResourceTypeReferenceName ) )
    						{
    							DeleteResourceTypeReference( newResourceTypeReferenceName );
    						}

    						// Every entry whose name matches the old name ignoring case is
    						// renamed, not just the first one.
    						foreach( ResourceTypeReference resourceTypeReference in _typeReferences )
    						{
    							if( resourceTypeReference.Name.Equals( oldResourceTypeReferenceName, StringComparison.OrdinalIgnoreCase ) )
    							{
    								resourceTypeReference.Name = newResourceTypeReferenceName;
    							}
    						}

							// Templates are updated after the list, so their uses follow the
							// declaration to the new name.
							NotifyBeginLoadingTemplates();

    						RenameTypeReferenceInTemplates( _templates, oldResourceTypeReferenceName, newResourceTypeReferenceName );

    						foreach( ResourceSet resourceSet in _resourceSets )
    						{
    							RenameTypeReferenceInTemplates( resourceSet.Templates, oldResourceTypeReferenceName, newResourceTypeReferenceName );
    						}

    						NotifyEndLoadingTemplates();
    					}
					}
					else
					{
						throw new System.ArgumentException( "Not a valid identifier", newResourceTypeReferenceName );
					}
				}

				#endregion

			#endregion

			#region ResourceFieldReference

				#region GetResourceFieldReferencesDictionary

				/// <summary>
				/// Builds a fresh dictionary of all field references keyed by name, ordered and
				/// compared ordinal and case-insensitively; callers get a copy, so editing it does
				/// not touch _fieldReferences.
				/// </summary>
				public SortedDictionary< string, ResourceFieldReference > GetResourceFieldReferencesDictionary()
				{
					SortedDictionary< string, ResourceFieldReference > fieldReferencesDictionary = new SortedDictionary< string, ResourceFieldReference >( StringComparer.OrdinalIgnoreCase );

					foreach( ResourceFieldReference fieldReference in _fieldReferences )
					{
						// SortedDictionary.Add throws on a key already present ignoring case;
						// AddResourceFieldReference keeps _fieldReferences free of such
						// duplicates.
						fieldReferencesDictionary.Add( fieldReference.Name, fieldReference );
					}

					return fieldReferencesDictionary;
				}

				/// <summary>
				/// Same as the overload above, but keeps only entries whose FieldType equals the
				/// given type by ==; an unmatched type gives an empty dictionary.
				/// </summary>
				public SortedDictionary< string, ResourceFieldReference > GetResourceFieldReferencesDictionary( DataType fieldType )
				{
					SortedDictionary< string, ResourceFieldReference > fieldReferencesDictionary = new SortedDictionary< string, ResourceFieldReference >( StringComparer.OrdinalIgnoreCase );

					foreach( ResourceFieldReference fieldReference in _fieldReferences )
					{
						if( fieldReference.FieldType == fieldType )
						{
							fieldReferencesDictionary.Add( fieldReference.Name, fieldReference );
						}
					}

					return fieldReferencesDictionary;
				}

				#endregion

				#region GetResourceFieldReferenceNames

				/// <summary>
				/// The names come back in the dictionary's case-insensitive sorted order.
				/// </summary>
				public List< string > GetResourceFieldReferenceNames()
				{
					return GetResourceFieldReferencesDictionary().Keys.ToList();
				}

				public List< string > GetResourceFieldReferenceNames( DataType fieldType )
				{
					return GetResourceFieldReferencesDictionary( fieldType ).Keys.ToList();
				}

				#endregion

				#region GetResourceFieldReferences

				/// <summary>
				/// The values come back in name order, not in the order they were added to
				/// _fieldReferences.
				/// </summary>
				public List< ResourceFieldReference > GetResourceFieldReferences()
				{
					return GetResourceFieldReferencesDictionary().Values.ToList();
				}

				public List< ResourceFieldReference > GetResourceFieldReferences( DataType fieldType )
				{
					return GetResourceFieldReferencesDictionary( fieldType ).Values.ToList();
				}

				#endregion

				#region AddResourceFieldReference

				/// <summary>
				/// Appends the field reference when its name is a valid identifier and no entry
				/// with that name, ignoring case, exists yet; a duplicate is skipped without error
				/// and the existing entry stays.
				/// </summary>
				public void AddResourceFieldReference( ResourceFieldReference resourceFieldReference )
				{
					if( Utils.IsValidIdentifier( resourceFieldReference.Name ) )
					{
						if( !ResourceFieldReferenceExists( resourceFieldReference.Name ) )
						{
							_fieldReferences.Add( resourceFieldReference );
						}
					}
					else
					{
						// An invalid name throws ArgumentException and leaves the list unchanged.
						throw new System.ArgumentException( "Not a valid identifier", resourceFieldReference.Name );
					}
				}

				#endregion

				#region DeleteResourceFieldReference

				/// <summary>
				/// Removes the field reference and its uses from all templates; an unknown name
				/// does nothing, and templates are not walked.
				/// </summary>
				public void DeleteResourceFieldReference( string resourceFieldReferenceName )
				{
					ResourceFieldReference resourceFieldReference = GetResourceFieldReference( resourceFieldReferenceName );

					if( resourceFieldReference != null )
					{
						// Template uses are removed before the list entry, while the declaration
						// still exists.
						NotifyBeginLoadingTemplates();

						DeleteFieldReferenceInTemplates( _templates, resourceFieldReferenceName );

						foreach( ResourceSet resourceSet in _resourceSets )
						{
							DeleteFieldReferenceInTemplates( resourceSet.Templates, resourceFieldReferenceName );
						}

						NotifyEndLoadingTemplates();

						// Removes the instance that the lookup above returned.
						_fieldReferences.Remove( resourceFieldReference );
					}
				}

				#endregion

				#region GetResourceFieldReference

				/// <summary>
				/// Searches a freshly built sorted copy of the field references by name, ignoring
				/// case, and returns the first match or null when none matches.
				/// </summary>
				public ResourceFieldReference GetResourceFieldReference( string resourceFieldReferenceName )
				{
					foreach( ResourceFieldReference resourceFieldReference in GetResourceFieldReferences() )
					{
						if( resourceFieldReference.Name.Equals( resourceFieldReferenceName, StringComparison.OrdinalIgnoreCase ) )
						{
							return resourceFieldReference;
						}
					}

					return null;
				}

				#endregion

				#region ResourceFieldReferenceExists

				public bool ResourceFieldReferenceExists( string resourceFieldReferenceName )
				{
					return GetResourceFieldReference( resourceFieldReferenceName ) != null;
				}

				#endregion

				#region GetUniqueResourceFieldReference

				/// <summary>
				/// Returns baseName if no field reference uses it, otherwise baseName with the
				/// smallest number from 1 upward that is free; an invalid baseName throws
				/// ArgumentException.
				/// </summary>
				public string GetUniqueResourceFieldReferenceName( string baseName )
				{
					if( Utils.IsValidIdentifier( baseName ) )
					{
						var nr = 1;
						var fieldReferenceNames = GetResourceFieldReferenceNames();

						// Names are compared ignoring case, so "amount" blocks the base name
						// "Amount".
						if( fieldReferenceNames.Contains( baseName, StringComparer.OrdinalIgnoreCase ) )
						{
							var fieldReferenceName = baseName + string.Format( "{0}", nr );

							// Example: with "Amount" and "amount1" taken, "Amount1" matches
							// ignoring case, nr becomes 2 and "Amount2" is returned.
							while( fieldReferenceNames.Contains( fieldReferenceName, StringComparer.OrdinalIgnoreCase ) )
							{
								fieldReferenceName = baseName + string.Format( "{0}", ++nr );
							}

							return fieldReferenceName;
						}
						else
						{
							return baseName;
						}
					}
					else
					{
						throw new System.ArgumentException( "Not a valid identifier", baseName );
					}
				}

				#endregion

				#region ResourceFieldReferenceIsUsed

				/// <summary>
				/// Reports whether any template uses the field reference name, stopping at the
				/// first collection that does.
				/// </summary>
				public bool ResourceFieldReferenceIsUsed( string fieldReferenceName )
				{
					NotifyBeginLoadingTemplates();

					// The finally block makes NotifyEndLoadingTemplates run on each early return
					// of true, so begin and end stay paired.
					try
					{
						if( FieldReferenceIsUsedInTemplates( _templates, fieldReferenceName ) )
						{
							return true;
						}

						foreach( ResourceSet resourceSet in _resourceSets )
						{
							if( FieldReferenceIsUsedInTemplates( resourceSet.Templates, fieldReferenceName ) )
							{
								return true;
							}
						}
					}
					finally
					{
						NotifyEndLoadingTemplates();
					}

					return false;
				}

				#endregion

				#region GetResourceFieldReferenceReferenceCount

				/// <summary>
				/// Sums the template uses of the field reference's name over the top-level
				/// templates and every resource set.
				/// </summary>
				public int GetResourceFieldReferenceReferenceCount( ResourceFieldReference resourceFieldReference )
				{
					int count = 0;

					NotifyBeginLoadingTemplates();
					
					count += GetFieldReferenceReferenceCountInTemplates( _templates, resourceFieldReference.Name );

					foreach( ResourceSet resourceSet in _resourceSets )
					{
						count += GetFieldReferenceReferenceCountInTemplates( resourceSet.Templates, resourceFieldReference.Name );
					}

					NotifyEndLoadingTemplates();

					return count;
				}

				#endregion

				#region GetResourceFieldReferenceReferences

				/// <summary>
				/// Gathers each template use of the field reference into one list, with "" as the
				/// set name for top-level templates and each set's Name for the rest.
				/// </summary>
				public List< ResourceReference > GetResourceFieldReferenceReferences( ResourceFieldReference resourceFieldReference )
				{
					List< ResourceReference > resourceReferences = new List< ResourceReference >();

					NotifyBeginLoadingTemplates();

					GetFieldReferenceReferencesInTemplates( "", _templates, resourceFieldReference.Name, resourceReferences );

					foreach( ResourceSet resourceSet in _resourceSets )
					{
						GetFieldReferenceReferencesInTemplates( resourceSet.Name, resourceSet.Templates, resourceFieldReference.Name, resourceReferences );
					}

					NotifyEndLoadingTemplates();

					return resourceReferences;
				}

				#endregion

				#region RenameResourceFieldReference

				/// <summary>
				/// Renames the field reference and all template uses of the old name; an invalid
				/// new name throws ArgumentException, and a case-only change does nothing.
				/// </summary>
				public void RenameResourceFieldReference( string oldFieldReferenceName, string newFieldReferenceName )
				{
					if ( Utils.IsValidIdentifier( newFieldReferenceName ) )
					{
						if( !oldFieldReferenceName.Equals( newFieldReferenceName, StringComparison.OrdinalIgnoreCase ) )
						{
							// If the new name is taken, DeleteResourceFieldReference removes that
							// entry along with its template uses before the old uses are renamed
							// onto the name, so those old uses are the only ones left under it.
							if( ResourceFieldReferenceExists( newFieldReferenceName ) )
							{
								DeleteResourceFieldReference( newFieldReferenceName );
							}

							// Every entry matching the old name ignoring case gets the new name.
							foreach( ResourceFieldReference resourceFieldReference in _fieldReferences )
							{
								if( resourceFieldReference.Name.Equals( oldFieldReferenceName, StringComparison.OrdinalIgnoreCase ) )
								{
									resourceFieldReference.Name = newFieldReferenceName;
								}
							}

							// Template uses are renamed after the list so they point at the
							// renamed entry.
							NotifyBeginLoadingTemplates();

							RenameFieldReferenceInTemplates( _templates, oldFieldReferenceName, newFieldReferenceName );

							foreach( ResourceSet resourceSet in _resourceSets )
							{
								RenameFieldReferenceInTemplates( resourceSet.Templates, oldFieldReferenceName, newFieldReferenceName );
							}

							NotifyEndLoadingTemplates();
						}
					}
					else
					{
						throw new System.ArgumentException( "Not a valid identifier", newFieldReferenceName );
					}
				}

				#endregion

				#region ReplaceResourceFieldReferenceReferences

				/// <summary>
				/// Points every template use of the old field reference at the new one; both names
				/// must exist, otherwise nothing happens.
				/// </summary>
				public void ReplaceResourceFieldReferenceReferences( string oldResourceFieldReferenceName, string newResourceFieldReferenceName )
				{
					if( ResourceFieldReferenceExists( oldResourceFieldReferenceName ) && ResourceFieldReferenceExists( newResourceFieldReferenceName ) )
					{
						// Only templates change here; both declarations stay in _fieldReferences,
						// and the old one may end up with no uses.
						NotifyBeginLoadingTemplates();

						RenameFieldReferenceInTemplates( _templates, oldResourceFieldReferenceName, newResourceFieldReferenceName );

						foreach( ResourceSet resourceSet in _resourceSets )
						{
							RenameFieldReferenceInTemplates( resourceSet.Templates, oldResourceFieldReferenceName, newResourceFieldReferenceName );
						}

						NotifyEndLoadingTemplates();
					}
				}

				#endregion

			#endregion

			#region ResourceFunctionDeclaration

				#region GetResourceFunctionDeclarationsDictionary

				/// <summary>
				/// Builds a fresh dictionary of all function declarations keyed by name, ordered
				/// and compared ordinal and case-insensitively, as a copy detached from
				/// _functionDeclarations.
				/// </summary>
				public SortedDictionary< string, ResourceFunctionDeclaration > GetResourceFunctionDeclarationsDictionary()
				{
					SortedDictionary< string, ResourceFunctionDeclaration > functionDeclarationsDictionary = new SortedDictionary< string, ResourceFunctionDeclaration >( StringComparer.OrdinalIgnoreCase );

					foreach( ResourceFunctionDeclaration functionDeclaration in _functionDeclarations )
					{
						// A second declaration with the same name ignoring case would make Add
						// throw; AddResourceFunctionDeclaration keeps the list free of those.
						functionDeclarationsDictionary.Add( functionDeclaration.Name, functionDeclaration );
					}

					return functionDeclarationsDictionary;
				}

				/// <summary>
				/// Keeps only declarations whose ReturnType equals the given type by ==.
				/// </summary>
				public SortedDictionary< string, ResourceFunctionDeclaration > GetResourceFunctionDeclarationsDictionary( DataType returnType )
				{
					SortedDictionary< string, ResourceFunctionDeclaration > functionDeclarationsDictionary = new SortedDictionary< string, ResourceFunctionDeclaration >( StringComparer.OrdinalIgnoreCase );

					foreach( ResourceFunctionDeclaration functionDeclaration in _functionDeclarations )
					{
						if( functionDeclaration.ReturnType == returnType )
						{
							functionDeclarationsDictionary.Add( functionDeclaration.Name, functionDeclaration );
						}
					}

					return functionDeclarationsDictionary;
				}

				#endregion

				#region GetResourceFunctionDeclarationNames

				public List< string > GetResourceFunctionDeclarationNames()
				{
					return GetResourceFunctionDeclarationsDictionary().Keys.ToList();
				}

				/// <summary>
				/// The fieldType argument is matched against each declaration's ReturnType through
				/// the filtered dictionary.
				/// </summary>
				public List< string > GetResourceFunctionDeclarationNames( DataType fieldType )
				{
					return GetResourceFunctionDeclarationsDictionary( fieldType ).Keys.ToList();
				}

				#endregion

				#region GetResourceFunctionDeclarations

				public List< ResourceFunctionDeclaration > GetResourceFunctionDeclarations()
				{
					return GetResourceFunctionDeclarationsDictionary().Values.ToList();
				}

				/// <summary>
				/// As with the names, the fieldType argument filters on ReturnType; the result is
				/// in name order.
				/// </summary>
				public List< ResourceFunctionDeclaration > GetResourceFunctionDeclarations( DataType fieldType )
				{
					return GetResourceFunctionDeclarationsDictionary( fieldType ).Values.ToList();
				}

				#endregion

				#region AddResourceFunctionDeclaration

				/// <summary>
				/// Appends the declaration when its name is a valid identifier and not already
				/// declared ignoring case; a duplicate is skipped silently, and an invalid name
				/// throws ArgumentException.
				/// </summary>
				public void AddResourceFunctionDeclaration( ResourceFunctionDeclaration resourceFunctionDeclaration )
				{
					if( Utils.IsValidIdentifier( resourceFunctionDeclaration.Name ) )
					{
						if( !ResourceFunctionDeclarationExists( resourceFunctionDeclaration.Name ) )
						{
							_functionDeclarations.Add( resourceFunctionDeclaration );
						}
					}
					else
					{
						throw new System.ArgumentException( "Not a valid identifier", resourceFunctionDeclaration.Name );
					}
				}

				#endregion

				#region DeleteResourceFunctionDeclaration

				/// <summary>
				/// Removes the declaration's uses from every template and then the declaration
				/// itself; an unknown name leaves everything as it is.
				/// </summary>
				public void DeleteResourceFunctionDeclaration( string resourceFunctionDeclarationName )
				{
					ResourceFunctionDeclaration resourceFunctionDeclaration = GetResourceFunctionDeclaration( resourceFunctionDeclarationName );

					if( resourceFunctionDeclaration != null )
					{
						NotifyBeginLoadingTemplates();

						DeleteFunctionDeclarationInTemplates( _templates, resourceFunctionDeclarationName );

						foreach( ResourceSet resourceSet in _resourceSets )
						{
							DeleteFunctionDeclarationInTemplates( resourceSet.Templates, resourceFunctionDeclarationName );
						}

						NotifyEndLoadingTemplates();

						// Removes the instance that the lookup returned, after templates no longer
						// refer to it.
						_functionDeclarations.Remove( resourceFunctionDeclaration );
					}
				}

				#endregion

				#region GetResourceFunctionDeclaration

				/// <summary>
				/// Returns the first declaration, in sorted name order, whose name matches ignoring
				/// case, or null if there is none.
				/// </summary>
				public ResourceFunctionDeclaration GetResourceFunctionDeclaration( string resourceFunctionDeclarationName )
				{
					foreach( ResourceFunctionDeclaration resourceFunctionDeclaration in GetResourceFunctionDeclarations() )
					{
						if( resourceFunctionDeclaration.Name.Equals( resourceFunctionDeclarationName, StringComparison.OrdinalIgnoreCase ) )
						{
							return resourceFunctionDeclaration;
						}
					}

					return null;
				}

				#endregion

				#region ResourceFunctionDeclarationExists

				public bool ResourceFunctionDeclarationExists( string resourceFunctionDeclarationName )
				{
					return GetResourceFunctionDeclaration( resourceFunctionDeclarationName ) != null;
				}

				#endregion

				#region GetUniqueResourceFunctionDeclaration

				/// <summary>
				/// Returns baseName unchanged when free, else baseName plus the first free number
				/// from 1 upward; for example, with "Sum" and "Sum1" taken this gives "Sum2".
				/// </summary>
				public string GetUniqueResourceFunctionDeclarationName( string baseName )
				{
					if( Utils.IsValidIdentifier( baseName ) )
					{
						var nr = 1;
						var functionDeclarationNames = GetResourceFunctionDeclarationNames();

						if( functionDeclarationNames.Contains( baseName, StringComparer.OrdinalIgnoreCase ) )
						{
							var functionDeclarationsName = baseName + string.Format( "{0}", nr );

							// Each pass rebuilds the candidate from baseName, so suffixes are not
							// stacked as in "Sum12".
							while( functionDeclarationNames.Contains( functionDeclarationsName, StringComparer.OrdinalIgnoreCase ) )
							{
								functionDeclarationsName = baseName + string.Format( "{0}", ++nr );
							}

							return functionDeclarationsName;
						}
						else
						{
							return baseName;
						}
					}
					else
					{
						throw new System.ArgumentException( "Not a valid identifier", baseName );
					}
				}

				#endregion

				#region ResourceFunctionDeclarationIsUsed

				/// <summary>
				/// Reports whether any template uses the function name; the finally block keeps the
				/// end notification paired with the begin call on every return path.
				/// </summary>
				public bool ResourceFunctionDeclarationIsUsed( string functionDeclarationName )
				{
					NotifyBeginLoadingTemplates();

					try
					{
						if( FunctionDeclarationIsUsedInTemplates( _templates, functionDeclarationName ) )
						{
							return true;
						}

						foreach( ResourceSet resourceSet in _resourceSets )
						{
							if( FunctionDeclarationIsUsedInTemplates( resourceSet.Templates, functionDeclarationName ) )
							{
								return true;
							}
						}
					}
					finally
					{
						NotifyEndLoadingTemplates();
					}

					return false;
				}

				#endregion

				#region GetResourceFunctionDeclarationReferenceCount

				/// <summary>
				/// Total template uses of the function name, summing the top-level templates and
				/// then each resource set.
				/// </summary>
				public int GetResourceFunctionDeclarationReferenceCount( ResourceFunctionDeclaration resourceFunctionDeclaration )
				{
					int count = 0;

					NotifyBeginLoadingTemplates();
					
					count += GetFunctionDeclarationReferenceCountInTemplates( _templates, resourceFunctionDeclaration.Name );

					foreach( ResourceSet resourceSet in _resourceSets )
					{
						count += GetFunctionDeclarationReferenceCountInTemplates( resourceSet.Templates, resourceFunctionDeclaration.Name );
					}

					NotifyEndLoadingTemplates();

					return count;
				}

				#endregion

				#region GetResourceFunctionDeclarationReferences

				/// <summary>
				/// Lists the function's uses in template order per collection, with "" as the set
				/// name for top-level templates and the set's Name for the others.
				/// </summary>
				public List< ResourceReference > GetResourceFunctionDeclarationReferences( ResourceFunctionDeclaration resourceFunctionDeclaration )
				{
					List< ResourceReference > resourceReferences = new List< ResourceReference >();

					NotifyBeginLoadingTemplates();

					GetFunctionDeclarationReferencesInTemplates( "", _templates, resourceFunctionDeclaration.Name, resourceReferences );

					foreach( ResourceSet resourceSet in _resourceSets )
					{
						GetFunctionDeclarationReferencesInTemplates( resourceSet.Name, resourceSet.Templates, resourceFunctionDeclaration.Name, resourceReferences );
					}

					NotifyEndLoadingTemplates();

					return resourceReferences;
				}

				#endregion

				#region RenameResourceFunctionDeclaration

				/// <summary>
				/// Renames the declaration and every template use; a declaration already holding
				/// the new name is deleted first, together with its template uses, and a case-only
				/// change does nothing.
				/// </summary>
				public void RenameResourceFunctionDeclaration( string oldFunctionDeclarationName, string newFunctionDeclarationName )
				{
					if ( Utils.IsValidIdentifier( newFunctionDeclarationName ) )
					{
						if( !oldFunctionDeclarationName.Equals( newFunctionDeclarationName, StringComparison.OrdinalIgnoreCase ) )
						{
							if( ResourceFunctionDeclarationExists( newFunctionDeclarationName ) )
							{
								DeleteResourceFunctionDeclaration( newFunctionDeclarationName );
							}

							// Each declaration whose name matches the old one ignoring case is
							// renamed.
							foreach( ResourceFunctionDeclaration resourceFunctionDeclaration in _functionDeclarations )
							{
								if( resourceFunctionDeclaration.Name.Equals( oldFunctionDeclarationName, StringComparison.OrdinalIgnoreCase ) )
								{
									resourceFunctionDeclaration.Name = newFunctionDeclarationName;
								}
							}

							// Templates follow the list, so after this their uses name the renamed
							// declaration.
							NotifyBeginLoadingTemplates();

							RenameFunctionDeclarationInTemplates( _templates, oldFunctionDeclarationName, newFunctionDeclarationName );

							foreach( ResourceSet resourceSet in _resourceSets )
							{
								RenameFunctionDeclarationInTemplates( resourceSet.Templates, oldFunctionDeclarationName, newFunctionDeclarationName );
							}

							NotifyEndLoadingTemplates();
						}
					}
					else
					{
						throw new System.ArgumentException( "Not a valid identifier", newFunctionDeclarationName );
					}
				}

				#endregion

				#region ReplaceResourceFunctionDeclarationReferences

				/// <summary>
				/// Moves every template use from the old function to the new one when both are
				/// declared; the declarations list is left unchanged.
				/// </summary>
				public void ReplaceResourceFunctionDeclarationReferences( string oldResourceFunctionDeclarationName, string newResourceFunctionDeclarationName )
				{
					if( ResourceFunctionDeclarationExists( oldResourceFunctionDeclarationName ) && ResourceFunctionDeclarationExists( newResourceFunctionDeclarationName ) )
					{
						NotifyBeginLoadingTemplates();

						RenameFunctionDeclarationInTemplates( _templates, oldResourceFunctionDeclarationName, newResourceFunctionDeclarationName );

						foreach( ResourceSet resourceSet in _resourceSets )
						{
							RenameFunctionDeclarationInTemplates( resourceSet.Templates, oldResourceFunctionDeclarationName, newResourceFunctionDeclarationName );
						}

						NotifyEndLoadingTemplates();
					}
				}

				#endregion

			#endregion

		#endregion
	}
}
