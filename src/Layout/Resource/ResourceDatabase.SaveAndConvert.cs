/*
 * Moves the in-memory resource database to its DataLayer storage form and back, and works out
 * combined font names for controls. SaveToFile drives the save: it first computes combined font
 * definitions, then passes each collection through a Convert overload that maps layout objects to
 * DataLayer objects, and writes all of them in one save transaction. Each Convert method comes in
 * a pair, one per direction, picked by parameter type; the loading side rebuilds styles, fonts and
 * media from strings or bytes. Combined font names come from layering font definitions with
 * SuperImpose and then applying a property's custom font in ProcessCustomFontName, which also
 * stores the result on the property value.
 */
namespace PritaNor.Blaise.Layout.Resource
{
    #region Using Directives

    using PritaNor.Blaise.Layout.Controls;
    using PritaNor.Blaise.Layout.Types;
    using PritaNor.Blaise.Layout.Shared;
    using System;
    using System.Collections.Generic;
    using PritaNor.Blaise.Meta.ValueTypes;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.IO;

    #endregion

    /// <summary>
    /// The resource database containing all resources.
    /// </summary>
    public partial class ResourceDatabase
    {
        #region Public Methods (2) 

        /// <summary>
        /// Process a CustomFontName property for a resource set and language.
        /// </summary>
        /// <param name="resourceSet">Resource set to process.</param>
        /// <param name="resourceLanguage">Resource language to process.</param>
        /// <param name="baseFontDefinition">Font definition of the control (as defined in the layout file).</param>
        /// <param name="customFontNamePropertyValue">PropertyValue for the CustomFontName property.</param>
        /// <returns>Combined font name.</returns>
        public string ProcessCustomFontName(ResourceSet resourceSet, ResourceLanguage resourceLanguage, StyleableFontDefinition baseFontDefinition, PropertyValue customFontNamePropertyValue)
        {
            // Only a SimpleFontNamePropertyValue yields a name in this branch; any other value,
            // including null, goes to the conditional branch below.
            SimpleFontNamePropertyValue simpleFontNameProperty = customFontNamePropertyValue as SimpleFontNamePropertyValue;
            if (simpleFontNameProperty != null)
            {
                // The as-cast gives null when Value is not a string, and that null is then passed
                // on as the font name to look up.
                string combinedCustomFontName = simpleFontNameProperty.Value as string;

                //Create a clone of the baseFont, as it is sure that this object we can change...
                StyleableFontDefinition fontDefinition = baseFontDefinition.Clone();

                //Now overide the found custom user's fontdef with the layout's basefont.
                //This way, not defined properties are untouched but may be overidden by the customfontdef.
                StyleableFontDefinition customFontDefinition = this.GetStyleableFontDefinition(resourceSet.Name, combinedCustomFontName, resourceLanguage.Name, true, true);
                // When no custom definition is found, the clone stays equal to the base font, so
                // the combined name describes the base font alone.
                if (customFontDefinition != null)
                {
                    // Only attributes of the custom definition whose UseCurrent is false replace
                    // the clone's values; all others keep the base font's values.
                    SuperImpose(fontDefinition, customFontDefinition);
                }

                //Calculate the combined font name, and keep that for further reference.
                string combinedName = GetCombinedFontName(fontDefinition);
                // The name is stored on the property value as well as returned, so repeated calls
                // for one property across sets and languages leave it holding the name from the
                // last call.
                simpleFontNameProperty.CombinedFontName=combinedName;
                return combinedName;
            }
            else
            {
                // Null here when the value is neither a simple nor a conditional value, for
                // example a null property value.
                ConditionalPropertyValue conditionalPropertyValue = customFontNamePropertyValue as ConditionalPropertyValue;

                // Runs even when the cast gave null, so ProcessConditionalPropertyValue receives
                // that null too.
                ProcessConditionalPropertyValue(resourceSet, resourceLanguage, baseFontDefinition, conditionalPropertyValue);

                if (conditionalPropertyValue == null)
                {
                    // An empty result is treated as 'no value seen yet' by the commonValue
                    // comparison in CalculateCombinedFontDefinitions.
                    return string.Empty;
                }
                else
                {
                    // For conditional values the returned text is the value's ToString, which the
                    // callers compare ignoring case.
                    return conditionalPropertyValue.ToString();
                }
            }
        }

        /// <summary>
        /// For each FontNameProperty of the control, checks whether its combined font name comes
        /// out the same in every resource set and language processed. When any two names differ,
        /// the property's combined fonts are deleted.
        /// </summary>
        private void CalculateCombinedFontDefinitions(BaseControl baseControl, bool onlyDefaultLanguage, ResourceSet current)
        {
            foreach (Property p in baseControl.Properties)
            {
                if (p is FontNameProperty)
                {
                    // An empty string means no name has been seen yet; commonValue and
                    // allValuesAreEqual are passed by ref so they accumulate over all per-set
                    // calls for this one property.
                    string commonValue = "";
                    bool allValuesAreEqual = true;
                    // Font names are looked up through the text property that belongs to this font
                    // property's name.
                    string textPropertyName = baseControl.GetTextPropertyName(p.Name);
                    // A given set limits the work to that set; null means every set in
                    // _resourceSets is checked.
                    if (current != null)
                    {
                        CalculateCombinedFontDefinitions(baseControl, p, onlyDefaultLanguage, textPropertyName, ref commonValue, ref allValuesAreEqual, current);
                    }
                    else
                    {
                        foreach (ResourceSet resourceSet in _resourceSets)
                        {
                            CalculateCombinedFontDefinitions(baseControl, p, onlyDefaultLanguage, textPropertyName, ref commonValue, ref allValuesAreEqual, resourceSet);
                        }
                    }
                    // Example: sets A and B give "Name1" and "NAME1", which match ignoring case,
                    // so the combined fonts stay; a third set giving "Name2" clears
                    // allValuesAreEqual and the deletion runs.
                    if (!allValuesAreEqual)
                    {
                        ((FontNameProperty)p).DeleteCombinedFonts();
                    }
                }
            }
        }

        /// <summary>
        /// Computes the combined font name of one property in one resource set and folds each
        /// result into commonValue and allValuesAreEqual. The default-language path yields one name
        /// per set; the other path yields one name per language.
        /// </summary>
        private void CalculateCombinedFontDefinitions(BaseControl baseControl, Property property, bool onlyDefaultLanguage, string textPropertyName, ref string commonValue, ref bool allValuesAreEqual, ResourceSet resourceSet)
        {
            if (onlyDefaultLanguage)
            {
                // A fresh, empty definition for each call, so layers from another set never carry
                // over.
                StyleableFontDefinition baseFontDefinition = new StyleableFontDefinition();
                bool complete;
                // Each returned font name is layered onto baseFontDefinition in order, so an
                // attribute set by a later font overrides the same attribute from an earlier one.
                foreach (string fontName in baseControl.GetPropertyFontNames(textPropertyName, true, out complete, true, false))
                {
                    StyleableFontDefinition currentableFontDefinition = this.GetStyleableFontDefinition(resourceSet.Name, fontName, _defaultLanguageName, true, true);
                    if (currentableFontDefinition != null)
                    {
                        SuperImpose(baseFontDefinition, currentableFontDefinition);
                    }
                }

                string customFontName = "";
                // Font lookups above use _defaultLanguageName, while this step takes the first
                // entry of _languages; _languages must not be empty or the list indexer throws
                // ArgumentOutOfRangeException.
                customFontName = ProcessCustomFontName(resourceSet, _languages[0], baseFontDefinition, property.PropertyValue);
                // While commonValue is still empty, each result is adopted rather than compared:
                // results "" then "Name1" leave commonValue as "Name1" with allValuesAreEqual
                // still true.
                if (commonValue == "")
                {
                    commonValue = customFontName;
                }
                else
                {
                    // The comparison ignores case, so "Name1" and "NAME1" count as equal.
                    if (!commonValue.Equals(customFontName, StringComparison.OrdinalIgnoreCase))
                    {
                        allValuesAreEqual = false;
                        return;
                    }
                }
            }
            else
            {
                // Every language in _languages is processed, and the loop keeps going after a
                // mismatch, so ProcessCustomFontName still runs for every remaining language.
                foreach (ResourceLanguage resourceLanguage in _languages)
                {
                    // Rebuilt for each language because the font lookups below depend on the
                    // language name.
                    StyleableFontDefinition baseFontDefinition = new StyleableFontDefinition();
                    bool complete;
                    foreach (string fontName in baseControl.GetPropertyFontNames(textPropertyName, true, out complete, true, false))
                    {
                        StyleableFontDefinition currentableFontDefinition = GetStyleableFontDefinition(resourceSet.Name, fontName, resourceLanguage.Name, true, true);
                        if (currentableFontDefinition != null)
                        {
                            SuperImpose(baseFontDefinition, currentableFontDefinition);
                        }
                    }
                    {
                        string customFontName = "";
                        // For a simple font-name value this call also stores the language's name
                        // on property.PropertyValue, so after the loop that value holds the last
                        // language's name.
                        customFontName = ProcessCustomFontName(resourceSet, resourceLanguage, baseFontDefinition, property.PropertyValue);
                        if (commonValue == "")
                        {
                            commonValue = customFontName;
                        }
                        else
                        {
                            if (!commonValue.Equals(customFontName, StringComparison.OrdinalIgnoreCase))
                            {
                                allValuesAreEqual = false;
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Overlays source attributes onto result in place: each of Family, Size, Bold, Italic,
        /// Underline and Color is copied only when the source's UseCurrent is false. Calling it
        /// with several sources in turn gives last-one-wins per attribute.
        /// </summary>
        private static void SuperImpose(StyleableFontDefinition result, StyleableFontDefinition currentableFontDefinition)
        {
            // A null source leaves result unchanged.
            if (currentableFontDefinition != null)
            {
                if (!currentableFontDefinition.Family.UseCurrent)
                {
                    currentableFontDefinition.Family.CopyTo(result.Family, false);
                }
                if (!currentableFontDefinition.Size.UseCurrent)
                {
                    currentableFontDefinition.Size.CopyTo(result.Size, false);
                }
                if (!currentableFontDefinition.Bold.UseCurrent)
                {
                    currentableFontDefinition.Bold.CopyTo(result.Bold, false);
                }
                if (!currentableFontDefinition.Italic.UseCurrent)
                {
                    currentableFontDefinition.Italic.CopyTo(result.Italic, false);
                }
                if (!currentableFontDefinition.Underline.UseCurrent)
                {
                    currentableFontDefinition.Underline.CopyTo(result.Underline, false);
                }
                if (!currentableFontDefinition.Color.UseCurrent)
                {
                    currentableFontDefinition.Color.CopyTo(result.Color, false);
                }
            }
        }

        /// <summary>
        /// Saves the current ResourceDatabase to a file.
        /// </summary>
        /// <param name="fileName">File path of the file to save to.</param>
        /// <param name="isChanged">Whether the database has been changed.</param>
        public void SaveToFile(string fileName, bool isChanged)
        {
            // Any control styles present force isChanged to true before DeleteControlStyles runs;
            // isChanged then reaches the template and resource set conversions.
            if (this.ControlStyles.Count > 0)
            {
                isChanged = true;
            }
            this.DeleteControlStyles();
            // Combined font names are computed before anything is written, so the conversions
            // below see their results.
            this.CalculateCombinedFontDefinitions();
            using (DataLayer.ResourceDatabase resourceDatabase = new DataLayer.ResourceDatabase(fileName, true))
            {
                // All Save calls share this transaction; CommitSaveTransaction is only reached
                // when every earlier call returns without throwing.
                PritaNor.Blaise.Data.DAL.ConnectionBase transaction = resourceDatabase.BeginSaveTransaction();
                // The stored version is always set to CurrentVersion, and the loading ConvertMedia
                // uses the stored version number to choose how to read media bytes; media are
                // always written here with WriteToStream.
                _versionInfo.VersionNumber = ResourceVersionInfo.CurrentVersion;
                resourceDatabase.SaveVersionInfo(this.ConvertVersionInfo(this._versionInfo), transaction);
                resourceDatabase.SaveLanguages(this.ConvertLanguages(this._languages), transaction);
                resourceDatabase.SaveTextRoles(this.ConvertTextRoles(this._textRoles), transaction);
                resourceDatabase.SaveTypeReferences(this.ConvertTypeReferences(_typeReferences), transaction);
                resourceDatabase.SaveFieldReferences(this.ConvertFieldReferences(_fieldReferences), transaction);
                resourceDatabase.SaveFunctionDeclarations(this.ConvertFunctionDeclarations(_functionDeclarations), transaction);
                resourceDatabase.SaveStyleElements(this.ConvertStyleElements(_styleElements), transaction);
                resourceDatabase.SaveStyles(this.ConvertStyles(this._styles), transaction);

                resourceDatabase.SaveEmbeddedFonts(this.ConvertEmbeddedFonts(this._embeddedFonts), transaction);
                resourceDatabase.SaveCombinedFonts(this.ConvertCombinedFonts(this._combinedFonts), transaction);
                resourceDatabase.SaveFontDefinitions(this.ConvertFontDefinitions(this._fontDefinitions), transaction, "");
                // Media are grouped by medium type, so one SaveMedia call is made per key;
                // templates below are handled the same way per target.
                foreach (MediumType mediumType in this._media.Keys)
                {
                    List<ResourceMedium> media = this._media[mediumType];
                    resourceDatabase.SaveMedia(mediumType, this.ConvertMedia(media), transaction, "");
                }
                resourceDatabase.SaveTexts(this.ConvertTexts(this._texts), transaction, "");

                resourceDatabase.SaveControlStyles(this.ConvertControlStyles(this._controlStyles), transaction);

                foreach (TemplateTarget templateTarget in this._templates.Keys)
                {
                    List<ResourceTemplate> templates = this._templates[templateTarget];
                    // isChanged is passed to the template conversion here and to the resource set
                    // conversion below.
                    resourceDatabase.SaveTemplates(templateTarget, this.ConvertTemplates(templates, isChanged), transaction, "");
                }
                resourceDatabase.SaveResourceSets(this.ConvertResourceSets(this._resourceSets, isChanged), transaction);

                // The commit comes before closing the connection; the using block disposes
                // resourceDatabase afterwards, also when an exception leaves the block early.
                resourceDatabase.CommitSaveTransaction(transaction);
                resourceDatabase.CloseConnection();
            }
        }
        #endregion Public Methods 

        #region Private Methods (18) 

        #region Conversion Methods

        /// <summary>
        /// Loading direction of the version info; only the version number is carried across.
        /// </summary>
        private static ResourceVersionInfo ConvertVersionInfo(DataLayer.ResourceVersionInfo versionInfo)
        {
            ResourceVersionInfo result = new ResourceVersionInfo();
            result.VersionNumber = versionInfo.VersionNumber;
            return result;
        }

        /// <summary>
        /// Saving direction; SaveToFile passes _versionInfo after setting its VersionNumber.
        /// </summary>
        private DataLayer.ResourceVersionInfo ConvertVersionInfo(ResourceVersionInfo versionInfo)
        {
            DataLayer.ResourceVersionInfo result = new DataLayer.ResourceVersionInfo();
            result.VersionNumber = versionInfo.VersionNumber;
            return result;
        }

        /// <summary>
        /// Builds a new list with one new language per input, copying name, description and culture
        /// id; an empty input gives an empty list.
        /// </summary>
        private List<ResourceLanguage> ConvertLanguages(List<DataLayer.ResourceLanguage> languages)
        {
            List<ResourceLanguage> result = new List<ResourceLanguage>();
            foreach (DataLayer.ResourceLanguage language in languages)
            {
                result.Add(new ResourceLanguage() { Name = language.Name, Description = language.Description, CultureId = language.CultureId });
            }
            return result;
        }

        private List<DataLayer.ResourceLanguage> ConvertLanguages(List<ResourceLanguage> languages)
        {
            List<DataLayer.ResourceLanguage> result = new List<DataLayer.ResourceLanguage>();
            foreach (ResourceLanguage language in languages)
            {
                result.Add(new DataLayer.ResourceLanguage() { Name = language.Name, Description = language.Description, CultureId = language.CultureId });
            }
            return result;
        }

        private List<ResourceTextRole> ConvertTextRoles(List<DataLayer.ResourceTextRole> textRoles)
        {
            List<ResourceTextRole> result = new List<ResourceTextRole>();
            foreach (DataLayer.ResourceTextRole textRole in textRoles)
            {
                result.Add(new ResourceTextRole() { Name = textRole.Name, Description = textRole.Description, TextRoleType = textRole.TextRoleType });
            }
            return result;
        }

        private List<DataLayer.ResourceTextRole> ConvertTextRoles(List<ResourceTextRole> textRoles)
        {
            List<DataLayer.ResourceTextRole> result = new List<DataLayer.ResourceTextRole>();
            foreach (ResourceTextRole textRole in textRoles)
            {
                result.Add(new DataLayer.ResourceTextRole() { Name = textRole.Name, Description = textRole.Description, TextRoleType = textRole.TextRoleType });
            }
            return result;
        }

        /// <summary>
        /// Loading returns the in-memory collection type, while the saving overload below returns a
        /// plain list.
        /// </summary>
        private ResourceTypeReferenceCollection ConvertTypeReferences(List<DataLayer.ResourceTypeReference> typeReferences)
        {
            ResourceTypeReferenceCollection result = new ResourceTypeReferenceCollection();
            foreach (DataLayer.ResourceTypeReference typeReference in typeReferences)
            {
                result.Add(new ResourceTypeReference() { Name = typeReference.Name, Description = typeReference.Description, DataType = typeReference.DataType });
            }
            return result;
        }

        private List<DataLayer.ResourceTypeReference> ConvertTypeReferences(List<ResourceTypeReference> typeReferences)
        {
            List<DataLayer.ResourceTypeReference> result = new List<DataLayer.ResourceTypeReference>();
            foreach (ResourceTypeReference typeReference in typeReferences)
            {
                result.Add(new DataLayer.ResourceTypeReference() { Name = typeReference.Name, Description = typeReference.Description, DataType = typeReference.DataType });
            }
            return result;
        }

        private ResourceFieldReferenceCollection ConvertFieldReferences(List<DataLayer.ResourceFieldReference> fieldReferences)
        {
            ResourceFieldReferenceCollection result = new ResourceFieldReferenceCollection();
            foreach (DataLayer.ResourceFieldReference fieldReference in fieldReferences)
            {
                result.Add(new ResourceFieldReference() { Name = fieldReference.Name, Description = fieldReference.Description, FieldType = fieldReference.FieldType });
            }
            return result;
        }

        private List<DataLayer.ResourceFieldReference> ConvertFieldReferences(List<ResourceFieldReference> fieldReferences)
        {
            List<DataLayer.ResourceFieldReference> result = new List<DataLayer.ResourceFieldReference>();
            foreach (ResourceFieldReference fieldReference in fieldReferences)
            {
                result.Add(new DataLayer.ResourceFieldReference() { Name = fieldReference.Name, Description = fieldReference.Description, FieldType = fieldReference.FieldType });
            }
            return result;
        }

        private ResourceFunctionDeclarationCollection ConvertFunctionDeclarations(List<DataLayer.ResourceFunctionDeclaration> functionDeclarations)
        {
            ResourceFunctionDeclarationCollection result = new ResourceFunctionDeclarationCollection();
            foreach (DataLayer.ResourceFunctionDeclaration functionDeclaration in functionDeclarations)
            {
                ResourceFunctionDeclaration item = new ResourceFunctionDeclaration() { Name = functionDeclaration.Name, Description = functionDeclaration.Description, ReturnType = functionDeclaration.ReturnType };
                // Argument types are copied in order, so the declaration keeps its argument
                // positions.
                item.ArgumentTypes.AddRange(functionDeclaration.ArgumentTypes);
                result.Add(item);
            }
            return result;
        }

        private List<DataLayer.ResourceFunctionDeclaration> ConvertFunctionDeclarations(List<ResourceFunctionDeclaration> functionDeclarations)
        {
            List<DataLayer.ResourceFunctionDeclaration> result = new List<DataLayer.ResourceFunctionDeclaration>();
            foreach (ResourceFunctionDeclaration functionDeclaration in functionDeclarations)
            {
                DataLayer.ResourceFunctionDeclaration item = new DataLayer.ResourceFunctionDeclaration() { Name = functionDeclaration.Name, Description = functionDeclaration.Description, ReturnType = functionDeclaration.ReturnType };
                foreach (DataType dataType in functionDeclaration.ArgumentTypes)
                {
                    item.ArgumentTypes.Add(dataType);
                }
                result.Add(item);
            }
            return result;
        }

        private ResourceStyleElementCollection ConvertStyleElements(List<DataLayer.ResourceStyleElement> styleElements)
        {
            ResourceStyleElementCollection result = new ResourceStyleElementCollection();
            foreach (DataLayer.ResourceStyleElement styleElement in styleElements)
            {
                // On load style elements are built through the constructor, while on save they are
                // filled through property setters.
                result.Add(new ResourceStyleElement(styleElement.Name, styleElement.TypeName));
            }
            return result;
        }

        private List<DataLayer.ResourceStyleElement> ConvertStyleElements(List<ResourceStyleElement> styleElements)
        {
            List<DataLayer.ResourceStyleElement> result = new List<DataLayer.ResourceStyleElement>();
            foreach (ResourceStyleElement styleElement in styleElements)
            {
                result.Add(new DataLayer.ResourceStyleElement() { Name = styleElement.Name, TypeName = styleElement.TypeName });
            }
            return result;
        }

        private List<ResourceStyle> ConvertStyles(List<DataLayer.ResourceStyle> styles)
        {
            List<ResourceStyle> result = new List<ResourceStyle>();
            foreach (DataLayer.ResourceStyle style in styles)
            {
                ResourceStyle resourceStyle = new ResourceStyle();
                resourceStyle.Name = style.Name;
                resourceStyle.ReferenceCount = style.ReferenceCount;
                // The image bytes are copied into a new array, so the loaded style and the
                // DataLayer object never share one buffer; a null image stays null.
                resourceStyle.Image = style.Image != null ? (byte[])style.Image.Clone() : null;
                // Each entry maps a key to a Style stored as a string; the value is rebuilt with
                // Style.DeserializeFromString.
                foreach (KeyValuePair<string, string> currentableFontDefinition in style)
                {
                    resourceStyle.Add(currentableFontDefinition.Key, global::PritaNor.Blaise.Layout.Types.Style.DeserializeFromString(currentableFontDefinition.Value));
                }
                result.Add(resourceStyle);
            }
            return result;
        }

        private List<DataLayer.ResourceStyle> ConvertStyles(List<ResourceStyle> styles)
        {
            List<DataLayer.ResourceStyle> result = new List<DataLayer.ResourceStyle>();
            foreach (ResourceStyle style in styles)
            {
                DataLayer.ResourceStyle resourceStyle = new DataLayer.ResourceStyle();
                resourceStyle.Name = style.Name;
                resourceStyle.ReferenceCount = style.ReferenceCount;
                resourceStyle.Image = style.Image != null ? (byte[])style.Image.Clone() : null;
                foreach (KeyValuePair<string, Style> currentableFontDefinition in style)
                {
                    // Each Style is stored as its SerializeToString text under the same key, the
                    // inverse of the loading step above.
                    resourceStyle.Add(currentableFontDefinition.Key, currentableFontDefinition.Value.SerializeToString());
                }
                result.Add(resourceStyle);
            }
            return result;
        }

        /// <summary>
        /// Control styles keep their style string unchanged in both directions; nothing is parsed
        /// here.
        /// </summary>
        private ResourceControlStyleCollection ConvertControlStyles(List<DataLayer.ResourceControlStyle> styles)
        {
            ResourceControlStyleCollection result = new ResourceControlStyleCollection();
            foreach (DataLayer.ResourceControlStyle style in styles)
            {
                ResourceControlStyle resourceControlStyle = new ResourceControlStyle();
                resourceControlStyle.Name = style.Name;
                resourceControlStyle.ControlStyleString = style.ControlStyle;
                result.Add(resourceControlStyle);
            }
            return result;
        }

        /// <summary>
        /// Saving takes the collection type and yields a plain list of DataLayer objects.
        /// </summary>
        private List<DataLayer.ResourceControlStyle> ConvertControlStyles(ResourceControlStyleCollection styles)
        {
            List<DataLayer.ResourceControlStyle> result = new List<DataLayer.ResourceControlStyle>();
            foreach (ResourceControlStyle resourceControlStyle in styles)
            {
                DataLayer.ResourceControlStyle style = new DataLayer.ResourceControlStyle();
                style.Name = resourceControlStyle.Name;
                style.ControlStyle = resourceControlStyle.ControlStyleString;
                result.Add(style);
            }
            return result;
        }

        private List<ResourceEmbeddedFont> ConvertEmbeddedFonts(List<DataLayer.ResourceEmbeddedFont> embeddedFonts)
        {
            List<ResourceEmbeddedFont> result = new List<ResourceEmbeddedFont>();
            foreach (DataLayer.ResourceEmbeddedFont dataLayerEmbeddedFont in embeddedFonts)
            {
                ResourceEmbeddedFont embeddedFont = new ResourceEmbeddedFont();
                embeddedFont.Name = dataLayerEmbeddedFont.Name;
                foreach (KeyValuePair<string, byte[]> originalEmbeddedFont in dataLayerEmbeddedFont)
                {
                    // Each key's bytes are read through EmbeddedFont.ReadFromStream, and the
                    // stream is disposed after each entry.
                    using (MemoryStream memoryStream = new MemoryStream(originalEmbeddedFont.Value))
                    {
                        EmbeddedFont embeddedFontType = EmbeddedFont.ReadFromStream(memoryStream);
                        // A null read result drops only that key; the embedded font itself is
                        // still added, possibly with no entries.
                        if (embeddedFontType != null)
                        {
                            embeddedFont.Add(originalEmbeddedFont.Key, embeddedFontType);
                        }
                    }
                }
                result.Add(embeddedFont);
            }
            return result;
        }

        private List<DataLayer.ResourceEmbeddedFont> ConvertEmbeddedFonts(List<ResourceEmbeddedFont> embeddedFonts)
        {
            List<DataLayer.ResourceEmbeddedFont> result = new List<DataLayer.ResourceEmbeddedFont>();
            foreach (ResourceEmbeddedFont embeddedFont in embeddedFonts)
            {
                DataLayer.ResourceEmbeddedFont dataLayerEmbeddedFont = new DataLayer.ResourceEmbeddedFont();
                dataLayerEmbeddedFont.Name = embeddedFont.Name;
                foreach (KeyValuePair<string, EmbeddedFont> originalEmbeddedFont in embeddedFont)
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        // Each entry is written into a fresh stream, and ToArray copies all
                        // written bytes out whatever the stream position.
                        originalEmbeddedFont.Value.WriteToStream(memoryStream);
                        dataLayerEmbeddedFont.Add(originalEmbeddedFont.Key, memoryStream.ToArray());
                    }
                }
                result.Add(dataLayerEmbeddedFont);
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the combined-font map keyed by parsed font definitions and ordered by
        /// StyleableFontDefinitionComparer.Instance.
        /// </summary>
        private SortedDictionary<StyleableFontDefinition, string> ConvertCombinedFonts(SortedDictionary<string, string> combinedFonts)
        {
            SortedDictionary<StyleableFontDefinition, string> result = new SortedDictionary<StyleableFontDefinition, string>(StyleableFontDefinitionComparer.Instance);
            foreach (KeyValuePair<string, string> resourceCombinedFont in combinedFonts)
            {
                // Any exception from parsing a key, or from Add when two keys compare as equal, is
                // caught and that entry is skipped, so one bad key does not stop loading the rest.
                try
                {
                    result.Add(StyleableFontDefinition.DeserializeFromString(resourceCombinedFont.Key), resourceCombinedFont.Value);
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Keys become strings via SerializeToString and are ordered by the default string
        /// comparer; Add throws ArgumentException if two definitions serialize to the same string.
        /// </summary>
        private SortedDictionary<string, string> ConvertCombinedFonts(SortedDictionary<StyleableFontDefinition, string> combinedFonts)
        {
            SortedDictionary<string, string> result = new SortedDictionary<string, string>();
            foreach (KeyValuePair<StyleableFontDefinition, string> combinedFont in combinedFonts)
            {
                result.Add(combinedFont.Key.SerializeToString(), combinedFont.Value);
            }
            return result;
        }

        /// <summary>
        /// Loading direction of font definitions; each named definition maps keys to
        /// StyleableFontDefinition values stored as strings.
        /// </summary>
        private List<ResourceFontDefinition> ConvertFontDefinitions(List<DataLayer.ResourceFontDefinition> fontDefinitions)
        {
            List<ResourceFontDefinition> result = new List<ResourceFontDefinition>();
            foreach (DataLayer.ResourceFontDefinition dataLayerFontDefinition in fontDefinitions)
            {
                ResourceFontDefinition fontDefinition = new ResourceFontDefinition();
                fontDefinition.Name = dataLayerFontDefinition.Name;
                fontDefinition.FontType = dataLayerFontDefinition.FontType;
                foreach (KeyValuePair<string, string> originalFontDefinition in dataLayerFontDefinition)
                {
                    StyleableFontDefinition styleableFontDefinition = StyleableFontDefinition.DeserializeFromString(originalFontDefinition.Value);
                    // For fonts of type Base, IsCurrentable is set to false on all six attributes
                    // of each loaded definition; other font types keep the values from
                    // deserialization.
                    if (fontDefinition.FontType == Shared.FontType.Base)
                    {
                        styleableFontDefinition.Family.IsCurrentable = false;
                        styleableFontDefinition.Size.IsCurrentable = false;
                        styleableFontDefinition.Bold.IsCurrentable = false;
                        styleableFontDefinition.Italic.IsCurrentable = false;
                        styleableFontDefinition.Underline.IsCurrentable = false;
                        styleableFontDefinition.Color.IsCurrentable = false;
                    }
                    fontDefinition.Add(originalFontDefinition.Key, styleableFontDefinition);
                }
                result.Add(fontDefinition);
            }
            return result;
        }

        private List<DataLayer.ResourceFontDefinition> ConvertFontDefinitions(List<ResourceFontDefinition> fontDefinitions)
        {
            List<DataLayer.ResourceFontDefinition> result = new List<DataLayer.ResourceFontDefinition>();
            foreach (ResourceFontDefinition fontDefinition in fontDefinitions)
            {
                DataLayer.ResourceFontDefinition dataLayerFontDefinition = new DataLayer.ResourceFontDefinition();
                dataLayerFontDefinition.Name = fontDefinition.Name;
                dataLayerFontDefinition.FontType = fontDefinition.FontType;
                foreach (KeyValuePair<string, StyleableFontDefinition> originalFontDefinition in fontDefinition)
                {
                    // Each definition is stored as its SerializeToString text under the same key.
                    dataLayerFontDefinition.Add(originalFontDefinition.Key, originalFontDefinition.Value.SerializeToString());
                }
                result.Add(dataLayerFontDefinition);
            }
            return result;
        }

        /// <summary>
        /// Loading direction of media, which depends on the stored version number: from version 7
        /// on each entry is read with Medium.ReadFromStream for the medium's type, below 7 it is
        /// deserialized with BinaryFormatter limited by MediumSerializationBinder.
        /// </summary>
        private List<ResourceMedium> ConvertMedia(List<DataLayer.ResourceMedium> media, int versionNumber)
        {
            List<ResourceMedium> result = new List<ResourceMedium>();
            foreach (DataLayer.ResourceMedium dataLayerMedium in media)
            {
                ResourceMedium medium = new ResourceMedium();
                medium.Name = dataLayerMedium.Name;
                medium.MediumType = dataLayerMedium.MediumType;
                foreach (KeyValuePair<string, byte[]> originalMedium in dataLayerMedium)
                {
                    using (MemoryStream memoryStream = new MemoryStream(originalMedium.Value))
                    {
                        Medium mediumType;
                        if (versionNumber >= 7)
                        {
                            mediumType = Medium.ReadFromStream(dataLayerMedium.MediumType, memoryStream);
                            // A null result drops only that key; the medium itself is still added.
                            if (mediumType != null)
                            {
                                medium.Add(originalMedium.Key, mediumType);
                            }
                        }
                        else
                        {
                            // The binder is set before Deserialize so every type named in the
                            // stream goes through BindToType; the result is cast to Medium, which
                            // throws InvalidCastException if the root object is another type.
                            BinaryFormatter formatter = new BinaryFormatter();
                            formatter.Binder = new MediumSerializationBinder();
                            medium.Add(originalMedium.Key, (Medium)formatter.Deserialize(memoryStream));
                        }
                    }
                }
                result.Add(medium);
            }
            return result;
        }

        /// <summary>
        /// Saving always uses WriteToStream, whatever version the data was loaded from.
        /// </summary>
        private List<DataLayer.ResourceMedium> ConvertMedia(List<ResourceMedium> media)
        {
            List<DataLayer.ResourceMedium> result = new List<DataLayer.ResourceMedium>();
            foreach (ResourceMedium medium in media)
            {
                DataLayer.ResourceMedium dataLayerMedium = new DataLayer.ResourceMedium();
                dataLayerMedium.Name = medium.Name;
                dataLayerMedium.MediumType = medium.MediumType;
                foreach (KeyValuePair<string, Medium> originalMedium in medium)
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        originalMedium.Value.WriteToStream(memoryStream);
                        dataLayerMedium.Add(originalMedium.Key, memoryStream.ToArray());
                    }
                }
                result.Add(dataLayerMedium);
            }
            return result;
        }

        /// <summary>
        /// Decides which types BinaryFormatter may create when reading media stored with a version
        /// below 7.
        /// </summary>
        private sealed class MediumSerializationBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError false, Type.GetType returns null for a name it cannot resolve,
                // and a null type falls through to the exception below.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                // Accepted are non-delegate types from Medium's assembly, primitives, enums,
                // string, and arrays whose element type is primitive or string. Example:
                // System.Int32[] passes, System.Int32[][] fails because its element type is an
                // array, and a delegate type fails even from Medium's assembly.
                if (type != null && !typeof(Delegate).IsAssignableFrom(type) &&
                    (type.Assembly == typeof(Medium).Assembly || type.IsPrimitive || type.IsEnum || type == typeof(string) ||
                     (type.IsArray && (type.GetElementType().IsPrimitive || type.GetElementType() == typeof(string)))))
                {
                    return type;
                }
                // Any rejected or unresolved type ends the read with a SerializationException that
                // names the type.
                throw new System.Runtime.Serialization.SerializationException("Type '" + typeName + "' is not allowed in medium data.");
            }
        }
        #endregion
        #endregion Private Methods 

    }
}
