using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.ExpressionParser;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Defines a template that can be automatically applied to group text, section text, etc.
	/// </summary>
	public abstract class GroupHeaderTemplate : GroupTemplate, IAutomaticTemplate      
	{
		/// <summary>
		/// Name of the <see cref="ApplyAutomatically"/> property.
		/// </summary>
		internal const string ApplyAutomaticallyName = "ApplyAutomatically";

		/// <summary>
		/// Initializes a new instance of a <see langword="class"/> derived from the <see cref="GroupHeaderTemplate"/> class.
		/// </summary>
		/// <param name="allowMultiple">Determines if multiple nested templates are allowed.</param>  
		protected GroupHeaderTemplate(bool allowMultiple)
			: base(allowMultiple)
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
			Property prop = new ExpressionProperty(new TemplateDefinitionTypeContextProvider(this), typeof(bool));
			AddProperty(ApplyAutomaticallyName, prop);
		}

		/// <summary>
		/// Rules to constrain the applicability.
		/// </summary>      
		/// <importance requirement="mlrq3.0_br_req_iqr_030">Must</importance> 
		/// <unittest>LayoutUITest.GroupTemplate_ApplyAutomatically</unittest>
		[Description("Rules to constrain the applicability")]
		public Property<Expression> ApplyAutomatically
		{
			get { return GetProperty(ApplyAutomaticallyName, true) as Property<Expression>; }
		}

		/// <summary>
		/// Gets the <see cref="ApplyAutomatically"/> property value.
		/// </summary>
		/// <value>Expression or <see langword="null"/> (empty), when not value is assigned.</value>
		public Expression GetApplyAutomatically()
		{
			return ApplyAutomatically.TypedValue;
		}

		/// <summary>
		/// Determines if this template is applicable to the specified object definition.
		/// </summary>
		/// <param name="definition">Object definition.</param>
		/// <importance requirement="mlrq3.0_br_req_iqr_093">Must</importance>
		/// <unittest>LayoutUITest.GroupLayoutTemplate_IsAutomaticallyApplicable</unittest>
		public bool IsAutomaticallyApplicable(ObjectDefinition definition)
		{
			return IsAutomaticallyApplicable(definition, (IParameterValueCollection) null, (IProvideContext) null);
		}
      
		/// <summary>
		/// Determines if this template is applicable to the specified object definition.
		/// </summary>
		/// <param name="definition">Object definition.</param>
		/// <param name="parameterValues">Parameter values.</param>
		/// <param name="contextProvider">Definition context provider.</param>
		/// <unittest>LayoutsUITest.GroupHeaderTemplate_GroupListTemplate.IsGroupApplicableFirstRunTemplatet</unittest>
		public virtual bool IsAutomaticallyApplicable(ObjectDefinition definition, IParameterValueCollection parameterValues, IProvideContext contextProvider)
		{
			if (definition == null) throw new ArgumentNullException("definition");

			// The template applies only when the kind it applies to matches the definition's kind.
			if (Template.GetObjectKind(AppliesTo) == definition.Kind)
			{
				// Unlike a group defining template, a header template with no condition applies to
				// every definition of a matching kind.
				if (GetApplyAutomatically() != null)
				{
					Context context = GetConditionContext(definition, parameterValues, contextProvider);

					// Any exception during evaluation is swallowed and treated as not applicable.
					try
					{
						object result;
						string errorMessage;
						if (GetApplyAutomatically().TryEval(context, new PropertyEvaluator(), out result, out errorMessage))
						{
							return (bool) result;
						}
					}
					catch
					{
						// Ignore; otherwise a generic message box should be shown
					}
				}
				else
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets or sets the <see cref="ApplyAutomatically"/> flag for serialization.
		/// </summary>
		[XmlAttribute(AttributeName = ApplyAutomaticallyName)]
		public string ApplyAutomaticallyProperty
		{
			get
			{
				// The attribute form is read for older input only and is never written out;
				// ShouldSerializeApplyAutomaticallyProperty always returns false.
				return string.Empty;
			}

			set
			{
				Expression expression = ExpressionParser.ExpressionParser.ParseBooleanExpression(value);

				if (expression != null)
				{
					// An expression read from the attribute names the variable GroupableItem; it
					// is renamed to the variable for the definition type this template applies to,
					// so it resolves in this template's type context.
					expression.RenameVariable(GroupTemplateTypeContextProvider.groupableItemVariableName, TemplateDefinitionTypeContextProvider.GetVariableName(ObjectDefinition.GetObjectDefinitionType(Template.GetObjectKind(this.AppliesTo))));
					ApplyAutomatically.SetTypedExplicit(expression);
				}
			}
		}   
      
		/// <summary>
		/// Determines if the <see cref="ApplyAutomaticallyProperty"/> property should be serialized.
		/// </summary>
		/// <returns>Sets if the <see cref="ApplyAutomaticallyProperty"/> property should be serialized.</returns>   
		/// <importance requirement="mlrq3.0_br_req_iqr_026">Must</importance>
		public bool ShouldSerializeApplyAutomaticallyProperty()
		{
			return false;
		} 

		/// <summary>
		/// Gets or sets the <see cref="ApplyAutomatically"/> element for serialization.
		/// </summary>
		[XmlElement(ElementName = ApplyAutomaticallyName)]
		public string ApplyAutomaticallyElement
		{
			get
			{
				Expression expression = GetApplyAutomatically();
				if (expression != null)
				{
					return expression.ToString();
				}
				return string.Empty;
			}

			set
			{
				// The element form holds the expression with this template's own variable names,
				// so no renaming is done here.
				ApplyAutomatically.SetTypedExplicit(ExpressionParser.ExpressionParser.ParseBooleanExpression(value));
			}
		}   
      
		/// <summary>
		/// Determines if the <see cref="ApplyAutomaticallyElement"/> property should be serialized.
		/// </summary>
		/// <returns>Sets if the <see cref="ApplyAutomaticallyElement"/> property should be serialized.</returns>   
		/// <importance requirement="mlrq3.0_br_req_iqr_026">Must</importance>
		public bool ShouldSerializeApplyAutomaticallyElement()
		{
			// The element is written only when a condition is set.
			return GetApplyAutomatically() != null;		
		}
	}
}
