/*
 * Turns a CATI action request into the do-action object that carries it out. The static type of
 * the caller's argument picks one overload per response family: void, CATI specification, field
 * data, query, string, stream, summary and action response. Inside that overload, the action's
 * Kind selects the do-action class, and an as cast narrows the action to the type that class's
 * constructor takes. Every overload throws ArgumentNullException for a null action, and all but
 * the summary overload throw ArgumentException for a Kind they do not list. The class holds no
 * fields, so calls do not depend on each other or on their order.
 */
using System;

using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

using PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.VoidResponseDoActions;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.StreamResponseDoActions;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.CaseResponseDoActions;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.QueryResponseDoActions;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.ActionResponseDoActions;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions
{
	/// <summary>
	/// Factory for creating the optimal do action for an action
	/// </summary>
	public class CatiActionCreator : ICatiActionCreator
	{
		/// <summary>
		/// Handles the state-changing actions whose result is a VoidResponse. Kind, not the runtime
		/// type, decides the branch. An as cast yields null when the object does not implement the
		/// named type, and that null is what the constructor then receives. Example: an action with
		/// Kind DialNumber becomes a DoDialNumberAction built from the action cast to
		/// DialNumberAction.
		/// </summary>
		public IDoAction<VoidResponse> CreateDoAction(IVoidResponseAction action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			switch (action.Kind)
			{
				case VoidResponseActionKind.CreateDaybatch: return new DoCreateDaybatchAction(action as ICreateDaybatchAction);
				case VoidResponseActionKind.SetCatiSpecification: return new DoSetCatiSpecificationAction(action as ISetCatiSpecificationAction);
				case VoidResponseActionKind.SetFormStatus: return new DoSetFormStatusAction(action as ISetFormStatusAction);
				case VoidResponseActionKind.AddDaybatchRecord: return new DoAddDaybatchRecordAction(action as IAddDaybatchRecordAction);
				// This cast targets a concrete class, so the constructor gets a non-null value
				// only for a RemoveFromDaybatchAction201606 or a subclass of it.
				case VoidResponseActionKind.RemoveFromDaybatch: return new DoRemoveFromDaybatchAction(action as RemoveFromDaybatchAction201606);
				case VoidResponseActionKind.DialNumber: return new DoDialNumberAction(action as DialNumberAction);
				case VoidResponseActionKind.SetDialedNumber: return new DoSetDialedNumberAction(action as ISetDialedNumberAction);
				case VoidResponseActionKind.UpdateDaybatchEntry: return new DoUpdateDaybatchEntryAction(action as UpdateDaybatchEntryAction);
				case VoidResponseActionKind.SetCatiSpecificationAppointmentParameters: return new DoSetCatiSpecificationAppointmentParametersAction(action as SetCatiSpecificationAppointmentParametersAction);
				case VoidResponseActionKind.SetCatiSpecificationDaybatchParameters: return new DoSetCatiSpecificationDaybatchParametersAction(action as SetCatiSpecificationDaybatchParametersAction);
				case VoidResponseActionKind.SetCatiSpecificationFieldSelection: return new DoSetCatiSpecificationFieldSelectionAction(action as SetCatiSpecificationFieldSelectionAction);
				case VoidResponseActionKind.SetCatiSpecificationGeneralParameters: return new DoSetCatiSpecificationGeneralParametersAction(action as SetCatiSpecificationGeneralParametersAction);
				case VoidResponseActionKind.SetCatiSpecificationSchedulerParameters: return new DoSetCatiSpecificationSchedulerParametersAction(action as SetCatiSpecificationSchedulerParametersAction);
				case VoidResponseActionKind.SetCatiSpecificationSelectFieldSettings: return new DoSetCatiSpecificationSelectFieldSettingsAction(action as SetCatiSpecificationSelectFieldSettingsAction);
				case VoidResponseActionKind.SetCatiSpecificationSortFieldSettings: return new DoSetCatiSpecificationSortFieldSettingsAction(action as SetCatiSpecificationSortFieldSettingsAction);
				case VoidResponseActionKind.SetCatiSpecificationSurveyDaySettings: return new DoSetCatiSpecificationSurveyDaySettingsAction(action as SetCatiSpecificationSurveyDaySettingsAction);
				case VoidResponseActionKind.SetCatiSpecificationTimeSliceSets: return new DoSetCatiSpecificationTimeSliceSetsAction(action as SetCatiSpecificationTimeSliceSetsAction);
				case VoidResponseActionKind.SetCatiSpecificationTimeZoneSettings: return new DoSetCatiSpecificationTimeZoneSettingsAction(action as SetCatiSpecificationTimeZoneSettingsAction);
				case VoidResponseActionKind.SetCatiSpecificationTreatments: return new DoSetCatiSpecificationTreatmentsAction(action as SetCatiSpecificationTreatmentsAction);
				case VoidResponseActionKind.BackupInstrumentData: return new DoBackupInstrumentDataAction(action as BackupInstrumentDataAction);
				case VoidResponseActionKind.ClearInstrumentData: return new DoClearInstrumentDataAction(action as ClearInstrumentDataAction);
				
                // Catches any VoidResponseActionKind value not handled above. It is thrown from
                // inside the switch, while the other overloads throw after it; the effect is the
                // same.
                default: throw new ArgumentException("CreateDoAction: Unexpected VoidResponse action kind");
			}
		}

        public IDoAction<ICatiSpecificationResponse> CreateDoAction(ICatiSpecificationResponseAction action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            switch (action.Kind)
            {
                // The action is passed on unchanged, typed as ICatiSpecificationResponseAction,
                // with no cast.
                case CatiSpecificationActionKind.GetCatiSpecification: return new DoGetCatiSpecificationAction(action);
            }

            // Reached for every Kind other than GetCatiSpecification.
            throw new ArgumentException("CreateDoAction: Unexpected CatiSpecificationAction action kind");
        }

		public IDoAction<CatiFieldDataResponse> CreateDoAction(ICatiFieldDataResponseAction action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			switch (action.Kind)
			{
				// GetCatiFieldDataResponse is the only kind handled, and the cast is to the
				// concrete GetCatiFieldDataResponseAction.
				case CatiFieldDataResponseActionKind.GetCatiFieldDataResponse: return new DoGetCatiFieldDataResponseAction(action as GetCatiFieldDataResponseAction);
			}				

			throw new ArgumentException("CreateDoAction: Unexpected CatiSpecificationAction action kind");
		}

		public IDoAction<IQueryResponse> CreateDoAction(IQueryResponseAction action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			switch (action.Kind)
			{
				// Each query kind maps to exactly one do-action. Every case except SelectQuery
				// casts to a concrete class ending in 201606.
				case QueryResponseActionKind.SelectQuery: return new DoSelectQueryResponseAction(action as SelectQueryAction);
				case QueryResponseActionKind.SelectDaybatchQuery: return new DoSelectDaybatchQueryResponseAction(action as SelectDaybatchQueryResponseAction201606);
				case QueryResponseActionKind.SelectCaseInfoQuery: return new DoSelectCaseInfoQueryResponseAction(action as SelectCaseInfoQueryResponseAction201606);
				case QueryResponseActionKind.SelectDaybatchMetaQuery: return new DoSelectDaybatchMetaQueryResponseAction(action as SelectDaybatchMetaQueryResponseAction201606);
				case QueryResponseActionKind.SelectDialHistoryQuery: return new DoSelectDialHistoryQueryResponseAction(action as SelectDialHistoryQueryResponseAction201606);
				case QueryResponseActionKind.SelectEventsQuery: return new DoSelectEventsQueryResponseAction(action as SelectEventsQueryResponseAction201606);
			}

			throw new ArgumentException("CreateDoAction: Unexpected QueryResponseAction kind");
		}

		public IDoAction<StringResponse> CreateDoAction(IStringResponseAction action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			switch (action.Kind)
			{
				// GetTimeZones is the only kind this overload handles.
				case StringResponseActionKind.GetTimeZones: return new DoGetTimeZonesAction(action as GetTimeZonesAction);
			}

			throw new ArgumentException("CreateDoAction: Unexpected StringResponseAction kind");
		}

		public IDoAction<StreamResponse> CreateDoAction(IStreamResponseAction action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			switch (action.Kind)
			{
				// The daybatch table and the events table are both returned as a StreamResponse.
				case StreamResponseActionKind.GetDaybatchTable: return new DoGetDaybatchTableAction(action as GetDaybatchTableAction);
				case StreamResponseActionKind.GetEventsTable: return new DoGetEventsTableAction(action as GetEventsTableAction);
			}

			throw new ArgumentException("CreateDoAction: Unexpected StreamResponse action kind");
		}

		public IDoAction<ISummaryResponse> CreateDoAction(ISummaryResponseAction action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			// No Kind check happens here, so any non-null summary action yields a
			// DoSummaryResponseAction. The constructor receives null if the object is not a
			// SummaryResponseAction.
			return new DoSummaryResponseAction(action as SummaryResponseAction);
		}

		public IDoAction<IActionResponse> CreateDoAction(IActionResponseAction action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			switch (action.Kind)
			{
				// Both kinds cast to interfaces, so any type that implements them arrives
				// non-null.
				case ActionResponseActionKind.SurveyCompleted: return new DoSurveyCompletedAction(action as ISurveyCompletedAction);
				case ActionResponseActionKind.SelectForm: return new DoSelectFormAction(action as ISelectFormAction);
			}				

			throw new ArgumentException("CreateDoAction: Unexpected ActionResponseAction action kind");
		}
	}
}
