using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.TextMarkup
{
	/// <summary>
	/// Display a text from the translation table
	/// </summary>
  	public class SystemText: TextElement, ICloneable, ISystemText
	{
		private List<string> _parameters;
		
		/// <summary>
		/// Instantiates a new system text element
		/// </summary>
		public SystemText()
		{
			_parameters = new List<string>();
		}

		/// <summary>
		/// Gets the type of element
		/// </summary>
		public override ElementKind Kind { get { return ElementKind.System; } }
		
		/// <summary>
		/// Gets or sets the translation key for this text
		/// </summary>
		[XmlAttribute]
		public string Key { get; set; }
  
  		/// <summary>
		/// Gets or sets the language in which this text is stored
		/// </summary>
		[XmlAttribute]
		public string Language { get; set; }

  		/// <summary>
		/// Gets the parameters that are used in this text
		/// </summary>
  		[XmlIgnore]
  		public List<string> Parameters { get {return _parameters; } }
  
		/// <summary>
        /// Sets the text with all parameters substituted
        /// </summary>
        /// <param name="content">The text to substitute the parameters in</param>
        public void SetText(string content)
        {     
        	if (Parameters.Count > 0 && ! string.IsNullOrEmpty(content))
        	{
            	// Parameters are substituted by string.Format, so placeholders like "{0}" in the
            	// content take Parameters[0]; content with braces but no parameters is assigned
            	// unchanged.
            	Text = string.Format(content, Parameters.ToArray());
        	}
        	else
        	{
        		Text = content;
        	}
        }
  
		/// <summary>
        /// Gets or sets the parameters of this Text
        /// </summary>
		[XmlAttribute(AttributeName="Parameters")]
		public string ParametersAsString
		{
			// Parameters are joined with ";", so a parameter that itself contains ";" splits into
			// two parameters when read back.
			get { if (Parameters.Count > 0) { return string.Join(";", Parameters.ToArray()); } else { return string.Empty; } }
			set 
			{
				Parameters.Clear();
				if (! string.IsNullOrEmpty(value))
				{
					foreach (string p in value.Split(';'))
					{
						Parameters.Add(p);
					}
				}
			}
		}
		
		/// <summary>
		/// Returns whether the Language property should be serialised
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeLanguage()
		{
			return ! string.IsNullOrEmpty(Language);
		}

 		/// <summary>
		/// Returns whether the Parameters property should be serialised
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeParametersAsString()
		{
			// Parameters are written only while Text is still empty; once the text has been
			// substituted they are left out of the XML.
			return Parameters.Count > 0 && string.IsNullOrEmpty(Text);
		}
		
		/// <summary>
		/// Returns the textual representation of the resource
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			StringBuilder result = new StringBuilder();
		  	result.Append("<Text key=");
		  	result.Append(Key);
		  	if (ShouldSerializeParametersAsString())
		  	{
		  		result.Append(" params='");
		  		result.Append(ParametersAsString);
		  		result.Append("'");
		  	}
		  	result.Append("/>");
		  	return result.ToString();
		}
		
 		/// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>Fresh independent copy of this instance</returns>
        public object Clone()
        {
			SystemText result = new SystemText();
			result.Key = this.Key;
			result.Language = this.Language;
			// Only the key, language and parameters are copied; Text is not, so the clone must
			// have SetText called again.
			this.Parameters.ForEach(p => result.Parameters.Add(p));
			return result;
        }
	}
}
