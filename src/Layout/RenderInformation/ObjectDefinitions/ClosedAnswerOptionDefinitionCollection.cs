/*
 * Presents a field's categories followed by its special answers as one read-only sequence of
 * answer options, without copying either collection. Enumeration converts each collection to the
 * common base type and merges the two, or enumerates only the special answers when there are no
 * categories. The indexer and Count put the categories first and the special answers after them. A
 * null category collection counts as empty, but the special answers are expected to be present.
 */
using System.Collections;
using System.Collections.Generic;

using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
	public class ClosedAnswerOptionDefinitionCollection : IEnumerable<ClosedAnswerOptionDefinition>
	{
		#region Private fields
		private BaseCategoryDefinitionCollection _categories;
		private SpecialAnswerDefinitionCollection _specialAnswers;
		#endregion

		#region Constructor
		internal ClosedAnswerOptionDefinitionCollection(BaseCategoryDefinitionCollection categories, SpecialAnswerDefinitionCollection specialAnswers)
		{
			this._categories = categories;
			this._specialAnswers = specialAnswers;
		}
		#endregion

		#region Public Methods
		public IEnumerator<ClosedAnswerOptionDefinition> GetEnumerator()
		{
			// Skips the merge when there are no categories, so a null category collection is never
			// wrapped or enumerated.
			if (this._categories == null || this._categories.Count == 0)
			{
				return this.GetSpecialAnswers().GetEnumerator();
			}
			return new MergeEnumerable<ClosedAnswerOptionDefinition>(this.GetCategories(), this.GetSpecialAnswers()).GetEnumerator();
		}
		#endregion

		#region IEnumerable Members
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		#endregion

		#region Private methods
		private IEnumerable<ClosedAnswerOptionDefinition> GetCategories()
		{
			return new EnumerableConvertor<BaseCategoryDefinition, ClosedAnswerOptionDefinition>(this._categories);
		}

		private IEnumerable<ClosedAnswerOptionDefinition> GetSpecialAnswers()
		{
			return new EnumerableConvertor<SpecialAnswerDefinition, ClosedAnswerOptionDefinition>(this._specialAnswers);
		}
		#endregion

		#region Public Properties
		public int Count
		{
			get { return this.CategoryCount + this._specialAnswers.Count; }
		}
		/// <summary>
		/// Gets the Count of Categories in this collection.
		/// </summary>
		private int CategoryCount
		{
			get
			{
				if (this._categories == null)
				{
					return 0;
				}
				return this._categories.Count;
			}
		}
		/// <summary>
		/// Gets the item at the specified index.
		/// </summary>
		public ClosedAnswerOptionDefinition this[int index]
		{
			get
			{
				// Example: with 3 categories, index 4 maps to special answer 1 and index 2 maps to
				// category 2.
				if (index >= this.CategoryCount)
				{
					return this._specialAnswers[index - this.CategoryCount];
				}
				return this._categories[index];
			}
		}
		public bool CanHaveEmptyItems
		{
			// With no category collection the result is false, whatever the special answers hold.
			get { return this._categories != null ? this._categories.CanHaveEmptyItems : false; }
		}
		#endregion
	}
}
