/*
 * Holds the sub-items of a classification node and passes its classification type to each of them.
 * IsValid walks a code path one level per collection. At each level it matches the code through
 * FindCode's implicit numbering and recurses into the matched item's sub-items. At the end of the
 * path it checks the depth reached against the type's required depth.
 */
using PritaNor.Blaise.API.Meta;
using PritaNor.Blaise.Meta.Checksums;

namespace PritaNor.Blaise.Meta.Model
{
	internal class ClassificationItemCollection : CategoryCollection<ClassificationItem, IBaseClassificationItem>
		, IClassificationItemCollection
	{

		private IClassificationType _classificationType;

		internal ClassificationItemCollection()
			: base()
		{
		}

		#region IClassificationItemCollection Members

		internal void SetClassificationType(IClassificationType classificationType)
		{
			if (! object.ReferenceEquals(classificationType,_classificationType))
			{
				_classificationType = classificationType;
				for (int i = 0; i < this.Count; i++)
					this.GetItem(i).SetClassificationType(classificationType);
			}
		}

		#endregion 

		/// <summary>
		/// Numbers items the same way as the base IndexOf(int). Returns -1 when the code is not
		/// found.
		/// </summary>
		public int FindCode(int code)
		{
			int result = -1;
			int current = 0;
			for(int i=0;i<Count&&result<0;i++)
			{
				if (this[i].DefinedCode.HasValue)
					current = this[i].DefinedCode.Value;
				else current++;
				if (current == code)
					result = i;
			}
			return result;
		}

		/// <summary>
		/// Minimum needs depth to be at least Value, Any accepts every depth, and every other kind
		/// rejects. This reads _classificationType, so the type must already be set.
		/// </summary>
		private bool HasRequiredDepth(int depth)
		{
			switch (_classificationType.RequiredDepth.Kind)
			{
				case ValueTypes.ClassificationDepthKind.Minimum:
					return depth >= _classificationType.RequiredDepth.Value;
				case ValueTypes.ClassificationDepthKind.Any:
					return true;
				default: return false;
			}
		}

		/// <summary>
		/// Example: path {2,1} from depth 0 finds code 2, then recurses with depth 1 and finds code
		/// 1 in that item's sub-items. With depth 2, past the upper bound 1, item becomes the owner
		/// of that last collection, the item coded 1. The path is valid if that item has no
		/// sub-items or if depth 2 meets the requirement. An unknown code gives null and false.
		/// </summary>
		internal bool IsValid(int[] value, int depth, out IBaseClassificationItem item)
		{
			if (value.GetUpperBound(0) < depth)
			{
				item = this.Owner as IBaseClassificationItem;
				return (this.Count == 0) || HasRequiredDepth(depth);
			}
			else
			{
				int index = this.FindCode(value[depth]);
				if (index < 0)
				{
					item = null;
					return false;
				}
				else
					return this.GetItem(index).GetItems().IsValid(value,depth+1, out item);
			}
		}

		#region xml stuff
		protected internal override string XmlStartElementName
		{
			get
			{
				return "ClassificationItemCollection";
			}
		}
		#endregion

		internal IClassificationItem ItemsOwner
		{
			get { return this.Owner as IClassificationItem; }
		}

        /// <summary>
        /// Only ClassificationItem instances get the base context and this collection's
        /// classification type; other implementations are left alone.
        /// </summary>
        internal override void SetContext(IBaseClassificationItem item)
        {
            ClassificationItem ci = item as ClassificationItem;
            if (ci != null)
            {
                base.SetContext(item);
                ci.SetClassificationType(_classificationType);
            }
        }

		#region IChecksum Members

		internal void UpdateChecksum(Checksum checksum)
		{
			foreach (ClassificationItem i in this)
				i.UpdateChecksum(checksum);
		}

	#endregion

		public IBaseClassificationItem GetClassificationItem(int index)
		{
			return this.GetItem(index);
		}
	}

}
