/*
 * Reports the DeltaTime type structure and marks itself as not a value type; it adds nothing else
 * to BlaiseType.
 */
using PritaNor.Blaise.API.Meta;

namespace PritaNor.Blaise.Meta.Model
{
	public class DeltaTimeType : BlaiseType
	{
		public DeltaTimeType():base(){}
		public override TypeStructure TypeStructure
		{
			get { return TypeStructure.DeltaTime; }
		}
		public override bool IsValueType
		{
			get { return false; }
		}
	}
}
