using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Shared.Exceptions;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Template that groups several controls into a single panel that represents a group, block, or section, etc.
	/// </summary>
	public abstract class GroupDefiningTemplate : GroupTemplate
	{
		/// <summary>
		/// Name of the <see cref="ApplyAutomatically"/> property.
		/// </summary>
		internal const string ApplyAutomaticallyName = "ApplyAutomatically";      

		/// <summary>
		/// Initializes a new group defining templates.
		/// </summary>
		/// <param name="allowMultiple">Determines if multiple nested templates are allowed.</param>        
		/// <param name="restrictionMode">Control allowed in template.</param>    
		protected GroupDefiningTemplate(bool allowMultiple, ControlRestrictionMode restrictionMode = ControlRestrictionMode.None)
			: base(allowMultiple, restrictionMode)
		{
		}

		/// <summary>
		/// Creates the properties of this control.
		/// </summary>
		/// <importance requirement="mlrq3.0_br_req_iqr_026">Must</importance>
		protected override void InitProperties()
		{
			base.InitProperties();

			// Set defaults          
			Property prop = new ExpressionProperty(new GroupTemplateTypeContextProvider(), typeof(bool));
			// The condition is a boolean expression typed against
			// GroupTemplateTypeContextProvider, so it can only refer to the groupable item
			// variable.
			AddProperty(ApplyAutomaticallyName, prop);
		}

		/// <summary>
		/// Rules to constrain the applicability.
		/// </summary>
		/// <importance requirement="mlrq3.0_br_req_iqr_030">Must</importance> 
		/// <unittest>LayoutUITest.GroupTemplate_ApplyAutomatically</unittest>
		[Description("Condition that specifies when this template is automatically selected")]
		public Property<Expression> ApplyAutomatically
		{
			get { return GetProperty(ApplyAutomaticallyName, true) as Property<Expression>; }
		}

		/// <summary>
		/// Gets or sets the <see cref="ApplyAutomatically"/> flag for serialization.
		/// </summary>
		[XmlAttribute(AttributeName = ApplyAutomaticallyName)]
		public string ApplyAutomaticallyProperty
		{
			get
			{
				// An unset condition serializes as an empty string rather than null.
				if (ApplyAutomatically.TypedValue != null)
				{
					return ApplyAutomatically.TypedValue.ToString();
				}
				return string.Empty;
			}

			set
			{
				// The text is parsed as a boolean expression and stored as an explicit value,
				// which overrides any inherited or styled value.
				ApplyAutomatically.SetTypedExplicit(ExpressionParser.ExpressionParser.ParseBooleanExpression(value));
			}
		}   
      
		/// <summary>
		/// Determines if the <see cref="ApplyAutomaticallyProperty"/> property should be serialized.
		/// </summary>
		/// <returns>Sets if the <see cref="ApplyAutomaticallyProperty"/> property should be serialized.</returns>   
		/// <importance requirement="mlrq3.0_br_req_iqr_026">Must</importance>
		public bool ShouldSerializeApplyAutomaticallyProperty()
		{
			// The attribute is written only when a condition has been set, so an empty string is
			// never written back.
			return ApplyAutomatically.TypedValue != null;
		}

		/// <summary>
		/// Gets the automatically applicable expression context.
		/// </summary>
		/// <param name="item">Groupable role texts item.</param>
		/// <returns>Expression context.</returns>
		/// <unittest>LayoutUITest.GroupLayoutTemplate_GetAutomaticallyApplicableContext</unittest>
		internal Context GetAutomaticallyApplicableContext(IGroupableRoleTextsItem item)
		{
			Context context = new Context();
			// The variable name must match the one registered in GroupTemplateTypeContextProvider,
			// or the expression cannot resolve the item.
			context.Variables.Add(GroupTemplateTypeContextProvider.groupableItemVariableName, item);
			return context;
		}

		/// <summary>
		/// Determines if this template is applicable to the specified object definition.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <importance requirement="mlrq3.0_br_req_iqr_093">Must</importance>
		/// <unittest>LayoutUITest.GroupLayoutTemplate_IsAutomaticallyApplicable</unittest>
		public virtual bool IsAutomaticallyApplicable(IGroupableRoleTextsItem item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			// With no condition set, this template is never chosen automatically.
			if (ApplyAutomatically.TypedValue != null)
			{
				Context context = GetAutomaticallyApplicableContext(item);

				object result;
				string errorMessage;
				// A condition that fails to evaluate counts as not applicable instead of raising
				// an error.
				if (ApplyAutomatically.TypedValue.TryEval(context, new PropertyEvaluator(), out result, out errorMessage))
				{
					// The expression was parsed as boolean, so on success the result is expected
					// to cast to bool.
					return (bool)result;
				}
			}
			return false;
		}
	}
}
