using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Types;
using System.Xml.Serialization;
using System;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Used in argument settings property sheet to set values for parameters.
    /// </summary>
    public class ParameterValuesContextPropertiesObject : TypeContextPropertiesObject
    {
        /// <summary>
        /// The collection is created once in the constructor and has no setter, so it is never
        /// null; XML deserialization adds into this same list.
        /// </summary>
        NamedTypedValueCollection _parameterValues;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterValuesContextPropertiesObject"/> class.
        /// </summary>
        public ParameterValuesContextPropertiesObject()
        {
            _parameterValues = new NamedTypedValueCollection();
        }
        /// <summary>
        /// Gets the parameter values.
        /// </summary>
        /// <value>
        /// The parameter values.
        /// </value>
        public  NamedTypedValueCollection ParameterValues
        {
            get { return _parameterValues; }
        }

        /// <summary>
        /// Determines whether the specified ParameterValues should be serialized.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if the ParameterValues should be serialized; otherwise, <c>false</c>.
        /// </returns>
        public bool ShouldSerializeParameterValues()
        {
            // An empty list is left out of the XML.
            return ParameterValues.Count > 0;
        }

        /// <summary>
        /// Adds the variables.
        /// </summary>
        /// <param name="typecontext">The typecontext.</param>
        protected override void AddVariables(NestedTypeContext typecontext)
        {
            base.AddVariables(typecontext);
            // Entries whose TypeName is empty or cannot be resolved are added with a null type.
            foreach (NamedTypedValue ntv in ParameterValues)
            {
                typecontext.AddVariable(ntv.Name, ntv.GetParameterType());
            }
        }
        /// <summary>
        /// Adds the variables.
        /// </summary>
        /// <param name="context">The context to add it to.</param>
        protected override void AddVariables(NestedContext context)
        {
            base.AddVariables(context);
            foreach (NamedTypedValue ntv in ParameterValues)
            {
                // GetValue gives null when conversion fails, so a bad value still registers the
                // variable, with null as its value.
                context.AddVariable(ntv.Name, ntv.GetValue());
            }

        }
        
    }

    /// <summary>
    /// A collection of <see cref="NamedTypedValue"/>.
    /// </summary>
    public class NamedTypedValueCollection : List<NamedTypedValue>
    {
        /// <summary>
        /// Copies from parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public void CopyFrom(ParameterCollection parameters)
        {
            // The list is cleared first, so it only ever holds the current design-time parameters.
            // Parameters from other sources are dropped, and their default value becomes the
            // starting Value.
            this.Clear();
            foreach (Parameter par in parameters)
            {
                //Only design time
                if (par.Source.TypedValue == ParameterSource.DesignTime)
                {
                    this.Add(new NamedTypedValue() { Name = par.Name.TypedValue, TypeName = par.TypeName.TypedValue, Value = par.DefaultValue.TypedValue });
                }
            }
        }
        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="target">The target.</param>
        public virtual void CopyTo(NamedTypedValueCollection target)
        {
            // A null target is ignored. Each entry is copied into a new object, so later edits to
            // the target do not change this list.
            if (target != null)
            {
                target.Clear();
                foreach (NamedTypedValue ntv in this)
                {
                    target.Add(new NamedTypedValue() { Name = ntv.Name, TypeName = ntv.TypeName, Value = ntv.Value });
                }
            }
        }

        /// <summary>
        /// Sets the named value.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public void SetValue(string name, string value)
        {
            NamedTypedValue ntv = GetByName(name);
            // An unknown name is ignored and adds nothing.
            if (ntv != null)
            {
                ntv.Value = value;
            }
        }
        /// <summary>
        /// Gets the by name.
        /// </summary>
        /// <param name="name">The name.</param>
        public NamedTypedValue GetByName(string name)
        {
            return this.Find(delegate(NamedTypedValue nt)
            {

                // Matching ignores case, and the first match wins if names differ only in case. An
                // entry with a null Name throws here.
                return nt.Name.Equals(name, StringComparison.OrdinalIgnoreCase);
            });

        }

    }
    /// <summary>
    /// A NamedTypedValue used for parameter settings.
    /// </summary>
    public class NamedTypedValue
    {

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [XmlAttribute]
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the name of the type.
        /// </summary>
        /// <value>
        /// The name of the type.
        /// </value>
        [XmlAttribute]
        public string TypeName { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [XmlAttribute]
        public string Value 
        {
            get;
            set; 
        }

        /// <summary>
        /// Gets the type ov the parameter.
        /// </summary>
        internal Type GetParameterType()
        {
            // An empty type name gives null rather than an error, so an untyped parameter has no
            // type.
            if (!string.IsNullOrEmpty(this.TypeName))
            {
                return Style.GetType(Style.GetFullTypeName(this.TypeName));
            }

            return null;

        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public object GetValue()
        {
            // Any failure to resolve the type or convert the value gives null here; the value is
            // checked again when it is parsed.
            try
            {
                Type type = GetParameterType();
                if (type != null)
                {
                  return Style.CreateStyleObject(type, this.Value);
                }
            }
            catch //Ignore here, errors will be detected during parsing.
            {
            }
            return null;
        }

    }


}
