/*
 * Holds query options as protected fields behind plain get and set properties, none of which
 * validate their input. A subclass that overrides GetCommandText can read these fields directly to
 * build its command. Parameters is the only setter that copies what it is given; FieldFilter,
 * OrderBy and StartValues keep the caller's own objects.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.Shared
{
	/// <summary>
	/// Plain holder of query options; the base command text is null, so a subclass builds the
	/// actual command.
	/// </summary>
	public class QuerySettings : IQuerySettings
	{
		/// <summary>
		/// This and the other reference fields start as null and stay null until assigned, so any
		/// code reading them must treat null as "not set".
		/// </summary>
		protected IEnumerable<string> _fieldFilter;
		protected bool _includeActiveKeyFields = false;
		protected bool _includeCollectMode = false;
		protected bool _includeFormID = false;
		protected bool _includeDataStream = false;
		protected bool _includeDataEntryBehaviour = false;
		protected bool _includeValidationStatus = false;
		protected bool _includeRowIdentification = false;
		protected string _activeKeyName;
		protected string _searchArgument;
		/// <summary>
		/// -1 in Limit and Offset leaves them unset.
		/// </summary>
		protected int _limit = -1;
		protected int _offset = -1;
		protected bool _last = false;
		protected IEnumerable<string> _orderBy;
		protected List<object> _parameters;
		protected string _recordFilter;
		/// <summary>
		/// Not initialized here, so it holds the enum's zero value until assigned.
		/// </summary>
		protected NavigationDirection _navigationDirection;
		protected Dictionary<string, object> _startValues;

		/// <summary>
		/// Does nothing itself; every default comes from the field initializers above.
		/// </summary>
		public QuerySettings()
	    {
	    }

		/// <summary>
		/// Returns null here; subclasses that build a command override it.
		/// </summary>
		public virtual string GetCommandText()
		{
			return null;
		}

		public bool IncludeRowIdentification
		{
			get
			{
				return _includeRowIdentification;
			}
			set
			{
				_includeRowIdentification = value;
			}
		}
		/// <summary>
		/// The caller's sequence is stored by reference, so later changes to that collection show
		/// up here.
		/// </summary>
		public IEnumerable<string> FieldFilter
		{
			get
			{
				return _fieldFilter;
			}
			set
			{
				_fieldFilter = value;
			}
		}

		public bool IncludeActiveKeyFields
		{
			get
			{
				return _includeActiveKeyFields;
			}
			set
			{
				_includeActiveKeyFields = value;
			}
		}

		public bool IncludeCollectMode
		{
			get
			{
				return _includeCollectMode;
			}
			set
			{
				_includeCollectMode = value;
			}
		}

		public bool IncludeDataEntryBehaviour
		{
			get
			{
				return _includeDataEntryBehaviour;
			}
			set
			{
				_includeDataEntryBehaviour = value;
			}
		}

		public bool IncludeDataStream
		{
			get
			{
				return _includeDataStream;
			}
			set
			{
				_includeDataStream = value;
			}
		}

		public bool IncludeFormID
		{
			get
			{
				return _includeFormID;
			}
			set
			{
				_includeFormID = value;
			}
		}

		public bool IncludeValidationStatus
		{
			get
			{
				return _includeValidationStatus;
			}
			set
			{
				_includeValidationStatus = value;
			}
		}

		/// <summary>
		/// No range check: -1 means unset, and any other negative value, such as -5, is stored as
		/// given.
		/// </summary>
		public int Limit
		{
			get
			{
				return _limit;
			}
			set
			{
				_limit = value;
			}
		}

		public int Offset
		{
			get
			{
				return _offset;
			}
			set
			{
				_offset = value;
			}
		}

		public bool Last
		{
			get
			{
				return _last;
			}
			set
			{
				_last = value;
			}
		}

		/// <summary>
		/// Stored by reference like FieldFilter, not copied like Parameters.
		/// </summary>
		public IEnumerable<string> OrderBy
		{
			get
			{
				return _orderBy;
			}
			set
			{
				_orderBy = value;
			}
		}

		public IEnumerable<object> Parameters
		{
			get
			{
				return _parameters;
			}
			set
			{
				// The list is copied, so later changes to the source sequence are not seen here;
				// null clears it.
				if (value != null)
				{
					_parameters = new List<object>(value);
				}
				else
				{
					_parameters = null;
				}
			}
		}

		public string RecordFilter
		{
			get
			{
				return _recordFilter;
			}
			set
			{
				_recordFilter = value;
			}
		}

		public string SearchArgument
		{
			get
			{
				return _searchArgument;
			}
			set
			{
				_searchArgument = value;
			}
		}

		public string ActiveKeyName
		{
			get
			{
				return _activeKeyName;
			}
			set
			{
				_activeKeyName = value;
			}
		}

		public NavigationDirection NavigationDirection
		{
			get
			{
				return _navigationDirection;
			}
			set
			{
				_navigationDirection = value;
			}
		}

		/// <summary>
		/// The dictionary itself is shared with the caller, so entries added after assignment are
		/// visible here.
		/// </summary>
		public Dictionary<string, object> StartValues
		{
			get
			{
				return _startValues;
			}
			set
			{
				_startValues = value;
			}
		}
	}
}
