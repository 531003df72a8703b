/*
 * A user type name whose name structure is reported as Datamodel. Both constructors pass straight
 * through to UserTypeName.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class DatamodelTypeName: UserTypeName, IDatamodelTypeName
	{
		internal DatamodelTypeName(): base()
		{
		}

		internal DatamodelTypeName(TypeStructure typeStructure): base(typeStructure)
		{
		}

		#region Implementation of ITypeName

		public override TypeNameStructure TypeNameStructure
		{
			get
			{
				return TypeNameStructure.Datamodel;
			}
		}

		#endregion
	}
}
