using System;
using System.Drawing;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.ControlsPdf.Extensions;
using PritaNor.Blaise.Layout.ControlsPdf.ControlResources;
using Image = iTextSharp.text.Image;
using Rectangle = iTextSharp.text.Rectangle;
using Stretch = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Stretch;
using iTextSharp.text;

namespace PritaNor.Blaise.Layout.ControlsPdf.Adapters
{
	/// <summary>
    /// Adapts the medium images from the framework to images in PDF documents.
	/// </summary>
	public class MediaAdapter
	{
		/// <summary>
        /// Intializes a new instance of the MediaAdapter class.
		/// </summary>
		protected MediaAdapter()
		{

		}

		// ReSharper disable once ObjectCreationAsStatement
		static MediaAdapter() { Instance = new MediaAdapter(); }

		/// <summary>
		/// Gets or sets the default instance of the media adapter.
		/// </summary>
		public static MediaAdapter Instance { get; protected set; }

		/// <summary>
		/// Converts the specified medium to an itextsharp image.
		/// </summary>
		/// <param name="medium">The medium.</param>
		/// <returns>The image based on the specified medium.</returns>
		public virtual Image GetImage(ImageMedium medium)
		{
			// The image format is detected from the raw bytes. Bytes that are not a valid image
			// make this call throw.
			return Image.GetInstance(medium.Data);
		}

		/// <summary>
		/// Gets the image from the specified medium based on the bounding box rectangle.
		/// </summary>
		/// <param name="medium">The medium.</param>
		/// <param name="imageStretch">The image stretch.</param>
		/// <param name="boundingBox">The bounding box.</param>
		/// <returns>The image based on the specified medium.</returns>
		/// <exception cref="System.ArgumentOutOfRangeException">Unsupported image stretch value.</exception>
		public virtual Image GetImage(ImageMedium medium, Stretch imageStretch, Rectangle boundingBox)
		{
			var image = GetImage(medium);

			switch (imageStretch)
			{
				case Stretch.None:
					// None keeps the natural size and centers the image, so images larger than the
					// box overflow it on every side.
					image.SetAbsolutePosition(boundingBox.Left + (boundingBox.Width - image.PlainWidth) * 0.5f, boundingBox.Bottom + (boundingBox.Height - image.PlainHeight) * 0.5f);
					break;

				case Stretch.Uniform:
					image.ScaleToFit(boundingBox.Width, boundingBox.Height);
					// PlainWidth and PlainHeight reflect the scaled size after ScaleToFit, so the
					// centering uses the fitted dimensions.
					image.SetAbsolutePosition(boundingBox.Left + (boundingBox.Width - image.PlainWidth) * 0.5f, boundingBox.Bottom + (boundingBox.Height - image.PlainHeight) * 0.5f);
					break;

				case Stretch.Fill:
					// Fill ignores the aspect ratio and covers the box exactly.
					image.ScaleAbsolute(boundingBox.Width, boundingBox.Height);
					image.SetAbsolutePosition(boundingBox.Left, boundingBox.Bottom);
					break;

				case Stretch.UniformToFill:
					// The axis needing the larger scale factor sets the size, so the image covers the
					// box and centering lets the other axis overflow.
					if (boundingBox.Width / image.PlainWidth >= boundingBox.Height / image.PlainHeight)
					{
						image.ScaleAbsolute(boundingBox.Width, image.PlainHeight * boundingBox.Width / image.PlainWidth);
					}
					else
					{
						image.ScaleAbsolute(image.PlainWidth * boundingBox.Height / image.PlainHeight, boundingBox.Height);
					}

					image.SetAbsolutePosition(boundingBox.Left + (boundingBox.Width - image.PlainWidth) * 0.5f, boundingBox.Bottom + (boundingBox.Height - image.PlainHeight) * 0.5f);
					break;
				default:
					throw new ArgumentOutOfRangeException("imageStretch", "Unsupported image stretch value.");
			}

			return image;
		}

		/// <summary>
		/// Gets the size of the image.
		/// </summary>
		/// <param name="medium">The medium.</param>
		/// <returns>The size</returns>
		public SizeF GetImageSize(ImageMedium medium)
		{
			// This reads the full image from its bytes just to get its size. Unlike GetImage, it
			// is not virtual.
			var image = Image.GetInstance(medium.Data);

			var dimensions = new SizeF();
			if (image != null)
			{
				dimensions = new SizeF(image.PlainWidth, image.PlainHeight);
			}

			return dimensions;
		}

		/// <summary>
		/// Gets a resource image from the embedded resources.
		/// </summary>
		/// <param name="imageName">The resource name.</param>
		/// <returns>The image from the embedded resource.</returns>
		public virtual Image GetResourceImage(string imageName)
		{
			byte[] imageData = ResourceHelper.GetResourceBytes(imageName);
			return Image.GetInstance(imageData);
		}
	}
}
