/*
 * Packs a font resource into a serializable clipboard snapshot and unpacks it again, and supplies
 * static lookups used with fonts: a caption per font type and lazily built lists of standard font
 * names and sizes. The snapshot constructor walks the source definition's key/value pairs and
 * keeps each styleable font only as text. GetResourceFontDefinition reverses that, turning each
 * string back into an object and adding it under its original key. The two lazy lists share one
 * lock object and use the same double-checked build.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.Resource
{
    [Serializable]
    public class ClipboardResourceFontDefinition
    {
        private string _name;
        private FontType _fontType;
        /// <summary>
        /// Holds the same keys the source definition enumerates, but each value is the text from
        /// StyleableFontDefinition.SerializeToString, so the snapshot carries only strings.
        /// </summary>
        private SerializableDictionary<string, string> _fontDefinitions;

        public ClipboardResourceFontDefinition(ResourceFontDefinition resourceFontDefinition)
        {
            _name = resourceFontDefinition.Name;
            _fontType = resourceFontDefinition.FontType;

            _fontDefinitions = new SerializableDictionary<string, string>();
            foreach(KeyValuePair<string, StyleableFontDefinition> pair in resourceFontDefinition)
            {
                _fontDefinitions.Add(pair.Key, pair.Value.SerializeToString());
            }
        }

        /// <summary>
        /// When userDefined is true the rebuilt definition is typed UserDefined whatever type was
        /// captured, so pasting a Control font gives a UserDefined copy; when false the captured
        /// type is kept.
        /// </summary>
        public ResourceFontDefinition GetResourceFontDefinition(bool userDefined)
        {
            ResourceFontDefinition resourceFontDefinition = new ResourceFontDefinition();
            resourceFontDefinition.Name = _name;
            if (userDefined)
            {
                resourceFontDefinition.FontType = FontType.UserDefined;
            }
            else
            {
                resourceFontDefinition.FontType = _fontType;
            }
            foreach (KeyValuePair<string, string> pair in _fontDefinitions)
            {
                // DeserializeFromString is the counterpart of the SerializeToString call in the
                // constructor, so each entry comes back under the key it was captured with.
                resourceFontDefinition.Add(pair.Key, StyleableFontDefinition.DeserializeFromString(pair.Value));
            }
            // The rebuilt copy is flagged as not yet saved.
            resourceFontDefinition.Status = ResourceStatus.NotSaved;

            return resourceFontDefinition;
        }
    }

    public static class ResourceFontDefinitions
    {
        /// <summary>
        /// Maps a font type to its group caption; any value other than the four listed gives an
        /// empty string.
        /// </summary>
        public static string GetHeader(FontType fontType)
        {
            switch (fontType)
            {
                case FontType.Default:
                    return "Default Font";
                case FontType.Control:
                    return "Control Fonts";
                case FontType.TextRole:
                    return "Text Role Fonts";
                case FontType.UserDefined:
                    return "User Defined Fonts";
                default:
                    return "";
            }
        }

        /// <summary>
        /// A single lock guards both lazy lists, so a thread building one list briefly blocks a
        /// thread building the other.
        /// </summary>
        private static object _lockObject = new object();

        private static List<string> _standardFontNames;
        public static List<string> StandardFontNames
        {
            get
            {
                // Double-checked build: the outer test skips locking once the list exists, and the
                // inner test stops a thread that waited on the lock from building it a second
                // time.
                if (_standardFontNames == null)
                {
                    lock (_lockObject)
                    {
                        if (_standardFontNames == null)
                        {
                            List<string> fonts = new List<string>();
                            fonts.Add("Arial");
                            fonts.Add("Arial Black");
                            fonts.Add("Book Antiqua");
                            fonts.Add("Charcoal");
                            fonts.Add("Comic Sans MS");
                            fonts.Add("Courier New");
                            fonts.Add("Geneva");
                            fonts.Add("Georgia");
                            fonts.Add("Helvetica");
                            fonts.Add("Impact");
                            fonts.Add("Lucida Console");
                            fonts.Add("Lucida Grande");
                            fonts.Add("Lucida Sans Unicode");
                            fonts.Add("Monaco");
                            fonts.Add("MS Sans Serif");
                            fonts.Add("MS Serif");
                            fonts.Add("New York");
                            fonts.Add("Palatino");
                            fonts.Add("Palatino Linotype");
                            fonts.Add("Symbol");
                            fonts.Add("Tahoma");
                            fonts.Add("Times");
                            fonts.Add("Times New Roman");
                            fonts.Add("Trebuchet MS");
                            fonts.Add("Verdana");
                            fonts.Add("Webdings");
                            fonts.Add("Wingdings");
                            fonts.Add("Zapf Dingbats");
                            // The field is assigned only after all 28 names are added, so a reader
                            // that passes the unlocked outer test never sees a partly filled list.
                            _standardFontNames = fonts;
                        }
                    }
                }
                // Every caller receives the same List instance, so adding or removing entries
                // changes the list for all later callers.
                return _standardFontNames;
            }
        }

        private static List<string> _standardFontSizes;
        public static List<string> StandardFontSizes
        {
            get
            {
                if (_standardFontSizes == null)
                {
                    lock (_lockObject)
                    {
                        if (_standardFontSizes == null)
                        {
                            // Sizes are kept as text in ascending order, 16 entries from "8" to
                            // "72", following the same locking pattern as the font names.
                            List<string> fontSizes = new List<string>();
                            fontSizes.Add("8");
                            fontSizes.Add("9");
                            fontSizes.Add("10");
                            fontSizes.Add("11");
                            fontSizes.Add("12");
                            fontSizes.Add("14");
                            fontSizes.Add("16");
                            fontSizes.Add("18");
                            fontSizes.Add("20");
                            fontSizes.Add("22");
                            fontSizes.Add("24");
                            fontSizes.Add("26");
                            fontSizes.Add("28");
                            fontSizes.Add("36");
                            fontSizes.Add("48");
                            fontSizes.Add("72");
                            _standardFontSizes = fontSizes;
                        }
                    }
                }
                return _standardFontSizes;
            }
        }
    }
}
