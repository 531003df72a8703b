using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.RenderInformation.TextDefinitions
{
    /// <summary>
    /// A reference to a questionnaire variable inside a text, rendered by ToString as a caret
    /// followed by the variable name.
    /// </summary>
    public class VariableTextDefinition : TextElementDefinition
    {
        #region Private Fields
        private bool _isRichText = false;
        #endregion
        public VariableTextDefinition()
        {
        }
        /// <summary>
        /// Gets or sets the name of the Blaise variable this object
        /// refers to.
        /// </summary>
        [XmlAttribute()]
        public string VariableName { get; set; }
        /// <summary>
        /// Gets or sets the DataType of the Blaise variable this object
        /// refers to.
        /// </summary>
        [XmlAttribute()]
        public DataType DataType { get; set; }
        /// <summary>
        /// Gets or sets the number of decimals relevant for the reference variable
        /// </summary>
        [XmlAttribute()]
        public int NumberOfDecimals{get;set;}
        /// <summary>
        /// Should the NumberOfDecimals property be serialized ?
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeNumberOfDecimals() { return NumberOfDecimals > 0; }
        /// <summary>
        /// Gets or sets whether the Blaise variable text should be presented as RichText.
        /// </summary>
        [XmlAttribute()]
        public bool IsRichText
        {
            // Rich text applies only to string variables, so a stored true is reported as false
            // for any other DataType and then is not serialized either.
            get{ return _isRichText && DataType == DataType.String;}
            set { _isRichText = value; }
        }
        /// <summary>
        /// Should the IsRichText property be serialized ?
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeIsRichText() { return IsRichText; }
        /// <summary>
        /// An unnamed reference renders as "^?" so that it stays visible in the text instead of
        /// collapsing to a bare caret.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(this.VariableName))
                return "^" + this.VariableName;

            return "^?";
        }
    }
}
