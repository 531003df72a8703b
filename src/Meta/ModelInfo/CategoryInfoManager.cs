/*
 * Wraps a data-layer category store. Add flattens an enumeration type's categories into data-layer
 * rows, each tagged with the type name. Lookups by type name and code either pass straight through
 * or are copied back into CategoryInfo objects.
 */
using System;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class CategoryInfoManager
	{
		private DataLayer.ICategoryInfoManager _dataManager;

		internal CategoryInfoManager(DataLayer.ICategoryInfoManager datamanager)
		{
			_dataManager = datamanager;
		}

		public void Delete()
		{
			_dataManager.Delete();
		}

		public void Add(EnumerationTypeInfo value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			// One row is added per category, so an empty Categories list adds nothing.
			foreach (CategoryInfo category in value.Categories)
			{
				DataLayer.CategoryInfo dataCategory = new DataLayer.CategoryInfo();
				dataCategory.Code = category.Code;
				dataCategory.TypeName = value.TypeName;
				dataCategory.Content = category.Content;
				_dataManager.Add(dataCategory);
			}
		}

		public string GetContentByCode(string typeName, int code)
		{
			return _dataManager.GetContentByCode(typeName, code);
		}

		public CategoryInfo GetItemByCode(string typeName, int code)
		{
			// Only Code and Content are copied back, because CategoryInfo has no place for the
			// type name.
			DataLayer.CategoryInfo dataCategory = _dataManager.GetItemByCode(typeName, code);
			CategoryInfo category = new CategoryInfo();
			category.Code = dataCategory.Code;
			category.Content = dataCategory.Content;
			return category;
		}
	}
}
