/*
 * Holds one layout Template either as a live object or as compact XML text with its target and
 * name, and converts between the two on demand. The Template getter turns the stored text into an
 * object on first use and applies the description, image, references and style contexts kept on
 * the wrapper. The Set methods store those values so they survive a later load, and push them into
 * a template that is already loaded. GetTemplateString serializes the wrapper itself and strips
 * the wrapper element, and DeserializeTemplate does the reverse by wrapping the text in that
 * element. When text cannot be read, DeserializeTemplate returns a placeholder template carrying
 * the error message instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Controls.Functions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Resource
{
    /// <summary>
    /// SetTemplateString and the Template setter each clear the other form, but GetTemplateString
    /// may cache the text while the object stays loaded, so both can be held at once.
    /// </summary>
    public class TemplateWrapper
    {
        #region Private variables
        /// <summary>
        /// Null means there is no text to load; the getter needs a value here before it
        /// deserializes.
        /// </summary>
        TemplateTarget? _target;
        /// <summary>
        /// Kept with leading spaces and line breaks removed, as produced by SetTemplateString or
        /// GetTemplateString.
        /// </summary>
        string _templateString;
        string _name;
        Template _template;
        /// <summary>
        /// Description, image, references and contexts are kept here so they can be applied to a
        /// Template that is created later from the text.
        /// </summary>
        byte[] _image;
        string _description;
        IStyleElementContext _styleElementContext;
        IEnumerable<string> _fieldReferences;
        IEnumerable<IFunctionDeclaration> _functionDeclarations;
        IControlStyleContext _controlStyleContext;
        #endregion

        #region Constructors

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the wrapper inside
        /// DeserializeTemplate.
        /// </summary>
        public TemplateWrapper()
        { }

        public TemplateWrapper(Template template)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }

            //Make sure the names of all templates are set.
            template.Items.SetNames();
            // Assigning through the property also clears the text fields; the stored contexts are
            // still null here, so none are applied.
            Template = template;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Each entry maps an element name to a concrete Template subtype, so the element name in
        /// the XML decides which class is created and which name is written.
        /// </summary>
        [XmlElement(Type = typeof(OtherSpecifyTemplate)), XmlElement(Type = typeof(OtherCategoryTemplate)), XmlElement(Type = typeof(AbortPageTemplate)), XmlElement(Type = typeof(CustomPageTemplate)), XmlElement(Type = typeof(LanguageTemplate)), XmlElement(Type = typeof(ParallelTemplate)), XmlElement(Type = typeof(FieldPropertyTemplate)), XmlElement(Type = typeof(OtherCategoryColumnHeaderTemplate)), XmlElement(Type = typeof(SpecialAnswerColumnHeaderTemplate)), XmlElement(Type = typeof(FieldPropertyCategoryTemplate)), XmlElement(Type = typeof(RowGroupColumnHeaderTemplate)), XmlElement(Type = typeof(SectionTemplate)), XmlElement(Type = typeof(IndexItemTemplate)), XmlElement(Type = typeof(OtherSpecifyRowHeaderTemplate)), XmlElement(Type = typeof(OtherSpecifyColumnHeaderTemplate)), XmlElement(Type = typeof(ColumnHeaderTemplate)), XmlElement(Type = typeof(FieldRowHeaderTemplate)), XmlElement(Type = typeof(RowHeaderTemplate)), XmlElement(Type = typeof(RowTemplate)), XmlElement(Type = typeof(TableTemplate)), XmlElement(Type = typeof(ResponseValueTemplate)), XmlElement(Type = typeof(SpecialAnswerTemplate)), XmlElement(Type = typeof(CategoryTemplate)), XmlElement(Type = typeof(DataValueTemplate)), XmlElement(Type = typeof(FieldPaneTemplate)), XmlElement(Type = typeof(ErrorPageTemplate)), XmlElement(Type = typeof(ReceiptPageTemplate)), XmlElement(Type = typeof(IntroPageTemplate)), XmlElement(Type = typeof(MasterPageTemplate)), XmlElement(Type = typeof(CategoryColumnHeaderTemplate))]
        public Template Template
        {
            get
            {
                if (_template == null)
                {
                    // Without text and a target the getter returns null and stays unloaded.
                    if (!string.IsNullOrEmpty(_templateString) && _target.HasValue)
                    {
                        // A failed parse still yields a placeholder template, which is cached here
                        // just like a good one.
                        var template = DeserializeTemplate(_target.Value, _name, _templateString);
                        // The stored name overrides whatever name the XML carried.
                        template.Name = _name;
                        template.Description = _description;
                        template.Image = _image;
                        template.SetReferences(_fieldReferences, _functionDeclarations);
                        template.SetStyleElementContext(_styleElementContext);
                        template.SetControlStyleContext(_controlStyleContext);
                        _template = template;
                    }
                }

                return _template;
            }
            set
            {
                //When we are setting references we assume that all templates are loaded. Therefore we do not need to update them in this function and their Parent property is never set by this function.
                if (value != null)
                {
                    // References are pushed only when both lists are present; each context only
                    // when it is non-null.
                    if (_fieldReferences != null && _functionDeclarations != null)
                    {
                        value.SetReferences(_fieldReferences, _functionDeclarations);
                    }

                    if (_styleElementContext != null)
                    {
                        value.SetStyleElementContext(_styleElementContext);
                    }

                    if (_controlStyleContext != null)
                    {
                        value.SetControlStyleContext(_controlStyleContext);
                    }
                }

                _template = value;

                // Clearing the text makes the next GetTemplateString serialize this new template
                // instead of returning stale cached text.
                _templateString = null;
                _name = null;
                _target = null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Kept on the wrapper too, so a template loaded later from text gets it.
        /// </summary>
        public void SetDescription(string value)
        {
            _description = value;
            if (_template != null)
            {
                _template.Description = _description;
            }
        }

        public void SetImage(byte[] value)
        {
            _image = value;
            if (_template != null)
            {
                _template.Image = _image;
            }
        }

        public void SetReferences(IEnumerable<string> fieldReferences, IEnumerable<IFunctionDeclaration> functionDeclarations)
        {
            // If either argument is null the call is ignored and earlier references stay in place.
            if (fieldReferences != null && functionDeclarations != null)
            {
                _fieldReferences = fieldReferences;
                _functionDeclarations = functionDeclarations;
                if (_template != null)
                {
                    _template.SetReferences(_fieldReferences, functionDeclarations);
                }
            }
        }

        public void SetStyleElementContext(IStyleElementContext context)
        {
            _styleElementContext = context;
            if (_template != null)
            {
                _template.SetStyleElementContext(context);
            }
        }

        public void SetControlStyleContext(IControlStyleContext context)
        {
            _controlStyleContext = context;
            if (_template != null)
            {
                _template.SetControlStyleContext(context);
            }
        }

        /// <summary>
        /// Only stores the text; parsing waits until the Template getter is read.
        /// </summary>
        public void SetTemplateString(TemplateTarget target, string name, string xml)
        {
            var singleLineRegEx = new System.Text.RegularExpressions.Regex(@"^ *(.*)$", System.Text.RegularExpressions.RegexOptions.Multiline);
            var removeLineFeedsRegEx = new System.Text.RegularExpressions.Regex(@"[\n\r]");
            // Strips spaces at the start of each line, then every CR and LF, e.g. "<A>\r\n  <B
            // />\r\n</A>" becomes "<A><B /></A>".
            _templateString = removeLineFeedsRegEx.Replace(singleLineRegEx.Replace(xml, "$1"), "");
            _target = target;
            _name = name;
            // Dropping the loaded object makes the next Template read parse this new text.
            _template = null;
        }

        public string GetTemplateString(bool indent, bool forceUpdate = false)
        {
            // Not loaded: the stored text is used without building a Template.
            if (_template == null)
            {
                if (indent)
                {
                    var xmlFormatted = new XmlDocument();
                    // With no resolver, loading does not fetch external DTDs or entities.
                    xmlFormatted.XmlResolver = null;
                    xmlFormatted.LoadXml(_templateString);
                    var ns = new XmlSerializerNamespaces();
                    ns.Add("", "");
                    var settings = new XmlWriterSettings { Encoding = new UnicodeEncoding(false, false), Indent = indent, OmitXmlDeclaration = true };
                    using (var textWriter = new StringWriter(new StringBuilder()))
                    {
                        using (var xmlWriter = XmlWriter.Create(textWriter, settings))
                        {
                            xmlFormatted.Save(xmlWriter);
                        }
                        return textWriter.ToString();
                    }
                }
                // Compact text is returned as stored and may be null.
                return _templateString;
            }
             
            // For a loaded template the cached text is reused unless indenting is asked for,
            // forceUpdate is set or nothing is cached, so later edits to the object appear only
            // with forceUpdate.
            if (indent || forceUpdate || String.IsNullOrEmpty(_templateString))
            {
                var ns = new XmlSerializerNamespaces();
                ns.Add("", "");
                var settings = new XmlWriterSettings { Encoding = new UnicodeEncoding(false, false), Indent = indent, OmitXmlDeclaration = true };
                // The wrapper itself is serialized so the XmlElement mapping on the Template
                // property writes the concrete type's element name.
                var serializer = new XmlSerializer(typeof(TemplateWrapper));
                using (var sww = new StringWriter())
                {
                    using (var writer = XmlWriter.Create(sww, settings))
                    {
                        // ReSharper disable once AssignNullToNotNullAttribute
                        serializer.Serialize(writer, this, ns);
                    }


                    // Remove some unwanted xml data
                    var xmlstring = sww.ToString();
                    // Keeps only the content between the wrapper tags; if the pattern does not
                    // match, the result is empty.
                    var result =
                        new System.Text.RegularExpressions.Regex("<TemplateWrapper>(\\r|\\n|\\s)*(?<Template>(.|\\n)*)(\\r|\\n|\\s)*</TemplateWrapper>",
                                                                  System.Text.RegularExpressions.RegexOptions.Multiline).Match(xmlstring).Groups["Template"].Value;

                    // Inner lines are one level, two spaces, deeper than standalone output, e.g. "
                    // <X />" becomes "  <X />"; the first line already starts at the tag and is
                    // left as is.
                    var indentRegEx = new System.Text.RegularExpressions.Regex(@"^  (.*)$", System.Text.RegularExpressions.RegexOptions.Multiline);
                    var singleLineRegEx = new System.Text.RegularExpressions.Regex(@"^ *(.*)$", System.Text.RegularExpressions.RegexOptions.Multiline);
                    var removeLineFeedsRegEx = new System.Text.RegularExpressions.Regex(@"[\n\r]");
                    if (indent)
                    {
                        // Indented output is returned but not cached.
                        return indentRegEx.Replace(result, "$1");
                    }

                    // Target and name are refreshed from the loaded template so the cached text
                    // can later be reloaded or cloned on its own.
                    _templateString = removeLineFeedsRegEx.Replace(singleLineRegEx.Replace(indentRegEx.Replace(result, "$1"), "$1"), "");
                    _target = Template.AppliesTo;
                    _name = Template.Name;
                }
                return _templateString;
            }
            return _templateString;
        }

        /// <summary>
        /// Performs a shallow copy of the TemplateWrapper. In case the underlying Template is not loaded
        /// the clone is created from the same xml string.   
        /// </summary>
        /// <param name="setXmlIgnoredProperties">
        /// Specify that the Xml ignored properties (e.g. Description) of the new instance should be set. This is false by default.
        /// </param>
        /// <returns>
        /// A new TemplateWrapper.
        /// </returns>
        public TemplateWrapper Clone(bool setXmlIgnoredProperties = false)
        {
            var retVal = new TemplateWrapper();
            // A loaded template is copied as an object only when ignored properties are wanted;
            // otherwise the copy shares the text form.
            if (setXmlIgnoredProperties && _template != null)
            {
                retVal.Template = _template.Clone(setXmlIgnoredProperties);
            }
            else if (!String.IsNullOrEmpty(GetTemplateString(false)) && _target.HasValue)
            {
                retVal.SetTemplateString(_target.Value, _name, _templateString);
            }

            // By default the clone gets no description or image.
            if (setXmlIgnoredProperties)
            {
                retVal.SetDescription(_description);
                retVal.SetImage(_image);
            }
            return retVal;
        }

        /// <summary>
        /// Callers may pass a serializer to reuse, since building an XmlSerializer for this type is
        /// costly.
        /// </summary>
        public static Template DeserializeTemplate(TemplateTarget templateTarget, string name, string xml, XmlSerializer serializer = null)
        {
            var msg = "";
            // The text must be wrapped because the element-to-type mapping lives on the wrapper's
            // Template property.
            var wrappedTemplate = "<TemplateWrapper>" + xml + "</TemplateWrapper>";

            if (serializer == null)
            {
                serializer = new XmlSerializer(typeof(TemplateWrapper));
            }

            using (var textReader = new StringReader(wrappedTemplate))
            {
                using (var xtr = XmlReader.Create(textReader))
                {
                    // Empty handlers let unknown attributes and elements be skipped instead of
                    // failing the whole template. They are removed before being added, so a
                    // serializer that is passed in and reused keeps one of each.
                    serializer.UnknownAttribute -= IgnoreUnknownAttribute;
                    serializer.UnknownAttribute += IgnoreUnknownAttribute;
                    serializer.UnknownElement -= IgnoreUnknownElement;
                    serializer.UnknownElement += IgnoreUnknownElement;
                    try
                    {
                        // The root element of the text must be one of the names mapped on the
                        // Template property.
                        var template = ((TemplateWrapper)serializer.Deserialize(xtr)).Template;
                        if (template != null)
                        {
                            return template;
                        }
                        // A null Template means that element matched no mapped name and was
                        // skipped as unknown.
                        msg = "There was an error deserializing " + templateTarget.ToString() + " " + name;
                    }
                    catch (Exception exc)
                    {
                        // XmlSerializer wraps the real parse error, so its inner message is
                        // preferred when present.
                        if (exc.InnerException != null)
                        {
                            msg = "There was an error deserializing " + templateTarget.ToString() + " " + name + ".\r\n" + exc.InnerException.Message;
                        }
                        else
                        {
                            msg = "There was an error deserializing " + templateTarget.ToString() + " " + name + ".\r\n" + exc.Message;
                        }
                    }
                }
            }

            //try to give some info about the template
            var defaultTemplate = Template.Create(templateTarget, false);
            defaultTemplate.XmlIsValid = false;
            defaultTemplate.Xml = FormatXml(xml);
            defaultTemplate.ErrorMessage = msg;
            return defaultTemplate;
        }

        private static void IgnoreUnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
        }

        private static void IgnoreUnknownElement(object sender, XmlElementEventArgs e)
        {
        }

        /// <summary>
        /// Pretty-prints via XDocument; text that does not parse as one document comes back
        /// unchanged.
        /// </summary>
        private static string FormatXml(string Xml)
        {
            try
            {
                return System.Xml.Linq.XDocument.Parse(Xml).ToString();
            }
            catch (Exception)
            {
                return Xml;
            }
        }
        #endregion
    }
}
