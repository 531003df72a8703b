/*
 * Abstract base for string-valued custom properties on CustomProperty201606. It reports String as
 * the type and leaves the kind to each subclass.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	/// <summary>
	/// Each listed type derives from this class. The serializer accepts only these eight in place
	/// of CustomStringProperty201606, so a new subclass must be added here too.
	/// </summary>
	[DataContract(Namespace = @"http://www.blaise.com/layout/2016/06")]
    [KnownType(typeof(CustomVideoProperty201606))]
    [KnownType(typeof(CustomAudioProperty201606))]
    [KnownType(typeof(CustomFontProperty201606))]
    [KnownType(typeof(CustomDocumentProperty201606))]
    [KnownType(typeof(CustomImageProperty201606))]
    [KnownType(typeof(CustomTextProperty201606))]
    [KnownType(typeof(CustomUnspecifiedProperty201606))]
    [KnownType(typeof(CustomControlProperty201606))]
    public abstract class CustomStringProperty201606 : 
                 CustomProperty201606,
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
