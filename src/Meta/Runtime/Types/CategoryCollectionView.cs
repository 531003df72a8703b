/*
 * Presents a category collection through a datamodel view by wrapping each category in a
 * CategoryView, in the same order. Code lookups and the code range are answered by the underlying
 * collection.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types {
  internal class CategoryCollectionView : IdentifiableInterfaceCollection<CategoryView, ICategory>, ICategoryCollection {
    private CategoryCollection _categories;

    /// <summary>
    /// The wrappers are made once here, so positions from IndexOf line up with this list only for
    /// categories present at construction.
    /// </summary>
    internal CategoryCollectionView(CategoryCollection categories, PreparedDatamodelView datamodelView) : base(new List<CategoryView>()){
      _categories = categories;
      foreach (Category category in categories) {
        Add(new CategoryView(category, datamodelView));
      }
    }    

    public int IndexOf(int code) {
      return _categories.IndexOf(code);
    }
    
    #region INumericCollection

    public int? MinValue {
      get {
        return _categories.MinValue;
      }
    }

    public int? MaxValue {
      get {
        return _categories.MaxValue;
      }
    }

    #endregion

  }
}
