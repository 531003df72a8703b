namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
	using System;
	using PritaNor.Blaise.Data.Provider;
	using PritaNor.Blaise.Data.Shared;
	using PritaNor.Blaise.Meta.Runtime;
	using PritaNor.Blaise.Meta.Runtime.Expressions;
	using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
	using PritaNor.Blaise.Runtime.DataContract.Data;
	using PritaNor.Blaise.Runtime.DataContract.Data.Actions;

	/// <summary>
	/// Base class for the Do-actions. Each action must override ExecuteAction().
	/// </summary>
	public abstract class DoAction2<T, S> : DoAction<T, S>
		where T : IBaseAction
		where S : IDataServiceResponse
	{

		/// <summary>
		/// This keeps its own copy of the action alongside the base class field; Action and
		/// ApplyDataLocking both read this copy.
		/// </summary>
		private T _action;

		/// <summary>
		/// Initialize a DoAction. This will make an internal copy of the parameters.
		/// </summary>
		/// <param name="action">BaseState containing data keys for read and write actions</param>
		internal DoAction2(T action)
			: base(action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}
			if (action.State == null)
			{
				throw new ArgumentException("The state for the action cannot be null");
			}
			_action = action;
		}

		/// <summary>
		/// Original action bound to this object
		/// </summary>
		protected override T Action
		{
			get { return _action; }
		}

		/// <summary>
		/// Does this action implement locking data?
		/// </summary>
		protected virtual bool ApplyDataLocking
		{
			get
			{
				IHasLockID hasLockIDAction = _action as IHasLockID;
				// Locking applies only when the action carries a non-empty lock id.
				return ((hasLockIDAction != null)
					&& !string.IsNullOrEmpty(hasLockIDAction.LockID));
			}
		}

		/// <summary>
		/// Check if the provided action has a lock timeout and what the timeout of the lock is.
		/// </summary>
		/// <param name="lockTimeout">lockTimeout in whole minutes</param>
		protected bool HasLockTimeout(out int lockTimeout)
		{
			IHasLockTimeout hasLockTimeout = _action as IHasLockTimeout;
			if(hasLockTimeout != null)
			{
				lockTimeout = hasLockTimeout.LockTimeout;
				// A timeout of zero or less counts as no timeout, and out still holds the value
				// that was passed in.
				return lockTimeout > 0;
			}
			lockTimeout = 0;
			return false;
		}

		/// <summary>
		/// The primary key value of the fields as the data file writes it; fields that are not
		/// part of the primary key are skipped.
		/// </summary>
		/// <param name="fields">Fields of an update record</param>
		/// <returns>primary key value</returns>
		protected string GetPrimKeyValue(IUpdateFieldCollection fields)
		{
			RecordAccessor dataProvider = (RecordAccessor)CreateDataProvider();
			IKeyDefinition primKey = GetPrimKeyDefinition(dataProvider.Connection.DataModel);
			System.Collections.Generic.List<IFieldData> keyFields = new System.Collections.Generic.List<IFieldData>();
			foreach (IFieldData fieldData in fields)
			{
				if (IsPartOfPrimKey(fieldData, primKey))
				{
					keyFields.Add(fieldData);
				}
			}
			return DataRecordHelper.GetKeyValue(keyFields, dataProvider.Connection.DataInterface.DataRecord);
		}

		/// <summary>
		/// Search for primary key definition in main datamodel
		/// </summary>
		/// <param name="dm">datamodel</param>
		/// <returns>primary keydefinition or null</returns>
		private IKeyDefinition GetPrimKeyDefinition(IPreparedDatamodel dm)
		{
			IKeyDefinition primKeyDef = null;
			if(dm != null)
			{
				// The primary key is found by the fixed name "PRIMARY", the same default key name
				// used when reading by key values.
				int key = dm.Keys.IndexOf("PRIMARY");
				if (key > -1)
				{
					primKeyDef = dm.Keys[key];
				}
			}
			return primKeyDef;
		}

		/// <summary>
		/// Check if the provided field refers to a part of the primary key
		/// </summary>
		/// <param name="fieldData">Field</param>
		/// <param name="primKey">Primary key definition</param>
		/// <returns>True iff field is part of primary key</returns>
		private bool IsPartOfPrimKey(IFieldData fieldData, IKeyDefinition primKey)
		{
			if ((fieldData != null) && (primKey != null))
			{
            foreach (INameExpression field in primKey.Fields)
            {
               // Key fields are compared by their expression text and field name, ignoring case.
               if (StringComparer.OrdinalIgnoreCase.Equals(fieldData.Name, field.ToString()))
               {
                  return true;
               }
            }
         }
			return false;
		}
	}
}
