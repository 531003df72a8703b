/*
 * Maps each kind of data-service action to the handler object that carries it out, typed for the
 * response S. Overloads are picked by the static parameter type, and inside an overload the
 * handler is chosen either by runtime class tests or, for VoidResponseAction201606, by its
 * ActionType field. Results are cast with 'as', so when a handler does not implement IDoAction<S>
 * or IDoAction2<S> for the given S, the caller gets null instead of an exception. The ActionType
 * overload is the one exception: it checks for null and throws.
 */
using PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic
{
	public class DoActionCreator<S> where S : IDataServiceResponse
	{
		/// <summary>
		/// Only a null action throws; every non-null action goes to DoQueryData2.
		/// </summary>
		public static IDoAction<S> Create3(IQuerySettingsResponseAction action)
		{
			if (action != null)
			{
				return new DoQueryData2(action) as IDoAction<S>;
			}
			throw new System.NotSupportedException("NotSupported IQuerySettingsResponseAction");
		}

		public static IDoAction2<S> Create3(SaveDataAction3 action)
		{
			return new DoSaveDataAction2(action) as IDoAction2<S>;
		}
		
		public static IDoAction2<S> Create201606(SaveDataAction201606 action)
		{
			return new DoSaveDataAction2(action) as IDoAction2<S>;
		}

		public static IDoAction2<S> Create201606(SaveMultipleDataAction201606 action)
		{
			return new DoSaveMultipleDataAction(action) as IDoAction2<S>;
		}

		/// <summary>
		/// Chooses the handler from ActionType rather than from the runtime class. The action is
		/// then cast with 'as' to the interface that handler needs, so an object that does not
		/// implement that interface is passed on as null.
		/// </summary>
		public static IDoAction2<S> Create201606(VoidResponseAction201606 action)
		{
			if (action == null)
				throw new System.ArgumentNullException("action");

			IDoAction2<S> retValue = null;

			switch (action.ActionType)
			{
				case ActionType2.SaveData:
					retValue = new DoSaveDataAction2(action as ISaveDataAction) as IDoAction2<S>;
					break;
				
				case ActionType2.SaveMultipleData:
					retValue = new DoSaveMultipleDataAction(action as ISaveMultipleDataAction) as IDoAction2<S>;
					break;

				case ActionType2.DeleteData:
					retValue = new DoDeleteDataAction2(action as IDeleteDataAction) as IDoAction2<S>;
					break;

				case ActionType2.DeleteAllData:
					retValue = new DoDeleteAllDataAction(action as IDeleteAllDataAction) as IDoAction2<S>;
					break;

				case ActionType2.LockData:
					retValue = new DoLockDataAction(action as ILockDataAction) as IDoAction2<S>;
					break;
			}

			// Reached for an action type with no case, for example one outside the five listed,
			// and also when the chosen handler does not implement IDoAction2<S> for this S.
			if (retValue == null)
				throw new System.NotSupportedException("NotSupported for this actiontype " + System.Enum.GetName(typeof(ActionType2), action.ActionType) + " and response S " + typeof(S).ToString());

			return retValue;
		}

		public static IDoAction2<S> Create201606(ReadDataAction201606 action)
		{
			return new DoReadDataAction2(action) as IDoAction2<S>;
		}
		/// <summary>
		/// The first versions' actions: the action's class tells its handler.
		/// </summary>
		public static IDoAction<S> Create(VoidResponseAction action)
		{
			// Tests run in this order, so a class that derives from more than one tested type gets
			// the handler of its first match.
			if (action is SaveDataAction)
				return new DoSaveDataAction((SaveDataAction)action) as IDoAction<S>;
			if (action is DeleteDataAction)
				return new DoDeleteDataAction((DeleteDataAction)action) as IDoAction<S>;
			if (action is OpenExternalAction)
				return new DoOpenExternalAction((OpenExternalAction)action) as IDoAction<S>;
			if (action is SaveMultipleDataAction)
				return new DoSaveMultipleDataAction((SaveMultipleDataAction)action) as IDoAction<S>;
			throw new System.NotSupportedException("NotSupported VoidResponseAction");
		}

		public static IDoAction<S> Create(DataResponseAction action)
		{
			if (action is ReadDataAction)
				return new DoReadDataAction((ReadDataAction)action) as IDoAction<S>;
			if (action is ReadExternalAction)
				return new DoReadExternalAction((ReadExternalAction)action) as IDoAction<S>;
			throw new System.NotSupportedException("NotSupported DataResponseAction");
		}

		public static IDoAction<S> Create(DataRecordsResponseAction action)
		{
			if (action is ReadExternalRecordsAction)
				return new DoReadExternalRecords((ReadExternalRecordsAction)action) as IDoAction<S>;
			throw new System.NotSupportedException("NotSupported DataRecordsResponseAction");
		}

		/// <summary>
		/// A query action that is neither a query nor a stream query gets the empty answer.
		/// </summary>
		public static IDoAction<S> Create(QueryResponseAction action)
		{
			// The stream test comes first, so an action that is both a QueryStreamResponseAction
			// and a QueryAction gets the stream handler.
			if (action is QueryStreamResponseAction)
				return new DoQueryStreamData((QueryStreamResponseAction)action) as IDoAction<S>;
			if (action is QueryAction)
				return new DoQueryData((QueryAction)action) as IDoAction<S>;
			return new DoNothingAction() as IDoAction<S>;
		}

		/// <summary>
		/// Uses the same handler as Create2, but typed as IDoAction&lt;S&gt;.
		/// </summary>
		public static IDoAction<S> Create(ReadDataAction2 action)
		{
			return new DoReadDataAction2(action) as IDoAction<S>;
		}

		public static IDoAction2<S> Create2(ReadDataAction2 action)
		{
			return new DoReadDataAction2(action) as IDoAction2<S>;
		}

		/// <summary>
		/// Any subclass not tested here throws instead of returning null.
		/// </summary>
		public static IDoAction2<S> Create2(VoidResponseLockAction action)
		{
			if (action is SaveDataAction2)
				return new DoSaveDataAction2((SaveDataAction2)action) as IDoAction2<S>;
			if (action is DeleteDataAction2)
				return new DoDeleteDataAction2((DeleteDataAction2)action) as IDoAction2<S>;
			if (action is ContinueSessionAction)
				return new DoContinueSessionAction((ContinueSessionAction)action) as IDoAction2<S>;
			if (action is EndSessionAction)
				return new DoEndSessionAction((EndSessionAction)action) as IDoAction2<S>;
			throw new System.NotSupportedException("NotSupported VoidResponseLockAction");
		}
	}
}
