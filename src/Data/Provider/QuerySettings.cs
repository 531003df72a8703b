/*
 * Builds the text of a select command, with positional ? parameters, from query options that the
 * inherited Shared.QuerySettings fields hold. Init caches the data model and data record from a
 * DataInterface, and for a multi-mode model it also caches one record per mode. GetCommandText
 * drives the whole build: BuildFieldFilter picks the column list, GetLimitStr and
 * DetermineFetchSize make the top/last/offset clause, and each plain column is checked against the
 * record(s) and may gain a status() column. The where clause comes from the record filter and
 * GetStartValueCondition, and the order by clause comes from the cached _orderBy list. The
 * _selectedFields and _orderBy lists, and the values appended to _parameters, carry over between
 * calls until Clear resets them.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.SQLParser;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using Table = PritaNor.Blaise.Data.Interface.Table;

	#endregion

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// IQuerySettings, QuerySettings let you specify various criteria that can limit the number of
    /// records returned in a query.
    /// </summary>
    public class QuerySettings : Shared.QuerySettings, IQuerySettings
    {
        /// <summary>
        /// Fallback fetch size that DetermineFetchSize returns when there is no data interface or
        /// model, or when the data format is none of the ones it lists.
        /// </summary>
        private const int DEFAULT_FETCHSIZE = 100;

		/// <summary>
		/// When true, key and order-by fields that are already in the selected list are moved to
		/// the front, in key order. Clear sets it to true; before Clear or the setter runs it keeps
		/// the field default of false.
		/// </summary>
		private bool _orderByItemsFirst;
        /// <summary>
        /// Result of the last BuildFieldFilter run, which is also what GetDefaultFieldFilter
        /// returns; BuildFieldFilter sets it to null before rebuilding it.
        /// </summary>
        private string _fieldFilterList;

		private DataInterface _dataInterface;
		private IPreparedDatamodel _dataModel;
		private IDataRecord _dataRecord;
		/// <summary>
		/// One record per mode name, looked up without regard to case. It is filled only for
		/// multi-mode models; when it is null, IsDataField uses the single _dataRecord instead.
		/// </summary>
		private Dictionary<string, IDataRecord> _modeDataRecords;

        /// <summary>
        /// Delimited field list that BuildFieldFilter and ProcessField extend. It is not cleared at
        /// the start of a build, so fields added by one call are still there on the next call until
        /// Clear runs.
        /// </summary>
        private string _selectedFields;
        /// <summary>
        /// Key definition resolved by the ActiveKeyName setter. When its Kind is Trigram,
        /// GetCommandText switches between the search form and the plain select form.
        /// </summary>
        private IKeyDefinition _activeKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="QuerySettings"/> class.
        /// </summary>
        /// <param name="dataInterface">The data interface.</param>
        public QuerySettings(DataInterface dataInterface)
		{
			// Nothing is cached when dataInterface is null, so the accessors below that read
			// _dataInterface need a non-null argument here.
			Init(dataInterface);
		}

        /// <summary>
        /// Gets or sets the data model.
        /// </summary>
        /// <value>The data model.</value>
		public IPreparedDatamodel DataModel
		{
			get { return _dataModel; }
			set { _dataModel = value; }
		}

        /// <summary>
        /// Initializes the specified data interface.
        /// </summary>
        /// <param name="dataInterface">The data interface.</param>
        protected internal void Init(DataInterface dataInterface)
		{
			if (dataInterface != null)
			{
				_dataInterface = dataInterface;
				// Both references are taken once, here; GetCommandText fetches a record later only
				// if _dataRecord is still null.
				_dataModel = _dataInterface.DataModel;
				_dataRecord = _dataInterface.DataRecord;

				// Per-mode records are built only for multi-mode models; the cast yields null if
				// the model does not implement the multi-mode interface.
				if (_dataModel != null && _dataModel.ModeBehaviour == ModeBehaviour.MultiMode)
				{
					_modeDataRecords = GetModeDataRecords(_dataModel as IMultiModePreparedDatamodel);
				}
			}
		}

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            // Resets the query options to their defaults, with _limit set to
            // Common.Constants.DEFAULT_LIMIT. _includeRowIdentification, _includeDataStream,
            // _searchArgument, _startValues, _navigationDirection, _offset and _last are not
            // touched here.
            _includeFormID             = false;
            _recordFilter              = null;
            _limit                     = Common.Constants.DEFAULT_LIMIT;
            _includeValidationStatus   = false;
            _includeCollectMode        = false;
            _includeDataEntryBehaviour = false;
            _includeActiveKeyFields    = false;

            _orderByItemsFirst = true;

            _orderBy         = null;
            _fieldFilterList = null;
            _selectedFields  = null;

            _activeKeyName = null;
            _activeKey = null;

            // A new list is created so that parameter values appended by an earlier GetCommandText
            // call do not line up with the placeholders of the next command.
            _parameters = new List<object>();
        }	

        /// <summary>
        /// Gets or sets a value indicating whether [order by first].
        /// </summary>
        /// <value><c>true</c> if [order by first]; otherwise, <c>false</c>.</value>
        public bool OrderByItemsFirst
        {
            get { return _orderByItemsFirst; }
            set { _orderByItemsFirst = value; }
        }

        /// <summary>
        /// Builds the default sort list. With row identification on and form IDs supported it holds
        /// "[FORMID]"; otherwise it holds the fields of the first primary key, with duplicates
        /// dropped. With row identification off it stays an empty but non-null list, so
        /// GetDefaultOrderBy does not rebuild it on later calls.
        /// </summary>
        private void BuildDefaultOrderBy()
        {
            List<string> sortList = new List<string>();

            if (_includeRowIdentification)
            {
                if (SupportsFormIDs())
                {
					bool formIDFound = false;

					if (_orderBy != null)
					{
						foreach (string orderByItem in _orderBy)
						{
							if (string.Compare(orderByItem, "[FORMID]") == 0)
							{
								formIDFound = true;
								break;
							}
						}
					}

					if (!formIDFound)
					{
						sortList.Add("[FORMID]");
					}
                }
                else
                {
                    // Only the first primary key found adds its fields; the break below stops the
                    // scan.
                    foreach (IKeyDefinition kd in GetKeyDefs())
                    {
                        if (kd.Kind == KeyKind.Primary)
                        {
                            foreach (INameExpression ke in kd.Fields)
                            {
								if (!sortList.Contains(ke.ToString()))
								{
									sortList.Add(ke.ToString());
								}
                            }
                            break;
                        }
                    }
                }
            }

            // Replaces _orderBy even when the list is empty, which marks the default as built.
            _orderBy = sortList;
        }

		/// <summary>
		/// Gets the default order by.
		/// </summary>
		/// <param name="createQuotedIdentifiers">if set to <c>true</c> [create quoted identifiers].</param>
		/// <returns></returns>
		public string GetDefaultOrderBy(bool createQuotedIdentifiers)
        {
            // Lazy build: after this call _orderBy is non-null, and later calls reuse it until
            // Clear sets it to null again.
            if (_orderBy == null)
            {
                BuildDefaultOrderBy();
            }

            if (_orderBy != null)
            {
                // The list is copied before it is joined, so the cached _orderBy is passed on only
                // as a copy.
                return Util.CreateFromStringList(new List<string>(_orderBy));
            }

            return null;
        }

		/// <summary>
		/// Gets the default order by descending.
		/// </summary>
		/// <param name="createQuotedIdentifiers">if set to <c>true</c> [create quoted identifiers].</param>
		/// <returns></returns>
		public string GetDefaultOrderByDescending(bool createQuotedIdentifiers)
        {
            // Adds " desc" to each cached entry, so "[FORMID]" becomes "[FORMID] desc". It returns
            // null until _orderBy has been built, which is why GetCommandText calls
            // GetDefaultOrderBy first.
            List<string> orders = new List<string>();

            if (_orderBy != null)
            {
                foreach (string orderElem in _orderBy)
                {
                    orders.Add(string.Format("{0} {1}", orderElem, "desc"));
                }

                return Util.CreateFromStringList(orders);
            }

            return null;
        }

        private static bool Contains(IEnumerable<string> array, string val)
        {
            // The match ignores case: Contains(["Id","Name"], "NAME") is true. A hit counts only
            // when the found item is non-empty, because Find returns null when nothing matches.
            return (!string.IsNullOrEmpty(new List<string>(array).Find(s => s.ToLower() == val.ToLower())));
        }

		/// <summary>
		/// Determines whether [supports form I ds].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [supports form I ds]; otherwise, <c>false</c>.
		/// </returns>
        protected virtual bool SupportsFormIDs()
        {
            // This accessor and the other virtual ones below let a subclass supply model facts
            // without going through _dataInterface.
            return _dataInterface.SupportsFormIDs;
        }

		/// <summary>
		/// Gets the key defs.
		/// </summary>
		/// <returns></returns>
        protected virtual IKeyDefinitionCollection GetKeyDefs()
        {
            // BuildDefaultOrderBy, BuildFieldFilter and GetCommandText all scan this collection
            // for Primary keys and for key names.
            return _dataInterface.DataModel.Keys;
        }

		/// <summary>
		/// Gets the field metadata.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <returns></returns>
        protected virtual IFieldDefinition GetFieldDefinition(string fieldName)
        {
			// Returns null if the model lookup gives an object that is not an IFieldDefinition?
			// No: the cast is a direct cast, so a non-field object throws InvalidCastException
			// instead of returning null.
			return ((IFieldDefinition)_dataInterface.DataModel.GetObject(ObjectStructure.Field, fieldName));
        }

		/// <summary>
		/// Gets the data record.
		/// </summary>
		/// <returns></returns>
		protected virtual IDataRecord GetDataRecord()
		{
			// GetCommandText calls this only when Init left _dataRecord null.
			return _dataInterface.DataRecord;
		}

		/// <summary>
		/// Gets the mode data records.
		/// </summary>
		/// <param name="multiModeModel">The multi mode model.</param>
		/// <returns></returns>
		protected virtual Dictionary<string, IDataRecord> GetModeDataRecords(IMultiModePreparedDatamodel multiModeModel)
		{
			// Mode names are keys compared without regard to case, so two modes whose names differ
			// only in case make Add throw ArgumentException.
			Dictionary<string, IDataRecord> returnValue = new Dictionary<string, IDataRecord>(StringComparer.OrdinalIgnoreCase);

			foreach (IMode mode in multiModeModel.Modes)
			{
				// A record is requested from the factory for each mode and its ActiveMode is set
				// to that mode's name, so field lookups through it are made in that mode.
				IDataRecord dataRecord = DataFactory.GetDataRecord(multiModeModel);
                dataRecord.ActiveMode = mode.Name;

				returnValue.Add(mode.Name, dataRecord);
			}

			return returnValue;
		}

		/// <summary>
		/// Adds the status columns.
		/// </summary>
		/// <returns></returns>
		protected virtual bool AddStatusColumns()
		{
			// Returning false makes GetCommandText skip the per-field check and status expansion
			// and use the column list as it was built.
			return true;
		}

		/// <summary>
		/// Gets the name of the datamodel.
		/// </summary>
		/// <returns></returns>
		protected virtual string GetDatamodelName()
		{
			// The model name, quoted, becomes the table in the plain select form.
			return _dataInterface.DataModel.Name;
		}

        /// <summary>
        /// Produces two outputs. _fieldFilterList gets the system columns in a fixed order
        /// ([FORMID], [VALIDATIONSTATUS], [MODE], [DATAENTRYBEHAVIOUR], [DATASTREAM]) followed by
        /// the quoted _fieldFilter entries. _selectedFields gets the primary-key fields and the
        /// order-by fields merged in. For example, with _includeFormID and _includeCollectMode set
        /// and _fieldFilter ["Name", " Age "], the list is [FORMID], [MODE], quoted Name, quoted
        /// Age.
        /// </summary>
        private void BuildFieldFilter(bool isTrigramSearch, bool createQuotedIdentifiers)
        {
            List<string> sortList = new List<string>();

            _fieldFilterList = null;

            if (_includeFormID && (!sortList.Contains("[FORMID]")))
            {
                sortList.Add("[FORMID]");
            }

            if (_includeRowIdentification)
            {
                // The guard keeps [FORMID] from being added twice when both _includeFormID and row
                // identification are set.
                if (SupportsFormIDs() && (!sortList.Contains("[FORMID]")))
                {
                    sortList.Add("[FORMID]");
                }

                foreach (IKeyDefinition kd in GetKeyDefs())
                {
                    // index is the next front slot. With _orderByItemsFirst, the list [Name, Id]
                    // and key field Id, Id moves to slot 0 and the list becomes [Id, Name]. A key
                    // field that is not yet in the list is appended at the end instead.
                    int index = 0;

                    if (kd.Kind == KeyKind.Primary)
                    {
                        List<string> selectedFields = null;

                        // An empty or whitespace field string starts an empty list rather than
                        // being parsed.
                        if (string.IsNullOrWhiteSpace(_selectedFields))
                        {
                            selectedFields = new List<string>();
                        }
                        else
                        {
                            selectedFields = Util.ConvertToStringList(_selectedFields);
                        }

                        if (selectedFields != null)
                        {
                            foreach (INameExpression ke in kd.Fields)
                            {
                                string item = ke.ToString();

                                if (!string.IsNullOrWhiteSpace(item))
                                {
                                    if (Contains(selectedFields, item))
                                    {
                                        if (_orderByItemsFirst)
                                        {
                                            selectedFields.Remove(item);
                                            selectedFields.Insert(index, item);
                                        }
                                    }
                                    else
                                    {
                                        selectedFields.Add(item);
                                    }

                                    index++;
                                }
                            }
                            // The fields are stored before the break leaves the key loop right
                            // after the unique key.
                            _selectedFields = Util.CreateFromStringList(selectedFields);
                            break;
                        }

                        _selectedFields = Util.CreateFromStringList(selectedFields);
                    }
                }
            }

            // Each order-by entry is matched by its first word against key names, ignoring case. A
            // match merges that key's fields; anything else is treated as a single column. index
            // is shared across all entries, so the fields line up at the front in order-by order.
            if (_includeActiveKeyFields && _orderBy != null)
            {
                int index = 0;

                foreach (string order in _orderBy)
                {
                    // Splitting on a space drops a direction suffix, so "Surname desc" is looked
                    // up as "Surname".
                    string[] orderArr = order.Split(' ');
                    bool orderOnKey = false;
                    List<string> selectedFields = null;

                    if (string.IsNullOrWhiteSpace(_selectedFields))
                    {
                        selectedFields = new List<string>();
                    }
                    else
                    {
                        selectedFields = Util.ConvertToStringList(_selectedFields);
                    }

                    // A key whose name equals the entry takes precedence over a column of the same
                    // name, because the column branch runs only when no key matched.
                    foreach (IKeyDefinition kd in GetKeyDefs())
                    {
                        if (string.Compare(orderArr[0], kd.Name, true) == 0)
                        {
                            foreach (INameExpression ke in kd.Fields)
                            {
                                string item = ke.ToString();

                                if (!string.IsNullOrWhiteSpace(item))
                                {
                                    if (Contains(selectedFields, item))
                                    {
                                        if (_orderByItemsFirst)
                                        {
                                            selectedFields.Remove(item);
                                            selectedFields.Insert(index, item);
                                        }
                                    }
                                    else
                                    {
                                        selectedFields.Add(item);
                                    }
                                }
                                index++;
                            }

                            orderOnKey = true;
                            break;
                        }
                    }

                    if (!orderOnKey)
                    {
						// [FORMID] goes to the system column list rather than the selected fields,
						// whatever its case in the order-by entry.
						if (string.Compare(orderArr[0], "[FORMID]", true) == 0)
						{
							if (!sortList.Contains("[FORMID]"))
							{
								sortList.Add("[FORMID]");
							}
						}
						else
						{
							if (Contains(selectedFields, orderArr[0]))
							{
								if (_orderByItemsFirst)
								{
									selectedFields.Remove(orderArr[0]);
									selectedFields.Insert(index, orderArr[0]);
								}
							}
							else
							{
								selectedFields.Add(orderArr[0]);
							}

							index++;
						}
                    }

                    // Written back after every order-by entry, because the next entry reparses
                    // _selectedFields from the string.
                    _selectedFields = Util.CreateFromStringList(selectedFields);
                }
            }

            if (_includeValidationStatus && (!sortList.Contains("[VALIDATIONSTATUS]")))
            {
                sortList.Add("[VALIDATIONSTATUS]");
            }

            // [MODE], [DATAENTRYBEHAVIOUR] and [DATASTREAM] need no duplicate check, because each
            // is added at most once per build.
            if (_includeCollectMode)
            {
                sortList.Add("[MODE]");
            }

            if (_includeDataEntryBehaviour)
            {
                sortList.Add("[DATAENTRYBEHAVIOUR]");
            }

			if (_includeDataStream)
			{
				sortList.Add("[DATASTREAM]");
			}

            if (_fieldFilter != null)
            {
                List<string> tempFilter = new List<string>(_fieldFilter);

                for (int intFld = 0; intFld <= tempFilter.Count - 1; intFld++)
                {
                    // User filter entries are trimmed and then quoted, unlike the bracketed system
                    // names, which are added as written.
                    sortList.Add(Util.GetQuotedIdentifier(tempFilter[intFld].Trim()));
                }
            }

			_fieldFilterList = Util.CreateFromStringList(sortList);
        }

        /// <summary>
        /// Gets the default field filter.
        /// </summary>
        /// <param name="isTrigramSearch">if set to <c>true</c> [is trigram search].</param>
        /// <param name="createQuotedIdentifiers">if set to <c>true</c> [create quoted identifiers].</param>
        /// <returns></returns>
        public string GetDefaultFieldFilter(bool isTrigramSearch, bool createQuotedIdentifiers)
        {
            // Rebuilds on every call, so option changes made since the last call take effect; only
            // _selectedFields carries over.
            BuildFieldFilter(isTrigramSearch, createQuotedIdentifiers);

            return _fieldFilterList;
        }

        /// <summary>
        /// Walks fields depth-first and appends data-field names until index reaches fieldCount.
        /// The cap is checked before each item at every level, so a nested call that reaches it
        /// also stops the outer loops at their next item.
        /// </summary>
        private void ProcessFields(IEnumerable<IField> fields, ref int index, ref int fieldCount)
        {
            foreach (IField field in fields)
            {
                if (index >= fieldCount)
                {
                    break;
                }

                ProcessField(field, ref index, ref fieldCount);
            }
        }

        private void ProcessField(IField field, ref int index, ref int fieldCount)
        {
            // Only fields whose definition kind is DataField are written; other fields are skipped
            // and do not advance index.
            if (field is IDataField && field.Definition.FieldKind == FieldKind.DataField)
            {
                if (!string.IsNullOrWhiteSpace(_selectedFields))
                {
                    // A comma is added only when the string already has content, so the first name
                    // has no leading separator.
                    _selectedFields += ",";
                }
                _selectedFields += ((IDataField)field).FullName;
                index++;
            }
            else if (field is IArrayField)
            {
                // An array field is walked as a sequence of its element fields and a block field
                // through its Fields; both share the same index and cap.
                ProcessFields(field as IEnumerable<IField>, ref index, ref fieldCount); // Array field is enumerable
            }
            else if (field is IBlockField)
            {
                ProcessFields(((IBlockField)field).Fields, ref index, ref fieldCount);
            }
        }

        /// <summary>
        /// Gets the limit statement.
        /// </summary>
        /// <param name="direction">The direction.</param>
        /// <param name="fieldCount">The field count.</param>
        /// <param name="limit">The limit.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="last">if set to <c>true</c> [last].</param>
        /// <returns></returns>
        protected virtual string GetLimitStr(NavigationDirection direction, int fieldCount, int? limit, int? offset, bool last)
        {
            // A limit of -1 means no limit clause at all, so the offset is skipped as well.
            if (limit.HasValue && limit.Value == -1)
            {
                return string.Empty;
            }

            string returnStr = null;

            // Computed before the branches because each branch falls back to it when no usable
            // limit was given; a fetch size of -1 or 0 leaves no top/last clause.
            int fetchSize = DetermineFetchSize(fieldCount, _dataInterface);

            // A limit below -1 or the _last flag asks for rows from the end. When last is false
            // the limit is negated, so -20 becomes "last 20"; a null limit uses the fetch size,
            // giving "last 100" under the default.
            if ((limit.HasValue && limit.Value < -1) || _last)
            {
                if (!last)
                {
                    limit = -limit;
                }

                if (limit.HasValue && limit.Value != -1)
                {
                    returnStr = string.Format("last {0}", limit.Value);
                }
                else if (fetchSize > 0)
                {
                    returnStr = string.Format("last {0}", fetchSize);
                }
            }
            else
            {
                switch (direction)
                {
                    // Forward with a positive limit gives "top N". A limit of 0 or null falls back
                    // to the fetch size, so with 60 fields under DataRecordSQL the clause is 480 /
                    // 2, that is "top 240".
                    case NavigationDirection.Forward:
                        if ((limit.HasValue && limit.Value > 0) || _last)
                        {
                            returnStr = string.Format("top {0}", limit.Value);
                        }
                        else
                        {
                            if (fetchSize > 0)
                            {
                                returnStr = string.Format("top {0}", fetchSize);
                            }
                        }
                        break;
                    // Backward uses "last" with the same choice between an explicit limit and the
                    // fetch size.
                    case NavigationDirection.Backward:
                        if ((limit.HasValue && limit.Value > 0) || _last)
                        {
                            returnStr = string.Format("last {0}", limit.Value);
                        }
                        else
                        {
                            if (fetchSize > 0)
                            {
                                returnStr = string.Format("last {0}", fetchSize);
                            }
                        }
                        break;
                }
            }

            // The offset is appended even when no top/last text was made; concatenating onto null
            // then leaves just " offset N".
            if (offset.HasValue && offset.Value > 0)
            {
                returnStr += string.Format(string.Format(" offset {0}", offset.Value));
            }

            return returnStr;
        }

        /// <summary>
        /// Gets or sets the name of the active key.
        /// </summary>
        /// <value>The name of the active key.</value>
        public string ActiveKeyName
        {
            // The getter returns only a name that was matched to a key; the setter stores null
            // when the name is unknown.
            get
            {
                return _activeKeyName;
            }

            set
            {
                // Both fields are cleared first, so an empty or unknown name also removes a
                // previously active key.
                _activeKey = null;
                _activeKeyName = null;

                // The lookup reads _dataModel.Keys, so a non-empty name requires a data model to
                // be set.
                if (!string.IsNullOrEmpty(value))
                {
                    // Check if name specified is a valid key

                    foreach (IKeyDefinition kd in _dataModel.Keys)
                    {
                        if (string.Compare(value, kd.Name, true) == 0)
                        {
                            _activeKey = kd;
                            // The caller's spelling is kept, not kd.Name, because the match
                            // ignores case.
                            _activeKeyName = value;
                            break;
                        }
                    }
                }
            }
        }

		private static bool IsDataField(string fieldName, IDataRecord rc, out bool hasSpecialAnswers)
		{
			// A name the record returns as something other than an IDataField counts as not a data
			// field, and hasSpecialAnswers stays false.
			IDataField dataField = rc.GetField(fieldName) as IDataField;
			bool returnValue = false;
			hasSpecialAnswers = false;

			if (dataField != null)
			{
				// Any special answer settings on the definition set the flag, which later adds a
				// status() column.
				hasSpecialAnswers = dataField.Definition.SpecialAnswerSettings.Count > 0;
				returnValue = true;
			}

			return returnValue;
		}

		/// <summary>
		/// In multimodal data entry a field counts if any mode record has it. The search stops
		/// checking further modes once one reports special answers, so the returned flag comes from
		/// the last mode checked that has the field.
		/// </summary>
		private bool IsDataField(string fieldName, out bool hasSpecialAnswers)
		{
			bool returnValue = false;

			if (_modeDataRecords != null)
			{
				hasSpecialAnswers = false;

				foreach (IDataRecord dataRecord in _modeDataRecords.Values)
				{
					if (!hasSpecialAnswers)
					{
						bool modeHasSpecialAnswers;
						if (IsDataField(fieldName, dataRecord, out modeHasSpecialAnswers))
						{
							returnValue = true;
							hasSpecialAnswers = modeHasSpecialAnswers;
						}
					}
				}
			}
			else
			{
				// Single-mode path. GetCommandText sets _dataRecord before it gets here if Init
				// left it null.
				returnValue = IsDataField(fieldName, _dataRecord, out hasSpecialAnswers);
			}

			return returnValue;
		}

        /// <summary>
        /// Returns the string representation of the current Command
        /// </summary>
        /// <returns>Command String</returns>
        public override string GetCommandText()
        {
            // Builds one of two command shapes. With a search argument the shape is "select
            // {limit} {fields} from {active key} where [SEARCHARGUMENT] = ?"; otherwise it is
            // "select {limit} {fields} from {model} [where ...] [order by ...]". Values for the ?
            // placeholders are appended to _parameters in placeholder order.
            StringBuilder sbSQL = new StringBuilder();

            string limit = null;
            string selectedFields = null;
            int fieldCount = 0;

            if (!string.IsNullOrWhiteSpace(_searchArgument))
            {
                // A search argument requires _activeKey to be set, because the key's name is used
                // as the table below.
                if (_activeKey != null && _activeKey.Kind == KeyKind.Trigram)
                {
                    selectedFields = GetDefaultFieldFilter(true, true);
                }
                else
                {
                    selectedFields = GetDefaultFieldFilter(false, true);
                }

                if (!string.IsNullOrEmpty(selectedFields))
                {
                    // The column count here only scales the fetch size: 60 columns give factor 2
                    // in DetermineFetchSize.
                    fieldCount = ConvertToStringList(selectedFields).Count;
                }

                limit = GetLimitStr(_navigationDirection, fieldCount, _limit, _offset, _last);

                if (!string.IsNullOrWhiteSpace(_searchArgument))
                {
                    sbSQL.Append(string.Format("select {0} {1} from {2} where {3} = ?",
                        limit, selectedFields, Util.GetQuotedIdentifier(_activeKey.Name), "[SEARCHARGUMENT]"));

                    // The search argument is the only parameter this shape adds, and it matches
                    // the single ? above.
                    _parameters.Add(_searchArgument);
                }

                if (!string.IsNullOrWhiteSpace(_recordFilter))
                {
                    // The record filter is wrapped in brackets and ANDed after the search
                    // condition.
                    sbSQL.Append(string.Format(" and ({0})", RecordFilter));
                }
            }
            else
            {
                // An active trigram key with no search argument leaves the builder empty, so the
                // method returns an empty string.
                if (_activeKey == null || _activeKey.Kind != KeyKind.Trigram)
                {
                    selectedFields = GetDefaultFieldFilter(false, true);

                    // When no fields are selected through setting these explicitly
                    // or implicitly, by using _includeRowIdentification

                    if (!string.IsNullOrEmpty(selectedFields))
                    {
                        fieldCount = ConvertToStringList(selectedFields).Count;
                    }

                    if (fieldCount < 1)
                    {
                        // The check runs on the system columns and filter columns only; the
                        // active-key fields are appended after it.
                        throw new System.ArgumentOutOfRangeException("No fields have been selected");
                    }

                    // fieldCount does not include the active-key columns added below, so the fetch
                    // size is worked out from the list before they are appended.
                    limit = GetLimitStr(_navigationDirection, fieldCount, _limit, _offset, _last);

                    // When using an active key, fields specified in the key may not yet have been
                    // set as they are not part of the fieldFilter, so add these to selectedFields

                    if (_includeActiveKeyFields && _activeKey != null)
                    {
                        foreach (INameExpression keyField in _activeKey.Fields)
                        {
                            // This checks the local column list before appending to it.
                            if (!Contains(ConvertToStringList(selectedFields), keyField.ToString()))
                            {
                                // Appended with a leading comma, because selectedFields has at
                                // least one entry at this point.
                                selectedFields += string.Format(",{0}", keyField.ToString());
                            }
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(selectedFields))
                    {
						// For the listed partition types, each column not starting with "[" must
						// be a data field in the record or in one of the mode records, or
						// ArgumentNullException is thrown. Backticks are stripped only for the
						// lookup, and the column text is written unchanged. For other partition
						// types the list is left as it is.
						if (AddStatusColumns())
						{
						    // The record is fetched lazily, and per-mode records are built the
						    // same way Init builds them when the record's model is multi-mode.
						    if (_dataRecord == null)
						    {
						        _dataRecord = GetDataRecord();
						        IPreparedDatamodel dm = _dataRecord.DataModel;
						        if (dm.ModeBehaviour == ModeBehaviour.MultiMode)
						        {
						            _modeDataRecords = GetModeDataRecords(dm as IMultiModePreparedDatamodel);
						        }
						    }

						    List<string> subSelectedFields = ConvertToStringList(selectedFields);
							StringBuilder stbSelectedFields = new StringBuilder();
							string fieldName = null;
							int index = 0;

							switch (_dataInterface.DataPartitionType)
							{
								case DataPartitionTypeEnum.HideNothingPartition:
								case DataPartitionTypeEnum.HideActionsAndAnswersPartition:
								case DataPartitionTypeEnum.HideAnswersPartition:
								case DataPartitionTypeEnum.HideActionsAndNotEditedPartition:
								case DataPartitionTypeEnum.HideActionsNotEditedAnswersPartition:
									foreach (string field in subSelectedFields)
									{
										if (index > 0)
										{
											stbSelectedFields.Append(",");
										}

										// Bracketed entries such as [FORMID] are system columns
										// and pass through without a metadata check.
										if (!field.StartsWith("["))
										{
											fieldName = field.Replace("`", null);

											bool hasSpecialAnswers;
											if (IsDataField(fieldName, out hasSpecialAnswers))
											{
												stbSelectedFields.Append(field);
                                                
												if (hasSpecialAnswers)
												{
													// A field with special answers gains a status column
													// right after itself, so "Age" becomes
													// "Age,status(Age)".
													stbSelectedFields.Append(string.Format(",status({0})", field));
												}
											}
											else
											{
												throw new ArgumentNullException(string.Format("Could not get meta for field {0}", fieldName));
											}
										}
										else
										{
											stbSelectedFields.Append(field);
										}

										index++;
									}

									selectedFields = stbSelectedFields.ToString();
									break;
								case DataPartitionTypeEnum.HideActionsPartition:

									// Statuses are shown only if the field has special answers
									foreach (string field in subSelectedFields)
									{
										if (index > 0)
										{
											stbSelectedFields.Append(",");
										}

										if (!field.StartsWith("["))
										{
											fieldName = field.Replace("`", null);

											bool hasSpecialAnswers;
											if (IsDataField(fieldName, out hasSpecialAnswers))
											{
												stbSelectedFields.Append(field);
                                                
												// In this partition the status column is added only
												// when the data source is SQL and the field has
												// special answers.
												if (_dataInterface.ConnectionInfo.DataSource == DataSourceTypeEnum.SQL && hasSpecialAnswers)
												{
													stbSelectedFields.Append(string.Format(",status({0})", field));
												}
											}
											else
											{
												throw new ArgumentNullException(string.Format("Could not get meta for field {0}", fieldName));
											}
										}
										else
										{
											stbSelectedFields.Append(field);
										}

										index++;
									}

									selectedFields = stbSelectedFields.ToString();
									break;
						    }
						}
                        // Nothing is appended when the column list is empty, yet the where and
                        // order by text below is still added.
                        sbSQL.Append(string.Format("select {0} {1} from {2}", limit, selectedFields, Util.GetQuotedIdentifier(GetDatamodelName())));
                    }

                    string recordFilter = null;

                    if (!string.IsNullOrWhiteSpace(RecordFilter))
                    {
                        // The record filter is inserted as given, without brackets; start-value
                        // conditions are bracketed when they are ANDed after it.
                        recordFilter = string.Format(" where {0}",RecordFilter);
                    }

                    if (_startValues != null)
                    {
                        // Start-value placeholders are numbered after any parameters already in
                        // _parameters, so the values are appended in condition order.
                        string condition = GetStartValueCondition(_parameters, _startValues, _activeKey, _navigationDirection, true);

                        if (!string.IsNullOrWhiteSpace(condition))
                        {
                            if (!string.IsNullOrEmpty(recordFilter))
                            {
                                recordFilter += string.Format(" and ({0})", condition);
                            }
                            else
                            {
                                recordFilter = string.Format(" where {0}", condition);
                            }
                        }

                        // Appending a null string adds nothing, so this is harmless when neither
                        // filter applies.
                        sbSQL.Append(recordFilter);

                        // Find upper / lower boundary

                        if (_navigationDirection == NavigationDirection.Backward)
                        {
                            // This builds the cached _orderBy first if it was never built.
                            string orderBy = GetDefaultOrderBy(true);

                            if (!string.IsNullOrWhiteSpace(orderBy))
                            {
                                // Going backward from start values, each sort column is
                                // descending, so the rows closest to the start value come first.
                                sbSQL.Append(string.Format(" order by {0}", GetDefaultOrderByDescending(true)));
                            }
                        }
                        else
                        {
                            string orderBy = GetDefaultOrderBy(true);

                            if (!string.IsNullOrWhiteSpace(orderBy))
                            {
                                sbSQL.Append(string.Format(" order by {0}", orderBy));
                            }
                        }
                    }
                    else
                    {
                        // Without start values the direction does not change the sort: both
                        // branches use the ascending default.
                        if (!string.IsNullOrEmpty(recordFilter))
                        {
                            sbSQL.Append(recordFilter);
                        }

                        if (_navigationDirection == NavigationDirection.Backward)
                        {
                            string orderBy = GetDefaultOrderBy(true);

                            if (!string.IsNullOrWhiteSpace(orderBy))
                            {
                                sbSQL.Append(string.Format(" order by {0}", orderBy));
                            }
                        }
                        else
                        {
                            string orderBy = GetDefaultOrderBy(true);

                            if (!string.IsNullOrWhiteSpace(orderBy))
                            {
                                sbSQL.Append(string.Format(" order by {0}", orderBy));
                            }
                        }
                    }
                }
            }

            return sbSQL.ToString();
        }

        /// <summary>
        /// Gets the start value condition.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="startValues">The start values.</param>
        /// <param name="activeKey">The active key.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="includeCurrentKeyValue">if set to <c>true</c> [include current key value].</param>
        /// <returns></returns>
        public static string GetStartValueCondition(List<object> parameters, Dictionary<string, object> startValues,
            IKeyDefinition activeKey, NavigationDirection direction, bool includeCurrentKeyValue = true)
        {
            // Builds a keyset condition over the start-value fields in the order the dictionary
            // enumerates its keys. Field names are written as given, without quoting. Null or
            // empty startValues give an empty string, and parameters must be non-null when there
            // are entries.
            StringBuilder sbCondition = new StringBuilder();

            List<StringBuilder> sbFieldEqualValue = new List<StringBuilder>();

            if (startValues != null)
            {
                StringBuilder sbField = null;
                // The first operator is used only for the last field of the full group when
                // includeCurrentKeyValue is set, so the current row is included; every other group
                // uses the strict operator.
                string operatorChar = direction == NavigationDirection.Forward ? ">=" : "<=";
                string operatorChar2 = direction == NavigationDirection.Forward ? ">" : "<";

                if (startValues.Count > 0)
                {
                    StringBuilder temp = null;
                    List<List<object>> groupParameters = new List<List<object>>();

                    // One text builder and one value list are made per start-value field; group g
                    // ends up holding the first n - g fields.
                    for (int i = 0; i < startValues.Count; i++)
                    {
                        temp = new StringBuilder();
                        sbFieldEqualValue.Add(temp);
                        groupParameters.Add(new List<object>());
                    }

                    int keyFieldCounter = 0;
                    foreach (string fieldNameSpecifier in startValues.Keys)
                    {
                        keyFieldCounter++;

                        int fieldCounter = -1;

                        foreach (string type in startValues.Keys)
                        {
                            fieldCounter++;

                            // Outer field index k-1 goes into groups 0 to n-k, so group 0 gets
                            // every field and the last group gets only the first field.
                            if ((keyFieldCounter - 1) < (sbFieldEqualValue.Count - fieldCounter))
                            {
                                sbField = sbFieldEqualValue[fieldCounter];

                                if (!string.IsNullOrEmpty(sbField.ToString()))
                                {
                                    sbField.Append(" AND ");
                                }

                                sbField.Append(fieldNameSpecifier);
                                // The last field of a group gets the comparison operator, and
                                // earlier fields get equality. For A=1 and B=2 going Forward the
                                // result is "(A = ? AND B >= ?) OR (A > ?)" with values 1, 2, 1.
                                if ((keyFieldCounter - 1) == (startValues.Count - fieldCounter - 1))
                                {
                                    if (fieldCounter == 0)
                                    {
                                        if (includeCurrentKeyValue)
                                        {
                                            sbField.Append(" " + operatorChar);
                                        }
                                        else
                                        {
                                            sbField.Append(" " + operatorChar2);
                                        }
                                    }
                                    else
                                    {
                                        sbField.Append(" " + operatorChar2);
                                    }
                                }
                                else
                                {
                                    sbField.Append(" =");
                                }

                                sbField.Append(" ?");
                                // The value of the field being appended is kept with its group;
                                // the groups' values are added to parameters in the order the
                                // placeholders are written.
                                groupParameters[fieldCounter].Add(startValues[fieldNameSpecifier]);
                            }
                        }
                    }

                    // Groups are ORed in order, and each group's values are added just as its text
                    // is appended.
                    for (int i = 0; i < sbFieldEqualValue.Count; i++)
                    {
                        if (i > 0)
                        {
                            sbCondition.Append(" OR ");
                        }

                        sbCondition.Append("(");
                        sbCondition.Append(sbFieldEqualValue[i].ToString());
                        parameters.AddRange(groupParameters[i]);
                        sbCondition.Append(")");
                    }
                }
            }

            return sbCondition.ToString();
        }

        /// <summary>
        /// Splits on both ',' and ';' without trimming, so "A, B;C" gives ["A", " B", "C"]. Null or
        /// whitespace gives null, which is why callers test for an empty string first.
        /// </summary>
        private List<string> ConvertToStringList(string value)
        {
            List<string> returnList = null;

            if (!string.IsNullOrWhiteSpace(value))
            {
                returnList = new List<string>(value.Split(new char[] { ',', ';' }));
            }

            return returnList;
        }

        /// <summary>
        /// Fetch size is a base number divided by a factor set by column count: under 50 columns
        /// the factor is 1, 50 to 149 it is 2, and anything else, including a negative count, is 4.
        /// Integer division applies, so 480 / 4 gives 120, and 200 columns in MSAccess2007 with a
        /// default partition give 1000 / 4 = 250.
        /// </summary>
        private int DetermineFetchSize(int fieldCount, DataInterface dataInterface)
        {
            int returnValue = DEFAULT_FETCHSIZE;
            int fieldFactor = 1;

            if (fieldCount >= 0 && fieldCount < 50)
            {
                fieldFactor = 1;
            }
            else if (fieldCount >= 50 && fieldCount < 150)
            {
                fieldFactor = 2;
            }
            else
            {
                fieldFactor = 4;
            }

            if (dataInterface != null && dataInterface.DataModel != null)
            {
                bool hasUniqueKey = false;

                // Only the first Primary key is needed to decide; its fields are not read here.
                foreach (IKeyDefinition kd in dataInterface.DataModel.Keys)
                {
                    if (kd.Kind == KeyKind.Primary)
                    {
                        hasUniqueKey = true;
                        break;
                    }
                }

                if (!hasUniqueKey)
                {
                    // Without a primary key, the HideActions partition with form IDs still counts
                    // as having a unique row identifier.
                    hasUniqueKey = (dataInterface.DataPartitionType == DataPartitionTypeEnum.HideActionsPartition && dataInterface.SupportsFormIDs);
                }

                switch (dataInterface.ConnectionInfo.DataFormatType)
                {
                    case DataFormatTypeEnum.MSAccess2007:
                        switch (dataInterface.DataPartitionType)
                        {
                            case DataPartitionTypeEnum.HideActionsPartition:
                                if (hasUniqueKey)
                                {
                                    returnValue = 10000 / fieldFactor;
                                }
                                else
                                {
                                    // -1 makes GetLimitStr use no top/last clause when it has no
                                    // explicit limit.
                                    returnValue = -1;
                                }
                                break;
                            case DataPartitionTypeEnum.HideActionsAndNotEditedPartition:
                                returnValue = 480 / fieldFactor;
                                break;
                            case DataPartitionTypeEnum.HideActionsNotEditedAnswersPartition:
                                returnValue = 480 / fieldFactor;
                                break;
                            default:
                                returnValue = 1000 / fieldFactor;
                                break;
                        }
                        break;
                    case DataFormatTypeEnum.PerRecordCaseSQL:
                        returnValue = 10000 / fieldFactor;
                        break;
                    case DataFormatTypeEnum.DataRecordSQL:
                        returnValue = 480 / fieldFactor;
                        break;
                }
            }

            return returnValue;
        }
    }

	/// <summary>
	/// Holds a table with its alias, join type, a flag for an extra join condition and a field
	/// identifier; the class has no behaviour of its own.
	/// </summary>
	internal class SelectedTable
	{
		internal Table Table;
        internal string AliasName;
		internal JoinTypeEnum JoinType;
		internal bool HasAdditionalJoinCondition;
		internal string FieldID;
	}
}
