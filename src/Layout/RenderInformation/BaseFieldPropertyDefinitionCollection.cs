using System.Collections.Generic;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Meta.ValueTypes;
using System;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// A collection that links <see cref="BaseField"/> with a <see cref="BaseSimpleType"/>.
    /// </summary>
    /// 
    public class BaseFieldPropertyDefinitionCollection : List<BaseFieldPropertyDefinition>
    {
        /// <summary>
        /// IsVisited is stored as one of these codes, and DataField.IsVisited compares against
        /// trueValue. Changing the numbers changes how stored values are read.
        /// </summary>
        public const int falseValue = 0;
        public const int trueValue = 1;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="init"></param>
        internal BaseFieldPropertyDefinitionCollection(bool init = true)
        {
            // With init false the collection starts empty and holds no IsVisited definition.
            if (init)
            {
                // create the value type for the field
                var valueType = new EnumerationType();
                // The IsVisited value type is an enumeration with two categories: code 0 named
                // "false" and code 1 named "true".
                valueType.Categories.Add(new PritaNor.Blaise.Meta.ValueTypes.Category() { Code =  falseValue, Name = "false" });
                valueType.Categories.Add(new PritaNor.Blaise.Meta.ValueTypes.Category() { Code = trueValue, Name = "true" });

                // create the field IsVisited for property IsVisited (always of enumeration type for which the false and true value are specified
                var isVisited = new BaseFieldPropertyDefinition(valueType) { Name = "IsVisited" } ;
                base.Add(isVisited);
             }
        }
      
        /// <summary>
        /// Returns the value type for a particular field property
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public PritaNor.Blaise.Meta.ValueTypes.ValueType GetValueType(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                // Matching is case-insensitive and the first match wins. A null, empty or unknown
                // name returns null.
                var fieldProperty = this.Find(fp => name.Equals(fp.Name, StringComparison.OrdinalIgnoreCase));
               if (fieldProperty != null)
                {
                    return fieldProperty.ValueType;
                }
            }
            return null;
        }


        /// <summary>
        /// The definitions of the system field property definitions
        /// </summary>
        
        public static BaseFieldPropertyDefinitionCollection SystemFieldPropertyDefinitions = new BaseFieldPropertyDefinitionCollection(init:true);

    }

}
