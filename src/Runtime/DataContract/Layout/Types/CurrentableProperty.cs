/*
 * Gives the non-generic CurrentableProperty base a serialized Value of whatever type T the caller
 * picks.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
	[DataContract(Namespace = @"http://www.blaise.com/layout/2013/03")]
	public class CurrentableProperty<T> : CurrentableProperty
    {
        [DataMember]
        public T Value { get; set; }
    }
}
