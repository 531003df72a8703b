/*
 * Plain settable implementation of IRecordData, as taken in a list by the batch
 * WriteCompressedData. It is marked Serializable, so a runtime formatter includes all its private
 * fields.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Shared
{
	[Serializable()]
	public class RecordData : IRecordData
	{
		public RecordData()
		{
			// Fields, Checks and FormID start null, so code that enumerates Fields or Checks
			// before they are assigned must check for null first.
			_fields = null;
			_checks = null;
			_validationStatus = ValidationStatus.NotChecked;
			// CompressedData and the two status strings start empty rather than null, so their
			// Length can be read right after construction.
			_compressedData = new byte[0];
			_formID = null;
			_activeMode = "";
			_dataEntryStatus = "";
		}

		private IEnumerable<IFieldData> _fields;

        public IEnumerable<IFieldData> Fields
        {
            get { return _fields; }
            set { _fields = value; }
        }

		private IEnumerable<ICheckData> _checks;

		public IEnumerable<ICheckData> Checks
		{
			get { return _checks; }
			set { _checks = value; }
		}

		private ValidationStatus _validationStatus;
		
		public ValidationStatus ValidationStatus
		{
			get { return _validationStatus; }
			set { _validationStatus = value; }
		}

		private byte[] _compressedData;

        public byte[] CompressedData
        {
            get { return _compressedData; }
            set { _compressedData = value; }
        }

		private int? _formID;

		public int? FormID
		{
			get { return _formID; }
			set { _formID = value; }
		}

		private string _dataEntryStatus;

		public string DataEntryStatus
		{
			get
			{
				return _dataEntryStatus;
			}
			set
			{
				_dataEntryStatus = value;
			}
		}

		private string _activeMode;

		public string ActiveMode
		{
			get
			{
				return _activeMode;
			}
			set
			{
				_activeMode = value;
			}
		}
	}
}
