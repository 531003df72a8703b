/*
 * Contract for rich-text controls holding integer-keyed media elements alongside an Android
 * spannable text builder.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Measurement;
using Android.Text;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
	public interface IMediaControl : IContainsRichText
	{
		Dictionary<int, MediaElement> Media { get; }

		bool ContainsMedia { get; }

		SpannableStringBuilder StringBuilder { get; set; }
	}
}
