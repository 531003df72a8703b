/*
 * Base for templates that can force a page break before the content they lay out. The decision is
 * a boolean expression property, defaulting to constant false, that is evaluated against the
 * template's definition type context. It is persisted as an XML element through its text form.
 * Callers can ask without a definition, getting a constant answer or null when the outcome depends
 * on data. They can also ask with a definition and parameter values, which evaluates the
 * expression and falls back to false on any failure.
 */
using System;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Types;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.ExpressionParser;

namespace PritaNor.Blaise.Layout.Controls
{
    public abstract class NewPageTemplate : GroupDefiningTemplate
    {
        #region Construction

        protected NewPageTemplate(bool allowMultiple) : base(allowMultiple, ControlRestrictionMode.None)
        {
        }

        protected override void InitProperties()
        {
            base.InitProperties();
            // The context provider ties identifiers in the expression to this template's
            // definition type. The constant-false default means no new page is required until one
            // is set.
            AddProperty(RequireNewPageName, 
                new ExpressionProperty(new TemplateDefinitionTypeContextProvider(this), 
                                       typeof(bool), 
                                       new BooleanConstantExpression(false)));
        }
        #endregion
        #region RequireNewPage
        internal const string RequireNewPageName = "RequireNewPage";

        public Property<Expression> RequireNewPage
        {
            get { return GetProperty(RequireNewPageName) as Property<Expression>; }
        }
     
		[XmlElement(ElementName = RequireNewPageName)]
        public string RequireNewPageElement
		{
            get
            {
                var expression = RequireNewPage.TypedValue;
                if (expression != null)
                {
                    return expression.ToString();
                }

                return string.Empty;
            }
            // The text is parsed as a boolean expression before it is stored.
            set { RequireNewPage.SetTypedExplicit(ExpressionParser.ExpressionParser.ParseBooleanExpression(value));}
		}

        /// <summary>
        /// Only the constant-false default is left out. Constant true, any non-constant expression,
        /// and a null value (written as an empty element) are all serialized.
        /// </summary>
        public bool ShouldSerializeRequireNewPageElement()
        {
            var bce = RequireNewPage.TypedValue as BooleanConstantExpression;
            return (bce == null || bce.Value);
        }

		public bool RequiresNewPage(ObjectDefinition definition)
		{
			return RequiresNewPage(definition, null);
		}
        
        /// <summary>
        /// Three-state answer without data: false for no expression, the constant's value for a
        /// constant, and null when the result can only be known by evaluating against a definition.
        /// </summary>
        public bool? RequiresNewPage()
        {
            if (RequireNewPage.TypedValue == null)
            {
                return false;
            }

            var constantRequireNewPage = RequireNewPage.TypedValue as BooleanConstantExpression;

            if (constantRequireNewPage != null)
            {
                return constantRequireNewPage.Value;
            }

            return null;
        }
        
		public virtual bool RequiresNewPage(ObjectDefinition definition, IParameterValueCollection parameterValues)
		{
		    // A definition must match the kind of object this template applies to; a null
		    // definition skips the check and is passed on to the context.
		    if (definition != null && GetObjectKind(AppliesTo) != definition.Kind)
		    {
		        throw new ArgumentException("Invalid definition");
		    }

		    if (RequireNewPage.TypedValue != null)
		    {
		        var conditionContext = GetConditionContext(definition, parameterValues);
		        try
		        {
		            object answer;
		            string message;
		            // If TryEval reports failure, or evaluation or the bool cast throws, the catch
		            // falls through to false. A broken expression therefore never forces a page
		            // break.
		            if (RequireNewPage.TypedValue.TryEval(conditionContext, new PropertyEvaluator(), out answer, out message))
		                return (bool) answer;
		        }
		        catch { }
		    }
		    return false;          
        }
        #endregion
    }
}
