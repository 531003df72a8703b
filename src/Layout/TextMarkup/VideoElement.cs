/*
 * Video run element carrying Source, Width and Height as strings, all initialised empty, plus
 * Opacity, Stretch and an optional Uri, each serialized as an XML attribute.
 */
using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;
using Uri = System.Uri;

namespace PritaNor.Blaise.Layout.TextMarkup
{
	public class VideoElement : RunElement
	{
		public VideoElement()
		{
			Width = string.Empty;
			Height = string.Empty;
			Source = string.Empty;
		}

		public override ElementKind Kind
		{
			get { return ElementKind.Video; }
		}

        [XmlAttribute]
		public string Source { get; set; }

        [XmlAttribute]
		public string Width { get; set; }

        [XmlAttribute]
		public string Height { get; set; }

        /// <summary>
        /// Not set by the constructor, so it starts at 0.
        /// </summary>
        [XmlAttribute]
		public double Opacity { get; set; }

        [XmlAttribute]
		public Stretch Stretch { get; set; }

        [XmlAttribute]
		public string Uri { get; set; }

		/// <summary>
		/// Leaves Uri out of the XML when it is null or empty.
		/// </summary>
		public bool ShouldSerializeUri()
		{
			return !string.IsNullOrEmpty(Uri);
		}
	}
}
