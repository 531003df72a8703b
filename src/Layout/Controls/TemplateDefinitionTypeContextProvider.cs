namespace PritaNor.Blaise.Layout.Controls
{
    using System;
    using Expressions;
    using RenderInformation.ObjectDefinitions;
    using Types;

    /// <summary>
    /// Provides the definition type context for a template
    /// </summary>
    internal class TemplateDefinitionTypeContextProvider : IProvideTypeContext
    {
        /// <summary>
        /// The name used for the PageObjects definition
        /// </summary>
        internal const string pageObjectsDefinitionVariableName = "PageDefinition";

        /// <summary>
        /// The template whose definition type context is to be provided
        /// </summary>
        private Template _template;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateDefinitionTypeContextProvider"/> class.
        /// </summary>
        /// <param name="template">The template whose definition type context is to be provided</param>
        internal TemplateDefinitionTypeContextProvider(Template template)
        {
            _template = template;
        }

        #region IProvideTypeContext members

        /// <summary>
        /// Returns a type context, containing all variables referenced by a template and their types
        /// </summary>
        /// <returns>
        /// The type context
        /// </returns>
        public PritaNor.Blaise.Layout.Expressions.ITypeContext GetTypeContext()
        {
            // A fresh context per call, so the variables added below never accumulate across
            // calls.
            var typeContext = new TypeContext();

            // The variable for the element the template applies to is typed by that element's
            // definition class, so expressions can use its members.
            var definitionType = ObjectDefinition.GetObjectDefinitionType(Template.GetObjectKind(this._template.AppliesTo));
            // Dictionary-style Add: if a template parameter later claims this same name, the
            // registration of that parameter must cope with the existing key.
            typeContext.VariableTypes.Add(GetVariableName(definitionType), definitionType);

            Template.InitTypeContext(typeContext, _template.ParametersProperty);

            return typeContext;
        }

        /// <summary>
        /// Gets the variable name for a object type
        /// </summary>
        /// <param name="definitionType">Type of the definition.</param>
        internal static string GetVariableName(Type definitionType)
        {
            // Page definitions get the fixed name, so expressions refer to "PageDefinition" rather
            // than the class name.
            if (definitionType == typeof(PageObjectsDefinition))
            {
                return pageObjectsDefinitionVariableName;
            }

            // Every other definition is exposed under its class name without namespace, so
            // renaming a definition class renames the expression variable.
            return definitionType.Name;
        }
        #endregion
    }
}
