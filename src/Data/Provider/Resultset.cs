using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Provider
{
	/// <summary>
	/// Resultset returned in response to a command.
	///
	/// The columnar data returned in Data is structured to be quickly indexable by row and column.
	///   Data['row','col'] is the value in the col'th column (beginning at 0) of the 'row'th row (beginning at 0) in the returned Resultset
	///   Column names are stored in the List ColumnNames, and column types are stored within the MetaData[] Meta member.  
	///   Columns within Data are ordered in the same order as they're ordered in ColumnNames and Meta
	///
	///   col |c1|c2|c3|c4|c5
	///  row _____________________
	///   r1  |  |  |  |  |  |
	///   r2  |  |  |  |  |  |
	///   r3  |  |  |  |  |  |
	///
	///   Underscores (_) are used here just to draw the table
	/// </summary>
	internal class Resultset
	{
		public int RecordsAffected;
		public MetaData[] Meta;
		/// <summary>
		/// Lookups by column name ignore case, so names differing only in case collide in this
		/// dictionary.
		/// </summary>
		public Dictionary<string, MetaData> MetaDataDictionary = new Dictionary<string, MetaData>(StringComparer.OrdinalIgnoreCase);

		public List<string> ColumnNames = new List<string>();
		public Dictionary<string, int> ColumnIndexes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Data is indexed [row, column], both from 0, in the same column order as ColumnNames and
		/// Meta.
		/// </summary>
		public object[,] Data;

		public struct MetaData
		{
			public string Name;
			public System.Type Type;
			public int MaxSize;
			/// <summary>
			/// Ordinal is the column's position in Data.
			/// </summary>
			public int Ordinal;
			public bool IsStatus;
		}

	}
}
