/*
 * Names an enumeration type and holds its categories in a list that has no setter and is filled in
 * place.
 */
using System.Collections.Generic;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class EnumerationTypeInfo
	{
		private string _typeName;
		private IList<CategoryInfo> _categories;

		public EnumerationTypeInfo()
		{
			_categories = new List<CategoryInfo>();
		}

		public string TypeName
		{
			get { return _typeName; }
			set { _typeName = value; }
		}

		public IList<CategoryInfo> Categories
		{
			get { return _categories; }
		}
	}
}
