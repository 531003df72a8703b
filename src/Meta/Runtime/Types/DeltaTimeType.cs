/*
 * A simple type that adds nothing to SimpleType except reporting its type structure as DeltaTime.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class DeltaTimeType: SimpleType
	{
		#region Constructor
		public DeltaTimeType(): base()
		{
		}
		#endregion

		#region Implementation of TypeBase

		/// <summary>
		/// Gets the TypeStructureEnum of this type.
		/// </summary>
		public override TypeStructure TypeStructure
		{
			get
			{
				return TypeStructure.DeltaTime;
			}
		}

		#endregion
	}
}
