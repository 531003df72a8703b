/*
 * CustomProperty201606 form of the thickness property, in its own contract namespace. It shares
 * ICustomThicknessProperty and the Thickness type tag with the CustomProperty2 form.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2016/06")]
    public class CustomThicknessProperty201606 :
                 CustomProperty201606,
                 ICustomThicknessProperty
    {
    	public override CustomPropertyType GetCustomPropertyType()
		{
			return CustomPropertyType.Thickness;
		}

        [DataMember]
        public Thickness Value { get; set; }
    }
}
