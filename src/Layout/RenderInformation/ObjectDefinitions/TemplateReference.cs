/*
 * Describes a reference to a template for XML serialization: its name, target kind, parameters,
 * and the object, field property or placeholder it applies to. CategoryName, SpecialAnswerName and
 * ObjectName share one stored object name. Each of these getters returns that name only for the
 * target kinds where it applies, and null otherwise. The ShouldSerialize methods keep null values
 * and redundant attributes out of the XML. Parameters are written as one attribute through the
 * text form of ParameterValueCollection.
 */
using System;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
    /// <summary>
    /// Interface for template references, which are all serializable versions
    /// of TemplateReferences in the RuleHandling assemblly.
    /// </summary>
    public interface ITemplateReference
    {
        string Name { get; set; }
        TemplateTarget Kind { get; set; }
        IParameterValueCollection Parameters { get; }
        string CategoryName { get; set; }
        string SpecialAnswerName { get; set; }
        string ObjectName { get; set; }
        string FieldPropertyName { get; set; }
        string PlaceholderName { get; set; }
    }


    public class TemplateReference : ITemplateReference, ICloneable
    {
        /// <summary>
        /// The attribute name under which the parameter text is stored.
        /// </summary>
        private const string ParametersName = "Parameters";
        private ParameterValueCollection _parameters;

        public TemplateReference()
        {
            _parameters = new ParameterValueCollection();
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public TemplateTarget Kind { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public IParameterValueCollection Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Turns the parameter dictionary into one XML attribute and back; setting it replaces all
        /// parameters.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = ParametersName)]
        public string ParametersAttribute
        {
            get { return Parameters.ToString(); }
            set { Parameters.SetValue(value); }
        }

        public Boolean ShouldSerializeParametersAttribute()
        {
            return (Parameters != null && Parameters.Count > 0);
        }


        [System.Xml.Serialization.XmlAttribute]
        public string CategoryName
        {
            // Returns the object name only for the four category kinds; for example, a
            // SpecialAnswer reference gives null here.
            get
            {
                switch (Kind)
                {
                    case TemplateTarget.IntegerCategory:
                    case TemplateTarget.RealCategory:
                    case TemplateTarget.StringCategory:
                    case TemplateTarget.EnumerationCategory:
                        return _objectName;

                    default:
                        return null;
                }
            }
            // Setting writes the shared object name, so whichever of CategoryName,
            // SpecialAnswerName or ObjectName is set last wins.
            set { ObjectName = value; }

        }

        /// <summary>
        /// Never written, since ObjectName already carries the same value for the category kinds.
        /// </summary>
        public Boolean ShouldSerializeCategoryName()
        {
            return false;
        }


        [System.Xml.Serialization.XmlAttribute]
        public string SpecialAnswerName
        {
            get
            {
                switch (Kind)
                {
                    case TemplateTarget.SpecialAnswer:
                    case TemplateTarget.OtherSpecifySpecialAnswer:
                        return _objectName;

                    default:
                        return null;

                }
            }
            set { ObjectName = value; }
        }

        /// <summary>
        /// Never written, since ObjectName already carries the value for both special answer kinds.
        /// </summary>
        public Boolean ShouldSerializeSpecialAnswerName()
        {
            return false;
        }

        #region ObjectName Serialization
        private string _objectName;

        [System.Xml.Serialization.XmlAttribute]
        public string ObjectName
        {
            // The stored name is kept for any kind but read back only for these kinds; for
            // example, a reference of kind None returns null even after a name was set.
            get
            {
                switch (Kind)
                {
                    case TemplateTarget.IntegerCategory:
                    case TemplateTarget.RealCategory:
                    case TemplateTarget.StringCategory:
                    case TemplateTarget.EnumerationCategory:
                    case TemplateTarget.SpecialAnswer:
                    case TemplateTarget.Realtime:
                    case TemplateTarget.OtherSpecifySpecialAnswer:
                    case TemplateTarget.FieldProperty:
                    case TemplateTarget.BoundFieldOrSummary:
                    case TemplateTarget.BoundFieldProperty:
                    case TemplateTarget.QuestionText:
                        return _objectName;

                    default:
                        return null;
                }
            }
            set { _objectName = value; }
        }

        public Boolean ShouldSerializeObjectName()
        {
            return ObjectName != null;
        }
        #endregion

        #region FieldPropertyName
        private string _fieldPropertyName;

        [System.Xml.Serialization.XmlAttribute]
        public string FieldPropertyName
        {
            // Only FieldProperty references expose the property name; BoundFieldProperty returns
            // null here.
            get { return (Kind == TemplateTarget.FieldProperty) ? _fieldPropertyName : null; }
            set { _fieldPropertyName = value; }
        }

        public Boolean ShouldSerializeFieldPropertyName()
        {
            return (FieldPropertyName != null);
        }
        #endregion

        #region PlaceholderName
        private string _placeholderName;

        [System.Xml.Serialization.XmlAttribute]
        public string PlaceholderName
        {
            // Kind None hides the placeholder, so it is neither serialized nor cloned.
            get { return (Kind == TemplateTarget.None ? null : _placeholderName); }
            set { _placeholderName = value; }
        }

        /// <summary>
        /// Empty placeholder names are also left out of the XML.
        /// </summary>
        public bool ShouldSerializePlaceholderName()
        {
            return !String.IsNullOrEmpty(PlaceholderName);
        }
        #endregion

        #region ICloneable Members
        public object Clone()
        {
            // Copies through the getters, so any value the current kind hides, such as a
            // placeholder under kind None, is null in the clone.
            var ret = new TemplateReference()
                          {
                              Name = Name,
                              Kind = Kind,
                              ObjectName = ObjectName,
                              FieldPropertyName = FieldPropertyName,
                              PlaceholderName = PlaceholderName,
                          };
            // Parameters are copied key by key into the clone's own collection, so later edits to
            // either collection do not affect the other.
            if (ShouldSerializeParametersAttribute())
            {
                foreach (var key in Parameters.Keys)
                {
                    ret.Parameters.Add(key, Parameters[key]);
                }
            }
            return ret;
        }
        #endregion
    }
}
