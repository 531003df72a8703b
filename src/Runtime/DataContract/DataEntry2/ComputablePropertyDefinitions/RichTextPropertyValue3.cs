/*
 * Wraps fixed rich text stored as RichText6 and exposes it through the IRichText interface, so
 * callers can read any version's text the same way.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using System.Runtime.Serialization;

	using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
	public class RichTextPropertyValue3 : ConstantPropertyValue3, IRichTextPropertyValue
	{
		#region IRichTextPropertyValue Members

		/// <summary>
		/// Serialized as the concrete type; null when absent.
		/// </summary>
		[DataMember]
		public RichText6 Value { get; set; }

		/// <summary>
		/// Returns the same object as Value, typed as IRichText; null if Value is null.
		/// </summary>
		public IRichText GetValue()
		{
			return this.Value;
		}

		#endregion
	}
}

#pragma warning restore 1591
