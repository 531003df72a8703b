/*
 * Mutable holder for one erroneous field: its name, a row number, the bad value as a string and as
 * a data value, and a GoOn flag.
 */
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.Shared
{
	public class ErrorFieldInfo
	{
		public string FieldName { get; set; }

		/// <summary>
		/// Stays -1 unless RowNumber is assigned.
		/// </summary>
		private int _rowNumber = -1;
		public int RowNumber
		{
			get
			{
				return _rowNumber;
			}
			set
			{
				_rowNumber = value;
			}
		}

		private string _erroneousStringValue;
		public string ErroneousStringValue
		{
			get
			{
				return _erroneousStringValue;
			}
			set
			{
				_erroneousStringValue = value;
			}
		}

		private ICoreDataValue _erroneousDataValue;
		public ICoreDataValue ErroneousDataValue
		{
			get
			{
				return _erroneousDataValue;
			}
			set
			{
				_erroneousDataValue = value;
			}
		}

		/// <summary>
		/// True unless GoOn is set otherwise.
		/// </summary>
		private bool _goOn = true;
		public bool GoOn
		{
			get
			{
				return _goOn;
			}
			set
			{
				_goOn = value;
			}
		}
	}
}
