namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Summary description for SingleChild.
	/// </summary>
	/// <remarks>
	/// IChildren for Items which have one optional child
	/// </remarks>
	internal class SingleChild : IChildren
	{

		#region Data

		private MetaObject _child;
		#endregion Data

		internal SingleChild(MetaObject child)
		{
			_child	= child;
		}

		#region IChildren Members

		public int Count
		{
			get
			{
				// Always reports one child, even when that child is null.
				return 1;
			}
		}

		public IMetaObject GetChild(int index)
		{
			return (index == 0) ? _child : null;
		}

		#endregion

	}
}
