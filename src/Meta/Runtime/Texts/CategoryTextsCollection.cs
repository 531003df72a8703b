/*
 * Keeps the CategoryTexts of one enumeration in insertion order and adds an index from category
 * code to position. Init builds one entry per old category, giving each the collection's
 * MetaEntity and ObjectScope before that entry's own Init. Add is the one place the code index is
 * updated. UpdateChecksum walks the entries in list order.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
	internal class CategoryTextsCollection : IdentifiableSerializableMetaEntityScopeCollection<CategoryTexts, ICategoryTexts>, ICategoryTextsCollection
	{
		/// <summary>
		/// Maps category code to the item's position in the list, kept sorted by code.
		/// </summary>
		private SortedList<int, int> _codeIndexes;


		internal CategoryTextsCollection()
			: base(false)
		{
			_codeIndexes = new SortedList<int, int>();
		}


		internal void Init(ICategoryCollection<IBaseCategory> categories, Types.EnumTextType textType, Types.IHasGetTextType hasGetTextType)
		{
			foreach (IBaseCategory oldCategory in categories)
			{
				// MetaEntity and ObjectScope are set before Init, because CategoryTexts.Init hands
				// them to its role-text collections.
				CategoryTexts example = new CategoryTexts();
				example.MetaEntity = this.MetaEntity;
				example.ObjectScope = this.ObjectScope;
				example.Init(oldCategory, textType, hasGetTextType);
				this.Add(example);
			}
		}
		/// <summary>
		/// Records Count - 1 as the new item's position, which holds because the item was just
		/// appended. A second item with the same code makes SortedList.Add throw ArgumentException.
		/// </summary>
		public override void Add(ICategoryTexts item)
		{
			base.Add(item);
			_codeIndexes.Add(item.Code, base.Count - 1);
		}

		/// <summary>
		/// Returns the list position for a category code, or -1 if no item has it. For example,
		/// after adding codes 3 and 7 in that order, IndexOf(7) is 1 and IndexOf(5) is -1.
		/// </summary>
		public int IndexOf(int code)
		{
			if (_codeIndexes.ContainsKey(code))
				return _codeIndexes[code];
			return -1;
		}

		#region SerializableObjectCollection<...> Overrides

		protected override string XmlStartElementName
		{
			get
			{
				return "CategoryTextsCollection";
			}
		}


		/// <summary>
		/// Returns a fresh item only when the reader is on a CategoryTexts start element; otherwise
		/// it returns null.
		/// </summary>
		protected override CategoryTexts GetNextItem(XmlReader reader)
		{
			CategoryTexts example = new CategoryTexts();
			if (example.IsStartElement(reader))
				return example;
			else
				return null;
		}
		#endregion

		/// <summary>
		/// Each entry decides for itself whether it adds anything; see
		/// CategoryTexts.UpdateChecksum.
		/// </summary>
		internal void UpdateChecksum(Checksum checksum)
		{
			using (IEnumerator<ICategoryTexts> enumerator = this.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					(enumerator.Current as CategoryTexts).UpdateChecksum(checksum);
				}
			}
		}

		#region ICategoryTextsCollection Members

		int ICategoryTextsCollection.Count { get { return base.Count; } }


		ICategoryTexts ICategoryTextsCollection.this[int Index] { get { return this[Index]; } }

		#endregion
	}
}
