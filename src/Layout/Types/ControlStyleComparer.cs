using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Types
{
	/// <summary>
	/// Comparer for ControlStyle
	/// </summary>
	public class ControlStyleComparer : IComparer<ControlStyle>
	{
		/// <summary>
		/// The constructor is private; use Instance.
		/// </summary>
		ControlStyleComparer()
		{
		}


        static ControlStyleComparer _instance = new ControlStyleComparer();

        /// <summary>
        /// Instance of ControlStyleComparer
        /// </summary>
		public static ControlStyleComparer Instance
		{
			get
			{
				return _instance;
			}
		}

		/// <summary>
		/// Compare by number of property styles, then by the property styles in order
		/// </summary>
		/// <seealso cref="IComparer&lt;ControlStyle&gt;.Compare"/>
        /// <seealso cref="System.Collections.Generic.IComparer{PritaNor.Blaise.Layout.Types.ControlStyle}"/>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <returns>0 if equal</returns>
		public int Compare(ControlStyle x, ControlStyle y)
		{
			int xc = x.Count;
			int yc = y.Count;
			// A style with fewer entries sorts first; for example, counts 2 and 3 give -1.
			int result = xc - yc;
			if (0 == result)
			{
				// Entries are compared pairwise in name order, and the first difference decides.
				for (int i = 0; 0 == result && i < xc; ++i)
				{
					result = PropertyStyleComparer.Instance.Compare(x[i], y[i]);
				}
			}
			return result;
		}
	}
}
