/*
 * Reports the DeltaDate type structure and marks itself as not a value type; it adds nothing else
 * to BlaiseType.
 */
using PritaNor.Blaise.API.Meta;

namespace PritaNor.Blaise.Meta.Model
{
	public class DeltaDateType : BlaiseType
	{
		public DeltaDateType():base(){}
		public override TypeStructure TypeStructure
		{
			get { return TypeStructure.DeltaDate; }
		}
		public override bool IsValueType
		{
			get { return false; }
		}
	}
}
