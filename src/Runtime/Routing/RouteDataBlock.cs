/*
 * A route-aware data block that recomputes computed fills after fields, block fields, groups and
 * checks are checked. It also walks the block's route paths to find the first, last, next and
 * previous field that navigation may land on. Candidates are first picked from route path
 * definitions by askability and the route filter. When reachability comes from the runtime route
 * status, GetAllowedField and FindErrorFieldBefore then pull the target back to an earlier field
 * that is newly on route and unvisited, or has an error that cannot be passed. The owner name acts
 * as a parallel name that limits the walk through a full-name prefix match.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.RoutePaths;
using PritaNor.Blaise.Meta.Runtime.Statements;
using PritaNor.Blaise.Meta.Runtime.Types;
using RouteStatus = PritaNor.Blaise.Data.DataStructure.RouteStatus;
using IExpressionCollection = PritaNor.Blaise.Data.DataStructure.IExpressionCollection;
using Condition = PritaNor.Blaise.Data.DataStructure.Condition;

namespace PritaNor.Blaise.Runtime.Routing
{
	public class RouteDataBlock: DataBlock
	{
		protected internal RouteDataBlock(IDataBlockOwner parent)
			: base(parent)
		{
		}

		/// <summary>
		/// The base builds its collections through these factories, so the fields, checks and
		/// groups it creates are route variants carrying data such as AllFills, which the Check
		/// overrides below cast to.
		/// </summary>
		protected internal override IdentifiableFieldCollection CreateFieldCollection()
		{
			return new IdentifiableRouteFieldCollection(this);
		}

		protected internal override IdentifiableCheckCollection CreateCheckCollection()
		{
			return new IdentifiableRouteCheckCollection(this);
		}

		protected internal override IdentifiableGroupCollection CreateGroupCollection()
		{
			return new IdentifiableRouteGroupCollection(this);
		}

		protected internal override void CheckField(ICheckSettings settings, RouteMethod method, DataField routeField, RouteStatus statusInBlock)
		{
			// Fills are recomputed only after the base check has run, so they see freshly
			// evaluated values; under RouteMethod.Keep they are left untouched.
			base.CheckField(settings, method, routeField, statusInBlock);
			if (method != RouteMethod.Keep)
				this.ComputeFills(settings, (routeField as RouteDataField).AllFills);
		}

		protected internal override void CheckField(ICheckSettings settings, RouteMethod method, BlockField routeField, IExpressionCollection actualParameters, RouteStatus statusInBlock)
		{
			base.CheckField(settings, method, routeField, actualParameters, statusInBlock);
			// A block field under Keep still gets its fills recomputed when it is parallel.
			if (method != RouteMethod.Keep || (routeField as RouteBlockField).IsParallel)
				this.ComputeFills(settings, (routeField as RouteBlockField).AllFills);
		}

		protected internal override void CheckGroup(ICheckSettings settings, RouteMethod method, Group group, RouteStatus statusInBlock)
		{
			base.CheckGroup(settings, method, group, statusInBlock);
			if (method != RouteMethod.Keep)
				this.ComputeFills(settings, (group as RouteGroup).AllFills);
		}

		protected internal override void CheckBaseCheck(CheckSettings settings, BaseCheck check, Condition evaluatedCheck)
		{
			base.CheckBaseCheck(settings, check, evaluatedCheck);
			// Checks have no route method, so their fills are recomputed on every call.
			this.ComputeFills(settings, (check as RouteBaseCheck).AllFills);
		}

		/// <summary>
		/// Each fill's definition is evaluated in this block's scope. A named data object passes
		/// its value and the field it came from; a plain value goes through ToDataValue. Other
		/// expression kinds leave the fill as it was. An exception in one fill is swallowed so the
		/// remaining fills are still computed, and the failing fill keeps its previous value.
		/// </summary>
		internal void ComputeFills(ICheckSettings settings, IEnumerable<ComputedFill> fills)
		{
			foreach (var fill in fills)
			{
				try
				{
					var expression = this.EvalExpression(fill.Definition, settings);
					switch (expression.ExpressionKind)
					{
						case ExpressionKind.NamedDataObject:
							var valueOwner = expression as IDataValueOwner;
							if (valueOwner != null)
							{
								fill.Assign(valueOwner.GetValue(settings), expression as IDataField);
							}
							break;
						case ExpressionKind.ExpressionValue:
							var expressionValue = expression as IConvertToDataValue;
							if (expressionValue != null)
							{
								var dataValue = expressionValue.ToDataValue();
								// For an applied function, the value is assigned only when
								// evaluation reported Correct; otherwise the fill's value is
								// cleared so it holds no stale result.
								if (fill.Definition is IAppliedFunctionExpression)
								{
									if (expression.ExpressionStatus == ExpressionStatus.Correct)
									{
										IDataField field = null;
										var afunction = fill.Definition as IAppliedFunctionExpression;
										// With two or more arguments, the first argument is
										// evaluated and passed as the field the value belongs to;
										// with one or none, the field stays null.
										if (afunction.Arguments.Count > 1)
										{
											field = this.EvalExpression(afunction.Arguments[0], settings) as IDataField;
										}
										fill.Assign(dataValue, field);
									}
									else
									{
										fill.Value.Clear();
									}
								}
								else
								{
									fill.Assign(dataValue);
								}
							}
							break;
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Maps a runtime status onto the matching RouteFilter flag: Ask needs the Ask flag, Show
		/// needs the Show flag, and any other status is rejected. Example: filter Ask only, status
		/// Show gives false.
		/// </summary>
		internal static bool RouteStatusIsAllowed(IRouteSettings routeSettings, RouteStatus status)
		{
			switch (status)
			{
				case RouteStatus.Ask:
					return (routeSettings.RouteFilter & RouteFilter.Ask) == RouteFilter.Ask;
				case RouteStatus.Show:
					return (routeSettings.RouteFilter & RouteFilter.Show) == RouteFilter.Show;
				default:
					return false;
			}
		}

		/// <summary>
		/// Definition-level test on a route path: an askable path passes whatever the filter holds,
		/// and any other path passes only when the filter includes Show.
		/// </summary>
		internal static bool HasAllowedRouteStatus(IRoutePath path, IRouteSettings routeSettings)
		{
			return path.IsAskable || (routeSettings.RouteFilter & RouteFilter.Show) == RouteFilter.Show;
		}

		internal IRouteDataField GetFirstField(IRouteSettings routeSettings)
		{
			return this.GetFirstField(routeSettings, this.RoutePaths);
		}

		/// <summary>
		/// Expects at least one path when localPaths is not null, since index 0 is read; a null
		/// collection gives null. If the first path is not usable, the search continues with
		/// GetNextField with searchInParentField false, so it stays inside this block.
		/// </summary>
		internal IRouteDataField GetFirstField(IRouteSettings routeSettings, IRoutePathCollection localPaths)
		{
			if (localPaths != null)
			{
				var firstPath = localPaths[0];
				var allowed = HasAllowedRouteStatus(firstPath, routeSettings);
				if (allowed)
				{
					var firstField = this.GetObject((INameExpression)firstPath.FieldName, this.MainDataOwner.CheckSettings) as NamedRouteObject;
					// In runtime mode the definition-level result is narrowed by the object's
					// current route status.
					if (routeSettings.ReachabilityRouteInformationSource == RouteInformationSource.RuntimeRouteStatus)
						allowed = RouteStatusIsAllowed(routeSettings, firstField.RouteStatus);
					if (allowed)
					{
						IRouteDataField routeField = null;
						switch (firstField.ObjectKind)
						{
							case NamedDataObjectKind.Field:
								// An array-typed field is treated as a block field and entered at
								// its first child; if no child qualifies, the switch breaks and
								// the next path is tried.
								if (((Meta.Runtime.Expressions.IExpression)firstPath.FieldName).TypeName.TypeStructure == TypeStructure.Array)
								{
									routeField = (firstField as RouteBlockField).GetFirstChildField(routeSettings);
									if (routeField != null)
										return routeField;
								}
								else
									return firstField as IRouteDataField;
								break;
							case NamedDataObjectKind.Group:
								routeField = (firstField as RouteGroup).GetFirstChildField(routeSettings);
								if (routeField != null)
									return routeField;
								break;
						}
					}
				}

				return this.GetNextField(firstPath, routeSettings, false, null);
			}
			return null;
		}

		/// <summary>
		/// Unless currentIsAlllowedLast is set, current must lie in this parallel or an exception
		/// is thrown. In runtime mode a missing successor falls back to the block's last field, and
		/// then to current itself. Reaching that last field with no inpassable error returns null
		/// to mark the end. Example: current is the final field, GetNext gives null, GetLastField
		/// gives current, so lastField equals next and null is returned unless current has an
		/// error.
		/// </summary>
		internal IRouteDataField NextField(IRouteSettings routeSettings, IRouteDataField current, bool areRulesExecuted, bool currentIsAlllowedLast = false)
		{
			var cur = current as RouteDataField;
			if (!currentIsAlllowedLast)
				this.CheckFieldIsInParallel(cur);
			var next = cur.GetNext(routeSettings, this.OwnerName);
			if (routeSettings.ReachabilityRouteInformationSource == RouteInformationSource.RuntimeRouteStatus)
			{
				IRouteDataField lastField = null;
				if (next == null && !currentIsAlllowedLast)
				{
					lastField = this.GetLastField(routeSettings);
					next = lastField;
				}
				if (next == null)
				{
					lastField = current;
					next = current;
				}
				else
					next = this.GetAllowedField(routeSettings, next, areRulesExecuted);
				if (lastField == next && !this.FieldHasInpassableError(next as RouteDataField, routeSettings.ErrorsReachabilityInfluence == ErrorsReachabilityInfluence.MustBeSolvedImmediately))
				{
					return null;
				}
			}
			return next;
		}

		/// <summary>
		/// At the start of the block, the first field is returned instead of null, so moving back
		/// never leaves the block.
		/// </summary>
		internal IRouteDataField PreviousField(IRouteSettings routeSettings, IRouteDataField current, bool areRulesExecuted)
		{
			var cur = current as RouteDataField;
			this.CheckFieldIsInParallel(cur);
			var previous = cur.GetPrevious(routeSettings, this.OwnerName);
			if (previous != null)
				return this.GetAllowedField(routeSettings, previous, areRulesExecuted);
			return this.GetFirstField(routeSettings);
		}

		internal IRouteDataField LastField(IRouteSettings routeSettings, bool areRulesExecuted )
		{
			var last = this.GetLastField(routeSettings);
			return this.GetAllowedField(routeSettings, last, areRulesExecuted);
		}

		/// <summary>
		/// When the last field is not pulled back by an error, NextField is called with
		/// currentIsAlllowedLast true. This skips the parallel check and the last-field fallback,
		/// which lets the caller move past the end of the parallel.
		/// </summary>
		internal IRouteDataField LastField(IRouteSettings routeSettings, bool areRulesExecuted, bool allowLeaveParallel)
		{
			var last = this.GetLastField(routeSettings);
			var allowed = this.GetAllowedField(routeSettings, last, areRulesExecuted);
			if (allowLeaveParallel && last == allowed)
			{
				return this.NextField(routeSettings, allowed, areRulesExecuted, true);
			}
			return allowed;
		}

		/// <summary>
		/// In runtime mode a field is allowed only when its status matches the filter and no
		/// blocking field precedes it.
		/// </summary>
		internal bool IsAllowed(IRouteSettings routeSettings, IRouteDataField field, bool areRulesExecuted)
		{
			var allowed = this.FieldHasAllowedRouteStatus(routeSettings, field);

			if (routeSettings.ReachabilityRouteInformationSource == RouteInformationSource.RuntimeRouteStatus)
				allowed = allowed && this.FindErrorFieldBefore(routeSettings, field, areRulesExecuted) == null;

			return allowed;
		}

		/// <summary>
		/// A parent is allowed only when its own status matches and its first child is itself
		/// allowed; a parent with no reachable child is rejected.
		/// </summary>
		internal bool IsAllowed(IRouteSettings routeSettings, IDataFieldParent parent, bool areRulesExecuted)
		{
			var allowed = this.FieldHasAllowedRouteStatus(routeSettings, parent as IDataEntryRouteItem);

			if (allowed)
			{
				var first = parent.GetFirstChildField(routeSettings);
				return first != null && this.IsAllowed(routeSettings, first, areRulesExecuted);
			}

			return allowed;
		}

		/// <summary>
		/// Repeatedly jumps back to the nearest blocker before the current result until none
		/// remains. Example: fields A, B, C, D with target D, B in error and A newly on route. The
		/// first pass stops at B, the second at A, and the third finds nothing, so A is returned.
		/// </summary>
		private IRouteDataField GetAllowedField(IRouteSettings routeSettings, IRouteDataField current, bool areRulesExecuted)
		{
			var result = current;
			if (routeSettings.ReachabilityRouteInformationSource == RouteInformationSource.RuntimeRouteStatus)
			{
				IRouteDataField error;
				do
				{
					error = this.FindErrorFieldBefore(routeSettings, result, areRulesExecuted);
					if (error != null)
						result = error;

				} while (error != null);
			}
			return result;
		}

		/// <summary>
		/// True only when rules have been executed, the field was previously Show, Keep or
		/// OffRoute, and it has never been visited, meaning it has newly come onto the route.
		/// </summary>
		private static bool WasPreviouslyNotAsked(IRouteDataField field, bool areRulesExecuted)
		{
			switch (field.PreviousLocalRouteStatus)
			{
				case RouteStatus.Show:
				case RouteStatus.Keep:
				case RouteStatus.OffRoute:
					return areRulesExecuted && !field.IsVisited;
				default:
					return false;
			}
		}

		/// <summary>
		/// Walks predecessors and returns the first that blocks, or null once the start is reached.
		/// A predecessor blocks when it is newly on route and not required, provided the Ask filter
		/// is off or its status is Ask. It also blocks when it has an inpassable error. The
		/// continue leaves previous on the blocker, and hasError then ends the loop.
		/// </summary>
		private IRouteDataField FindErrorFieldBefore(IRouteSettings routeSettings, IRouteDataField current, bool areRulesExecuted)
		{
			var cur = current as RouteDataField;
			var hasError = false;
			IRouteDataField previous = null;
			if (cur!=null)
				previous = cur.GetPrevious(routeSettings, this.OwnerName);
			while (previous != null && !hasError)
			{
				if (WasPreviouslyNotAsked(previous,areRulesExecuted) && !previous.IsRequired)
				{
					if (!routeSettings.RouteFilter.HasFlag(RouteFilter.Ask) || previous.RouteStatus == RouteStatus.Ask)
					{
						hasError = true;
						continue;
					}
				}
				if (this.FieldHasInpassableError(previous as RouteDataField, routeSettings.ErrorsReachabilityInfluence==ErrorsReachabilityInfluence.MustBeSolvedImmediately))
				{
					hasError = true;
				}
				else
				{
					previous = (previous as RouteDataField).GetPrevious(routeSettings, this.OwnerName);
				}
			}

			return previous;
		}

		/// <summary>
		/// A direct error always blocks. A failed check blocks only when checks are included, the
		/// record's route settings classify it as an error, and this field is the last of the
		/// check's involved fields on the route. As a result, a check spanning several fields
		/// blocks only at its final one.
		/// </summary>
		private bool FieldHasInpassableError(RouteDataField field, bool includeChecks)
		{
			if (field == null)
				return false;

			if (field.HasDirectError())
				return true;

			var hasError = false;
			if (includeChecks)
			{
				foreach (IFailedCheck failedCheck in field.FailedChecks)
				{
					if (FieldErrorCollection.IsError(failedCheck, (this.MainDataOwner as IRouteDataRecord).RouteSettings)
					    && this.IsLastFieldOnRoute(field, failedCheck.Check.InvolvedFields))
					{
						return true;
					}
				}
			}
			return hasError;
		}
		/// <summary>
		/// A check involving a single field counts as last. Otherwise any involved field inside
		/// this parallel that compares after the given field makes it not last; fields outside the
		/// parallel, or with no comparison result, are ignored. Example: a check on Q1 and Q3 gives
		/// false at Q1 and true at Q3.
		/// </summary>
		private bool IsLastFieldOnRoute(RouteDataField field, IInvolvedFieldCollection fields)
		{
			var isLastField = true;
			if (fields.Count > 1)
			{
				foreach (InvolvedField invField in fields)
				{

					var involvedField = invField.Field as RouteDataField;
					if (this.IsFieldInParallel(involvedField))
					{
						var comp = involvedField.CompareTo(field);
						if (comp.HasValue && comp.Value > 0)
						{
							isLastField = false;
							break;
						}
					}
				}
			}
			return isLastField;
		}

		/// <summary>
		/// DatamodelDefinition derives Ask or Show from askability, runtime mode uses the live
		/// status, and any other source gives Unspecified, which FieldHasAllowedRouteStatus
		/// rejects.
		/// </summary>
		private RouteStatus GetRouteStatus(IRouteSettings routeSettings, IDataEntryRouteItem field)
		{
			switch (routeSettings.ReachabilityRouteInformationSource)
			{
				case RouteInformationSource.DatamodelDefinition:
					if ((field as NamedRouteObject).IsAskable)
						return RouteStatus.Ask;
					return RouteStatus.Show;
				case RouteInformationSource.RuntimeRouteStatus:
					return field.RouteStatus;
				default:
					return RouteStatus.Unspecified;
			}
		}

		private bool FieldHasAllowedRouteStatus(IRouteSettings routeSettings, IDataEntryRouteItem field)
		{
			switch (this.GetRouteStatus(routeSettings, field))
			{
				case RouteStatus.Ask:
					return (routeSettings.RouteFilter & RouteFilter.Ask) == RouteFilter.Ask;
				case RouteStatus.Show:
					return (routeSettings.RouteFilter & RouteFilter.Show) == RouteFilter.Show;
				default:
					return false;
			}
		}

		/// <summary>
		/// Skips later paths until one passes the definition-level test, then resolves it as
		/// GetFirstField does, taking first children of arrays and groups. If no later path exists
		/// and searchInParentField is set, the walk climbs to the owning block's or group's
		/// successor, limited by requiredParallelName.
		/// </summary>
		internal IRouteDataField GetNextField(IRoutePath currentPath, IRouteSettings routeSettings, bool searchInParentField, string requiredParallelName)
		{
			if (currentPath != null)
			{
				var nextPath = currentPath;
				var allowed = false;
				while (nextPath != null && !allowed)
				{
					nextPath = nextPath.Next;
					if (nextPath != null)
						allowed = HasAllowedRouteStatus(nextPath, routeSettings);
				}

				if (allowed)
				{
					var field = this.GetObject((INameExpression)nextPath.FieldName, this.MainDataOwner.CheckSettings) as NamedRouteObject;
					if (routeSettings.ReachabilityRouteInformationSource == RouteInformationSource.RuntimeRouteStatus)
						allowed = RouteStatusIsAllowed(routeSettings, field.RouteStatus);
					if (allowed)
					{
						IRouteDataField routeField = null;
						switch (field.ObjectKind)
						{
							case NamedDataObjectKind.Field:
								if (((Meta.Runtime.Expressions.IExpression)nextPath.FieldName).TypeName.TypeStructure == TypeStructure.Array)
								{
									routeField = (field as RouteBlockField).GetFirstChildField(routeSettings);
									if (routeField != null)
										return routeField;
								}
								else
									return field as IRouteDataField;
								break;
							case NamedDataObjectKind.Group:
								routeField = (field as RouteGroup).GetFirstChildField(routeSettings);
								if (routeField != null)
									return routeField;
								break;
						}
					}
					// Recursing from nextPath rather than currentPath guarantees each call moves
					// forward along the paths.
					return this.GetNextField(nextPath, routeSettings, searchInParentField, requiredParallelName);
				}
				else if (searchInParentField)
				{
					// currentPath is used for the scope because nextPath is null when no later
					// path was allowed.
					var parentObject = ((IMetaEntityScopeItem)currentPath.FieldName).ObjectScope;
					switch (parentObject.Kind)
					{
						case ObjectScopeKind.Block:
							var block = this.Owner as RouteBlockField;
							if (this.IsFieldInParallel(block, requiredParallelName))
							  return block.GetNext(routeSettings, requiredParallelName);
							break;
						case ObjectScopeKind.Group:
							var group = this.GetChild(ObjectStructure.Group, (parentObject as IGroupDefinition).Name) as RouteGroup;
							return group.GetNext(routeSettings, requiredParallelName);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the owning block field for a block scope or the named group for a group scope; a
		/// null path or any other scope gives null.
		/// </summary>
		internal IDataEntryRouteItem GetRouteParent(IRoutePath currentPath)
		{
			if (currentPath != null)
			{
				var parentObject = ((IMetaEntityScopeItem)currentPath.FieldName).ObjectScope;
				switch (parentObject.Kind)
				{
					case ObjectScopeKind.Block:
						return this.Owner as RouteBlockField;
					case ObjectScopeKind.Group:
						return this.GetChild(ObjectStructure.Group, (parentObject as IGroupDefinition).Name) as RouteGroup;
				}
			}
			return null;
		}

		internal IRouteDataField GetLastField(IRouteSettings routeSettings)
		{
			return this.GetLastField(routeSettings, this.RoutePaths);
		}

		/// <summary>
		/// Mirrors GetFirstField from the end: the last path is tried, arrays and groups give their
		/// last child, and the fallback is GetPreviousField.
		/// </summary>
		internal IRouteDataField GetLastField(IRouteSettings routeSettings, IRoutePathCollection localPaths)
		{
			if (localPaths != null)
			{
				var lastPath = localPaths[localPaths.Count - 1];
				var allowed = HasAllowedRouteStatus(lastPath, routeSettings);

				if (allowed)
				{
					var lastField = this.GetObject((INameExpression)lastPath.FieldName, this.MainDataOwner.CheckSettings) as NamedRouteObject;
					if (routeSettings.ReachabilityRouteInformationSource == RouteInformationSource.RuntimeRouteStatus)
						allowed = RouteStatusIsAllowed(routeSettings, lastField.RouteStatus);
					if (allowed)
					{
						IRouteDataField routeField = null;
						switch (lastField.ObjectKind)
						{
							case NamedDataObjectKind.Field:
								if (((Meta.Runtime.Expressions.IExpression)lastPath.FieldName).TypeName.TypeStructure == TypeStructure.Array)
								{
									routeField = (lastField as RouteBlockField).GetLastChildField(routeSettings);
									if (routeField != null)
										return routeField;
								}
								else
									return lastField as IRouteDataField;
								break;
							case NamedDataObjectKind.Group:
								routeField = (lastField as RouteGroup).GetLastChildField(routeSettings);
								if (routeField != null)
									return routeField;
								break;
						}
					}
				}

				return this.GetPreviousField(lastPath, routeSettings, false, null);
			}
			return null;
		}

		/// <summary>
		/// A null field throws ArgumentNullException; a field outside this parallel throws
		/// ArgumentException naming both the field and the parallel.
		/// </summary>
		private void CheckFieldIsInParallel(RouteDataField field)
		{
			if (field == null)
				throw new ArgumentNullException("field");
			if (!this.IsFieldInParallel(field))
				throw new ArgumentException(string.Format("Field {0} is not in parallel {1}", field.FullName, this.OwnerName));
		}

		private bool IsFieldInParallel(Field field)
		{
		  return IsFieldInParallel(field, this.OwnerName);
		}

		/// <summary>
		/// A null or empty parallel name accepts any non-null field. Otherwise the full name must
		/// start with the name plus a dot: for "Hh.Person", "Hh.Person.Age" matches, while
		/// "Hh.PersonX.Age" and "Hh.Person" itself do not.
		/// </summary>
		private bool IsFieldInParallel(Field field, string requiredParallelName)
		{
			return field != null && (string.IsNullOrEmpty(requiredParallelName) || field.FullName.StartsWith(requiredParallelName + "."));
		}

		/// <summary>
		/// Mirrors GetNextField in the backward direction, taking last children of arrays and
		/// groups and climbing to the owning block's or group's predecessor.
		/// </summary>
		internal IRouteDataField GetPreviousField(IRoutePath currentPath, IRouteSettings routeSettings, bool searchInParentField, string requiredParallelName)
		{
			if (currentPath != null)
			{
				var nextPath = currentPath;
				var allowed = false;
				while (nextPath != null && !allowed)
				{
					nextPath = nextPath.Previous;
					if (nextPath != null)
						allowed = HasAllowedRouteStatus(nextPath, routeSettings);
				}

				if (allowed)
				{
					var field = this.GetObject((INameExpression)nextPath.FieldName, this.MainDataOwner.CheckSettings) as NamedRouteObject;
					if (routeSettings.ReachabilityRouteInformationSource == RouteInformationSource.RuntimeRouteStatus)
						allowed = RouteStatusIsAllowed(routeSettings, field.RouteStatus);
					if (allowed)
					{
						IRouteDataField routeField = null;
						switch (field.ObjectKind)
						{
							case NamedDataObjectKind.Field:
								if (((Meta.Runtime.Expressions.IExpression)nextPath.FieldName).TypeName.TypeStructure == TypeStructure.Array)
								{
									routeField = (field as RouteBlockField).GetLastChildField(routeSettings);
									if (routeField != null)
										return routeField;
								}
								else
									return field as IRouteDataField;
								break;
							case NamedDataObjectKind.Group:
								routeField = (field as RouteGroup).GetLastChildField(routeSettings);
								if (routeField != null)
									return routeField;
								break;
						}
					}
					return this.GetPreviousField(nextPath, routeSettings, searchInParentField, requiredParallelName);
				}
				else if (searchInParentField)
				{
					var parentObject = ((IMetaEntityScopeItem)currentPath.FieldName).ObjectScope;
					switch (parentObject.Kind)
					{
						case ObjectScopeKind.Block:
							var block = this.Owner as RouteBlockField;
							if (this.IsFieldInParallel(block, requiredParallelName))
								return block.GetPrevious(routeSettings, requiredParallelName);
							break;
						case ObjectScopeKind.Group:
							var group = this.GetChild(ObjectStructure.Group, (parentObject as IGroupDefinition).Name) as RouteGroup;
							return group.GetPrevious(routeSettings, requiredParallelName);
					}
				}
			}

			return null;
		}
	}
}
