/*
 * Counterpart of CheckInformation over a CheckDefinitionView. Level _index reads its type, index
 * type and parameters from the view, and asks the view for the information of level _index + 1.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime
{
	internal class CheckInformationView : ICheckInformation
	{
		private CheckDefinitionView _owner;
		private int _index;
		private ParameterDefinitionCollection _parameters;

		internal CheckInformationView(CheckDefinitionView owner, int index)
		{
			_owner = owner;
			_index = index;
		}

		public IParameterDefinitionCollection Parameters
		{
			get
			{
				if (_parameters == null)
				{
					_parameters = new ParameterDefinitionCollection
					              	{MetaEntity = _owner.MetaEntity as BasePreparedMetaEntity};
					// Parameters after _index are kept, as in CheckInformation, and the list is
					// built once.
					for (int i = (_index + 1); i < _owner.Parameters.Count; ++i)
					{
						_parameters.Add(_owner.Parameters[i]);
					}
				}
				return _parameters;
			}
		}

		public ICondition Condition
		{
			get { return _owner.Condition; }
		}

		public ITextCollection Texts
		{
			get { return _owner.Texts; }
		}

		public IRoleTextsCollection RoleTexts
		{
			get { return _owner.RoleTexts; }
		}

		public IObjectScope ObjectScope
		{
			get { return _owner.ObjectScope; }
		}

		public IBaseTypeName TypeName
		{
			get { return _owner.GetType(_index); }
		}

		internal IIndexType IndexType
		{
			get { return _owner.GetIndexType(_index + 1); }
		}

		public ITypedObjectInformation GetItemInformation()
		{
			if (this.TypeName.TypeStructure == TypeStructure.Array)
			{
				// Walking down the levels stops where a level's type is not an array.
				return _owner.GetObjectInformation(_index + 1);
			}

			return null;
		}

		public int? BaseCheckCount
		{
			get
			{
				if (this.TypeName.TypeStructure == TypeStructure.Array)
				{
					// Multiplies the index range by the next level's count: with MinIndex 0,
					// MaxIndex 1 and a next level that is not an array, this gives (1 + 1 - 0) * 1
					// = 2. A missing MaxIndex gives null.
					return
						IndexType.MaxIndex.HasValue
							? (IndexType.MaxIndex.Value + 1 - IndexType.MinIndex) *
							  (GetItemInformation() as ICheckInformation).BaseCheckCount
							: null;
				}
				return 1;
			}
		}

		public int ID
		{
			get { return _owner.ID; }
		}

		public ObjectStructure ObjectStructure
		{
			get { return _owner.ObjectStructure; }
		}

		public IBasePreparedMetaEntity MetaEntity
		{
			get { return _owner.MetaEntity; }
		}
	}
}
