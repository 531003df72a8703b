/*
 * Represents an if/then/else step: a boolean condition, which may be a constant or an expression,
 * and two branches that each hold a list of actions. All three are stored as named properties and
 * round-trip through strings. The same strings serve as XML attributes and make up the textual
 * form Conditional(condition,then,else[,True]), which ToString writes and SetParameters reads back
 * by position. Style and each resource operation are applied to this action first and then passed
 * to both branch lists, so resources used inside the branches are found, counted, renamed and
 * deleted as well.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    public class ConditionalAction : Action
    {
        public override ActionKind Kind
        {
            get { return ActionKind.Conditional; }
        }

        internal const string ConditionName = "Condition";
        internal const string ThenBranchName = "ThenBranch";
        internal const string ElseBranchName = "ElseBranch";
        /// <summary>
        /// The SortName values 1, 2 and 3 order the properties as condition, then branch, else
        /// branch. None of the three accepts a conditional value.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(ConditionName, new Property<bool>()
            {
                IsConditionalValueAllowed = false,
                IsExpressionAllowed = true,
                IsStyleable = false,
                SortName = "1" 
            });

            AddProperty(ThenBranchName, new ActionCollectionProperty()
            {
                IsConditionalValueAllowed = false,
                IsStyleable = false,
                SortName = "2"
            });

            AddProperty(ElseBranchName, new ActionCollectionProperty()
            {
                IsConditionalValueAllowed = false,
                IsStyleable = false,
                SortName = "3"
            });
        }

        public Property<bool> Condition  {
            get
            {
                return GetProperty(ConditionName,true) as Property<bool>;
            }
        }


        [System.Xml.Serialization.XmlAttribute(AttributeName = ConditionName)]
        public string ConditionProperty
        {
            get 
            {
                return Condition.ToString();
            }

            set
            {
                Condition.SetValue(value);
            }
        }

        /// <summary>
        /// A constant false condition is left out of the XML; an expression, or a constant true, is
        /// written.
        /// </summary>
        public bool ShouldSerializeConditionProperty()
        {
            return Condition.UseExpression || Condition.TypedValue;
        }

        public ActionCollectionProperty ThenBranch
        {
            get
            {
                return GetProperty(ThenBranchName, true) as ActionCollectionProperty;
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = ThenBranchName)]
        public string ThenBranchProperty
        {
            get
            {
                return ThenBranch.TypedValue.ToString();
            }

            set
            {
                ThenBranch.SetValue(value);
            }
        }

        /// <summary>
        /// A branch holding no actions is not written to XML; the else branch follows the same
        /// rule.
        /// </summary>
        public bool ShouldSerializeThenBranchProperty()
        {
            return ThenBranch.TypedValue.Count > 0;
        }
        public ActionCollectionProperty  ElseBranch {
            get
            {
                return GetProperty(ElseBranchName, true) as ActionCollectionProperty;
            }
        }

   
        [System.Xml.Serialization.XmlAttribute(AttributeName = ElseBranchName)]
        public string ElseBranchProperty
        {
            get
            {
                return ElseBranch.TypedValue.ToString();
            }

            set
            {
                ElseBranch.SetValue(value);
            }
        }

        public bool ShouldSerializeElseBranchProperty()
        {
            return ElseBranch.TypedValue.Count > 0;
        }

        [System.Xml.Serialization.XmlAttribute] 
        public bool IsClientSideCondition
        {
            get;
            set;
        }

        public bool ShouldSerializeIsClientSideCondition()
        {
            return IsClientSideCondition;
        }

        public override string ToString()
        {
            var clientSideConditionPart = IsClientSideCondition ? "," + Convert.ToString(IsClientSideCondition) : string.Empty;
            // Empty branch strings are replaced so that each parameter keeps its position. With
            // condition A, both branches empty and the client-side flag set, the result is
            // Conditional(A,'','',True); with the flag clear, the last part is dropped.
            return String.Format("Conditional({0},{1},{2}{3})", ConditionProperty, GetActionParameterString(ThenBranchProperty), GetActionParameterString(ElseBranchProperty),clientSideConditionPart);
        }

        /// <summary>
        /// Writes two single quotes in place of a null or empty branch, so the slot is still
        /// filled.
        /// </summary>
        private static string GetActionParameterString(string serializedValue)
        {
            if(string.IsNullOrEmpty(serializedValue))
            {
                return "''";
            }
            return serializedValue;
        }

        /// <summary>
        /// Parameters are read by position, and at least two are needed to set anything. Two set
        /// the condition and the then branch, a third sets the else branch, and a fourth sets the
        /// client-side flag. A single parameter changes nothing.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            if (parameters.Count > 1)
            {
                ConditionProperty = parameters[0];
                ThenBranchProperty = parameters[1];
            }

            if (parameters.Count > 2)
            {
                ElseBranchProperty = parameters[2];
                if (parameters.Count > 3)
                {
                    // Convert.ToBoolean accepts "True" or "False" in any case, with surrounding
                    // white space, and throws FormatException for other non-null text.
                    IsClientSideCondition = Convert.ToBoolean(parameters[3]);
                }
            }
        }
        /// <summary>
        /// Copies through the string forms, so the target receives whatever its setters read from
        /// this action's serialized condition and branches. Nothing is copied when the target is
        /// not a ConditionalAction.
        /// </summary>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            var conditionalTarget = target as ConditionalAction;
            if (conditionalTarget != null)
            {
                conditionalTarget.ConditionProperty = ConditionProperty;
                conditionalTarget.ThenBranchProperty = ThenBranchProperty;
                conditionalTarget.ElseBranchProperty = ElseBranchProperty;
                conditionalTarget.IsClientSideCondition = IsClientSideCondition;
            }
        }
        #region ResourceReference

        /// <summary>
        /// The style is also passed on to the action lists of both branches.
        /// </summary>
        public override void ApplyStyle(Style style)
        {
            base.ApplyStyle(style);
            ThenBranch.TypedValue.ApplyStyle(style);
            ElseBranch.TypedValue.ApplyStyle(style);
        }


        /// <summary>
        /// The total is this action's own count plus the counts from the then and else lists. For
        /// example, 1 here, 2 in the then branch and 0 in the else branch gives 3.
        /// </summary>
        public override int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            return base.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo) +
                ThenBranch.TypedValue.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo) +
                ElseBranch.TypedValue.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
        }


        /// <summary>
        /// References from this action are appended first, then those from the then branch, then
        /// those from the else branch, all into the same result list.
        /// </summary>
        public override void GetResourceReferences(string resourceSetName, PritaNor.Blaise.Layout.Shared.ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName,
            ResourceKind resourceKind, string resourceName, object resourceInfo, List<ResourceReference> result)
        {
            base.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceKind, resourceName, resourceInfo, result   
                                      );
            ThenBranch.TypedValue.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceKind, resourceName, resourceInfo, result);
            ElseBranch.TypedValue.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceKind, resourceName, resourceInfo, result);
        }

        public override void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            base.DeleteResource(resourceKind, resourceName, resourceInfo);
           ThenBranch.TypedValue.DeleteResource(resourceKind, resourceName, resourceInfo);
           ElseBranch.TypedValue.DeleteResource(resourceKind, resourceName, resourceInfo);
        }

        public override void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo)
        {
            base.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
            ThenBranch.TypedValue.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
            ElseBranch.TypedValue.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
        }


        /// <summary>
        /// Stops at the first place the resource is found, checking this action, then the then
        /// branch, then the else branch.
        /// </summary>
        public override bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            return base.HasResource(resourceKind, resourceName, resourceInfo) ||
                ThenBranch.TypedValue.HasResource(resourceKind, resourceName, resourceInfo) ||
                ElseBranch.TypedValue.HasResource(resourceKind, resourceName, resourceInfo);
        }
        #endregion
    }
}
