using System;
using iTextSharp.text;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using HorizontalAlignment = PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment;
using VerticalAlignment = PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment;
using PritaNor.Blaise.Layout.ControlsPdf;
using PritaNor.Blaise.Layout.ControlsPdf.Extensions;
using PritaNor.Blaise.Layout.ControlsPdf.Events;
using PritaNor.Blaise.Layout.ControlsPdf.Interfaces;

namespace PritaNor.Blaise.Layout.ControlsPdf.Adapters
{
	/// <summary>
	/// Adapts the various alignment enums from the library framework to the corresponding enums in the render library.
	/// If the library does not define a suitable render counterpart the most appropriate value is returned (usually center or left).
	/// </summary>
	public class AlignmentAdapter
	{
		#region static fields
		/// <summary>
		/// Creates the default instance for the alignment adapter functionality.
		/// </summary>
		// ReSharper disable once ObjectCreationAsStatement
		static AlignmentAdapter() { Instance = new AlignmentAdapter(); }
		#endregion

		#region protected constructors
		/// <summary>
		/// Prevents the class from being constructed externally.
		/// </summary>
		protected AlignmentAdapter() { }
		#endregion

		/// <summary>
		/// The protected setter lets a subclass install itself as the shared instance. Every caller
		/// that goes through Instance then gets the override.
		/// </summary>
		public static AlignmentAdapter Instance { get; protected set; }

		#region public methods
		/// <summary>
		/// Converts a library horizontal alignment value to a render counterpart.
		/// </summary>
		/// <param name="alignment">The alignment to convert.</param>
		/// <returns>The corresponding render alignment.</returns>
		public virtual int Convert(HorizontalAlignment alignment)
		{
			switch (alignment)
			{
				case HorizontalAlignment.Center:
					// Element constants are iTextSharp int codes, which is why the method returns
					// int rather than an enum.
					return Element.ALIGN_CENTER;

				case HorizontalAlignment.Left:
					return Element.ALIGN_LEFT;

				case HorizontalAlignment.Right:
					return Element.ALIGN_RIGHT;

				default:
					// Any unmapped value, such as a stretch or justify member if the enum has one,
					// falls back to left alignment.
					return Element.ALIGN_LEFT;
			}
		}

		/// <summary>
		/// Converts a library vertical alignment value to a render counterpart.
		/// </summary>
		/// <param name="alignment">The alignment to convert.</param>
		/// <returns>The corresponding render alignment.</returns>
		public virtual int Convert(VerticalAlignment alignment)
		{
			switch (alignment)
			{
				case VerticalAlignment.Center:
					return Element.ALIGN_MIDDLE;

				case VerticalAlignment.Top:
					return Element.ALIGN_TOP;

				case VerticalAlignment.Bottom:
					return Element.ALIGN_BOTTOM;

				default:
					// Any unmapped vertical value falls back to top alignment. RenderTextAligned
					// pairs with this by leaving the rectangle unchanged for other values.
					return Element.ALIGN_TOP;
			}
		}
		#endregion
	}
}
