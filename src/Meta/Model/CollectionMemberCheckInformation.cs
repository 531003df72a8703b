/*
 * Provides check information for a member picked out of a collection expression. It passes most
 * queries on to the check information of that collection expression. When collection members are
 * nested, each collectionInfo can itself be a CollectionMemberCheckInformation, so checkdefinition
 * and ParameterIndex recurse down that chain. Parameters hides the first of the collection's
 * parameters, and BaseCheckCount multiplies the index counts of the parameters that remain.
 */
namespace PritaNor.Blaise.Meta.Model
{
	using System.Collections.Generic;

	using PritaNor.Blaise.Meta.Identification;

	using PritaNor.Blaise.Shared.Util;
	using PritaNor.Blaise.Shared.Resources.Exceptions;
	using PritaNor.Blaise.Meta.ValueTypes;
	using PritaNor.Blaise.Shared.Resources;
	using PritaNor.Blaise.Shared.Collections;

	/// <exclude />
	internal class CollectionMemberCheckInformation : ICheckInformation
	{
		CollectionMember _collectionMember;
		EnumerableSubsetObject<IMetaDefinition> _checkParameters;

		internal CollectionMemberCheckInformation(CollectionMember collectionMember)
		{
			_collectionMember = collectionMember;
		}

		/// <summary>
		/// The member's collection is cast directly to IExpression, so a collection that does not
		/// implement it throws InvalidCastException here.
		/// </summary>
		internal ICheckInformation collectionInfo
		{
			get { return ((IExpression)_collectionMember.Collection).CheckInformation; }
		}

		/// <summary>
		/// Walks down the nested members until it reaches a CheckDefinition. It returns null when
		/// the chain ends in some other kind of check information.
		/// </summary>
		internal CheckDefinition checkdefinition
		{
			get
			{
				CheckDefinition def = collectionInfo as CheckDefinition;
				if (def == null)
				{
					CollectionMemberCheckInformation coll = collectionInfo as CollectionMemberCheckInformation;
					
					if (coll != null)
					{
						def = coll.checkdefinition;	
					}
				}


				return def;

			}
		}

		/// <summary>
		/// Gives the nesting depth: 1 for a member of a plain check, 2 for a member of a member,
		/// and so on.
		/// </summary>
		internal int ParameterIndex
		{
			get
			{
				CollectionMemberCheckInformation coll = collectionInfo as CollectionMemberCheckInformation;

				if (coll != null)
					return coll.ParameterIndex + 1;
				return 1;
			}
		}

		#region ICheckInformation Members

		public string Name
		{
			get { return _collectionMember.ToString(); }
		}

		public IConditionInformation Condition
		{
			get { return collectionInfo.Condition; }
		}

		public IBlaiseType BlaiseType
		{
			get { return _collectionMember.BlaiseType; }
		}

		public IEnumerable<IMetaDefinition> Parameters
		{
			get
			{
				// The subset is built once, on first access, and then reused. StartIndex 1 skips
				// the parameter at position 0 of the collection's list.
				if (_checkParameters == null)
				{
					_checkParameters = new EnumerableSubsetObject<IMetaDefinition>(collectionInfo.Parameters.GetEnumerator());
					_checkParameters.StartIndex = 1;
				}
				return _checkParameters;
			}
		}

		public int BaseCheckCount
		{
			get
			{
				// Starts at 1, so an empty parameter list gives 1. For example, parameters with
				// index counts 3 and 4 give 12. Null entries are skipped.
				int count = 1;
				foreach (IParameterDefinition param in Parameters)
				{
					if (param != null)
					{
						count = count * TypeUtils.IndexCount(param.BlaiseType);
					}
				}
				return (count);
			}
		}

		public IIndexType GetIndexType(int parameterIndex)
		{
			if (collectionInfo != null)
			{
				return collectionInfo.GetIndexType(parameterIndex);
			}
			return (null);
		}

		public IBaseNameScope DefinitionOwner
		{
			get { return collectionInfo.DefinitionOwner; }
		}


		#endregion

	}
}
