/*
 * Walks a table group column by column and yields the route item that heads each column. The
 * enumerable hands out a fresh enumerator for each pass and caches the count from its first full
 * walk. The enumerator keeps a row index into the table group's route items and a column index.
 * The first step yields row 0's first child, or row 0 itself when that row has no columns. Each
 * later step raises the column index and moves forward through the rows until one has a child at
 * that index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
	internal class ColumnHeaderEnumerable : IRouteItemDefinitionCollection
	{
		#region Private fields
		private TableGroupDefinition _tableGroup;
		private int _count;
		#endregion

		#region Internal methods
		internal ColumnHeaderEnumerable(TableGroupDefinition tableGroup)
		{
			this._tableGroup = tableGroup;
			// -1 marks the count as not yet computed.
			this._count = -1;
		}
		#endregion

		#region IEnumerable
		public IEnumerator<RouteItemDefinition> GetEnumerator()
		{
			return new ColumnHeaderEnumerator(this._tableGroup);
		}
		#endregion

		#region IRouteItemDefinitionCollection
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		public int Count
		{
			get
			{
				// Once computed, the count is kept, so later changes to the table group are not
				// reflected in it.
				if (this._count < 0)
				{
					this._count = Enumerable.Count<RouteItemDefinition>(this);
				}
				return this._count;
			}
		}
		#endregion
	}
	internal class ColumnHeaderEnumerator : IEnumerator<RouteItemDefinition>
	{
		#region Private fields
		private TableGroupDefinition _tableGroup;
		private int _columnIndex;
		private int _currentRowIndex;
		#endregion

		#region Internal methods
		internal ColumnHeaderEnumerator(TableGroupDefinition tableGroup)
		{
			this._tableGroup = tableGroup;
			this.Reset();
		}
		#endregion

		#region Public methods
		public RouteItemDefinition Current
		{
			get
			{
				if (this._columnIndex > -1)
				{
					if (this.CurrentColumnItems != null)
					{
						if (this._columnIndex < this.CurrentColumnItems.Count)
						{
							return this.CurrentColumnItems[_columnIndex];
						}
					}
					else if (this._columnIndex == 0)
					{
						return this.CurrentRow;
					}
				}
				return null;
			}
		}
		#endregion

		#region Private methods
		private RouteItemDefinition CurrentRow
		{
			get
			{
				if (this._currentRowIndex < this._tableGroup.RouteItems.Count)
				{
					return this._tableGroup.RouteItems[_currentRowIndex];
				}
				return null;
			}
		}
		private List<RouteItemDefinition> CurrentColumnItems
		{
			get
			{
				GroupDefinition group = this.CurrentRow as GroupDefinition;
				// Only groups other than other-specify groups have columns; any other row counts
				// as having none.
				if (group != null && group.Kind != ObjectDefinitionKind.OtherSpecifyGroup)
				{
					return group.RouteItems;
				}
				return null;
			}
		}
		#endregion

		#region IEnumerator Implementation

		public void Dispose()
		{
		}
		object IEnumerator.Current
		{
			get { return this.Current; }
		}

		public bool MoveNext()
		{
			// The first step always reports success, even for a table group with no rows, in which
			// case Current is null.
			if (++this._columnIndex == 0)
			{
				return true;
			}

			// Example: rows holding 2, 1 and 3 items yield row 0 item 0, row 0 item 1, then row 2
			// item 2; row 1 is passed over, and rows already passed are never revisited.
			while (this._currentRowIndex < this._tableGroup.RouteItems.Count
				   && (this.CurrentColumnItems == null || this.CurrentColumnItems.Count <= this._columnIndex))
			{
				this._currentRowIndex++;
			}
			// Returns false once the rows run out, which ends the walk.
			return this.CurrentColumnItems != null && this._columnIndex < this.CurrentColumnItems.Count;
		}

		public void Reset()
		{
			this._currentRowIndex = 0;
			// Column -1 makes the next MoveNext take the first-step branch.
			this._columnIndex = -1;
		}
		#endregion
	}
}
