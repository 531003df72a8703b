/*
 * Abstract base for string-valued custom properties on CustomProperty2. The type tag it reports is
 * String, and each subclass names its finer kind through GetCustomPropertyKind.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	/// <summary>
	/// The KnownType list lets the serializer accept these subclasses wherever CustomStringProperty
	/// is declared. A new subclass left out of this list fails to deserialize in that place.
	/// </summary>
	[DataContract(Namespace = @"http://www.blaise.com/layout/2014/12")]
    [KnownType(typeof(CustomUnspecifiedProperty))]
    [KnownType(typeof(CustomFontProperty))]
    [KnownType(typeof(CustomDocumentProperty))]
    [KnownType(typeof(CustomControlProperty))]
    [KnownType(typeof(CustomTextProperty))]
    [KnownType(typeof(CustomImageProperty))]
    [KnownType(typeof(CustomAudioProperty))]
    [KnownType(typeof(CustomVideoProperty))]
    public abstract class CustomStringProperty : 
                 CustomProperty2,
                 ICustomStringProperty
    {
    	public abstract CustomPropertyKind2 GetCustomPropertyKind();

    	public override CustomPropertyType GetCustomPropertyType()
		{
			return CustomPropertyType.String;
		}

        [DataMember]
        public string Value { get; set; }  
    }
}
