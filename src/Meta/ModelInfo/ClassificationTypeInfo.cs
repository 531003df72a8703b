/*
 * Names a classification type and holds its top-level items in a list that has no setter and is
 * filled in place.
 */
using System.Collections.Generic;


namespace PritaNor.Blaise.Meta.ModelInfo
{
	public class ClassificationTypeInfo
	{
		private string _typeName;
		private IList<ClassificationItemInfo> _items;

		public ClassificationTypeInfo()
		{
			_items=new List<ClassificationItemInfo>();
		}

		public string TypeName
		{
			get { return _typeName; }
			set { _typeName = value; }
		}

		public IList<ClassificationItemInfo> Items
		{
			get { return _items; }
		}
	}
}
