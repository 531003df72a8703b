/*
 * A simple type that adds nothing to SimpleType except reporting its type structure as DeltaDate.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class DeltaDateType: SimpleType
	{
		#region Constructor
		public DeltaDateType(): base()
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
				return TypeStructure.DeltaDate;
			}
		}

		#endregion
	}
}
