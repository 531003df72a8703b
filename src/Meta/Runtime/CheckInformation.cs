/*
 * Describes one array level of a CheckDefinition, with Index as the level. It delegates to the
 * owning check and narrows the parameters and index type to the levels below it.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime
{
	internal class CheckInformation : TypedObjectInformation, IMultiModeCheckInformation
	{
		private CheckDefinition _owner;
		private ParameterDefinitionCollection _parameters;

		internal CheckInformation(CheckDefinition owner, int index) : base(index)
		{
			_owner = owner;
		}

		public IParameterDefinitionCollection Parameters
		{
			get
			{
				// Built once from the owner's parameters starting at Index + 1, so for Index 0 and
				// three parameters it holds the second and third.
				if (_parameters == null)
				{
					_parameters = new ParameterDefinitionCollection
					              	{MetaEntity = _owner.MetaEntity};
					for (int i = (Index + 1); i < _owner.Parameters.Count; ++i)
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

		protected override TypedObjectDefinition Owner
		{
			get { return _owner; }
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

		internal IIndexType IndexType
		{
			get { return _owner.GetIndexType(Index + 1); }
		}

		public int? BaseCheckCount
		{
			get
			{
				if (this.TypeName.TypeStructure == TypeStructure.Array)
				{
					// Not cached. The item information supplies the next level's count, and a
					// missing MaxIndex or a null item count makes the result null.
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

		public IModeRoleTextsCollection ModeRoleTexts
		{
			get { return _owner.ModeRoleTexts; }
		}
	}
}
