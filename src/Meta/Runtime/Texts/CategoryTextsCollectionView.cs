/*
 * Presents a CategoryTextsCollection through one datamodel view by wrapping each entry, in the
 * same order, in a CategoryTextsView bound to that view and a scope. The positions of the view and
 * the source therefore match, so IndexOf can use the source's code index. The checksum is built
 * from the views, so it uses the role texts for the view's mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
	internal class CategoryTextsCollectionView : IdentifiableInterfaceCollection<CategoryTextsView, ICategoryTexts>, ICategoryTextsCollection
	{
		private CategoryTextsCollection _categorytexts;
		private PreparedDatamodelView _datamodelView;
		private IObjectScope _scope;


		internal CategoryTextsCollectionView(CategoryTextsCollection categorytexts, PreparedDatamodelView datamodelView, IObjectScope scope) :
			base(new List<CategoryTextsView>())
		{
			_categorytexts = categorytexts;
			_datamodelView = datamodelView;
			_scope = scope;
			// A null source gives an empty view.
			if (categorytexts != null)
			{
				foreach (CategoryTexts item in categorytexts)
				{
					this.Add(new CategoryTextsView(item, datamodelView, scope));
				}
			}
		}


		public int IndexOf(int code)
		{
			return _categorytexts.IndexOf(code);
		}


		internal void UpdateChecksum(Checksum checksum)
		{
			using (IEnumerator<ICategoryTexts> enumerator = this.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					(enumerator.Current as CategoryTextsView).UpdateChecksum(checksum);
				}
			}
		}
	}
}
