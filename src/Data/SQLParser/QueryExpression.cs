using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// One query: SELECT (or FIELDFILTER) list, FROM, WHERE (or RECORDFILTER), GROUP BY and ORDER BY,
	/// with DISTINCT, TOP, LAST and OFFSET. The queries of a UNION are chained; All tells UNION ALL
	/// for the query it is set on.
	/// </summary>
	public sealed class QueryExpression : ChainedNode<QueryExpression>
	{
		private bool m_distinct;

		private bool m_all;

		private int? m_top;

		private int? m_last;

		private int? m_offset;

		private AliasedItem m_selectItems;

		private AliasedItem m_from;

		private IExpression m_where;

		private GroupByClause m_groupBy;

		private OrderExpression m_orderBy;

		public QueryExpression()
		{
		}

		public bool Distinct
		{
			get
			{
				return m_distinct;
			}
			set
			{
				m_distinct = value;
			}
		}

		public bool All
		{
			get
			{
				return m_all;
			}
			set
			{
				m_all = value;
			}
		}

		public int? Top
		{
			get
			{
				return m_top;
			}
			set
			{
				m_top = value;
			}
		}

		public int? Last
		{
			get
			{
				return m_last;
			}
			set
			{
				m_last = value;
			}
		}

		public int? Offset
		{
			get
			{
				return m_offset;
			}
			set
			{
				m_offset = value;
			}
		}

		public AliasedItem SelectItems
		{
			get
			{
				return m_selectItems;
			}
			set
			{
				m_selectItems = value;
			}
		}

		public AliasedItem From
		{
			get
			{
				return m_from;
			}
			set
			{
				m_from = value;
			}
		}

		public IExpression Where
		{
			get
			{
				return m_where;
			}
			set
			{
				m_where = value;
			}
		}

		public GroupByClause GroupBy
		{
			get
			{
				return m_groupBy;
			}
			set
			{
				m_groupBy = value;
			}
		}

		public OrderExpression OrderBy
		{
			get
			{
				return m_orderBy;
			}
			set
			{
				m_orderBy = value;
			}
		}

		/// <summary>
		/// The ORDER BY after a query expression sorts the whole of it, a UNION included, so it is
		/// kept on the first query.
		/// </summary>
		public void SetOrderBy(OrderExpression orderBy)
		{
			m_orderBy = orderBy;
		}

		#region ChainedNode members

		protected override QueryExpression CloneNode()
		{
			QueryExpression n = new QueryExpression();
			n.Distinct = m_distinct;
			n.All = m_all;
			n.Top = m_top;
			n.Last = m_last;
			n.Offset = m_offset;
			n.SelectItems = NodeUtil.Clone(m_selectItems);
			n.From = NodeUtil.Clone(m_from);
			n.Where = NodeUtil.Clone(m_where);
			n.GroupBy = NodeUtil.Clone(m_groupBy);
			n.OrderBy = NodeUtil.Clone(m_orderBy);
			return n;
		}

		protected override void TraverseChildren(IVisitor visitor)
		{
			NodeUtil.Traverse(m_selectItems, visitor);
			NodeUtil.Traverse(m_from, visitor);
			NodeUtil.Traverse(m_where, visitor);
			NodeUtil.Traverse(m_groupBy, visitor);
			NodeUtil.Traverse(m_orderBy, visitor);
		}

		#endregion
	}
}
