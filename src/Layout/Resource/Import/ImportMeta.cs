using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Resource.Import
{
    /// <summary>
    /// The index.txt layouts of folders exported by older resource database versions, read when
    /// such a folder is imported. Each keeps only the columns its version wrote; the current
    /// layouts are in ResourceMeta.cs.
    /// </summary>
    internal static class ImportMeta
    {
        internal static T DeserializeFromString<T>(String s) where T : class
        {
            var serializer = new XmlSerializer(typeof(T));

            using (var stringReader = new StringReader(s))
            {
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    return serializer.Deserialize(xmlReader) as T;
                }
            }
        }
    }

    #region Style

    /// <summary>
    /// A style entry of version 9 and earlier: no image column.
    /// </summary>
    public class StyleMeta1
    {
        public String Name { get; set; }
        public String Language { get; set; }
        public String Data { get; set; }
    }

    [XmlRoot("Styles")]
    public class StylesMeta1
    {
        [XmlElement("Style")]
        public StyleMeta1[] Styles { get; set; }

        public static StylesMeta1 DeserializeFromString(String s)
        {
            return ImportMeta.DeserializeFromString<StylesMeta1>(s);
        }
    }

    #endregion

    #region Medium

    /// <summary>
    /// A medium entry of version 30 and earlier: no pixel size and no thumbnail.
    /// </summary>
    public class MediumMeta1
    {
        public String Name { get; set; }
        public String Language { get; set; }
        public String FileName { get; set; }
        public String MimeType { get; set; }
        public String Data { get; set; }
    }

    [XmlRoot("Media")]
    public class MediaMeta1
    {
        [XmlElement("Medium")]
        public MediumMeta1[] Media { get; set; }

        public static MediaMeta1 DeserializeFromString(String s)
        {
            return ImportMeta.DeserializeFromString<MediaMeta1>(s);
        }
    }

    #endregion

    #region Template

    /// <summary>
    /// A template entry of version 1: no index column.
    /// </summary>
    public class TemplateMeta1
    {
        public String Name { get; set; }
        public String Description { get; set; }
        public String Image { get; set; }
        public String Data { get; set; }
    }

    [XmlRoot("Templates")]
    public class TemplatesMeta1
    {
        [XmlElement("Template")]
        public TemplateMeta1[] Templates { get; set; }

        public static TemplatesMeta1 DeserializeFromString(String s)
        {
            return ImportMeta.DeserializeFromString<TemplatesMeta1>(s);
        }
    }

    #endregion

    #region ResourceSet

    /// <summary>
    /// A resource set entry below version 4: the name only.
    /// </summary>
    public class ResourceSetMeta1
    {
        public String Name { get; set; }
    }

    /// <summary>
    /// A resource set entry of version 4: the name and the condition.
    /// </summary>
    public class ResourceSetMeta2 : ResourceSetMeta1
    {
        public String Condition { get; set; }
    }

    /// <summary>
    /// A resource set entry of versions 5 to 8: adds the page layout and the intro and receipt
    /// pages, with the defaults of the current layout (4 page items, 800 by 600, resize mode Auto).
    /// </summary>
    public class ResourceSetMeta3 : ResourceSetMeta2
    {
        public ResourceSetMeta3()
        {
            NumberOfPageItems = 4;
            DesignWidth = 800;
            DesignHeight = 600;
            ResizeMode = "Auto";
        }

        public int NumberOfPageItems { get; set; }
        public int DesignWidth { get; set; }
        public int DesignHeight { get; set; }
        public String ResizeMode { get; set; }
        public String IntroPage { get; set; }
        public String ReceiptPage { get; set; }
    }

    /// <summary>
    /// A resource set entry of versions 9 to 20: adds the style and the abort page.
    /// </summary>
    public class ResourceSetMeta4 : ResourceSetMeta3
    {
        public String Style { get; set; }
        public String AbortPage { get; set; }
    }

    [XmlRoot("ResourceSets")]
    public class ResourceSetsMeta1
    {
        [XmlElement("ResourceSet")]
        public ResourceSetMeta1[] ResourceSets { get; set; }

        public static ResourceSetsMeta1 DeserializeFromString(String s)
        {
            return ImportMeta.DeserializeFromString<ResourceSetsMeta1>(s);
        }
    }

    [XmlRoot("ResourceSets")]
    public class ResourceSetsMeta2
    {
        [XmlElement("ResourceSet")]
        public ResourceSetMeta2[] ResourceSets { get; set; }

        public static ResourceSetsMeta2 DeserializeFromString(String s)
        {
            return ImportMeta.DeserializeFromString<ResourceSetsMeta2>(s);
        }
    }

    [XmlRoot("ResourceSets")]
    public class ResourceSetsMeta3
    {
        [XmlElement("ResourceSet")]
        public ResourceSetMeta3[] ResourceSets { get; set; }

        public static ResourceSetsMeta3 DeserializeFromString(String s)
        {
            return ImportMeta.DeserializeFromString<ResourceSetsMeta3>(s);
        }
    }

    [XmlRoot("ResourceSets")]
    public class ResourceSetsMeta4
    {
        [XmlElement("ResourceSet")]
        public ResourceSetMeta4[] ResourceSets { get; set; }

        public static ResourceSetsMeta4 DeserializeFromString(String s)
        {
            return ImportMeta.DeserializeFromString<ResourceSetsMeta4>(s);
        }
    }

    #endregion
}
