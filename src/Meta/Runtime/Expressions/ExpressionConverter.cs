/*
 * Turns parsed model expressions into runtime expressions, each wrapped in a ConvertedExpression
 * that also carries scope and usage details. The general Convert switches on the expression's
 * structure. Names go through a chain of overloads: a composed name converts its parent first and
 * then its child, using the parent's block type as the local scope. A collection member converts
 * the collection and then its index. An atomic name is converted by its kind. A name defined in a
 * shallower scope than the local scope sets AncestorRootScope and usage on the result. Children
 * and indexes of such names are first converted with generated parameters disallowed; when that
 * returns null, they are converted again with them allowed. The IBaseNameScope overload maps a
 * model scope to a runtime object scope, and GetUsedDatamodel finds the datamodel behind a file or
 * external name.
 */
using System;
using System.Linq;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	/// <summary>
	/// The constructor is protected internal, so instances come from derived classes or from this
	/// assembly. The general Convert, IsSpecialAnswer and the name-scope Convert are virtual and
	/// can be overridden.
	/// </summary>
	public class ExpressionConverter
	{
		#region constructors
		/// <summary>
		/// Initializes a new instance of the ExpressionConverter class.
		/// </summary>
		protected internal ExpressionConverter ()
		{
		}
		#endregion
		
		#region convert expressions
		/// <summary>
		/// Entry point with Import usage and generated parameters allowed; no hierarchical name is
		/// passed, so it stays null.
		/// </summary>
		public ConvertedExpression Convert(Model.IExpression expression, BasePreparedMetaEntity metaEntity, IObjectScope scope)
		{
			return this.Convert(expression, metaEntity, scope, ParameterUsage.Import, true);
		}
		
		/// <summary>
		/// Same defaults as the plain entry point, but forwards hierarchicalName, which only the
		/// Array branch of the general Convert uses.
		/// </summary>
		public ConvertedExpression Convert(IConstantBaseExpression expression, BasePreparedMetaEntity metaEntity, IObjectScope scope, string hierarchicalName)
		{
			return this.Convert((Model.IExpression)expression, metaEntity, scope, ParameterUsage.Import, true, hierarchicalName);
		}

		/// <summary>
		/// Returns null only when an applied function fails its Init; an unknown structure throws
		/// ArgumentException, so callers must handle both outcomes.
		/// </summary>
		public virtual ConvertedExpression Convert(Model.IExpression expression, BasePreparedMetaEntity metaEntity, IObjectScope scope, ParameterUsage usage, bool allowGeneratedParameters, string hierarchicalName = null)
		{
			switch (expression.ExpressionStructure)
			{
				case Model.ExpressionStructure.AppliedFunction:
				{				
					AppliedFunctionExpression newExpression = new AppliedFunctionExpression();
					newExpression.MetaEntity = metaEntity;
					newExpression.ObjectScope = scope;
					// A failed Init is reported as null, not as an exception; name conversions
					// also return null, which lets callers retry with different settings.
					if (!newExpression.Init(expression as Model.IAppliedFunctionExpression, allowGeneratedParameters))
						return null;									
					return new ConvertedExpression(newExpression);
				}
				case Model.ExpressionStructure.Constant:
				{
					ConstantExpression newConstant = ConstantExpression.Convert(expression as Model.IConstantExpression, 
						metaEntity, scope);
					return new ConvertedExpression(newConstant);
				}
				case Model.ExpressionStructure.Name:
				case Model.ExpressionStructure.ComposedName:
				case Model.ExpressionStructure.CollectionMember:
					// All three name structures use the name dispatch, with scope also serving as
					// the local scope and no used datamodel or prefix.
					return this.Convert(expression as Model.INameExpression, metaEntity, scope, usage, allowGeneratedParameters);				
				case Model.ExpressionStructure.Set:
				{
					ISetExpression oldSet = expression as ISetExpression;
					// Sets whose member type is not string, and string sets holding a range
					// element, become range collections; all other sets become constants.
					if (IsRangeExpression(oldSet))
					{
						return new ConvertedExpression(RangeCollectionExpression.Convert(oldSet, metaEntity, scope));
					}
					
					// Unlike the other branches, the constant set conversion gets neither the meta
					// entity nor the scope.
					return new ConvertedExpression(ConstantExpression.Convert(oldSet));
				}
				case Model.ExpressionStructure.Array:
				{
					ConstantExpression newExpression = ConstantExpression.Convert(expression as IArrayConstExpression,
						metaEntity, scope, hierarchicalName);
					return new ConvertedExpression(newExpression);
				}
				default:
					throw new ArgumentException("unrecognized expression " + expression.ToString());
			}
		}
		
		/// <summary>
		/// Example: a set of integers is always a range; a string set with only plain elements
		/// returns false, while one with any Range element returns true. A null set returns false.
		/// </summary>
		internal static bool IsRangeExpression(ISetExpression oldSet)
		{
			if (oldSet == null)
				return false;
			
			// The set's type is cast to a set type, then to a composed type, and its member type's
			// value type supplies the DataType to compare.
			bool isRange = (((Model.IComposedType)(oldSet.BlaiseType as Model.ISetType)).MemberType as Model.IValueType).GetValueType().DataType
				!= ValueTypes.DataType.String;
			if (!isRange)
			{
				isRange = oldSet.Elements.Any(ex => ex.ExpressionStructure == Model.ExpressionStructure.Range);
			}
			return isRange;
		}

		/// <summary>
		/// Top-level name conversion: local scope equals scope, no used datamodel, not a child, not
		/// a parent, no prefix.
		/// </summary>
		internal ConvertedExpression Convert(Model.INameExpression oldNameExpression, BasePreparedMetaEntity metaEntity, IObjectScope scope, ParameterUsage usage, bool allowGeneratedParameters)
		{
			return this.Convert(oldNameExpression, metaEntity, scope, usage, scope, null, allowGeneratedParameters, false, false, null);
		}

		/// <summary>
		/// The full name dispatch. isChild marks a name reached as the child of a composed name,
		/// isParent marks a name being converted as a parent, and convertedPrefix is an earlier
		/// result that later names are added to.
		/// </summary>
		internal ConvertedExpression Convert(Model.INameExpression oldNameExpression, BasePreparedMetaEntity metaEntity, IObjectScope scope, ParameterUsage usage, 
		                                            IObjectScope localScope, BasePreparedDatamodel usedDatamodel, bool allowGeneratedParameters, bool isChild, bool isParent, ConvertedExpression convertedPrefix)
		{
			switch (oldNameExpression.ExpressionStructure)
			{
				case Model.ExpressionStructure.Name:
					return this.Convert(oldNameExpression as Model.IAtomicNameExpression, metaEntity, scope, usage, localScope, usedDatamodel, allowGeneratedParameters, isChild, convertedPrefix);
	
				case Model.ExpressionStructure.CollectionMember:
					return this.Convert(oldNameExpression as ICollectionMember, metaEntity, scope, usage, localScope, usedDatamodel, allowGeneratedParameters, isChild, isParent, convertedPrefix);

				case Model.ExpressionStructure.ComposedName:
				{
					IComposedName oldComposedName = oldNameExpression as IComposedName;
					// The parent is converted with isParent true, so a collection member inside it
					// can add its index to the returned expression instead of wrapping it in an
					// array member.
					ConvertedExpression parent = this.Convert(oldComposedName.Parent, metaEntity, scope, usage, localScope, usedDatamodel, 
					                                                      allowGeneratedParameters, isChild, true, convertedPrefix);
					// A null parent means the parent could not be converted under the current
					// generated-parameter setting, so the whole composed name fails the same way.
					if (parent == null)
						return parent;
					
					NameExpression convertedParent = parent.DefinedExpression as NameExpression;
					if (convertedParent != null)
					{									
						// A parent with a type name leads either to a block child or to a
						// classification sub-level or field property; without one, only an
						// external or file parent is valid.
						if (parent.TypeName != null)
						{
							IBlockType parentType = metaEntity.GetType(parent.TypeName) as IBlockType;
							if (parentType != null)
							{
								Expression resultExpression = null;
								BasePreparedDatamodel useDatamodel = usedDatamodel;
								ExternalFieldExpression externalField = null;
								// For an external field, the child belongs to the external
								// datamodel, so that datamodel replaces usedDatamodel when
								// converting the child.
								if (convertedParent.NameStructure == NameStructure.ExternalField)
								{
									externalField = convertedParent as ExternalFieldExpression;
									useDatamodel = (externalField.Field as NameExpression).ExternalDatamodel as BasePreparedDatamodel;
								}

								BlockChildExpression blockChild = null;
								// When the parent already has indexes, no BlockChildExpression is
								// built; the child is then converted with the parent as its
								// prefix, and that result is returned as is.
								if (!parent.HasIndexes)
								{
									blockChild = new BlockChildExpression();
									blockChild.MetaEntity = metaEntity;
									blockChild.ObjectScope = scope;
									if (externalField != null)
									{
										blockChild.ExternalDatamodel = useDatamodel;
										blockChild.UsedDatamodelName = externalField.UsedDatamodelName;
										// The block child takes over the external field's inner
										// field and is put in its place, so the external field now
										// points to the block child.
										blockChild.Parent = externalField.Field;
										externalField.Field = blockChild;
										resultExpression = externalField;
									}
									else
									{
										// For a local parent the block child inherits the parent's
										// local scope and wraps the converted parent directly.
										blockChild.LocalObjectScope = convertedParent.LocalObjectScope;
										blockChild.Parent = convertedParent;
										resultExpression = blockChild;
									}
								}
								IObjectScope convertScope = scope;
								bool callAllowGeneratedParameters = allowGeneratedParameters;
								bool tryWithoutGeneratedParameters = false;
								ConvertedExpression convertedParentforChild = null;
								// A parent from an ancestor scope makes the child convert in that
								// ancestor scope, first with generated parameters disallowed; an
								// indexed parent also becomes the child's prefix.
								if (parent.AncestorRootScope != null)
								{
									convertScope = parent.AncestorRootScope;
									callAllowGeneratedParameters = false;
									if (parent.HasIndexes)
										convertedParentforChild = parent;
								}
								// The parent's block type is the local scope for the child, and
								// isChild true stops the atomic-name conversion from rejecting a
								// name defined outside scope.
								ConvertedExpression convertedChild = this.Convert(oldComposedName.Child, metaEntity, convertScope, usage,
								                                                        parentType, useDatamodel, callAllowGeneratedParameters, true, isParent, convertedParentforChild); 
								
								// A failed first attempt is repeated in the original scope with
								// the caller's flag; tryWithoutGeneratedParameters records that
								// this second attempt took place.
								if (convertedChild == null)
								{
									if (!allowGeneratedParameters)
										return null;
									
									tryWithoutGeneratedParameters = true;
									convertedChild = this.Convert(oldComposedName.Child, metaEntity, scope, usage,
								           parentType, useDatamodel, allowGeneratedParameters, true, isParent, convertedParentforChild);
								}
								
								// With a prefix, the child conversion has already added its names
								// to the parent's converted expression, so that result is
								// complete.
								if (convertedParentforChild != null)
									return convertedChild;
								
								LocalNameExpression convertedChildLocalName = convertedChild.DefinedExpression as LocalNameExpression;
								// A child that is not a local name leaves the switch and ends in
								// the ArgumentException at the bottom of the method.
								if (convertedChildLocalName == null)
									break;
								
								ConvertedExpression newConvertedExpression = new ConvertedExpression(resultExpression);
								newConvertedExpression.AncestorRootScope = parent.AncestorRootScope;
								newConvertedExpression.Usage = parent.Usage;
								// A set index found while converting the child is moved up to the
								// composed result.
								newConvertedExpression.SetIndex = convertedChild.SetIndex;
								
								// If the second attempt produced an array member, the block child
								// keeps only the array. A parent level keeps the index on the
								// result; otherwise the array member wraps the block-child
								// expression.
								if (tryWithoutGeneratedParameters && convertedChildLocalName is ArrayMemberExpression)
								{
									ArrayMemberExpression convertedChildArrayMember = 
										convertedChildLocalName as ArrayMemberExpression;
									blockChild.Child = convertedChildArrayMember.Array;
									if (isParent)
									{
										newConvertedExpression.AddConvertedIndex(convertedChildArrayMember.Index as Expression);
									}
									else
									{
										// The block-child expression is built for scope and
										// becomes the array, and an Export usage on the child is
										// lowered to Transit.
										convertedChildArrayMember.Array = newConvertedExpression.GetExpression(scope) as AtomicNameExpression;
										return new ConvertedExpression(convertedChildArrayMember)
										{
											Usage = convertedChild.Usage == ParameterUsage.Export ? ParameterUsage.Transit : convertedChild.Usage
										};
									}
								}
								else
									blockChild.Child = convertedChildLocalName;
								
								return newConvertedExpression;
							}
							else if (oldComposedName.Child is Model.IAtomicNameExpression)
							{
								// classification with subName(s)
								Model.IAtomicNameExpression child = oldComposedName.Child as Model.IAtomicNameExpression;
								// Only two child kinds are handled here; any other kind leaves the
								// switch and reaches the final ArgumentException.
								switch(child.Kind)
								{
								case NameKind.ClassificationEnumerationOption:
									// An enumeration option is only valid under a classification
									// parent; otherwise it falls through to the exception.
									if (convertedParent.TypeName.TypeStructure !=
									    Types.TypeStructure.Classification)
										break;
									
									AppliedFunctionExpression appliedFunction = new AppliedFunctionExpression();
									appliedFunction.MetaEntity = metaEntity;
									appliedFunction.ObjectScope = scope;
									// The parent is built for the current scope and, with the
									// child's sub-name, becomes a classification sub-level
									// function.
									appliedFunction.InitClassificationSubLevel
										(parent.GetExpression(scope) as INameExpression, child);
																		
									return new ConvertedExpression(appliedFunction);
									
								case NameKind.FieldProperty:
									// A field property takes its meta entity and object scope from
									// the parent field's information, not from the caller. It
									// keeps the parent's ancestor scope.
									IFieldInformation information = 
										convertedParent.Information as IFieldInformation;
									ConvertedExpression result = new ConvertedExpression
									(
										new FieldPropertyExpression
										{
											MetaEntity = information.MetaEntity as BasePreparedMetaEntity, ObjectScope = information.ObjectScope,
											Field = convertedParent, Property = new AtomicNameExpression {Name = child.Name}
										});
									result.AncestorRootScope = parent.AncestorRootScope;
									return result;
								}
							}
						}
						else if (convertedParent.ObjectStructure == ObjectStructure.External || convertedParent.ObjectStructure == ObjectStructure.File)
						{
							// An external or file parent wraps the child in an
							// ExternalFieldExpression, whose child is resolved in the datamodel
							// named by the parent's information.
							ExternalFieldExpression newExpression = new ExternalFieldExpression();
							newExpression.MetaEntity = metaEntity;
							newExpression.ObjectScope = scope;
							newExpression.External = convertedParent;
							BasePreparedDatamodel useDatamodel = this.GetUsedDatamodel(convertedParent) as BasePreparedDatamodel;
							// Without a used datamodel the child has no scope to resolve in, so
							// the conversion throws instead of returning null.
							if (useDatamodel == null)
								throw new ArgumentException("used datamodel not found for external field expression "
								                            + oldNameExpression.ToString());
							
							IObjectScope convertScope = scope;
							bool callAllowGeneratedParameters = allowGeneratedParameters;
							bool tryWithoutGeneratedParameters = false;
							if (parent.AncestorRootScope != null)
							{
								convertScope = parent.AncestorRootScope;
								callAllowGeneratedParameters = false;
							}
							// The child is converted as Import, with the used datamodel as both
							// local scope and used datamodel. A non-null used datamodel makes the
							// atomic-name conversion skip its depth comparison.
							ConvertedExpression convertedChild = this.Convert(oldComposedName.Child, metaEntity, convertScope,
								ParameterUsage.Import, useDatamodel, useDatamodel, callAllowGeneratedParameters, true, isParent, null);
							
							// Same retry as for block children: a null result without generated
							// parameters fails, otherwise the child is converted again in the
							// original scope.
							if (convertedChild == null)
							{
								if (!allowGeneratedParameters)
									return null;
								
								tryWithoutGeneratedParameters = true;
								convertedChild = this.Convert(oldComposedName.Child, metaEntity, scope,
							           ParameterUsage.Import, useDatamodel, useDatamodel, allowGeneratedParameters, true, isParent, null);
							}
								
							if (convertedChild != null)
							{
								ConvertedExpression newConvertedExpression = new ConvertedExpression(newExpression);
								newConvertedExpression.AncestorRootScope = parent.AncestorRootScope;
								newConvertedExpression.SetIndex = convertedChild.SetIndex;
								// Same array-member split as for block children, except that no
								// Export-to-Transit change is made on the returned wrapper.
								if (tryWithoutGeneratedParameters && convertedChild.DefinedExpression is ArrayMemberExpression)
								{
									ArrayMemberExpression convertedChildArrayMember = 
										convertedChild.DefinedExpression as ArrayMemberExpression;
									newExpression.Field = convertedChildArrayMember.Array;
									if (isParent)
									{
										newConvertedExpression.AddConvertedIndex(convertedChildArrayMember.Index as Expression);
									}
									else
									{
										convertedChildArrayMember.Array = newConvertedExpression.GetExpression(scope) as AtomicNameExpression;
										return new ConvertedExpression(convertedChildArrayMember);
									}
								}
								else
									newExpression.Field = convertedChild.DefinedExpression as INameExpression;
								
								return newConvertedExpression;
							}
							else
								throw new ArgumentException("Could not convert child of for external field expression " + oldNameExpression.ToString());
						}
						else
							throw new ArgumentException("unexpected converted parent without type for expression " + oldNameExpression.ToString());
					}
					else if (parent.DefinedExpression.ExpressionStructure == ExpressionStructure.ValueConstant)
					{
						Model.IAtomicNameExpression child = oldComposedName.Child as Model.IAtomicNameExpression;
						ClassificationConstantExpression classificationConstant = parent.DefinedExpression as ClassificationConstantExpression;
						classificationConstant.Init(child);
						return parent;
					}
					break;
				}
			}

			// Reached by every unhandled case, including break paths from the composed-name
			// branch.
			throw new ArgumentException("unrecognized nameExpression " + oldNameExpression.ToString());
		}
		

		/// <summary>
		/// A narrower dispatch for local names: only plain names and collection members are
		/// accepted, with the same arguments passed on.
		/// </summary>
		internal ConvertedExpression Convert(Model.ILocalNameExpression oldLocalName, BasePreparedMetaEntity metaEntity, IObjectScope scope, 
		                                            ParameterUsage usage, IObjectScope localScope,  BasePreparedDatamodel usedDatamodel, bool allowGeneratedParameters, bool isChild, bool isParent, ConvertedExpression convertedPrefix)
		{
			switch (oldLocalName.ExpressionStructure)
			{
				case Model.ExpressionStructure.Name:
					return this.Convert(oldLocalName as Model.IAtomicNameExpression, metaEntity, scope, usage, localScope, usedDatamodel, allowGeneratedParameters, isChild, convertedPrefix);

				case Model.ExpressionStructure.CollectionMember:
					return this.Convert(oldLocalName as ICollectionMember, metaEntity, scope, 
						usage, localScope, usedDatamodel, allowGeneratedParameters, isChild, isParent, convertedPrefix);
			}

			throw new ArgumentException("unrecognized localnameExpression " + oldLocalName.ToString());
		}
		
		/// <summary>
		/// Converts the collection first, then the index, and builds an array member or records a
		/// set index depending on the collection's unfolded type.
		/// </summary>
		internal ConvertedExpression Convert(ICollectionMember oldCollectionMember, BasePreparedMetaEntity metaEntity, IObjectScope scope, 
		                                            ParameterUsage usage, IObjectScope localScope,  BasePreparedDatamodel usedDatamodel, 
		                                            bool allowGeneratedParameters, bool isChild, bool isParent, ConvertedExpression convertedPrefix)
		{
			// The prefix's part count is saved before converting the collection, which can add
			// names to the prefix. Example: a prefix with 2 parts grows to 3; if the index then
			// fails, the count goes back to 2.
			int originalNamePartCount = 0;
			if (convertedPrefix != null)
				originalNamePartCount = convertedPrefix.NamePartCount;
			
			ConvertedExpression convertedCollection = this.Convert(oldCollectionMember.Collection, metaEntity, scope, usage, localScope,
			                                                      usedDatamodel, allowGeneratedParameters, isChild, isParent, convertedPrefix);
			
			// A null collection means the collection failed, so the member fails too.
			if (convertedCollection == null)
				return convertedCollection;
			
			IObjectScope convertScope = scope;
			bool callAllowGeneratedParameters = allowGeneratedParameters;
			bool tryWithoutGeneratedParameters = false;
			if (convertedCollection.AncestorRootScope != null)
			{
				convertScope = convertedCollection.AncestorRootScope;
				callAllowGeneratedParameters = false;
			}
			// The index is always converted as Import; it is resolved in the collection's ancestor
			// scope when the collection has one.
			ConvertedExpression convertedIndex = this.Convert(oldCollectionMember.Index, metaEntity, convertScope, ParameterUsage.Import, callAllowGeneratedParameters);
			if (convertedIndex == null)
			{
				if (!allowGeneratedParameters)
				{
					if (originalNamePartCount > 0)
						convertedPrefix.NamePartCount = originalNamePartCount;
					return null;
				}
				
				tryWithoutGeneratedParameters = true;
				// The second attempt uses the short overload, so the index is converted in the
				// original scope with generated parameters allowed.
				convertedIndex = this.Convert(oldCollectionMember.Index, metaEntity, scope);
			}
			
			IBlaiseType collectionType = Model.TypeUtils.Unfold(oldCollectionMember.Collection.BlaiseType);
			if (collectionType.TypeStructure == Model.TypeStructure.Array)
			{
				ArrayMemberExpression arrayMember = new ArrayMemberExpression();
				arrayMember.MetaEntity = metaEntity;
				arrayMember.ObjectScope = scope;		
				ConvertedExpression newCollection;
				// The first attempt succeeded for a collection from an ancestor scope. An indexed
				// collection takes the converted index as an extracted index; otherwise an array
				// member keeps the collection's local scope and ancestor scope.
				if (convertedCollection.AncestorRootScope != null && !tryWithoutGeneratedParameters)
				{
					if (convertedCollection.HasIndexes)
					{
										newCollection = convertedCollection;
										newCollection.AddExtractedIndex(convertedIndex);
					}
					else
					{
						LocalNameExpression convertedNameExpression = convertedCollection.DefinedExpression as LocalNameExpression;
						arrayMember.LocalObjectScope = convertedNameExpression.LocalObjectScope;
						arrayMember.Array = convertedNameExpression;
						arrayMember.Index = convertedIndex.DefinedExpression;
						newCollection = new ConvertedExpression(arrayMember)
						{ 
							Usage = usage
						};
						newCollection.AncestorRootScope = convertedCollection.AncestorRootScope;
					}
				}
				else
				{
					// On every other path, the index is first turned into an expression for the
					// current scope.
					Expression convertedindexExpression = convertedIndex.GetExpression(scope);
					// A parent-level collection from an ancestor scope keeps accumulating indexes
					// on itself, so the composed-name conversion can add its child later.
					if (allowGeneratedParameters && convertedCollection.AncestorRootScope != null && isParent)
					{
						newCollection = convertedCollection;
						newCollection.AddConvertedIndex(convertedindexExpression);
					}
					else
					{
						arrayMember.Index = convertedindexExpression;
						// An exported array element is recorded as Transit, as is done for the
						// retried array members in the composed-name branch.
						newCollection = new ConvertedExpression(arrayMember)
						{ 
							Usage = usage == ParameterUsage.Export ? ParameterUsage.Transit : usage
						};
						
						// A local collection, or one converted without generated parameters, is
						// used directly and keeps its ancestor scope.
						if (allowGeneratedParameters==false || convertedCollection.AncestorRootScope == null)
						{
							arrayMember.Array = convertedCollection.DefinedExpression as LocalNameExpression;
							newCollection.AncestorRootScope = convertedCollection.AncestorRootScope;
						}
						else
						{
							// Otherwise the collection is turned into an expression for the
							// current scope, and its Export usage is lowered to Transit before
							// that call.
							if (convertedCollection.Usage == ParameterUsage.Export)
							{
								// a jump in scopes leading to export removes the export
								convertedCollection.Usage = ParameterUsage.Transit;
							}

							arrayMember.Array = convertedCollection.GetExpression(scope) as LocalNameExpression;
						}					    
					}
				}
				
				return newCollection;
			}
			else if (collectionType.TypeStructure == Model.TypeStructure.Set)
			{
				// a Blaise set used as an array:
				// here we save the value of the index 
				// and drop the index from the result.

				convertedCollection.SetIndex = convertedIndex.GetExpression(scope);
				// The collection's own converted expression is returned, so callers read the index
				// from its SetIndex.
				return convertedCollection;
			}
			
			// Collections that are neither arrays nor sets give null, which callers handle like a
			// failed conversion.
			return null;
		}
		
		/// <summary>
		/// Extension point: the base returns false; a true result makes any primitive
		/// special-answer name convert to a SpecialAnswerExpression.
		/// </summary>
		protected virtual bool IsSpecialAnswer(BasePreparedMetaEntity metaEntity, Model.IAtomicNameExpression oldNameExpression)
		{
			return false;
		}

		/// <summary>
		/// A name of this datamodel in the given local scope, not a child of another name, with
		/// generated parameters allowed.
		/// </summary>
		internal ConvertedExpression Convert(Model.IAtomicNameExpression oldNameExpression, BasePreparedMetaEntity metaEntity, IObjectScope scope, ParameterUsage usage, IObjectScope localScope)
		{
			// Passes no used datamodel, allows generated parameters, marks the name as not a child
			// and passes no prefix.
			return Convert(oldNameExpression, metaEntity, scope, usage, localScope, null, true, false, null);
		}

		/// <summary>
		/// Converts one atomic name according to its kind; a Local name missing from scope, or any
		/// unlisted kind, throws ArgumentException.
		/// </summary>
		internal ConvertedExpression Convert(Model.IAtomicNameExpression oldNameExpression, BasePreparedMetaEntity metaEntity, IObjectScope scope, ParameterUsage usage, IObjectScope localScope, BasePreparedDatamodel usedDatamodel,
		                                            bool allowGeneratedParameters, bool isChild, ConvertedExpression convertedPrefix)
		{
			switch(oldNameExpression.Kind)
			{
			case NameKind.Category:
			{
				EnumerationConstantExpression newEnumerationConstant =
					new EnumerationConstantExpression{MetaEntity = metaEntity, ObjectScope = scope};
				newEnumerationConstant.Init(oldNameExpression);
				string ignoredName;
				// The category's own name is looked up as a type definition; when one is found,
				// the constant is given that enumeration as its type name.
				IMetaDefinition enumeration = oldNameExpression.DefinitionsContext.GetDefinition(oldNameExpression.Name, 
				                                                                                 DefinitionKind.Type, true,
				                                                                                 out ignoredName);
				
				ISetTypeName definitionCollectionOwner = newEnumerationConstant;
				if (definitionCollectionOwner != null && enumeration != null)
				{
					DatamodelTypeName enumerationTypeName = new DatamodelTypeName(Types.TypeStructure.Enumeration){Name = enumeration.Name};
					definitionCollectionOwner.SetTypeName(enumerationTypeName);
				}
				return new ConvertedExpression(newEnumerationConstant);
			}
			case NameKind.ClassificationItem:
			{
				ClassificationConstantExpression classificationConstantExpression = new ClassificationConstantExpression{MetaEntity = metaEntity, ObjectScope = scope};
				classificationConstantExpression.Init(oldNameExpression);
				return new ConvertedExpression(classificationConstantExpression);
			}
			case NameKind.PrimitiveSpecialAnswer:
			{
				// A name counts as a special answer if the datamodel lists it, or if it is a
				// standard special-answer name other than "Empty" (compared ignoring case).
				// Example: "Empty" not listed by the datamodel becomes a field status unless
				// IsSpecialAnswer says otherwise.
				string primitiveSpecialAnswerName = oldNameExpression.Name;
				var convertedMetaEntity = metaEntity as IPreparedDatamodel;
				// first check if the special answer is defined within the datamodel
				var isSpecialAnswer = (convertedMetaEntity != null && convertedMetaEntity.SpecialAnswers.IndexOf(primitiveSpecialAnswerName) >= 0) ||
					(SystemContext.IsStandardSpecialAnswerName(primitiveSpecialAnswerName) &&
					 !(StringComparer.OrdinalIgnoreCase.Equals(primitiveSpecialAnswerName, "Empty")));
				if (IsSpecialAnswer(metaEntity, oldNameExpression))
				{
					isSpecialAnswer = true;
				}
				if (isSpecialAnswer)
				{
					return new ConvertedExpression(new SpecialAnswerExpression(primitiveSpecialAnswerName)
					                              {MetaEntity = metaEntity, ObjectScope = scope});
				}
				FieldStatusExpression primitiveFieldStatusExpression =
					new FieldStatusExpression(primitiveSpecialAnswerName){MetaEntity = metaEntity, ObjectScope = scope};

				return new ConvertedExpression(primitiveFieldStatusExpression);
			}
			case NameKind.Mode:
			{
				AppliedFunctionExpression appliedFunction = new AppliedFunctionExpression();
				appliedFunction.MetaEntity = metaEntity;
				appliedFunction.ObjectScope = scope;
				// A mode name becomes a function that tests whether that mode is active.
				appliedFunction.InitIsActiveMode(oldNameExpression.Name);
				return new ConvertedExpression(appliedFunction);
			}
			case NameKind.Constant:
			{
				AtomicNameExpression newNameExpression = new AtomicNameExpression();
				newNameExpression.MetaEntity = metaEntity;
				newNameExpression.ObjectScope = scope;
				Model.IConstantDefinition constant = oldNameExpression.Definition as Model.IConstantDefinition;
				// A constant is referred to by its definition's hierarchical name when the
				// definition is a constant definition.
				newNameExpression.Name = constant != null ? constant.HierarchicalName : newNameExpression.Name;
				newNameExpression.SetObjectStructure(ObjectStructure.Constant);
				// Usage is not set for a constant
				return new ConvertedExpression(newNameExpression);
			}
			case NameKind.Field:
			case NameKind.Parameter:
			case NameKind.FunctionParameter:
			case NameKind.Group:
			case NameKind.Procedure:
			case NameKind.Check:
			case NameKind.Variable:
			case NameKind.ExternalResourceVariable:
			case NameKind.SubConstant:
			case NameKind.FunctionResult:
			{
				IObjectScope definingScope;
				ObjectStructure objectStructure;
				// A function parameter with no owner is reached through its check definition: the
				// check owner's scope is converted and searched for that check, and the check
				// itself becomes the defining scope when found.
				if (oldNameExpression.Kind == NameKind.FunctionParameter && oldNameExpression.Definition.DefinitionOwner == null)
				{
					Model.ICheckDefinition check = ((IMetaObject)(((IMetaObject)oldNameExpression.Definition).DefinitionsContext as
					                          IMetaDefinitionCollection)).DefinitionsContext as Model.ICheckDefinition;
					IObjectScope checkOwner = Convert(check.DefinitionOwner, metaEntity);
					ICheckDefinition parameter = checkOwner.GetObject(ObjectStructure.Check, check.Name) as
						ICheckDefinition;
					if (parameter != null)
					{
						definingScope = parameter;
					}
					else
					{
						definingScope = checkOwner;
					}
					objectStructure = ObjectStructure.Parameter;
				}
				else if (oldNameExpression.Kind == NameKind.Variable)
				{
					objectStructure = ObjectStructure.Field;
					definingScope = scope;
				}
				else if (oldNameExpression.Kind == NameKind.FunctionResult)
				{
					objectStructure = ObjectStructure.FunctionResult;
					definingScope = scope;
				}
				else
				{
					// The owner is resolved in the used datamodel when one is given, so names of
					// an external datamodel get that datamodel's scopes.
					definingScope = this.Convert(oldNameExpression.Definition.DefinitionOwner, usedDatamodel != null ? usedDatamodel : metaEntity);
					// The object structure is the ObjectStructure member with the same name as the
					// NameKind member, e.g. Field to Field. Enum.Parse throws ArgumentException
					// when no such member exists.
					objectStructure = (ObjectStructure) (Enum.Parse(
						typeof(ObjectStructure),
						Enum.GetName(typeof(NameKind), oldNameExpression.Kind)));
				}
				
				// Without generated parameters, a top-level name defined in a scope other than
				// scope (compared ignoring case) returns null, so the caller can retry or fail.
				if (allowGeneratedParameters == false && isChild == false && StringComparer.OrdinalIgnoreCase.Equals(definingScope.HierarchicalName, scope.HierarchicalName) == false)
				{
					return null;
				}

				// With a prefix, the name is added to the prefix as a block child name, and no new
				// expression is created.
				if (convertedPrefix != null)
				{
					convertedPrefix.AddBlockChildName(oldNameExpression.Name);
					return convertedPrefix;
				}
				
				AtomicNameExpression newNameExpression = new AtomicNameExpression();
				newNameExpression.MetaEntity = metaEntity;
				newNameExpression.ObjectScope = scope;
				newNameExpression.Name = oldNameExpression.Name;
				newNameExpression.SetObjectStructure(objectStructure);
				ConvertedExpression newConvertedExpression = new ConvertedExpression(newNameExpression);

				string newDefiningHierarchyName = null;
				string scopeHierarchyName = null;
				IObjectScope definitionScope = null;
				// The depth comparison is made only within this datamodel, and group scopes are
				// skipped on both sides.
				if (usedDatamodel == null)
				{
					// compare relative depths and create a parameter reference if the adjusted depth of the definingscope is higher then the localscope
					definitionScope = ConvertedExpression.GetNonGroupScope(definingScope);
					newDefiningHierarchyName = definitionScope.HierarchicalName;
					scopeHierarchyName = ConvertedExpression.GetNonGroupScope(localScope).HierarchicalName;
				}
				
				// A shorter hierarchical name means an ancestor scope. Example: defining scope of
				// length 2 against local scope of length 5 sets AncestorRootScope and records
				// usage; equal or longer names stay local.
				if (usedDatamodel == null && newDefiningHierarchyName.Length < scopeHierarchyName.Length)
				{
					newNameExpression.LocalObjectScope = definingScope;
					newConvertedExpression.AncestorRootScope = definitionScope;
					// for fields, usage info is necessary to decide whether or not to create a result parameter
					newConvertedExpression.Usage = usage;
				}
				else
				{
					newNameExpression.LocalObjectScope = localScope;
					// field is used locally or in an external datamodel
				}
				return newConvertedExpression;
			}
			case NameKind.Local:
				// A local name is accepted only if scope holds a local object with that name;
				// otherwise it reaches the exception.
				if (scope.GetObject(ObjectStructure.Local, oldNameExpression.Name) != null)
				{
					AtomicNameExpression localNameExpression = new AtomicNameExpression{MetaEntity = metaEntity, ObjectScope = scope, Name = oldNameExpression.Name};
					localNameExpression.SetObjectStructure(ObjectStructure.Local);
					return new ConvertedExpression(localNameExpression);
				}
				break;
			}
			
			throw new ArgumentException("unrecognized nameExpression " + oldNameExpression.Name);
		}

		#endregion
		
		/// <summary>
		/// Looks up the file information's DatamodelName in the meta entity's used datamodels and
		/// loads the match by its file name through the provider. Returns null when any part is
		/// missing, the name is empty, or the name is not listed.
		/// </summary>
		internal IPreparedDatamodel GetUsedDatamodel(NameExpression fileName)
		{
			IPreparedDatamodel usedDatamodel = null;
			IFileInformation fileInformation = fileName.Information as IFileInformation;
			IHasUsedDatamodels usedScope = fileName.MetaEntity as IHasUsedDatamodels;
			if (fileInformation != null && usedScope != null
			    && usedScope.MetaEntityProvider != null && usedScope.UsedDatamodels != null)
			{
				string usedDatamodelName = fileInformation.DatamodelName;
				if (!string.IsNullOrEmpty(usedDatamodelName))
				{
					IDatamodelReferenceCollection datamodels = usedScope.UsedDatamodels;
					int datamodelIndex = datamodels.IndexOf(usedDatamodelName);
					if (datamodelIndex >= 0)
					{
						usedDatamodel = usedScope.MetaEntityProvider.GetDatamodel(datamodels[datamodelIndex].FileName);
					}
				}
			}

			return usedDatamodel;
		}

		/// <summary>
		/// Maps a model name scope to a runtime scope. The main context maps to the meta entity and
		/// a plain procedure to its Procedures entry; block names and groups are looked up through
		/// the local block types. Unmatched scopes return null.
		/// </summary>
		protected internal virtual IObjectScope Convert(IBaseNameScope nameScope, BasePreparedMetaEntity metaEntity)
		{
			string typeName = null;
			string definition = null;

			if ((nameScope as IMainContext) != null)
			{
				return metaEntity as IObjectScope;
			}
			if (nameScope as Model.IGroupDefinition != null)
			{			
				Model.IGroupDefinition groupNameScope = nameScope as Model.IGroupDefinition;
				definition = groupNameScope.Name;
				if (groupNameScope.HierarchicalName.Length > definition.Length)
				{
					// For a group inside a block, the block type name is the hierarchical name
					// without the group name and one separator character. Example: "Blk.G" with
					// group "G" gives "Blk".
					typeName = groupNameScope.HierarchicalName.Substring(0, groupNameScope.HierarchicalName.Length - definition.Length - 1);
				}
			}
			else if (nameScope as IBlockDefinition != null)
			{			
				typeName = (nameScope as IBlockDefinition).HierarchicalName;
			}
			else if (nameScope as IProcedureDefinition != null)
			{
				IProcedureDefinition procedureNameScope = nameScope as IProcedureDefinition;
				// A procedure that is a block type is looked up like a block; a plain procedure is
				// taken from the meta entity's procedures by hierarchical name.
				if (Procedures.ProcedureDefinition.IsBlockType(procedureNameScope))
				{
					typeName = procedureNameScope.HierarchicalName;
				}
				else if (Procedures.ProcedureDefinition.IsProcedure(procedureNameScope))
				{
					return (metaEntity as IHasProcedures).Procedures[procedureNameScope.HierarchicalName];
				}
			}
			
			IGroupDefinition groupDefinition = null;
			if (typeName != null)
			{
				IBlockType blockType = metaEntity.LocalTypes.GetType(new DatamodelTypeName(Types.TypeStructure.BlockName){Name = typeName}) as IBlockType;
				// A block or block-type procedure returns the block type itself; a group is then
				// looked up inside that block type.
				if (definition == null)
					return blockType;
				
				groupDefinition = blockType.GetObject(ObjectStructure.Group, definition) as IGroupDefinition;
			}
			else if (definition != null)
			{
				// A group with no enclosing block name is looked up directly in the datamodel.
				groupDefinition = (metaEntity as BasePreparedDatamodel).GetObject(ObjectStructure.Group, definition) as IGroupDefinition; 
			}

			if (groupDefinition != null)
				return groupDefinition;
			return null;
		}
	}
}
