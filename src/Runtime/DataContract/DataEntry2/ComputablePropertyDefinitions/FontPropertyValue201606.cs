/*
 * Constant font value for the PropertyValue201606 contract set. It carries a FontInfo and a
 * separate font name, each serialized as its own data member.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	using System.Runtime.Serialization;

	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	public class FontPropertyValue201606 : ConstantPropertyValue201606, IFontPropertyValue, IHasFontName
	{
		#region IFontPropertyValue Members

		/// <summary>
		/// If the element is missing, the property keeps its default.
		/// </summary>
		[DataMember]
		public FontInfo Value { get; set; }

		#endregion

		#region IHasFontName Members

		/// <summary>
		/// By default, data members are ordered alphabetically, so FontName is written before
		/// Value. Null when absent.
		/// </summary>
		[DataMember]
		public string FontName { get; set; }

		#endregion
	}
}

#pragma warning restore 1591
