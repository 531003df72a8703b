/*
 * Holds the ranges of one enumeration set, and can list their codes, copy them with clones, and
 * read each item from XML as an enum range.
 */
using System.Collections.Generic;

using PritaNor.Blaise.Meta.Runtime.Types;

using IEnumType = PritaNor.Blaise.Meta.Runtime.Types.IEnumerationType;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	class EnumRangeCollection : RangeCollection<EnumRange, int, IEnumRange>, IEnumRangeCollection
	{
		/// <summary>
		/// Set by EnumRangeCollectionExpression when it resolves the set's member type; ToSet
		/// passes it on to every range.
		/// </summary>
		private IEnumType _enumType;
		#region Base methods
		protected override EnumRange GetNextItem(System.Xml.XmlReader reader)
		{
			return EnumRange.EnumRangeAhead(reader);
		}
		#endregion
		#region Internal properties
		internal IEnumType EnumType
		{
			get { return _enumType; }
			set { _enumType = value; }
		}
		#endregion
		#region Public methods
		public int[] ToSet()
		{
			List<int> result = new List<int>();
			// Each range appends its codes in collection order.
			foreach (EnumRange range in this)
			{
				range.AddElements(result, EnumType);
			}
			return result.ToArray();
		}
		#endregion
		#region Internal methods
		internal void CopyTo(EnumRangeCollection target)
		{
			// A null target is ignored; every range is cloned, so the two collections share no
			// range objects.
			if (target != null)
			{
				foreach (EnumRange range in this)
				{
					target.Add(range.Clone() as EnumRange);
				}
			}
		}
		#endregion
		#region Interface members
		IEnumRange IRangeCollection<IEnumRange, int>.this[int index]
		{
			get { return base[index]; }
		}
		int IRangeCollection.Count
		{
			get { return base.Count; }
		}
		#endregion
	}
}
