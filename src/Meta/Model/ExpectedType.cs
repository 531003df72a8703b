/*
 * Describes the type that an expression or value is expected to have, with one subclass each for
 * classification, set and enumeration types, told apart by Kind. The classification variant also
 * tracks a level counter and a current item. Items yields the type's top-level items until an item
 * is chosen, and that item's sub-items afterwards.
 */
namespace PritaNor.Blaise.Meta.Model
{
	public abstract class ExpectedType
	{
		public abstract ExpectedTypeKind Kind { get; }
	}

	public class ExpectedClassificationType : ExpectedType
	{
		private ClassificationType _blaiseType;
		private int _level;
		private IBaseClassificationItem _item;
		
		public ExpectedClassificationType(ClassificationType type)
		{
			_blaiseType = type;
			_level = 0;
			_item = null;
		}
		
		public override ExpectedTypeKind Kind
		{
			get { return ExpectedTypeKind.Classification; }
		}
		
		public ClassificationType BlaiseType
		{
			get { return _blaiseType; }
		}
		
		internal int Level
		{
			get { return _level; }
			set { _level = value; }
		}
		
		public IBaseClassificationItem Item
		{
			get { return _item; }
			set { _item = value; }
		}

		public ICategoryCollection<IBaseClassificationItem> Items
		{
			get {
				if (_item == null)
					return _blaiseType.Items;
				else
					return _item.Items;
			}
		}

		/// <summary>
		/// Callers advance this as they descend one level in the classification; the constructor
		/// starts it at 0.
		/// </summary>
		internal void IncLevel()
		{
			_level++;
		}
	}

	public class ExpectedSetType : ExpectedType
	{
		private SetType _blaiseType;

		public ExpectedSetType(SetType type)
		{
			_blaiseType = type;
		}

		public override ExpectedTypeKind Kind
		{
			get { return ExpectedTypeKind.Set; }
		}

		public SetType BlaiseType
		{
			get { return _blaiseType; }
		}
	}

	public class ExpectedEnumerationType : ExpectedType
	{
		private EnumerationType _blaiseType;

		public ExpectedEnumerationType(EnumerationType type)
		{
			_blaiseType = type;
		}

		public override ExpectedTypeKind Kind
		{
			get { return ExpectedTypeKind.Enumeration; }
		}

		public EnumerationType BlaiseType
		{
			get { return _blaiseType; }
		}
	}
}
