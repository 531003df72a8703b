/*
 * Plain data classes that describe layout resources, plus two lookups from enum values to
 * table-name strings. Most resource classes (fonts, media, font definitions, styles, templates,
 * texts) derive from a dictionary keyed by case-insensitive strings. Each of those pairs its keyed
 * content with a Name and a Guid Id that is newly generated for every instance. ResourceSet groups
 * font definitions, media lists keyed by MediumType, texts, and template lists keyed by
 * TemplateTarget, along with page and sizing settings. ResourceMedia and ResourceTemplates turn a
 * MediumType or TemplateTarget into the matching table-name string.
 */
using System;
using System.Collections.Generic;

using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Resource.DataLayer
{
    /// <summary>
    /// Holds binary content per string key. Because of the comparer, keys that differ only in case
    /// hit the same entry: Add with "Bold" and then "BOLD" throws ArgumentException, while the
    /// indexer overwrites the first value.
    /// </summary>
    public class ResourceEmbeddedFont : Dictionary<String, byte[]>
    {
        /// <summary>
        /// OrdinalIgnoreCase compares keys by character code without regard to case, so lookups do
        /// not depend on the current culture.
        /// </summary>
        public ResourceEmbeddedFont()
            : base(StringComparer.OrdinalIgnoreCase)
        {
            Name = "";
            // Every new instance gets a random Guid. The setter lets callers replace it with
            // another value.
            Id = Guid.NewGuid();
        }

        public String Name { get; set; }

        public Guid Id { get; set; }
    }

    /// <summary>
    /// Describes a field by name, description and data type. The constructor sets both strings to
    /// empty rather than leaving them null.
    /// </summary>
    public class ResourceFieldReference
    {
        public ResourceFieldReference()
        {
            Name = "";
            Description = "";
            FieldType = DataType.Undefined;
        }

        public String Name { get; set; }

        public String Description { get; set; }

        public DataType FieldType { get; set; }
    }

    /// <summary>
    /// Maps string keys to string values with case-insensitive keys, and carries a name, a random
    /// Id and a font type.
    /// </summary>
    public class ResourceFontDefinition : Dictionary<String, String>
    {
        public ResourceFontDefinition()
            : base(StringComparer.OrdinalIgnoreCase)
        {
            Name = "";
            Id = Guid.NewGuid();
            // New definitions count as Regular until FontType is set.
            FontType = FontType.Regular;
        }

        public String Name { get; set; }

        public Guid Id { get; set; }

        public FontType FontType { get; set; }
    }

    /// <summary>
    /// Describes a function by name, description, return type and a list of argument types.
    /// </summary>
    public class ResourceFunctionDeclaration
    {
        /// <summary>
        /// Assigned only in the constructor, so each declaration owns exactly one list for its
        /// whole lifetime.
        /// </summary>
        private List<DataType> _argumentTypes;

        public ResourceFunctionDeclaration()
        {
            Name = "";
            Description = "";
            ReturnType = DataType.Undefined;

            _argumentTypes = new List<DataType>();
        }

        public String Name { get; set; }

        public String Description { get; set; }

        public DataType ReturnType { get; set; }

        /// <summary>
        /// There is no setter, and the getter hands out the live list rather than a copy. Callers
        /// add or remove argument types through it, and those changes show on this declaration.
        /// </summary>
        public List<DataType> ArgumentTypes { get { return _argumentTypes; } }
    }

    /// <summary>
    /// Name, Description and CultureId all start as empty strings, not null.
    /// </summary>
    public class ResourceLanguage
    {
        public ResourceLanguage()
        {
            Name = "";
            Description = "";
            CultureId = "";
        }

        public String Name { get; set; }

        public String Description { get; set; }

        public String CultureId { get; set; }
    }

    /// <summary>
    /// Maps each of four MediumType values to a fixed table name.
    /// </summary>
    public static class ResourceMedia
    {
        /// <summary>
        /// Image table name.
        /// </summary>
        internal const String imageMediumTableName = "tblImageMedium";

        /// <summary>
        /// Audio table name.
        /// </summary>
        internal const String audioMediumTableName = "tblAudioMedium";

        /// <summary>
        /// Video table name.
        /// </summary>
        internal const String videoMediumTableName = "tblVideoMedium";

        /// <summary>
        /// Document table name.
        /// </summary>
        internal const String documentMediumTableName = "tblDocumentMedium";

        /// <summary>
        /// The switch covers Image, Audio, Video and Document. Every other value, including a cast
        /// number such as (MediumType)99, falls through to an empty string. Callers must check for
        /// "" before using the result as a table name.
        /// </summary>
        public static String GetTableName(MediumType mediumType)
        {
            switch (mediumType)
            {
                case MediumType.Image: return imageMediumTableName;
                case MediumType.Audio: return audioMediumTableName;
                case MediumType.Video: return videoMediumTableName;
                case MediumType.Document: return documentMediumTableName;
            }

            return "";
        }
    }

    /// <summary>
    /// Binary content per case-insensitive key, plus a name, a random Id and the medium type.
    /// </summary>
    public class ResourceMedium : Dictionary<String, byte[]>
    {
        public ResourceMedium()
            : base(StringComparer.OrdinalIgnoreCase)
        {
            Name = "";
            Id = Guid.NewGuid();
            // Defaults to Image, for which ResourceMedia.GetTableName returns "tblImageMedium".
            MediumType = MediumType.Image;
        }

        public String Name { get; set; }

        public Guid Id { get; set; }

        public MediumType MediumType { get; set; }
    }

    /// <summary>
    /// The constructor sets only Name. The four collection properties and the strings Condition,
    /// IntroPage, ReceiptPage, Style and AbortPage stay null until assigned, so code reading a
    /// fresh set must handle null. The Int32 properties start at 0, RequiredStyle at false, and
    /// ResizeMode at the enum's zero value.
    /// </summary>
    public class ResourceSet
    {
        public ResourceSet()     
        {
            Name = "";
        }

        public String Name { get; set; }

        /// <summary>
        /// Null until a caller assigns a list.
        /// </summary>
        public List<ResourceFontDefinition> FontDefinitions { get; set; }

        /// <summary>
        /// Media grouped by type, each type with its own list. A MediumType that has no key here
        /// raises KeyNotFoundException through the indexer, so use TryGetValue or ContainsKey.
        /// </summary>
        public Dictionary<MediumType, List<ResourceMedium>> Media { get; set; }

        /// <summary>
        /// Null until a caller assigns a list.
        /// </summary>
        public List<ResourceText> Texts { get; set; }

        /// <summary>
        /// Templates grouped by their target, following the same lookup rule as Media.
        /// </summary>
        public Dictionary<TemplateTarget, List<ResourceTemplate>> Templates { get; set; }

        public Int32 NumberOfPageItems { get; set; }

        public Int32 DesignWidth { get; set; }

        public Int32 DesignHeight { get; set; }

        public ResizeMode ResizeMode { get; set; }

        public String Condition { get; set; }
        
        public String IntroPage { get; set; }

        public String ReceiptPage { get; set; }

        public String Style { get; set; }

		public Boolean RequiredStyle { get; set; }

        public String AbortPage { get; set; }
    }

    /// <summary>
    /// String values per case-insensitive key, plus a name, a random Id, a reference count and
    /// image bytes.
    /// </summary>
    public class ResourceStyle : Dictionary<String, String>
    {
        public ResourceStyle()
            : base(StringComparer.OrdinalIgnoreCase)
        {
            Name = "";
            Id = Guid.NewGuid();
            // Starts as an empty array rather than null, so reading Length on a fresh style gives
            // 0.
            Image = new byte[0];
        }

        public String Name { get; set; }

        public Guid Id { get; set; }

        /// <summary>
        /// Nothing in this class changes the count. It starts at 0 and moves only when callers set
        /// it.
        /// </summary>
        public Int32 ReferenceCount { get; set; }

        public Byte[] Image { get; set; }
    }

    /// <summary>
    /// Pairs a name with a type name. Both start empty.
    /// </summary>
    public class ResourceStyleElement
    {
        public ResourceStyleElement()
        {
            Name = "";
            TypeName = "";
        }

        public String Name { get; set; }

        public String TypeName { get; set; }
    }

    /// <summary>
    /// String values per case-insensitive key, plus a name, a description, image bytes, a random
    /// Id, the target and an index.
    /// </summary>
    public class ResourceTemplate : Dictionary<String, String>
    {
        public ResourceTemplate()
            : base(StringComparer.OrdinalIgnoreCase)
        {
            Name = "";
            Description = "";
			// Empty array, not null, so a template without an image still has a usable byte array.
			Image = new Byte[0];
            Id = Guid.NewGuid();
            // Defaults to MasterPage, which ResourceTemplates.GetTableName maps to
            // "tblMasterPageTemplate".
            TemplateTarget = TemplateTarget.MasterPage;
            // Starts at 0. Nothing in this class keeps it unique or in range.
            Index  = 0;
        }

        public String Name { get; set; }

        public String Description { get; set; }

        public Byte[] Image { get; set; }

        public Guid Id { get; set; }

        public TemplateTarget TemplateTarget { get; set; }

        public Int32 Index { get; set; }
    }

    /// <summary>
    /// Maps each TemplateTarget value to the name of the table that holds templates for that
    /// target.
    /// </summary>
    public static class ResourceTemplates
    {
        /// <summary>
        /// Master Page table name.
        /// </summary>
        internal const String masterPageTemplateTableName = "tblMasterPageTemplate";

        /// <summary>
        /// Intro Page table name.
        /// </summary>
        internal const String introPageTemplateTableName = "tblIntroPageTemplate";

        /// <summary>
        /// Receipt Page table name.
        /// </summary>
        internal const String receiptPageTemplateTableName = "tblReceiptPageTemplate";

        /// <summary>
        /// Error Page table name.
        /// </summary>
        internal const String errorPageTemplateTableName = "tblErrorPageTemplate";

        /// <summary>
        /// Field Pane table name.
        /// </summary>
        internal const String fieldPaneTemplateTableName = "tblFieldPaneTemplate";

        /// <summary>
        /// Data Value table name.
        /// </summary>
        internal const String dataValueTemplateTableName = "tblDataValueTemplate";

        /// <summary>
        /// Category table name.
        /// </summary>
        internal const String categoryTemplateTableName = "tblCategoryTemplate";

        /// <summary>
        /// Special Answer table name.
        /// </summary>
        internal const String specialAnswerTemplateTableName = "tblSpecialAnswerTemplate";

        /// <summary>
        /// Response Value table name.
        /// </summary>
        internal const String responseValueTemplateTableName = "tblResponseValueTemplate";

        /// <summary>
        /// Table table name.
        /// </summary>
        internal const String tableTemplateTableName = "tblTableTemplate";

        /// <summary>
        /// Row table name.
        /// </summary>
        internal const String rowTemplateTableName = "tblRowTemplate";

        /// <summary>
        /// Column Header table name.
        /// </summary>
        internal const String columnHeaderTemplateTableName = "tblColumnHeaderTemplate";

        /// <summary>
        /// Other Specify Column Header table name.
        /// </summary>
        internal const String otherSpecifyColumnHeaderTemplateTableName = "tblOtherSpecifyColumnHeaderTemplate";

        /// <summary>
        /// Category Column Header table name.
        /// </summary>
        internal const String categoryColumnHeaderTemplateTableName = "tblCategoryColumnHeaderTemplate";

        /// <summary>
        /// Special Answer Column Header table name.
        /// </summary>
        internal const String specialAnswerColumnHeaderTemplateTableName = "tblSpecialAnswerColumnHeaderTemplate";

        /// <summary>
        /// Other Category Column Header table name.
        /// </summary>
        internal const String otherCategoryColumnHeaderTemplateTableName = "tblOtherCategoryColumnHeaderTemplate";

        /// <summary>
        /// Row Header table name.
        /// </summary>
        internal const String rowHeaderTemplateTableName = "tblRowHeaderTemplate";

        /// <summary>
        /// Field Row Header table name.
        /// </summary>
        internal const String fieldRowHeaderTemplateTableName = "tblFieldRowHeaderTemplate";

        /// <summary>
        /// Other Specify Row Header table name.
        /// </summary>
        internal const String otherSpecifyRowHeaderTemplateTableName = "tblOtherSpecifyRowHeaderTemplate";

        /// <summary>
        /// Other Specify table name.
        /// </summary>
        internal const String otherSpecifyTemplateTableName = "tblOtherSpecifyTemplate";

        /// <summary>
        /// Other Category table name.
        /// </summary>
        internal const String otherCategoryTemplateTableName = "tblOtherCategoryTemplate";

        /// <summary>
        /// Section table name.
        /// </summary>
        internal const String sectionTemplateTableName = "tblSectionTemplate";

        /// <summary>
        /// Abort Page table name.
        /// </summary>
        internal const String abortPageTemplateTableName = "tblAbortPageTemplate";

        /// <summary>
        /// Custom Page table name.
        /// </summary>
        internal const String customPageTemplateTableName = "tblCustomPageTemplate";

        /// <summary>
        /// Language Template table name.
        /// </summary>
        internal const String languageTemplateTableName = "tblLanguageTemplate";

        /// <summary>
        /// Parallel table name.
        /// </summary>
        internal const String parallelTemplateTableName = "tblParallelTemplate";

        /// <summary>
        /// Index Item Template table name.
        /// </summary>
        internal const String indexItemTemplateTableName = "tblIndexItemTemplate";

        /// <summary>
        /// Field Property table name.
        /// </summary>
        internal const String fieldPropertyTemplateTableName = "tblFieldPropertyTemplate";

        /// <summary>
        /// Row Group Column Header table name.
        /// </summary>
        internal const String rowGroupColumnHeaderTemplateTableName = "tblRowGroupColumnHeaderTemplate";

        /// <summary>
        /// Field Property Category table name.
        /// </summary>
        internal const String fieldPropertyCategoryTemplateTableName = "tblFieldPropertyCategoryTemplate";

        /// <summary>
        /// Every listed case returns "tbl" + the member name + "Template". The default branch
        /// builds the same pattern from templateTarget.ToString(), so other values follow it as
        /// well: a member named Foo would give "tblFooTemplate". Unlike ResourceMedia.GetTableName,
        /// this method never returns an empty string.
        /// </summary>
        public static String GetTableName(TemplateTarget templateTarget)
        {
            switch (templateTarget)
            {
                
                case TemplateTarget.MasterPage: return masterPageTemplateTableName;
                case TemplateTarget.IntroPage: return introPageTemplateTableName;
                case TemplateTarget.ReceiptPage: return receiptPageTemplateTableName;
                case TemplateTarget.ErrorPage: return errorPageTemplateTableName;
                case TemplateTarget.FieldPane: return fieldPaneTemplateTableName;
                case TemplateTarget.DataValue: return dataValueTemplateTableName;
                case TemplateTarget.Category: return categoryTemplateTableName;
                case TemplateTarget.SpecialAnswer: return specialAnswerTemplateTableName;
                case TemplateTarget.ResponseValue: return responseValueTemplateTableName;
                case TemplateTarget.Table: return tableTemplateTableName;
                case TemplateTarget.Row: return rowTemplateTableName;
                case TemplateTarget.RowHeader: return rowHeaderTemplateTableName;
                case TemplateTarget.FieldRowHeader: return fieldRowHeaderTemplateTableName;
                case TemplateTarget.OtherSpecifyRowHeader: return otherSpecifyRowHeaderTemplateTableName;
                case TemplateTarget.ColumnHeader: return columnHeaderTemplateTableName;
                case TemplateTarget.OtherSpecifyColumnHeader: return otherSpecifyColumnHeaderTemplateTableName;
                case TemplateTarget.CategoryColumnHeader: return categoryColumnHeaderTemplateTableName;
                case TemplateTarget.SpecialAnswerColumnHeader: return specialAnswerColumnHeaderTemplateTableName;
                case TemplateTarget.OtherCategoryColumnHeader: return otherCategoryColumnHeaderTemplateTableName;
                case TemplateTarget.OtherCategory: return otherCategoryTemplateTableName;
                case TemplateTarget.OtherSpecify: return otherSpecifyTemplateTableName;
                case TemplateTarget.Section: return sectionTemplateTableName;
                case TemplateTarget.AbortPage: return abortPageTemplateTableName;
                case TemplateTarget.CustomPage: return customPageTemplateTableName;
                case TemplateTarget.Language: return languageTemplateTableName;
                case TemplateTarget.Parallel: return parallelTemplateTableName;
                case TemplateTarget.IndexItem: return indexItemTemplateTableName;
                case TemplateTarget.FieldProperty: return fieldPropertyTemplateTableName;
                case TemplateTarget.RowGroupColumnHeader: return rowGroupColumnHeaderTemplateTableName;
                case TemplateTarget.FieldPropertyCategory: return fieldPropertyCategoryTemplateTableName;

                // ToString gives the enum member's name, which keeps any target without an
                // explicit case on the same naming scheme.
                default: return "tbl" + templateTarget.ToString() + "Template";
            }
        }
    }

    /// <summary>
    /// String values per case-insensitive key, plus a name, a random Id and a text type.
    /// </summary>
    public class ResourceText : Dictionary<String, String>
    {        
        /// <summary>
        /// Unlike the other resource classes, this constructor does not set Name, so it stays null
        /// until assigned. Only Id and TextType get defaults.
        /// </summary>
        public ResourceText()
            : base(StringComparer.OrdinalIgnoreCase)
        {            
            Id = Guid.NewGuid();
            TextType = TextType.UserDefined;
        }

        /// <summary>
        /// Null on a new instance. Check it before calling string methods on it.
        /// </summary>
        public String Name { get; set; }

        public Guid Id { get; set; }

        /// <summary>
        /// New texts count as UserDefined until TextType is set.
        /// </summary>
        public TextType TextType { get; set; }
    }

    /// <summary>
    /// Describes a text role by name, description and role type. The strings start empty and the
    /// type starts as UserDefined.
    /// </summary>
    public class ResourceTextRole
    {
        public ResourceTextRole()
        {
            Name = "";
            Description = "";
            TextRoleType = TextRoleType.UserDefined;
        }

        public String Name { get; set; }

        public String Description { get; set; }

        public TextRoleType TextRoleType { get; set; }
    }

    /// <summary>
    /// Describes a type by name, description and DataType, which starts as Undefined.
    /// </summary>
    public class ResourceTypeReference
    {
        public ResourceTypeReference()
        {
            Name = "";
            Description = "";
            DataType = DataType.Undefined;
        }

        public String Name { get; set; }

        public String Description { get; set; }

        public DataType DataType { get; set; }
    }

   
    /// <summary>
    /// Carries a single version number. It starts at 0 because no constructor sets it.
    /// </summary>
    public class ResourceVersionInfo
    {
	  public int VersionNumber { get; set; }
    }

}
