/*
 * Holds an in-memory copy of a resource database. The copy covers languages, text roles,
 * references, styles, fonts, media, texts, templates, control styles and resource sets, and two
 * copies can be compared. The constructor starts with empty collections. OpenResourceDatabase
 * replaces them by reading each category through a DataLayer.ResourceDatabase connection, with the
 * version record read first because every later load is given that version number. GetDifferences
 * compares this instance with another one category at a time. All categories append to one shared
 * list whose Index values run 1, 2, 3… across the whole result.
 */
#region Imports

using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Resource.DataLayer;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Shared;

#endregion
namespace PritaNor.Blaise.Layout.Resource
{
    public partial class ResourceDatabase
    {
        #region Properties

        /// <summary>
        /// Path of the default resource database: the entry executable's folder joined with the
        /// file name from Constants.ResourceDatabase, followed by ".blrd". The value is recomputed
        /// on every read. If the executable sits in folder D, the result is D + separator + the
        /// constant name + ".blrd".
        /// </summary>
        public static string DefaultResourceDB
        {
            get
            {
                // The extension is concatenated after Path.Combine, so it is appended to the
                // complete path string, not combined as a separate path segment.
                return System.IO.Path.Combine(
                    System.IO.Path.GetDirectoryName(
                        System.Reflection.Assembly.GetEntryAssembly().Location
                        ), Constants.ResourceDatabase.ResourceDatabaseFileName
                    ) + ".blrd";
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// Empty on a new instance. OpenResourceDatabase sets it to the opened file name before
        /// loading starts, so it changes even when loading then fails.
        /// </summary>
        private String _location;
        /// <summary>
        /// Its VersionNumber is passed to every Load call and to some Convert calls during opening.
        /// </summary>
        private ResourceVersionInfo _versionInfo;
        private List<ResourceLanguage> _languages;
        /// <summary>
        /// Taken from the first loaded language in OpenResourceDatabase. NewResourceDatabase does
        /// not assign it, so it stays null on an instance that was only constructed.
        /// </summary>
        private String _defaultLanguageName;
        private List<ResourceTextRole> _textRoles;
        private ResourceTypeReferenceCollection _typeReferences;
        private ResourceFieldReferenceCollection _fieldReferences;
        private ResourceFunctionDeclarationCollection _functionDeclarations;
        private ResourceStyleElementCollection _styleElements;
        private List<ResourceStyle> _styles;
        private List<ResourceEmbeddedFont> _embeddedFonts;
        private List<ResourceFontDefinition> _fontDefinitions;
        /// <summary>
        /// One list per MediumType value. The difference code reads Media[type] for every enum
        /// value, so each value needs a key here.
        /// </summary>
        private Dictionary<MediumType, List<ResourceMedium>> _media;
        private List<ResourceText> _texts;
        /// <summary>
        /// One list per TemplateTarget value, read the same way as _media by the template
        /// difference code.
        /// </summary>
        private Dictionary<TemplateTarget, List<ResourceTemplate>> _templates;
        private ResourceControlStyleCollection _controlStyles;
        /// <summary>
        /// Keys are ordered and matched by StyleableFontDefinitionComparer.Instance rather than by
        /// the key type's default comparison.
        /// </summary>
        private SortedDictionary<StyleableFontDefinition, String> _combinedFonts;
        private List<ResourceSet> _resourceSets;
        /// <summary>
        /// Reset to null each time a database is opened.
        /// </summary>
        private ResourceDatabase _referenceResourceDatabase;
        private Boolean _isUpgraded;
        private Boolean _templatesLoaded;

        #endregion
        #region Constructors
        /// <summary>
        /// After construction every collection field is non-null, so the difference methods can
        /// enumerate them before any file has been opened.
        /// </summary>
        public ResourceDatabase()
        {
            NewResourceDatabase();
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Creates a new empty resource database.
        /// </summary>
        private void NewResourceDatabase()
        {
            // Stays empty until OpenResourceDatabase assigns a path.
            _location = String.Empty;

            _versionInfo = new ResourceVersionInfo();

            _languages = new List<ResourceLanguage>();

            _textRoles = new List<ResourceTextRole>();

            _typeReferences = new ResourceTypeReferenceCollection();

            _fieldReferences = new ResourceFieldReferenceCollection();

            _functionDeclarations = new ResourceFunctionDeclarationCollection();

            _styleElements = new ResourceStyleElementCollection();

            _styles = new List<ResourceStyle>();

            _embeddedFonts = new List<ResourceEmbeddedFont>();

            // The same comparer is used here as in the loaded form of this dictionary's key
            // ordering, so lookups behave alike before and after opening.
            _combinedFonts = new SortedDictionary<StyleableFontDefinition, String>(StyleableFontDefinitionComparer.Instance);

            _fontDefinitions = new List<ResourceFontDefinition>();

            // GetMediumDifferences and GetTemplateDifferences index these two dictionaries by
            // every enum value, so the created dictionaries must contain a list for each value.
            _media = CreateMedia();

            _texts = new List<ResourceText>();

            _templates = CreateTemplates();

            _controlStyles = new ResourceControlStyleCollection();

            _resourceSets = new List<ResourceSet>();

        }

        /// <summary>
        /// Gets the version info for a special resource database. 
        /// </summary>
        private static ResourceVersionInfo GetVersionInfo(String fileName)
        {
            // Reads only the version record, with change detection off. Any exception thrown by
            // LoadVersionInfo or ConvertVersionInfo yields null instead. An exception from the
            // DataLayer constructor itself is raised outside the try block and is not caught here.
            using (DataLayer.ResourceDatabase resourceDatabase = new DataLayer.ResourceDatabase(fileName, false))
            {
                try
                {
                    return ConvertVersionInfo(resourceDatabase.LoadVersionInfo());
                }
                catch
                {
                    return null;
                }
                finally
                {
                    if (resourceDatabase != null)
                    {
                        // The connection is closed explicitly before the using statement disposes
                        // the data-layer object, and this happens on both the success and the
                        // null-return path.
                        resourceDatabase.CloseConnection();
                    }
                }
            }

        }
        /// <summary>
        /// Loads information about the resource database with the specified file name.
        /// </summary>
        /// <param name="fileName">The file name of the resource database.</param>
        private void OpenResourceDatabase(String fileName, Boolean findChanges)
        {
            // Cleared first, so no earlier reference database carries over into the newly opened
            // one.
            _referenceResourceDatabase = null;

            // findChanges goes to the data layer and also decides whether FindChanges runs after
            // loading.
            using (DataLayer.ResourceDatabase resourceDatabase = new DataLayer.ResourceDatabase(fileName, findChanges))
            {
                // Assigned before any reading. If a later load throws, _location already names the
                // new file.
                _location = fileName;

                try
                {
                    // The version is read before anything else because every following Load call
                    // takes the version number to read that format.
                    _versionInfo = ConvertVersionInfo(resourceDatabase.LoadVersionInfo());

                    // Only databases newer than ResourceVersionInfo.CurrentVersion are rejected.
                    // Equal or older versions pass and are loaded with their own version number.
                    if (_versionInfo.VersionNumber > ResourceVersionInfo.CurrentVersion)
                        throw new Exception("This resource database was created with a newer version of Blaise.");

                    _languages = ConvertLanguages(resourceDatabase.LoadLanguages(_versionInfo.VersionNumber));
                    // The database must contain at least one language. An empty list makes the
                    // index access throw ArgumentOutOfRangeException. The first language returned
                    // becomes the default language.
                    _defaultLanguageName = _languages[0].Name;

                    _textRoles = ConvertTextRoles(resourceDatabase.LoadTextRoles(_versionInfo.VersionNumber));

                    _typeReferences = ConvertTypeReferences(resourceDatabase.LoadTypeReferences(_versionInfo.VersionNumber));

                    _fieldReferences = ConvertFieldReferences(resourceDatabase.LoadFieldReferences(_versionInfo.VersionNumber));

                    _functionDeclarations = ConvertFunctionDeclarations(resourceDatabase.LoadFunctionDeclarations(_versionInfo.VersionNumber));

                    _styleElements = ConvertStyleElements(resourceDatabase.LoadStyleElements(_versionInfo.VersionNumber));

                    _styles = ConvertStyles(resourceDatabase.LoadStyles(_versionInfo.VersionNumber));

                    _embeddedFonts = ConvertEmbeddedFonts(resourceDatabase.LoadEmbeddedFonts(_versionInfo.VersionNumber));

                    _combinedFonts = ConvertCombinedFonts(resourceDatabase.LoadCombinedFonts(_versionInfo.VersionNumber));

                    _fontDefinitions = ConvertFontDefinitions(resourceDatabase.LoadFontDefinitions(_versionInfo.VersionNumber, ""));

                    _media = new Dictionary<MediumType, List<ResourceMedium>>();
                    // Every MediumType value gets a key, which the later Media[type] lookups rely
                    // on. Each boxed enum value is unboxed to int, which needs MediumType's
                    // underlying type to be int.
                    foreach (int value in Enum.GetValues(typeof(MediumType)))
                    {
                        // ConvertMedia also receives the version number, so conversion can depend
                        // on the stored format, like ConvertResourceSets below.
                        _media.Add((MediumType)value, ConvertMedia(resourceDatabase.LoadMedia(_versionInfo.VersionNumber, (MediumType)value, ""), _versionInfo.VersionNumber));
                    }

                    _texts = ConvertTexts(resourceDatabase.LoadTexts(_versionInfo.VersionNumber, ""));

                    // The database level templates, one list per TemplateTarget value like the media.
                    _templates = new Dictionary<TemplateTarget, List<ResourceTemplate>>();
                    // Unlike the media loop, this loop iterates typed enum values directly.
                    // GetTemplateDifferences reads Templates[target] for each value, so every
                    // target needs a key.
                    foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
                    {
                        _templates.Add(templateTarget, ConvertTemplates(resourceDatabase.LoadTemplates(_versionInfo.VersionNumber, templateTarget, "")));
                    }

                    _controlStyles = ConvertControlStyles(resourceDatabase.LoadControlStyles(_versionInfo.VersionNumber));

                    // The last category loaded. It is converted with the version number as well.
                    _resourceSets = ConvertResourceSets(resourceDatabase.LoadResourceSets(_versionInfo.VersionNumber), _versionInfo.VersionNumber);
                }
                finally
                {
                    // Runs whether loading succeeded or threw. On an exception the error still
                    // propagates, and fields assigned before the failing step keep their new
                    // values while the rest keep their previous ones.
                    resourceDatabase.CloseConnection();
                }
            }

            // Reached only when every load succeeded, and only after the connection has been
            // closed.
            if (findChanges)
            {
                FindChanges();
            }
        }

        /// <summary>
        /// Creates a new difference for two resources.
        /// </summary>
        /// <param name="resourceSet">The name of the resource set.</param>
        /// <param name="resourceElementType">The resource element type.</param>
        /// <param name="resourceElementSubType">The resource element subtype.</param>
        /// <param name="resourceElementName">The name of the resource element.</param>
        /// <param name="differenceType">The difference type.</param>
        /// <param name="index">The index of the resource difference.</param>
        /// <returns>The resource difference.</returns>
        private ResourceDifference CreateDifference(String resourceSet, ResourceElementType resourceElementType, String resourceElementSubType, String resourceElementName, ResourceDifferenceType differenceType, Int32 index)
        {
            // Copies each argument into a new ResourceDifference. The Index is not computed here;
            // each caller passes differences.Count + 1.
            ResourceDifference resourceDifference = new ResourceDifference();
            resourceDifference.ResourceSet = resourceSet;
            resourceDifference.ResourceElementType = resourceElementType;
            resourceDifference.ResourceElementSubType = resourceElementSubType;
            resourceDifference.ResourceElementName = resourceElementName;
            resourceDifference.DifferenceType = differenceType;
            resourceDifference.Index = index;

            return resourceDifference;

        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Treats this instance as the baseline and otherResourceDatabase as the compared side. An
        /// element found only in the other database is Added, one in both but not equal is Changed,
        /// and one found only here is Removed.
        /// </summary>
        public List<ResourceDifference> GetDifferences(ResourceDatabase otherResourceDatabase)
        {
            // One list shared by every category method. Because each entry gets the current count
            // plus one, Index values stay consecutive across all categories.
            List<ResourceDifference> differences = new List<ResourceDifference>();

            // The call order fixes both the order of entries and their numbering. For example, two
            // added languages get Index 1 and 2, and a changed text role found next gets Index 3.
            GetLanguageDifferences(otherResourceDatabase, differences);
            GetTextRoleDifferences(otherResourceDatabase, differences);
            GetTypeReferenceDifferences(otherResourceDatabase, differences);
            GetFieldReferenceDifferences(otherResourceDatabase, differences);
            GetFunctionDeclarationDifferences(otherResourceDatabase, differences);
            GetStyleElementDifferences(otherResourceDatabase, differences);
            GetStyleDifferences(otherResourceDatabase, differences);
            GetEmbeddedFontDifferences(otherResourceDatabase, differences);
            GetFontDefinitionDifferences(otherResourceDatabase, differences);
            GetMediumDifferences(otherResourceDatabase, differences);
            GetTextDifferences(otherResourceDatabase, differences);
            GetTemplateDifferences(otherResourceDatabase, differences);
            // Resource sets are compared last, so their entries carry the highest Index values.
            GetResourceSetDifferences(otherResourceDatabase, differences);

            return differences;
        }

        /// <summary>
        /// Two passes: the first walks the other database's languages to find Added and Changed
        /// ones, and the second walks this one's languages to find Removed ones. Elements are
        /// matched by Name only, so a renamed language is reported as one Added plus one Removed.
        /// </summary>
        private void GetLanguageDifferences(ResourceDatabase otherResourceDatabase, List<ResourceDifference> differences)
        {
            foreach (ResourceLanguage otherResourceLanguage in otherResourceDatabase.Languages)
            {
                // If the other database holds two languages with the same name, both are matched
                // against the same local language and can each produce an entry.
                ResourceLanguage resourceLanguage = GetResourceLanguage(otherResourceLanguage.Name);
                if (resourceLanguage == null)
                {
                    // The continue skips the Equals call, which would otherwise run on a null
                    // local element.
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.Language, String.Empty, otherResourceLanguage.Name, ResourceDifferenceType.Added, differences.Count + 1));
                    continue;
                }

                // Whether a matched language counts as Changed depends entirely on
                // ResourceLanguage's own Equals.
                if (!resourceLanguage.Equals(otherResourceLanguage))
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.Language, String.Empty, otherResourceLanguage.Name, ResourceDifferenceType.Changed, differences.Count + 1));
                }
            }

            // This pass only reports removals, since matching names were already handled as equal
            // or Changed in the first pass.
            foreach (ResourceLanguage resourceLanguage in Languages)
            {
                if (otherResourceDatabase.GetResourceLanguage(resourceLanguage.Name) == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.Language, String.Empty, resourceLanguage.Name, ResourceDifferenceType.Removed, differences.Count + 1));
                }
            }
        }

        /// <summary>
        /// Same two-pass pattern as languages. The subtype is the role's TextRoleType text, but
        /// matching uses the name alone, so the type is not part of the match key.
        /// </summary>
        private void GetTextRoleDifferences(ResourceDatabase otherResourceDatabase, List<ResourceDifference> differences)
        {
            foreach (ResourceTextRole otherResourceTextRole in otherResourceDatabase.TextRoles)
            {
                ResourceTextRole resourceTextRole = GetResourceTextRole(otherResourceTextRole.Name);
                if (resourceTextRole == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.TextRole, otherResourceTextRole.TextRoleType.ToString(), otherResourceTextRole.Name, ResourceDifferenceType.Added, differences.Count + 1));
                    continue;
                }

                if (!resourceTextRole.Equals(otherResourceTextRole))
                {
                    // Added and Changed entries take the subtype from the other database's role.
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.TextRole, otherResourceTextRole.TextRoleType.ToString(), otherResourceTextRole.Name, ResourceDifferenceType.Changed, differences.Count + 1));
                }
            }

            foreach (ResourceTextRole resourceTextRole in TextRoles)
            {
                if (otherResourceDatabase.GetResourceTextRole(resourceTextRole.Name) == null)
                {
                    // Removed entries take the subtype from this database's role, because no
                    // counterpart exists on the other side.
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.TextRole, resourceTextRole.TextRoleType.ToString(), resourceTextRole.Name, ResourceDifferenceType.Removed, differences.Count + 1));
                }
            }
        }

        /// <summary>
        /// Same two-pass name matching as languages. Type references report no subtype, so
        /// ResourceElementSubType is empty.
        /// </summary>
        private void GetTypeReferenceDifferences(ResourceDatabase otherResourceDatabase, List<ResourceDifference> differences)
        {
            foreach (ResourceTypeReference otherResourceTypeReference in otherResourceDatabase.TypeReferences)
            {
                ResourceTypeReference resourceTypeReference = GetResourceTypeReference(otherResourceTypeReference.Name);
                if (resourceTypeReference == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.TypeReference, String.Empty, otherResourceTypeReference.Name, ResourceDifferenceType.Added, differences.Count + 1));
                    continue;
                }

                if (!resourceTypeReference.Equals(otherResourceTypeReference))
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.TypeReference, String.Empty, otherResourceTypeReference.Name, ResourceDifferenceType.Changed, differences.Count + 1));
                }
            }

            foreach (ResourceTypeReference resourceTypeReference in TypeReferences)
            {
                if (otherResourceDatabase.GetResourceTypeReference(resourceTypeReference.Name) == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.TypeReference, String.Empty, resourceTypeReference.Name, ResourceDifferenceType.Removed, differences.Count + 1));
                }
            }
        }

        /// <summary>
        /// Same two-pass name matching with an empty subtype, applied to field references.
        /// </summary>
        private void GetFieldReferenceDifferences(ResourceDatabase otherResourceDatabase, List<ResourceDifference> differences)
        {
            foreach (ResourceFieldReference otherResourceFieldReference in otherResourceDatabase.FieldReferences)
            {
                ResourceFieldReference resourceFieldReference = GetResourceFieldReference(otherResourceFieldReference.Name);
                if (resourceFieldReference == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.FieldReference, String.Empty, otherResourceFieldReference.Name, ResourceDifferenceType.Added, differences.Count + 1));
                    continue;
                }

                if (!resourceFieldReference.Equals(otherResourceFieldReference))
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.FieldReference, String.Empty, otherResourceFieldReference.Name, ResourceDifferenceType.Changed, differences.Count + 1));
                }
            }

            foreach (ResourceFieldReference resourceFieldReference in FieldReferences)
            {
                if (otherResourceDatabase.GetResourceFieldReference(resourceFieldReference.Name) == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.FieldReference, String.Empty, resourceFieldReference.Name, ResourceDifferenceType.Removed, differences.Count + 1));
                }
            }
        }

        /// <summary>
        /// Same two-pass name matching with an empty subtype, applied to function declarations.
        /// </summary>
        private void GetFunctionDeclarationDifferences(ResourceDatabase otherResourceDatabase, List<ResourceDifference> differences)
        {
            foreach (ResourceFunctionDeclaration otherResourceFunctionDeclaration in otherResourceDatabase.FunctionDeclarations)
            {
                ResourceFunctionDeclaration resourceFunctionDeclaration = GetResourceFunctionDeclaration(otherResourceFunctionDeclaration.Name);
                if (resourceFunctionDeclaration == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.FunctionDeclaration, String.Empty, otherResourceFunctionDeclaration.Name, ResourceDifferenceType.Added, differences.Count + 1));
                    continue;
                }

                if (!resourceFunctionDeclaration.Equals(otherResourceFunctionDeclaration))
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.FunctionDeclaration, String.Empty, otherResourceFunctionDeclaration.Name, ResourceDifferenceType.Changed, differences.Count + 1));
                }
            }

            foreach (ResourceFunctionDeclaration resourceFunctionDeclaration in FunctionDeclarations)
            {
                if (otherResourceDatabase.GetResourceFunctionDeclaration(resourceFunctionDeclaration.Name) == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.FunctionDeclaration, String.Empty, resourceFunctionDeclaration.Name, ResourceDifferenceType.Removed, differences.Count + 1));
                }
            }
        }

        /// <summary>
        /// Same two-pass name matching with an empty subtype, applied to style elements.
        /// </summary>
        private void GetStyleElementDifferences(ResourceDatabase otherResourceDatabase, List<ResourceDifference> differences)
        {
            foreach (ResourceStyleElement otherResourceStyleElement in otherResourceDatabase.StyleElements)
            {
                ResourceStyleElement resourceStyleElement = GetResourceStyleElement(otherResourceStyleElement.Name);
                if (resourceStyleElement == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.StyleElement, String.Empty, otherResourceStyleElement.Name, ResourceDifferenceType.Added, differences.Count + 1));
                    continue;
                }

                if (!resourceStyleElement.Equals(otherResourceStyleElement))
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.StyleElement, String.Empty, otherResourceStyleElement.Name, ResourceDifferenceType.Changed, differences.Count + 1));
                }
            }

            foreach (ResourceStyleElement resourceStyleElement in StyleElements)
            {
                if (otherResourceDatabase.GetResourceStyleElement(resourceStyleElement.Name) == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.StyleElement, String.Empty, resourceStyleElement.Name, ResourceDifferenceType.Removed, differences.Count + 1));
                }
            }

        }

        /// <summary>
        /// Same two-pass name matching with an empty subtype, applied to styles.
        /// </summary>
        private void GetStyleDifferences(ResourceDatabase otherResourceDatabase, List<ResourceDifference> differences)
        {
            foreach (ResourceStyle otherResourceStyle in otherResourceDatabase.Styles)
            {
                ResourceStyle resourceStyle = GetResourceStyle(otherResourceStyle.Name);
                if (resourceStyle == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.Style, String.Empty, otherResourceStyle.Name, ResourceDifferenceType.Added, differences.Count + 1));
                    continue;
                }

                if (!resourceStyle.Equals(otherResourceStyle))
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.Style, String.Empty, otherResourceStyle.Name, ResourceDifferenceType.Changed, differences.Count + 1));
                }
            }


            foreach (ResourceStyle resourceStyle in Styles)
            {
                if (otherResourceDatabase.GetResourceStyle(resourceStyle.Name) == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.Style, String.Empty, resourceStyle.Name, ResourceDifferenceType.Removed, differences.Count + 1));
                }
            }
        }

        /// <summary>
        /// Same two-pass name matching with an empty subtype, applied to embedded fonts.
        /// </summary>
        private void GetEmbeddedFontDifferences(ResourceDatabase otherResourceDatabase, List<ResourceDifference> differences)
        {
            foreach (ResourceEmbeddedFont otherResourceEmbeddedFont in otherResourceDatabase.EmbeddedFonts)
            {
                ResourceEmbeddedFont resourceEmbeddedFont = GetResourceEmbeddedFont(otherResourceEmbeddedFont.Name);
                if (resourceEmbeddedFont == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.EmbeddedFont, String.Empty, otherResourceEmbeddedFont.Name, ResourceDifferenceType.Added, differences.Count + 1));
                    continue;
                }

                if (!resourceEmbeddedFont.Equals(otherResourceEmbeddedFont))
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.EmbeddedFont, String.Empty, otherResourceEmbeddedFont.Name, ResourceDifferenceType.Changed, differences.Count + 1));
                }
            }

            foreach (ResourceEmbeddedFont resourceEmbeddedFont in EmbeddedFonts)
            {
                if (otherResourceDatabase.GetResourceEmbeddedFont(resourceEmbeddedFont.Name) == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.EmbeddedFont, String.Empty, resourceEmbeddedFont.Name, ResourceDifferenceType.Removed, differences.Count + 1));
                }
            }
        }

        /// <summary>
        /// Same two-pass pattern. The lookup is called with String.Empty and true in both
        /// directions, so matching is symmetric, and the subtype is the definition's FontType text.
        /// </summary>
        private void GetFontDefinitionDifferences(ResourceDatabase otherResourceDatabase, List<ResourceDifference> differences)
        {
            foreach (ResourceFontDefinition otherResourceFontDefinition in otherResourceDatabase.FontDefinitions)
            {
                ResourceFontDefinition resourceFontDefinition = GetResourceFontDefinition(String.Empty, otherResourceFontDefinition.Name, true);
                if (resourceFontDefinition == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.FontDefinition, otherResourceFontDefinition.FontType.ToString(), otherResourceFontDefinition.Name, ResourceDifferenceType.Added, differences.Count + 1));
                    continue;
                }

                if (!resourceFontDefinition.Equals(otherResourceFontDefinition))
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.FontDefinition, otherResourceFontDefinition.FontType.ToString(), otherResourceFontDefinition.Name, ResourceDifferenceType.Changed, differences.Count + 1));
                }
            }


            foreach (ResourceFontDefinition resourceFontDefinition in FontDefinitions)
            {
                if (otherResourceDatabase.GetResourceFontDefinition(String.Empty, resourceFontDefinition.Name, true) == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.FontDefinition, resourceFontDefinition.FontType.ToString(), resourceFontDefinition.Name, ResourceDifferenceType.Removed, differences.Count + 1));
                }
            }
        }

        /// <summary>
        /// Media are compared one MediumType at a time, and a name is looked up only within that
        /// type's list. A name that appears under two media types is therefore compared separately
        /// for each. Entries come out grouped by type: additions and changes for a type, then its
        /// removals, then the next type.
        /// </summary>
        private void GetMediumDifferences(ResourceDatabase otherResourceDatabase, List<ResourceDifference> differences)
        {
            foreach (int value in Enum.GetValues(typeof(MediumType)))
            {
                // Direct dictionary indexing: the other database must have a list for every
                // MediumType value or this throws KeyNotFoundException.
                foreach (ResourceMedium otherResourceMedium in otherResourceDatabase.Media[(MediumType)value])
                {
                    ResourceMedium resourceMedium = GetResourceMedium(String.Empty, (MediumType)value, otherResourceMedium.Name, true);
                    if (resourceMedium == null)
                    {
                        // The subtype comes from the medium's own MediumType property, not from
                        // the loop value.
                        differences.Add(CreateDifference(String.Empty, ResourceElementType.Medium, otherResourceMedium.MediumType.ToString(), otherResourceMedium.Name, ResourceDifferenceType.Added, differences.Count + 1));
                        continue;
                    }

                    if (!resourceMedium.Equals(otherResourceMedium))
                    {
                        differences.Add(CreateDifference(String.Empty, ResourceElementType.Medium, otherResourceMedium.MediumType.ToString(), otherResourceMedium.Name, ResourceDifferenceType.Changed, differences.Count + 1));
                    }
                }

                // The removal pass for this type runs before the next type's added and changed
                // pass, which keeps each type's entries together.
                foreach (ResourceMedium resourceMedium in Media[(MediumType)value])
                {
                    if (otherResourceDatabase.GetResourceMedium(String.Empty, (MediumType)value, resourceMedium.Name, true) == null)
                    {
                        differences.Add(CreateDifference(String.Empty, ResourceElementType.Medium, resourceMedium.MediumType.ToString(), resourceMedium.Name, ResourceDifferenceType.Removed, differences.Count + 1));
                    }
                }
            }
        }

        /// <summary>
        /// Same two-pass name matching as font definitions, using the same String.Empty and true
        /// lookup arguments in both directions. The subtype is the text's TextType.
        /// </summary>
        private void GetTextDifferences(ResourceDatabase otherResourceDatabase, List<ResourceDifference> differences)
        {
            foreach (ResourceText otherResourceText in otherResourceDatabase.Texts)
            {
                ResourceText resourceText = GetResourceText(String.Empty, otherResourceText.Name, true);
                if (resourceText == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.Text, otherResourceText.TextType.ToString(), otherResourceText.Name, ResourceDifferenceType.Added, differences.Count + 1));
                    continue;
                }

                if (!resourceText.Equals(otherResourceText))
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.Text, otherResourceText.TextType.ToString(), otherResourceText.Name, ResourceDifferenceType.Changed, differences.Count + 1));
                }
            }

            foreach (ResourceText resourceText in Texts)
            {
                if (otherResourceDatabase.GetResourceText(String.Empty, resourceText.Name, true) == null)
                {
                    differences.Add(CreateDifference(String.Empty, ResourceElementType.Text, resourceText.TextType.ToString(), resourceText.Name, ResourceDifferenceType.Removed, differences.Count + 1));
                }
            }
        }

        /// <summary>
        /// Built like GetMediumDifferences but keyed by TemplateTarget. Names are matched within
        /// one target at a time, and entries are grouped by target in enum order.
        /// </summary>
        private void GetTemplateDifferences(ResourceDatabase otherResourceDatabase, List<ResourceDifference> differences)
        {
            foreach (int value in Enum.GetValues(typeof(TemplateTarget)))
            {
                // Both databases must hold a list for every TemplateTarget value, because the
                // dictionaries are indexed directly.
                foreach (ResourceTemplate otherResourceTemplate in otherResourceDatabase.Templates[(TemplateTarget)value])
                {
                    ResourceTemplate resourceTemplate = GetResourceTemplate(String.Empty, (TemplateTarget)value, otherResourceTemplate.Name, true);
                    if (resourceTemplate == null)
                    {
                        differences.Add(CreateDifference(String.Empty, ResourceElementType.Template, otherResourceTemplate.TemplateTarget.ToString(), otherResourceTemplate.Name, ResourceDifferenceType.Added, differences.Count + 1));
                        continue;
                    }

                    if (!resourceTemplate.Equals(otherResourceTemplate))
                    {
                        differences.Add(CreateDifference(String.Empty, ResourceElementType.Template, otherResourceTemplate.TemplateTarget.ToString(), otherResourceTemplate.Name, ResourceDifferenceType.Changed, differences.Count + 1));
                    }
                }

                // Template removals for this target are reported before the next target is
                // processed.
                foreach (ResourceTemplate resourceTemplate in Templates[(TemplateTarget)value])
                {
                    if (otherResourceDatabase.GetResourceTemplate(String.Empty, (TemplateTarget)value, resourceTemplate.Name, true) == null)
                    {
                        differences.Add(CreateDifference(String.Empty, ResourceElementType.Template, resourceTemplate.TemplateTarget.ToString(), resourceTemplate.Name, ResourceDifferenceType.Removed, differences.Count + 1));
                    }
                }
            }
        }

        #endregion

    }
}
