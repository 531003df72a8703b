/*
 * Represents an image medium, adding thumbnail bytes and a pixel size to the base Medium. These
 * three values are carried through binary serialization under fixed names and through XML
 * serialization, where the sizes are omitted when 0 or less. They are also carried through
 * cloning, with the thumbnail array copied, and through equality, which compares the thumbnail
 * byte by byte.
 */
using System;
using PritaNor.Blaise.Layout.Shared;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Types
{
	[Serializable]
	public class ImageMedium : Medium
	{
		public ImageMedium()
		{
			ThumbNail = null;
			PixelWidth = 0;
			PixelHeight = 0;
		}

		/// <summary>
		/// This constructor reads the same three names that GetObjectData writes, so the names must
		/// be kept in step.
		/// </summary>
		public ImageMedium(SerializationInfo info, StreamingContext ctxt)
			: base(info, ctxt)
		{
			ThumbNail = (byte[])info.GetValue("ThumbNail", typeof(byte[]));
			PixelWidth = (int)info.GetValue("PixelWidth", typeof(int));
			PixelHeight = (int)info.GetValue("PixelHeight", typeof(int));
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("ThumbNail", ThumbNail);
			info.AddValue("PixelWidth", PixelWidth);
			info.AddValue("PixelHeight", PixelHeight);
		}

		public override MediumType MediumType
		{
			get { return MediumType.Image; }
		}

		[XmlElement]
		public byte[] ThumbNail { get; set; }

		[XmlAttribute]
		public int PixelWidth { get; set; }

		/// <summary>
		/// XmlSerializer calls this to leave out a width of 0 or less.
		/// </summary>
		public bool ShouldSerializePixelWidth()
		{
			return PixelWidth > 0;
		}

		[XmlAttribute]
		public int PixelHeight { get; set; }

		public bool ShouldSerializePixelHeight()
		{
			return PixelHeight > 0;
		}

		public override Medium Clone()
		{
			var medium = base.Clone() as ImageMedium;
			if (ThumbNail!=null)
			{
				// Cloning the array gives the copy its own bytes, so later changes to one
				// thumbnail do not show in the other.
				medium.ThumbNail = (byte[])ThumbNail.Clone(); 
			}
			else
			{
				medium.ThumbNail = null;
			}
			medium.PixelWidth = PixelWidth;
			medium.PixelHeight = PixelHeight;

			return medium;
		}

		public override bool Equals(object obj)
		{
			// Base equality is checked first. A non-ImageMedium object returns that base result
			// unchanged.
			var result = base.Equals(obj);
			if (result && obj is ImageMedium)
			{
				var medium = obj as ImageMedium;
				result = (medium.PixelWidth == PixelWidth) && (medium.PixelHeight == PixelHeight);
				if (result)
				{
					// Thumbnails must have the same length and the same bytes. Two nulls are
					// equal, and a single null is unequal.
					if (medium.ThumbNail!=null && ThumbNail!=null)
					{
						var thumbNail1 = medium.ThumbNail;
						var thumbNail2 = ThumbNail;

						result = (thumbNail1.Length == thumbNail2.Length);
						if (result)
						{
							for (int i = 0; i < thumbNail1.Length; i++)
							{
								if (thumbNail1[i] != thumbNail2[i])
								{
									return false;
								}
							}
						}
					}
					else
					{
						return (medium.ThumbNail == null) && (ThumbNail == null);
					}
				}
				return result;
			}
			else
			{
				return result;
			}
		}
	}
}
