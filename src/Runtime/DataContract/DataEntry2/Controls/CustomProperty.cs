namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System;
	using System.Runtime.Serialization;

	using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
	using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

	/// <summary>
	/// A custom property that was defined on a layout object.
	/// </summary>
	/// <version>2014/09</version>
	[DataContract(Namespace = "http://www.datacollection.example/dataentry/2014/09")]
	public class CustomProperty
	{

		/// <summary>
		/// Gets or sets the name of property given by the user.
		/// </summary>
		/// <value> The name as given by the user. </value>
		[DataMember]
		public String Name { get; set; }

		/// <summary>
		/// Gets or sets the value as string.
		/// </summary>
		/// <remarks>
		/// This property should always return a valid string representation of the type given by <see cref="Kind"/> and provided by the user.
		/// </remarks>
		/// <value>
		/// The value as string.
		/// </value>
		[DataMember]
		public String ValueAsString { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="CustomPropertyKind"/> of the custom property.
		/// </summary>
		/// <value>
		/// The <see cref="CustomPropertyKind"/> of the custom property.
		/// </value>
		[DataMember]
		public CustomPropertyKind Kind { get; set; }

		/// <summary>
		/// Gets or sets the name of the type.
		/// </summary>
		/// <value>
		/// The name of the type of this CustomProperty.
		/// </value>
		/// <remarks>
		/// This value only has meaning when <see cref="Kind"/> is <see cref="CustomPropertyKind.CustomEnum"/> or <see cref="CustomPropertyKind.Text"/>.
		/// </remarks>
		[DataMember]
		public String TypeName { get; set; }

		/// <summary>
		/// Gets or sets the localized text.
		/// </summary>
		/// <value>
		/// The localized text.
		/// </value>
		[DataMember]
		public String SystemText { get; set; }
	}

}
