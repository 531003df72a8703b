/*
 * Custom property holding a serialized Thickness on CustomProperty2. It reports Thickness as its
 * type, so callers reach Value through ICustomThicknessProperty without knowing which base family
 * they have.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2014/12")]
    public class CustomThicknessProperty :
                 CustomProperty2,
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
