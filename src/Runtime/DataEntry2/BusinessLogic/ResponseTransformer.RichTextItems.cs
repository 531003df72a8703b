/*
 * Turns layout rich-text items into the versioned DataEntry2 contract rich-text items, one
 * converter per contract version. Each single-item converter copies Name and hands RichText to the
 * overload of the same name for that version. The list converters call the single-item converter
 * once per element. Versions 6 and 5 also pass a caller's font definition and alignment into the
 * text conversion; versions 4, 3 and 2 pass the enum's default alignment instead.
 */
using System.Collections.Generic;

using Controls = PritaNor.Blaise.Layout.Controls;
using DataEntry2Controls = PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
	public static partial class ResponseTransformer
	{
		/// <summary>
		/// Convert201603(item.RichText) is chosen by its argument type, so it goes to the rich-text
		/// overload and does not call this method again. A null item throws NullReferenceException
		/// when Name is read.
		/// </summary>
		internal static DataEntry2Controls.RichTextItem201603 Convert201603(Controls.RichTextItem item)
		{
			return new DataEntry2Controls.RichTextItem201603
			{
				Name = item.Name,
				Text = Convert201603(item.RichText)
			};
		}
		
		/// <summary>
		/// Same pattern for the 201511 contract: Name is copied as is and the text is converted by
		/// the 201511 rich-text overload.
		/// </summary>
		internal static DataEntry2Controls.RichTextItem201511 Convert201511(Controls.RichTextItem item)
		{
			return new DataEntry2Controls.RichTextItem201511
			{
				Name = item.Name,
				Text = Convert201511(item.RichText)
			};
		}
		
		/// <summary>
		/// Version 8 takes no font or alignment; only the item's own Name and RichText feed the
		/// result.
		/// </summary>
		internal static DataEntry2Controls.RichTextItem8 Convert8(Controls.RichTextItem item)
		{
			return new DataEntry2Controls.RichTextItem8
			{
				Name = item.Name,
				Text = Convert8(item.RichText)
			};
		}

		/// <summary>
		/// Version 7 follows the same two-field copy as version 8.
		/// </summary>
		internal static DataEntry2Controls.RichTextItem7 Convert7(Controls.RichTextItem item)
		{
			return new DataEntry2Controls.RichTextItem7
			{
				Name = item.Name,
				Text = Convert7(item.RichText)
			};
		}

		/// <summary>
		/// The font definition and alignment come from the caller and are passed to the text
		/// conversion unchanged; the item supplies only Name and RichText.
		/// </summary>
		internal static DataEntry2Controls.RichTextItem6 Convert6(Controls.RichTextItem item, Layout.Types.StyleableFontDefinition fontDefinition, Layout.Types.HorizontalAlignment alignment)
		{
			return new DataEntry2Controls.RichTextItem6
			{
				Name = item.Name,
				Text = Convert6(item.RichText, fontDefinition, alignment)
			};
		}

		/// <summary>
		/// Same as Convert6 but builds the version 5 contract item.
		/// </summary>
		internal static DataEntry2Controls.RichTextItem5 Convert5(Controls.RichTextItem item, Layout.Types.StyleableFontDefinition fontDefinition, Layout.Types.HorizontalAlignment alignment)
		{
			return new DataEntry2Controls.RichTextItem5
			{
				Name = item.Name,
				Text = Convert5(item.RichText, fontDefinition, alignment)
			};
		}

		/// <summary>
		/// default(HorizontalAlignment) is the enum's zero value, so every version 4 item gets the
		/// same fixed alignment and callers cannot choose one.
		/// </summary>
		internal static DataEntry2Controls.RichTextItem4 Convert4(Controls.RichTextItem item)
		{
			return new DataEntry2Controls.RichTextItem4
			{
				Name = item.Name,
				Text = Convert4(item.RichText, default(Layout.Types.HorizontalAlignment))
			};
		}

		/// <summary>
		/// Version 3 also forces the default alignment, as version 4 does.
		/// </summary>
		internal static DataEntry2Controls.RichTextItem3 Convert3(Controls.RichTextItem item)
		{
			return new DataEntry2Controls.RichTextItem3
			{
				Name = item.Name,
				Text = Convert3(item.RichText, default(Layout.Types.HorizontalAlignment))
			};
		}

		/// <summary>
		/// Builds the unsuffixed RichTextItem contract type, which is the result for version 2.
		/// </summary>
		internal static DataEntry2Controls.RichTextItem Convert2(Controls.RichTextItem item)
		{
			return new DataEntry2Controls.RichTextItem
			{
				Name = item.Name,
				Text = Convert2(item.RichText, default(Layout.Types.HorizontalAlignment))
			};
		}

		/// <summary>
		/// The output keeps the input's order and count, one entry per item. An empty list gives an
		/// empty list, and a null list throws when the foreach starts.
		/// </summary>
		internal static List<DataEntry2Controls.RichTextItem201606> Convert201606(List<Controls.RichTextItem> items)
		{
			var converted = new List<DataEntry2Controls.RichTextItem201606>();
			
			foreach (var item in items)
			{
				converted.Add(Convert201606(item));
			}

			return converted;
		}
		
		
		internal static List<DataEntry2Controls.RichTextItem201603> Convert201603(List<Controls.RichTextItem> items)
		{
			var converted = new List<DataEntry2Controls.RichTextItem201603>();
			
			foreach (var item in items)
			{
				converted.Add(Convert201603(item));
			}

			return converted;
		}

		internal static List<DataEntry2Controls.RichTextItem201511> Convert201511(List<Controls.RichTextItem> items)
		{
			var converted = new List<DataEntry2Controls.RichTextItem201511>();
			
			foreach (var item in items)
			{
				converted.Add(Convert201511(item));
			}

			return converted;
		}
		
		internal static List<DataEntry2Controls.RichTextItem8> Convert8(List<Controls.RichTextItem> items)
		{
			var converted = new List<DataEntry2Controls.RichTextItem8>();
			
			foreach (var item in items)
			{
				converted.Add(Convert8(item));
			}

			return converted;
		}

		internal static List<DataEntry2Controls.RichTextItem7> Convert7(List<Controls.RichTextItem> items)
		{
			var converted = new List<DataEntry2Controls.RichTextItem7>();
			
			foreach (var item in items)
			{
				converted.Add(Convert7(item));
			}

			return converted;
		}

		/// <summary>
		/// All items share the same font definition and alignment; nothing is chosen per item.
		/// </summary>
		internal static List<DataEntry2Controls.RichTextItem6> Convert6(List<Controls.RichTextItem> items, Layout.Types.StyleableFontDefinition fontDefinition, Layout.Types.HorizontalAlignment alignment)
		{
			var converted = new List<DataEntry2Controls.RichTextItem6>();
			
			foreach (var item in items)
			{
				converted.Add(Convert6(item, fontDefinition, alignment));
			}

			return converted;
		}

		internal static List<DataEntry2Controls.RichTextItem5> Convert5(List<Controls.RichTextItem> items, Layout.Types.StyleableFontDefinition fontDefinition, Layout.Types.HorizontalAlignment alignment)
		{
			var converted = new List<DataEntry2Controls.RichTextItem5>();
			
			foreach (var item in items)
			{
				converted.Add(Convert5(item, fontDefinition, alignment));
			}

			return converted;
		}

		/// <summary>
		/// Each element goes through Convert4, so all of them get the default alignment.
		/// </summary>
		internal static List<DataEntry2Controls.RichTextItem4> Convert4(List<Controls.RichTextItem> items)
		{
			var converted = new List<DataEntry2Controls.RichTextItem4>();
			
			foreach (var item in items)
			{
				converted.Add(Convert4(item));
			}

			return converted;
		}
		
		internal static List<DataEntry2Controls.RichTextItem3> Convert3(List<Controls.RichTextItem> items)
		{
			var converted = new List<DataEntry2Controls.RichTextItem3>();
			
			foreach (var item in items)
			{
				converted.Add(Convert3(item));
			}

			return converted;
		}

		/// <summary>
		/// The result is a list of the unsuffixed RichTextItem type, one entry per input item.
		/// </summary>
		internal static List<DataEntry2Controls.RichTextItem> Convert2(List<Controls.RichTextItem> items)
		{
			var converted = new List<DataEntry2Controls.RichTextItem>();
			
			foreach (var item in items)
			{
				converted.Add(Convert2(item));
			}

			return converted;
		}
	}
}
