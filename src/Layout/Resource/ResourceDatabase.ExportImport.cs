/*
 * Writes the resource database's styles, embedded fonts, font definitions, media, texts, control
 * styles, templates and resource sets into a folder tree, and reads them back. Most export methods
 * create their target folder, turn every item-language pair into a meta record, write the payload
 * beside it, and end with an index file (texts.txt for texts, ControlStyles.xml for control
 * styles, index.txt for the rest) that the matching import reads first. Imports choose an older
 * index format when _versionInfo.VersionNumber is at or below a threshold for that kind, skip
 * entries whose language is not supported, and hand each item to the database's Add methods.
 * Exceptions inside an import's try block are swallowed, and styles, font definitions, texts and
 * templates fall back to generated defaults in the cases each method checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Resource
{

    #region ResourceDatabase Import/Export functions

    public partial class ResourceDatabase
    {
        /// <summary>
        /// Writes each style once per language it holds. The serialized style goes to
        /// &lt;language&gt;&lt;name&gt;.xml, the optional image goes to &lt;name&gt;.png, and
        /// index.txt lists one StyleMeta per style-language pair. For a style named Default with
        /// languages en and de, this yields enDefault.xml, deDefault.xml, Default.png and two index
        /// entries. ImportStyles reads this layout back.
        /// </summary>
        private void ExportStyles(string path, List<ResourceStyle> styles)
        {
            // if necessary create the root directory 
            if (Directory.Exists(path) == false)
            {
                // CreateDirectory also creates any missing parent folders, so a nested path works
                // on a fresh root.
                Directory.CreateDirectory(path);
            }
            // create the StyelsMeta
            StylesMeta stylesMeta = new StylesMeta();
            // go through all the resource styles
            foreach (ResourceStyle resourceStyle in styles)
            {
                // go through all the languages supported by the resourcestyle
                foreach (KeyValuePair<string, Types.Style> keyValue in resourceStyle)
                {
                    // create a meta representation
                    StyleMeta styleMeta = new StyleMeta();
                    // Name is shared by every language entry of the style; the language is
                    // recorded only in Language and in the data file name.
                    styleMeta.Name = resourceStyle.Name;
                    // the image
                    if (resourceStyle.Image != null)
                    {
                        // The image file name has no language prefix, so a style with several
                        // languages writes the same <name>.png once per language, each time with
                        // the same bytes, and every entry points to it.
                        styleMeta.Image = styleMeta.Name + ".png";
                        File.WriteAllBytes(System.IO.Path.Combine(path, styleMeta.Image), resourceStyle.Image); 
                    }
                    else
                    {
                        // An empty Image name means no image. The version 10+ import reads an
                        // image only when GetFileName returns a non-empty path for this value.
                        styleMeta.Image = "";
                    }
                    styleMeta.Language = keyValue.Key;
                    // write the style itself to a file
                    styleMeta.Data = styleMeta.Language + resourceStyle.Name + ".xml";
                    // The language prefix keeps the per-language files of one style apart:
                    // language fr and name Title give frTitle.xml.
                    File.WriteAllText(System.IO.Path.Combine(path, styleMeta.Data), keyValue.Value.SerializeToString());
                    // Entries are collected in memory, and nothing lists them on disk until
                    // index.txt is written after both loops. Exceptions from the writes are not
                    // caught here, so they leave the method before the index is written, and any
                    // earlier index.txt in the folder stays as it was.
                    stylesMeta.Styles.Add(styleMeta);
                }
            }
            // and finally serialize and write the index file
            File.WriteAllText(System.IO.Path.Combine(path, "index.txt"), stylesMeta.SerializeToString());
        }

        /// <summary>
        /// Rebuilds styles from a folder written by ExportStyles. Each supported-language entry is
        /// handled alone: its style is registered through AddStyle, the style element list gains
        /// any key it lacks, and the stored values are copied into the style returned by GetStyle,
        /// with mismatched types replaced by defaults. When no entry gets that far, a single
        /// Default style in the default language is added at the end.
        /// </summary>
        private void ImportStyles(string path)
        {
            // Becomes true only once an entry's data file has been read, parsed and copied. An
            // exception after that keeps it true, while an exception before the first success
            // leaves it false.
            bool foundStyles = false;
            // Without the folder or its index.txt, nothing is read and foundStyles stays false, so
            // only the Default style is added.
            if (Directory.Exists(path) == true && System.IO.File.Exists(System.IO.Path.Combine(path, "index.txt")) == true)
            {
                // Any exception, such as a parse error in the index or in a data file, silently
                // ends the whole import. Entries already added stay, and later entries are
                // skipped.
                try
                {
                    // Stored layouts at version 9 or below use the older StylesMeta1 index; this
                    // branch reads no image and passes null to AddStyle. Newer versions use
                    // StylesMeta and also load each style's image.
                    if (this._versionInfo.VersionNumber <= 9)
                    {
                        // read the styles meta
                        Blaise.Layout.Resource.Import.StylesMeta1 stylesMeta =
                            Resource.Import.StylesMeta1.DeserializeFromString(System.IO.File.ReadAllText(System.IO.Path.Combine(path, "index.txt")));
                        // first retrieve all the Styles
                        Dictionary<string, Types.Style> resourceStyles = new Dictionary<string, Types.Style>();

                        // resourceStyles is cleared for each index entry, so the two passes
                        // below only handle the style read from that entry.
                        foreach (Blaise.Layout.Resource.Import.StyleMeta1 styleMeta in stylesMeta.Styles)
                        {
                            // only if language supported
                            if (ResourceLanguageExists(styleMeta.Language) == true)
                            {
                                // Clearing here keeps the passes below limited to the current
                                // entry, even when the previous entry had a file and this one does
                                // not.
                                resourceStyles.Clear();
                                // An empty result from GetFileName skips reading the data file.
                                // The passes below then have nothing to process.
                                string fileName = this.GetFileName(path, styleMeta.Data);
                                if (string.IsNullOrEmpty(fileName) == false)
                                {
                                    // The runtime type of each deserialized item value is what the
                                    // passes below compare against the registered style elements.
                                    Types.Style resourceStyle = Types.Style.DeserializeFromString(System.IO.File.ReadAllText(fileName));
                                    string key = styleMeta.Name;
                                    // The dictionary was cleared for this entry, so the key is
                                    // not yet present.
                                    resourceStyles.Add(key, resourceStyle);
                                    // also check/add the style...
                                    Types.Style style = new PritaNor.Blaise.Layout.Types.Style();
                                    // A new empty Style is registered for this name and language.
                                    // The second pass fills the Items of the style that GetStyle
                                    // returns for the same key and language.
                                    this.AddStyle(key, styleMeta.Language, null, style);
                                }
                                // now go through all the items to add the resource style elements
                                // but only once per key
                                foreach (KeyValuePair<string, Types.Style> keyValue in resourceStyles)
                                {
                                    // Pass one registers style elements. Each non-null item key
                                    // gets at most one ResourceStyleElement, typed by its value,
                                    // across all styles and languages.
                                    foreach (KeyValuePair<string, object> item in keyValue.Value.Items)
                                    {
                                        if (item.Value != null)
                                        {
                                            string key = item.Key;
                                            // GetShortTypeName is given the full runtime type name
                                            // of the value. Its result becomes the element's
                                            // TypeName and is compared again in pass two.
                                            string shortTypeName = Blaise.Layout.Types.Style.GetShortTypeName(item.Value.GetType().ToString());
                                            ResourceStyleElement styleElement = null;
                                            // if not yet present... add the new element
                                            if (this.ResourceStyleElementExists(key) == false)
                                            {
                                                // The first value seen for a key fixes the element's
                                                // type name. A later entry with the same key and
                                                // another value type does not change it.
                                                styleElement = new ResourceStyleElement(key, shortTypeName);
                                                this._styleElements.Add(styleElement);
                                            }
                                        }
                                    }
                                }

                                // go through all the styles
                                // and make sure all the items are present
                                // - but correct for proper types.
                                foreach (KeyValuePair<string, Types.Style> keyValue in resourceStyles)
                                {
                                    // get all the reference styles
                                    Types.Style style = this.GetStyle(keyValue.Key, styleMeta.Language);

                                    // Pass two copies each item into the registered style. A value
                                    // is kept when no element exists for its key, or when its
                                    // short type name matches the element's TypeName. Otherwise,
                                    // including a null value for a registered key, a default built
                                    // by CreateStyleObject from the element's Type and an empty
                                    // string is stored. Example: if key K was first registered
                                    // from a value of short type A and this entry stores a B for
                                    // K, the style receives the default object instead of the B
                                    // value.
                                    foreach (KeyValuePair<string, object> item in keyValue.Value.Items)
                                    {
                                        // get all the resourceElements
                                        ResourceStyleElement styleElement = this.GetResourceStyleElement(item.Key);
                                        // only proceed if the types match
                                        if (styleElement == null || (item.Value != null && Blaise.Layout.Types.Style.GetShortTypeName(item.Value.GetType().ToString()) == styleElement.TypeName))
                                        {
                                            // The indexer overwrites any existing value.
                                            style.Items[item.Key] = item.Value;
                                        }
                                        else
                                        {
                                            // set the default styles
                                            style.Items[item.Key] = Blaise.Layout.Types.Style.CreateStyleObject(styleElement.Type, "");                                        
                                        }
                                    }
                                    // Set once per copied style, so reaching here for any entry
                                    // prevents the Default style fallback.
                                    foundStyles = true;
                                }
                            }
                        }
                    }
                    else  // version >= 10
                    {
                        // read the styles meta
                        StylesMeta stylesMeta =
                            StylesMeta.DeserializeFromString(System.IO.File.ReadAllText(System.IO.Path.Combine(path, "index.txt")));
                        // first retrieve all the Styles
                        Dictionary<string, Types.Style> resourceStyles = new Dictionary<string, Types.Style>();

                        // Follows the same three steps as the version 9 branch, and also reads the
                        // image file and passes it to AddStyle.
                        foreach (StyleMeta styleMeta in stylesMeta.Styles)
                        {
                            // only if language supported
                            if (ResourceLanguageExists(styleMeta.Language) == true)
                            {
                                resourceStyles.Clear();
                                // An empty result from GetFileName skips this entry's data.
                                // The passes below then have nothing to process.
                                string fileName = this.GetFileName(path, styleMeta.Data);
                                if (string.IsNullOrEmpty(fileName) == false)
                                {
                                    Types.Style resourceStyle = Types.Style.DeserializeFromString(System.IO.File.ReadAllText(fileName));
                                    string key = styleMeta.Name;
                                    // The dictionary was cleared for this entry, so the key is
                                    // not yet present.
                                    resourceStyles.Add(key, resourceStyle);
                                    // also check/add the style...
                                    Types.Style style = new PritaNor.Blaise.Layout.Types.Style();

                                    // the image
                                    byte[] image = null;
                                    // The image is resolved through GetFileName like the data
                                    // file. A null or empty result leaves image null, so AddStyle
                                    // receives no image.
                                    string imageFileName = this.GetFileName(path, styleMeta.Image);
                                    if (string.IsNullOrEmpty(imageFileName) == false)
                                    {
                                        image = File.ReadAllBytes(imageFileName);
                                    }
                                    // Whether AddStyle runs depends only on the data file being
                                    // found; the image only travels with the registration.
                                    this.AddStyle(key, styleMeta.Language, image, style);
                                }
                                // now go through all the items to add the resource style elements
                                // but only once per key
                                foreach (KeyValuePair<string, Types.Style> keyValue in resourceStyles)
                                {
                                    // Same element registration as the older branch: the first
                                    // non-null value's type name fixes the element for its key.
                                    foreach (KeyValuePair<string, object> item in keyValue.Value.Items)
                                    {
                                        if (item.Value != null)
                                        {
                                            string key = item.Key;
                                            string shortTypeName = Blaise.Layout.Types.Style.GetShortTypeName(item.Value.GetType().ToString());
                                            ResourceStyleElement styleElement = null;
                                            // if not yet present... add the new element
                                            if (this.ResourceStyleElementExists(key) == false)
                                            {
                                                styleElement = new ResourceStyleElement(key, shortTypeName);
                                                this._styleElements.Add(styleElement);
                                            }
                                        }
                                    }
                                }

                                // go through all the styles
                                // and make sure all the items are present
                                // - but correct for proper types.
                                foreach (KeyValuePair<string, Types.Style> keyValue in resourceStyles)
                                {
                                    // get all the reference styles
                                    Types.Style style = this.GetStyle(keyValue.Key, styleMeta.Language);

                                    // Same type check as the older branch: mismatches, and null
                                    // values for registered keys, become defaults from
                                    // CreateStyleObject.
                                    foreach (KeyValuePair<string, object> item in keyValue.Value.Items)
                                    {
                                        // get all the resourceElements
                                        ResourceStyleElement styleElement = this.GetResourceStyleElement(item.Key);
                                        // only proceed if the types match
                                        if (styleElement == null || (item.Value != null && Blaise.Layout.Types.Style.GetShortTypeName(item.Value.GetType().ToString()) == styleElement.TypeName))
                                        {
                                            style.Items[item.Key] = item.Value;
                                        }
                                        else
                                        {
                                            // set the default styles
                                            style.Items[item.Key] = Blaise.Layout.Types.Style.CreateStyleObject(styleElement.Type, "");
                                        }
                                    }
                                    foundStyles = true;
                                }
                            }
                        }
                    } // end if version > version 9
                }
                catch { }
            }
            // add a default resource log style if no styles exist
            if(foundStyles == false)
            {
                // Runs when the folder or index is missing, when no entry has both a supported
                // language and a resolvable data file, or when an exception came before the first
                // copy.
                this.AddStyle("Default", this._defaultLanguageName, null, new PritaNor.Blaise.Layout.Types.Style());
            }

        }

        /// <summary>
        /// Writes one index entry per font-language pair and stores the font bytes under the font's
        /// own FileName. The entries carry no language, so the import adds every entry without a
        /// language check.
        /// </summary>
        private void ExportEmbeddedFonts(string path, List<ResourceEmbeddedFont> embeddedFonts)
        {
            // if necessary create the root directory 
            if (Directory.Exists(path) == false)
            {
                Directory.CreateDirectory(path);
            }
            // create the EmbeddedFontsMeta
            EmbeddedFontsMeta embeddedFontsMeta = new EmbeddedFontsMeta();
            // go through all the resource embeddedfonts
            foreach (ResourceEmbeddedFont resourceEmbeddedFont in embeddedFonts)
            {
                // go through all the languages supported by the embeddedfont
                foreach (KeyValuePair<string, Types.EmbeddedFont> keyValue in resourceEmbeddedFont)
                {
                    // create a meta representation
                    EmbeddedFontMeta embeddedFontMeta = new EmbeddedFontMeta();
                    embeddedFontMeta.Name = resourceEmbeddedFont.Name;
                    embeddedFontMeta.FileName = keyValue.Value.FileName;
                    // Data repeats FileName, so the payload keeps its original name; two fonts or
                    // languages sharing a FileName write to the same path.
                    embeddedFontMeta.Data = keyValue.Value.FileName;
                    // With no file name or no bytes, nothing is written, but the entry still goes
                    // into the index, and ImportEmbeddedFonts then adds that font with no data.
                    if (string.IsNullOrEmpty(keyValue.Value.FileName) == false && keyValue.Value.Data != null)
                    {
                        File.WriteAllBytes(System.IO.Path.Combine(path, embeddedFontMeta.Data), keyValue.Value.Data);
                    }
                    // add the meta to list
                    embeddedFontsMeta.EmbeddedFonts.Add(embeddedFontMeta);
                }
            }
            // finally serialize and write the index file
            File.WriteAllText(System.IO.Path.Combine(path, "index.txt"), embeddedFontsMeta.SerializeToString());
        }

        /// <summary>
        /// Reads index.txt and calls AddEmbeddedFont for every entry, loading bytes only when the
        /// entry names a data file that GetFileName resolves. There is no version branch and no
        /// default fallback.
        /// </summary>
        private void ImportEmbeddedFonts(string path)
        {
            if (Directory.Exists(path) == true && System.IO.File.Exists(System.IO.Path.Combine(path, "index.txt")) == true)
            {
                // An exception silently stops the remaining entries; fonts already added remain.
                try
                {
                    // read the embeddedfonts meta
                    EmbeddedFontsMeta embeddedFontsMeta =
                        EmbeddedFontsMeta.DeserializeFromString(System.IO.File.ReadAllText(System.IO.Path.Combine(path, "index.txt")));

                    foreach (EmbeddedFontMeta embeddedFontMeta in embeddedFontsMeta.EmbeddedFonts)
                    {
                        // The font is created before the file check, so an entry without a
                        // readable file is still registered, with Data and FileName left as the
                        // constructor set them.
                        Types.EmbeddedFont embeddedFont = new Types.EmbeddedFont();
                        if (string.IsNullOrEmpty(embeddedFontMeta.Data) == false)
                        {
                            string fileName = this.GetFileName(path, embeddedFontMeta.Data);
                            if (string.IsNullOrEmpty(fileName) == false)
                            {
                                embeddedFont.Data = File.ReadAllBytes(fileName);
                                // FileName is copied only together with the bytes, so a font whose
                                // file was not found keeps no stored file name.
                                embeddedFont.FileName = embeddedFontMeta.FileName;
                            }
                        }
                        this.AddEmbeddedFont(embeddedFontMeta.Name, embeddedFont);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Writes each font definition once per language as &lt;language&gt;&lt;name&gt;.xml and
        /// lists it in index.txt with its FontType as text. ImportFontDefinitions parses that text
        /// back into the enum.
        /// </summary>
        private void ExportFontDefinitions(string path, List<ResourceFontDefinition> fontDefinitions)
        {
            // if necessary create the root directory 
            if (Directory.Exists(path) == false)
            {
                Directory.CreateDirectory(path);
            }
            // create the FontDefinitionsMeta
            FontDefinitionsMeta fontDefinitionsMeta = new FontDefinitionsMeta();
            // go through all the resource definitions
            foreach (ResourceFontDefinition resourceFontDefinition in fontDefinitions)
            {
                // go through all the languages supported by the resource
                foreach (KeyValuePair<string, Types.StyleableFontDefinition> keyValue in resourceFontDefinition)
                {
                    // create a meta representation
                    FontDefinitionMeta fontDefinitionMeta = new FontDefinitionMeta();
                    fontDefinitionMeta.Name = resourceFontDefinition.Name;
                    fontDefinitionMeta.Language = keyValue.Key;
                    // Stored as the enum member name. The import compares it with the exact string
                    // Default and parses it case-insensitively.
                    fontDefinitionMeta.FontType = resourceFontDefinition.FontType.ToString();
                    // now write the font definition itself to a file
                    fontDefinitionMeta.Data = fontDefinitionMeta.Language + resourceFontDefinition.Name + ".xml";
                    // Example: language en and name Heading give enHeading.xml in this folder.
                    File.WriteAllText(System.IO.Path.Combine(path, fontDefinitionMeta.Data), keyValue.Value.SerializeToString());
                    // finally add the meta to the fontDefinitionsMeta.
                    fontDefinitionsMeta.FontDefinitions.Add(fontDefinitionMeta);
                }
            }
            // finally serialize and write the index file
            File.WriteAllText(System.IO.Path.Combine(path, "index.txt"), fontDefinitionsMeta.SerializeToString());
        }

        /// <summary>
        /// Loads font definitions from index.txt into the resource set named resourceSetName,
        /// skipping unsupported languages. Definitions of type Default are marked not currentable
        /// on all six properties before being added. When resourceSetName is null or empty,
        /// GenerateDefaultFontDefinitions runs afterwards, whatever was imported.
        /// </summary>
        private void ImportFontDefinitions(string path, string resourceSetName)
        {
            if (Directory.Exists(path) == true && System.IO.File.Exists(System.IO.Path.Combine(path, "index.txt")) == true)
            {
                // A failure, including Enum.Parse meeting an unknown FontType, silently ends the
                // loop, and the remaining definitions are not added.
                try
                {
                    // read the font definitions meta
                    FontDefinitionsMeta fontDefinitionsMeta =
                        FontDefinitionsMeta.DeserializeFromString(System.IO.File.ReadAllText(System.IO.Path.Combine(path, "index.txt")));

                    foreach (FontDefinitionMeta fontDefinitionMeta in fontDefinitionsMeta.FontDefinitions)
                    {
                        // only if language supported
                        if (ResourceLanguageExists(fontDefinitionMeta.Language) == true)
                        {
                            // GetFileName resolves the stored Data name inside the folder; an
                            // empty result skips the entry.
                            string fileName = this.GetFileName(path, fontDefinitionMeta.Data);
                            if (string.IsNullOrEmpty(fileName) == false)
                            {
                                Types.StyleableFontDefinition resourceFontDefinition = Types.StyleableFontDefinition.DeserializeFromString(System.IO.File.ReadAllText(fileName));
                                // set'not currentable' for 'Default' FontDefinition
                                if (fontDefinitionMeta.FontType == "Default")
                                {
                                    // Each property of a Default definition gets IsCurrentable
                                    // false. This compare is exact and case-sensitive, unlike the
                                    // case-insensitive Enum.Parse below.
                                    resourceFontDefinition.Family.IsCurrentable    = false;
                                    resourceFontDefinition.Size.IsCurrentable      = false;
                                    resourceFontDefinition.Bold.IsCurrentable      = false;
                                    resourceFontDefinition.Italic.IsCurrentable    = false;
                                    resourceFontDefinition.Underline.IsCurrentable = false;
                                    resourceFontDefinition.Color.IsCurrentable     = false;
                                }
                                // Enum.Parse with ignoreCase true turns the stored text back into
                                // FontType; an unrecognised name throws and is caught above.
                                this.AddStyleableFontDefinition(resourceSetName, fontDefinitionMeta.Name, fontDefinitionMeta.Language,
                                    (FontType)Enum.Parse(typeof(FontType), fontDefinitionMeta.FontType, true), resourceFontDefinition);
                            }
                        }
                    }
                }
                catch { }
            }
            // add default fontsettings if no fontsettings are available
            if (string.IsNullOrEmpty(resourceSetName))
            {
                // The check uses the set name alone, so the defaults are generated even if entries
                // were just imported.
                GenerateDefaultFontDefinitions();
            }
        }

        /// <summary>
        /// Writes media into one subfolder per MediumType, named by ResourceMedia.GetFolderName,
        /// each with its own index.txt. Data files are named with a language prefix, and image
        /// media also store their pixel size and a thumbnail.
        /// </summary>
        private void ExportMedia(string path, Dictionary<MediumType, List<ResourceMedium>> media)
        {
            // if necessary create the root directory 
            if (Directory.Exists(path) == false)
            {
                Directory.CreateDirectory(path);
            }
            // go through all the mediumtypes
            foreach (KeyValuePair<MediumType, List<ResourceMedium>> keyValue in media)
            {
                // if necessary create the subdirectory
                string folderPath = System.IO.Path.Combine(path, ResourceMedia.GetFolderName(keyValue.Key));
                // Each medium type present in the dictionary gets its folder and index, even when
                // its list is empty; that case yields an index with no entries.
                if (Directory.Exists(folderPath) == false)
                {
                    Directory.CreateDirectory(folderPath);
                }

                // create the MediaMeta
                MediaMeta mediaMeta = new MediaMeta();
                // go through all the media of type
                foreach (ResourceMedium resourceMedium in keyValue.Value)
                {
                    // go through all the languages supported by the medium
                    foreach (KeyValuePair<string, Types.Medium> languageValue in resourceMedium)
                    {
                        // create a meta representation
                        MediumMeta mediumMeta = new MediumMeta();
                        mediumMeta.Name               = resourceMedium.Name;
                        mediumMeta.Language           = languageValue.Key; 
                        mediumMeta.FileName           = languageValue.Value.FileName;
                        // Data, set next, prefixes the original file name with the language: en
                        // and logo.png give enlogo.png on disk, while FileName keeps logo.png.
                        mediumMeta.MimeType           = languageValue.Value.MimeType;
                        // the width, height and thumbNail, only for images.
                        mediumMeta.Data               = mediumMeta.Language + languageValue.Value.FileName;
                        // Only ImageMedium values carry a pixel size and a thumbnail. Other media
                        // store zeros and an empty thumbnail name.
                        if (languageValue.Value is Types.ImageMedium)
                        {
                            Types.ImageMedium image = languageValue.Value as Types.ImageMedium;
                            mediumMeta.PixelWidth  = image.PixelWidth;
                            mediumMeta.PixelHeight = image.PixelHeight;
                            // the thumbnail
                            string extentionNoDot   = System.IO.Path.GetFileNameWithoutExtension(mediumMeta.FileName);
                            string extention        = System.IO.Path.GetExtension(mediumMeta.FileName);
                            // The thumbnail name inserts .ThumbNail before the extension and keeps
                            // the language prefix: en and logo.png give enlogo.ThumbNail.png.
                            mediumMeta.ThumbNail    = mediumMeta.Language + extentionNoDot + ".ThumbNail" + extention;
                            // The thumbnail file is written only when thumbnail bytes exist,
                            // although its name is recorded in the index either way.
                            if (string.IsNullOrEmpty(mediumMeta.ThumbNail) == false && image.ThumbNail != null)
                            {
                                File.WriteAllBytes(System.IO.Path.Combine(folderPath, mediumMeta.ThumbNail), image.ThumbNail);
                            }
                        }
                        else
                        {
                            mediumMeta.PixelWidth  = 0;
                            mediumMeta.PixelHeight = 0;
                            mediumMeta.ThumbNail   = "";
                        }
                        // write the medium to disk
                        if (string.IsNullOrEmpty(languageValue.Value.FileName) == false && languageValue.Value.Data != null)
                        {
                            // A medium without a file name or bytes still gets an index entry but
                            // no data file; the import then adds that medium without data.
                            File.WriteAllBytes(System.IO.Path.Combine(folderPath, mediumMeta.Data), languageValue.Value.Data);
                        }
                        // finally add the mediumMeta to mediaMeta.
                        mediaMeta.Media.Add(mediumMeta);
                    }
                }
                // finally serialize and write the index file
                File.WriteAllText(System.IO.Path.Combine(folderPath, "index.txt"), mediaMeta.SerializeToString());
            }
        }

        /// <summary>
        /// Scans a subfolder for every MediumType value and imports each one that has an index.txt,
        /// adding media to resourceSetName through AddMedium. Stored versions up to 30 read
        /// MediaMeta1 and restore only data, MIME type and file name; newer versions also restore
        /// image size and thumbnail. A missing folder for a type is skipped, and no defaults are
        /// generated.
        /// </summary>
        private void ImportMedia(string path, string resourceSetName)
        {
            if (Directory.Exists(path) == true)
            {
                // The loop iterates the enum rather than the folders on disk, so folders that
                // match no GetFolderName result are ignored.
                foreach(MediumType mediumType in Enum.GetValues(typeof(MediumType)))
                {
                    string folderPath = System.IO.Path.Combine(path, ResourceMedia.GetFolderName(mediumType));
                    if (Directory.Exists(folderPath) == true && System.IO.File.Exists(System.IO.Path.Combine(folderPath, "index.txt")) == true)
                    {
                        // The try sits inside the type loop, so a failure in one media type's
                        // folder stops only that type; the other types are still imported.
                        try
                        {
                            if (this._versionInfo.VersionNumber <= 30)
                            {
                                // read the media meta
                                Import.MediaMeta1 mediaMeta =
                                    Resource.Import.MediaMeta1.DeserializeFromString(System.IO.File.ReadAllText(System.IO.Path.Combine(folderPath, "index.txt")));
                                // go through all media elements
                                foreach (Import.MediumMeta1 mediumMeta in mediaMeta.Media)
                                {
                                    // only if language supported
                                    if (ResourceLanguageExists(mediumMeta.Language) == true)
                                    {
                                        // The object comes from Medium.Create for the folder's
                                        // type. The newer branch fills image fields only when that
                                        // object is an ImageMedium.
                                        Types.Medium resourceMedium = Types.Medium.Create(mediumType);
                                        if (string.IsNullOrEmpty(mediumMeta.Data) == false)
                                        {
                                            string fileName = this.GetFileName(folderPath, mediumMeta.Data);
                                            if (string.IsNullOrEmpty(fileName) == false)
                                            {
                                                resourceMedium.Data     = File.ReadAllBytes(fileName);
                                                resourceMedium.MimeType = mediumMeta.MimeType;
                                                resourceMedium.FileName = mediumMeta.FileName;
                                            }
                                        }
                                        // The medium is added even when its file was missing, with
                                        // Data, MimeType and FileName as Create left them.
                                        this.AddMedium(resourceSetName, mediumType, mediumMeta.Name, mediumMeta.Language, resourceMedium);
                                    }
                                }
                            }
                            else
                            {
                                // read the media meta
                                MediaMeta mediaMeta =
                                    MediaMeta.DeserializeFromString(System.IO.File.ReadAllText(System.IO.Path.Combine(folderPath, "index.txt")));
                                // go through all media elements
                                foreach (MediumMeta mediumMeta in mediaMeta.Media)
                                {
                                    // only if language supported
                                    if (ResourceLanguageExists(mediumMeta.Language) == true)
                                    {
                                        Types.Medium resourceMedium = Types.Medium.Create(mediumType);
                                        if (string.IsNullOrEmpty(mediumMeta.Data) == false)
                                        {
                                            string fileName = this.GetFileName(folderPath, mediumMeta.Data);
                                            if (string.IsNullOrEmpty(fileName) == false)
                                            {
                                                resourceMedium.Data = File.ReadAllBytes(fileName);
                                                resourceMedium.MimeType = mediumMeta.MimeType;
                                                resourceMedium.FileName = mediumMeta.FileName;
                                            }
                                        }
                                        // set image stuff
                                        if (resourceMedium is Types.ImageMedium)
                                        {
                                            Types.ImageMedium resourceImageMedium = resourceMedium as Types.ImageMedium;
                                            // The pixel size is copied from the index even when
                                            // the data file was not found.
                                            resourceImageMedium.PixelWidth  = mediumMeta.PixelWidth;
                                            resourceImageMedium.PixelHeight = mediumMeta.PixelHeight;
                                            if (string.IsNullOrEmpty(mediumMeta.ThumbNail) == false)
                                            {
                                                // The thumbnail is resolved in the same folder as
                                                // the data; a missing thumbnail leaves ThumbNail as
                                                // Create set it.
                                                string fileName = this.GetFileName(folderPath, mediumMeta.ThumbNail);
                                                if (string.IsNullOrEmpty(fileName) == false)
                                                {
                                                    resourceImageMedium.ThumbNail = File.ReadAllBytes(fileName);
                                                }
                                            }
                                        }
                                        this.AddMedium(resourceSetName, mediumType, mediumMeta.Name, mediumMeta.Language, resourceMedium);
                                    }
                                } // end of mediumMeta loop
                            } // end if version > 30
                        }
                        catch { }
                    }
                } // end of meta types loop
            }
        }

        /// <summary>
        /// Texts have no separate data files. Each text-language pair becomes a TextMeta whose Data
        /// holds the text itself, and all of them are serialized into texts.txt.
        /// </summary>
        private void ExportTexts(string path, List<ResourceText> texts)
        {
            // if necessary create the root directory 
            if (Directory.Exists(path) == false)
            {
                Directory.CreateDirectory(path);
            }
            // create the TextsMeta
            TextsMeta textsMeta = new TextsMeta();
            // go through all the resource texts
            foreach (ResourceText resourceText in texts)
            {
                // go through all the languages supported by the resource
                foreach (KeyValuePair<string, string> keyValue in resourceText)
                {
                    // create a meta representation
                    TextMeta textMeta = new TextMeta();
                    textMeta.Name = resourceText.Name;
                    textMeta.Language = keyValue.Key;
                    textMeta.TextType = resourceText.TextType.ToString();
                    // The text is stored inline, so its whole content goes straight into
                    // texts.txt.
                    textMeta.Data = keyValue.Value;
                    // finally add the meta to the textsMeta.
                    textsMeta.Texts.Add(textMeta);
                }
            }
            // finally serialize and write the index file
            File.WriteAllText(System.IO.Path.Combine(path, "texts.txt"), textsMeta.SerializeToString());
        }

        /// <summary>
        /// Reads texts.txt and adds every entry with a supported language through AddText, parsing
        /// TextType case-insensitively. As with font definitions, GenerateDefaultTexts runs
        /// whenever resourceSetName is null or empty, after any import.
        /// </summary>
        private void ImportTexts(string path, string resourceSetName)
        {
            if (Directory.Exists(path) == true && System.IO.File.Exists(System.IO.Path.Combine(path, "texts.txt")) == true)
            {
                // An unknown TextType makes Enum.Parse throw; the catch ends the import there and
                // keeps the texts already added.
                try
                {
                    // read the texts meta
                    TextsMeta textsMeta =
                        TextsMeta.DeserializeFromString(System.IO.File.ReadAllText(System.IO.Path.Combine(path, "texts.txt")));
                    // go through all meta texts   
                    foreach (TextMeta textMeta in textsMeta.Texts)
                    {
                        // only if language supported
                        if (ResourceLanguageExists(textMeta.Language) == true)
                        {
                            this.AddText(resourceSetName, textMeta.Name, textMeta.Language, (TextType)Enum.Parse(typeof(TextType), textMeta.TextType, true), textMeta.Data);
                        }
                    }
                }
                catch { }  
            }
            // add default texts if no texts are available
            if (string.IsNullOrEmpty(resourceSetName))
            {
                GenerateDefaultTexts();
            }
        }

        /// <summary>
        /// Control styles are written as a single UTF-8 ControlStyles.xml by the collection's own
        /// WriteXml. The using block disposes the writer, which closes the file.
        /// </summary>
        private void ExportControlStyles(string path, ResourceControlStyleCollection styles)
        {
            // if necessary create the root directory 
            if (Directory.Exists(path) == false)
            {
                Directory.CreateDirectory(path);
            }

            // use an XmlTextWriter to write the file
            using (System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(System.IO.Path.Combine(path, "ControlStyles.xml"), System.Text.Encoding.UTF8))
            {
                styles.WriteXml(writer);
            }
        }

        /// <summary>
        /// Reads ControlStyles.xml, if present, into the existing ControlStyles collection through
        /// ReadXml. Any exception from opening or reading the file is swallowed.
        /// </summary>
        private void ImportControlStyles(string path)
        {
            if (Directory.Exists(path) == true)
            {
                // only use the last file
                string fileName = System.IO.Path.Combine(path, "ControlStyles.xml");
                if (System.IO.File.Exists(fileName) == true)
                {
                    try
                    {
                        // use an XmlTextReader for reading the data
                        using (System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fileName))
                        {
                            // A null XmlResolver stops the reader from resolving external
                            // resources, such as DTDs or external entities, referenced in the
                            // file.
                            reader.XmlResolver = null;
                            this.ControlStyles.ReadXml(reader);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Writes templates into one subfolder per TemplateTarget. Each subfolder holds
        /// &lt;name&gt;.xml data files, optional &lt;name&gt;.png images, and an index.txt of
        /// TemplateMeta records that include Index and Description.
        /// </summary>
        private void ExportTemplates(string path, Dictionary<TemplateTarget, List<ResourceTemplate>> templates)
        {
            // if necessary create the root directory 
            if (Directory.Exists(path) == false)
            {
                Directory.CreateDirectory(path);
            }
            // go through all the templatetargets
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> keyValue in templates)
            {
                // if necessary create the subdirectory
                string folderPath = System.IO.Path.Combine(path, ResourceTemplates.GetFolderName(keyValue.Key));
                if (Directory.Exists(folderPath) == false)
                {
                    Directory.CreateDirectory(folderPath);
                }

                // create the TemplatesMeta
                TemplatesMeta templatesMeta = new TemplatesMeta();
                // go through all the templates of target
                foreach (ResourceTemplate resourceTemplate in keyValue.Value)
                {
                    // go through all the languages supported by the template
                    foreach (KeyValuePair<string, TemplateWrapper> languageValue in resourceTemplate)
                    {
                        // create a meta representation
                        TemplateMeta templateMeta        = new TemplateMeta();
                        templateMeta.Name                = resourceTemplate.Name;
                        templateMeta.Description         = resourceTemplate.Description;
                        if (resourceTemplate.Image != null)
                        {
                            // Image and data names carry no language prefix, so all languages of
                            // one template write to the same <name>.png and <name>.xml, and their
                            // index entries share those names.
                            templateMeta.Image = templateMeta.Name + ".png";
                            File.WriteAllBytes(System.IO.Path.Combine(folderPath, templateMeta.Image), resourceTemplate.Image);
                        }
                        else
                        {
                            templateMeta.Image = "";
                        }
                        // Index is stored so that imports of version 2 and later restore it as
                        // written; the version 1 import numbers templates itself.
                        templateMeta.Index = resourceTemplate.Index;
                        // write the template
                        templateMeta.Data = templateMeta.Name + ".xml";
                        TemplateWrapper templateWrapper = languageValue.Value;
                        // GetTemplateString(true, false) produces the text stored on disk, and
                        // ImportTemplates passes that text back through SetTemplateString.
                        File.WriteAllText(System.IO.Path.Combine(folderPath, templateMeta.Data), templateWrapper.GetTemplateString(true, false));
                        // finally add the meta to the templatesMeta.
                        templatesMeta.Templates.Add(templateMeta);
                    }
                }
                // finally serialize and write the index file
                File.WriteAllText(System.IO.Path.Combine(folderPath, "index.txt"), templatesMeta.SerializeToString());
            }
        }

        /// <summary>
        /// Loads templates for every TemplateTarget from its subfolder and adds them under the
        /// default language name through AddTemplate. Version 1 or below reads TemplatesMeta1 and
        /// numbers templates in file order; later versions take Index from the index file. For an
        /// empty resourceSetName, a target whose folder or index is missing gets
        /// GenerateDefaultTemplates(target). A missing root path calls the parameterless
        /// GenerateDefaultTemplates whatever the set name is.
        /// </summary>
        private void ImportTemplates(string path, string resourceSetName)
        {
            if (Directory.Exists(path) == true)
            {
                // go through all the template types
                foreach(TemplateTarget target in Enum.GetValues(typeof(TemplateTarget)))
                {
                    string folderPath = System.IO.Path.Combine(path, ResourceTemplates.GetFolderName(target));
                    if (Directory.Exists(folderPath) == true && System.IO.File.Exists(System.IO.Path.Combine(folderPath, "index.txt")) == true)
                    {
                        // The try is per target, so an exception stops only that target's
                        // remaining templates.
                        try
                        {
                            // <=== BACKWARDS COMPATIBILTY
                            // v0.34 ... earlier    version
                            // v0.34 ... later(+)   version
                            if (this._versionInfo.VersionNumber <= 1)
                            {
                                // read the templates meta
                                Import.TemplatesMeta1 templatesMeta =
                                    Resource.Import.TemplatesMeta1.DeserializeFromString(System.IO.File.ReadAllText(System.IO.Path.Combine(folderPath, "index.txt")));
                                // A counter for version 1 indexes, which store no Index. Entries
                                // of a named set get 0, 1, 2 in index order, counting only those
                                // whose data file was found.
                                int index = 0;
                                // go through all meta templates   
                                foreach (Import.TemplateMeta1 templateMeta in templatesMeta.Templates)
                                {
                                    string fileName = this.GetFileName(folderPath, templateMeta.Data);
                                    if (string.IsNullOrEmpty(fileName) == false)
                                    {
                                        // load the template string from file
                                        TemplateWrapper templateWrapper = new TemplateWrapper();
                                        // SetTemplateString receives the target and the name along
                                        // with the text read from disk.
                                        templateWrapper.SetTemplateString(target, templateMeta.Name, File.ReadAllText(fileName));
                                        if (templateWrapper != null)
                                        {
                                            // the template image
                                            byte[] image = null;
                                            // A missing or empty image name leaves image null.
                                            string imageFileName = this.GetFileName(folderPath, templateMeta.Image);
                                            if (string.IsNullOrEmpty(imageFileName) == false)
                                            {
                                                image = File.ReadAllBytes(imageFileName);
                                            }
                                            // !!!
                                            // BE SURE TO ADD THE TEMPLATE TO THE TEXTTEMPLAES.NAME LANGUAGE!!!
                                            // themplate
                                            int iindex = 0;
                                            // For an empty set name, every template gets index 0
                                            // and the counter is not advanced.
                                            if (string.IsNullOrEmpty(resourceSetName) == false)
                                            {
                                                iindex = index;
                                                index++;
                                            }
                                            // Every template is added under _defaultLanguageName,
                                            // whatever language it was exported from.
                                            this.AddTemplate(resourceSetName, target, templateMeta.Name, templateMeta.Description, image, iindex, this._defaultLanguageName, templateWrapper);
                                        }
                                    }
                                }
                            }// ==> END BACKWARDS COMPATIBILTY
                            else if (this._versionInfo.VersionNumber > 1)
                            {
                                // read the templates meta
                                TemplatesMeta templatesMeta =
                                    TemplatesMeta.DeserializeFromString(System.IO.File.ReadAllText(System.IO.Path.Combine(folderPath, "index.txt")));
                                
                                // go through all meta templates   
                                foreach (TemplateMeta templateMeta in templatesMeta.Templates)
                                {
                                    string fileName = this.GetFileName(folderPath, templateMeta.Data);
                                    if (string.IsNullOrEmpty(fileName) == false)
                                    {
                                        // load the template string from file
                                        TemplateWrapper templateWrapper = new TemplateWrapper();
                                        templateWrapper.SetTemplateString(target, templateMeta.Name, File.ReadAllText(fileName));
                                        if (templateWrapper != null)
                                        {
                                            // the template image
                                            byte[] image = null;
                                            string imageFileName = this.GetFileName(folderPath, templateMeta.Image);
                                            if (string.IsNullOrEmpty(imageFileName) == false)
                                            {
                                                image = File.ReadAllBytes(imageFileName);
                                            }
                                            // !!!
                                            // BE SURE TO ADD THE TEMPLATE TO THE TEXTTEMPLAES.NAME LANGUAGE!!!
                                            // themplate
                                            int index = templateMeta.Index;
                                            // Index is taken from the file as stored, without
                                            // renumbering, so gaps or duplicates pass through to
                                            // AddTemplate.
                                            this.AddTemplate(resourceSetName, target, templateMeta.Name, templateMeta.Description, image, index, this._defaultLanguageName, templateWrapper);
                                        }
                                    }
                                }
                            } // ==> END OF IF VERSION >= X
                        }
                        catch { }
                    }
                    else if (string.IsNullOrEmpty(resourceSetName))
                    {
                        // Reached only when the folder or its index.txt is missing, not when the
                        // import failed inside the try.
                        GenerateDefaultTemplates(target);
                    }
                }
            }               
            else
            {
                // The whole templates root is missing here, so the parameterless overload runs
                // whatever resourceSetName is.
                GenerateDefaultTemplates();
            }
        }

        /// <summary>
        /// Writes every entry of _resourceSets. Its settings go into one index.txt at path, and its
        /// font definitions, media, texts and templates go into FontDefinitions, Media, Texts and
        /// Templates under a folder named after the set. Styles, embedded fonts and control styles
        /// are not written here.
        /// </summary>
        private void ExportResourceSets(string path)
        {
            // if necessary create the root directory 
            if (Directory.Exists(path) == false)
            {
                Directory.CreateDirectory(path);
            }

            // create the ResourceSetsMeta
            ResourceSetsMeta resourceSetsMeta = new ResourceSetsMeta();
            // iterative through all the resource sets
            foreach (ResourceSet resourceSet in this._resourceSets)
            {
                // for each resourceset create a meta
                ResourceSetMeta resourceSetMeta   = new ResourceSetMeta();
                resourceSetMeta.Name              = resourceSet.Name;
                resourceSetMeta.NumberOfPageItems = resourceSet.NumberOfPageItems;
                resourceSetMeta.DesignWidth       = resourceSet.DesignWidth;
                resourceSetMeta.DesignHeight      = resourceSet.DesignHeight;
                // ResizeMode is stored as the text of its enum value.
                resourceSetMeta.ResizeMode        = resourceSet.ResizeMode.ToString();
                resourceSetMeta.Condition         = resourceSet.Condition;
                resourceSetMeta.IntroPage         = resourceSet.IntroPage;
                resourceSetMeta.ReceiptPage       = resourceSet.ReceiptPage;
                resourceSetMeta.Style             = resourceSet.Style;
                resourceSetMeta.RequiredStyle     = resourceSet.RequiredStyle;
                resourceSetMeta.AbortPage         = resourceSet.AbortPage;
                // if necessary create the directory
                string folderPath = System.IO.Path.Combine(path, resourceSet.Name);
                // The set's Name is used directly as the folder name, so two sets with the same
                // name share one folder.
                if (Directory.Exists(folderPath) == false)
                {
                    Directory.CreateDirectory(folderPath);
                }
                // export all the resource set items...
                this.ExportFontDefinitions(System.IO.Path.Combine(folderPath, "FontDefinitions"), resourceSet.FontDefinitions);
                // Each export creates its own subfolder if needed. An exception from any of them
                // leaves this method before the sets index.txt is written.
                this.ExportMedia(System.IO.Path.Combine(folderPath, "Media"), resourceSet.Media);
                this.ExportTexts(System.IO.Path.Combine(folderPath, "Texts"), resourceSet.Texts);
                this.ExportTemplates(System.IO.Path.Combine(folderPath, "Templates"), resourceSet.Templates);
                // finally add the meta to the resourceSetsMeta.
                resourceSetsMeta.ResourceSets.Add(resourceSetMeta);
            }
            // finally serialize the resource sets index file
            File.WriteAllText(System.IO.Path.Combine(path, "index.txt"), resourceSetsMeta.SerializeToString());
        }

    }
    #endregion
}
