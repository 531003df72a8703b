/*
 * Defines a shared base for CATI actions that build an action response. It resolves survey
 * treatments from the CATI specification and builds the start fields passed to a treatment
 * datamodel. Those fields come from two sources: explicit main-to-treatment field mappings, and
 * field-selection fields marked to show in more. It also copies the survey day information from
 * the CatiSpecification member into any response that exposes the matching interfaces. Mapping
 * failures are traced and collected as text rather than thrown.
 */
using System;
using System.Collections.Generic;

using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.ActionResponseDoActions
{
	using System.Linq;
	using System.Text;

	using PritaNor.Blaise.Data.DataStructure;
	using PritaNor.Blaise.Data.DataValues;
	using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums;

	using DataContractCati = global::PritaNor.Blaise.Runtime.DataContract.Cati;
	using Convert = global::PritaNor.Blaise.Data.DataValues.Convert;

	internal abstract class DoActionResponseAction<T> : DoResponseAction<T, DataContractCati.IActionResponse>
		where T : DataContractCati.Actions.IActionResponseAction
	{
		#region Constructor

		protected DoActionResponseAction(T action)
			: base(action)
		{
		}

		protected DoActionResponseAction()
		{
		}

		#endregion

		#region Publics

		/// <summary>
		/// Returns the first survey treatment whose Treatment equals the requested one. Returns
		/// null when the specification has no treatment list or nothing matches.
		/// </summary>
		public virtual SurveyTreatment GetTreatment(ICatiSpecification specification, Treatment treatment)
		{
			if (specification.SurveyTreatments != null)
			{
				var matchingTreatment = specification.SurveyTreatments.FirstOrDefault(st => st.Treatment == treatment);
				if (matchingTreatment != null)
				{
					return matchingTreatment;
				}
			}

			return null;
		}

		/// <summary>
		/// Maps a completed survey back to its treatment and returns null if no Questionnaire
		/// treatment is configured. When the completed instrument is the questionnaire instrument
		/// and a parallel name is given, the match needs the same instrument and a case-insensitive
		/// parallel name. If that match fails, the result is null with no fallback. Otherwise the
		/// first treatment with the completed instrument id wins.
		/// </summary>
		public virtual Treatment? GetTreatment(ICatiSpecification specification, DataContractCati.ICatiCompletedSurvey completed)
		{
			if (specification.SurveyTreatments != null)
			{
				var questionnaireTreatment = this.GetTreatment(specification, Treatment.Questionnaire);
				if (questionnaireTreatment != null)
				{
					var questionnaireInstrumentId = questionnaireTreatment.InstrumentId;
					// For example, if questionnaire and a parallel share one instrument, the
					// parallel name is what tells them apart. An empty questionnaire id skips this
					// and matches by id only.
					if (questionnaireInstrumentId != Guid.Empty && questionnaireInstrumentId == completed.CompletedInstrumentId && !string.IsNullOrEmpty(completed.ParallelName))
					{
						var matchingTreatment = specification.SurveyTreatments.FirstOrDefault(
							st => !string.IsNullOrEmpty(st.ParallelName) && st.ParallelName.ToLowerInvariant() == completed.ParallelName.ToLowerInvariant()
								&& st.InstrumentId == completed.CompletedInstrumentId);
						if (matchingTreatment != null)
						{
							return matchingTreatment.Treatment;
						}
					}
					else
					{
						var matchingTreatment = specification.SurveyTreatments.FirstOrDefault(st => st.InstrumentId == completed.CompletedInstrumentId);
						if (matchingTreatment != null)
						{
							return matchingTreatment.Treatment;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Runs two passes: first the explicit mappings, then the field-selection fields. Each
		/// failing field only adds a line to wrongMappings, which is an empty string when nothing
		/// failed. A null mappings list skips the first pass.
		/// </summary>
		public IEnumerable<UntypedFieldData> GetStartFields(IDataRecord mainDataRecord, List<FieldMapping> fieldMappings, out string wrongMappings)
		{
			var result = new List<UntypedFieldData>();
			var sbWrongMappings = new StringBuilder();
			if (fieldMappings != null)
			{
				foreach (var fieldMapping in fieldMappings)
				{
					try
					{
						var value = mainDataRecord.GetField(fieldMapping.MainDatamodelFieldName) as IDataField;
						// Only fields holding an actual response are copied. Missing fields and
						// fields with any other answer status are skipped without a message.
						if (value != null && value.Value.AnswerStatus == AnswerStatus.Response)
						{
							result.Add(
								new UntypedFieldData
									{
										FieldName = fieldMapping.TreatmentDatamodelFieldName,
										ValueAsString = Convert.ToUntypedString(value.Value)
									});
						}
					}
					catch (Exception e)
					{
						System.Diagnostics.Trace.Write(e);
						sbWrongMappings.AppendLine(
							string.Format(
								"Could not map field '{0}' in main datamodel to '{1}' in treatment datamodel.",
								fieldMapping.MainDatamodelFieldName,
								fieldMapping.TreatmentDatamodelFieldName));
					}
				}
			}

			// Field-selection fields are sent under their own name unless a mapping renames them.
			foreach (var fieldDefinition in CatiSpecification.FieldSelection)
			{
				if (fieldDefinition.ShowInMore)
				{
					try
					{
						var field = mainDataRecord.GetField(fieldDefinition.Name) as IDataField;
						if (field != null && field.Value.AnswerStatus == AnswerStatus.Response)
						{
							var treatmentFieldName = fieldDefinition.Name;
							// Mapping lookup ignores case. The first mapping for the field decides
							// the treatment field name.
							if (fieldMappings != null && fieldMappings.Any(x => x.MainDatamodelFieldName.Equals(fieldDefinition.Name, StringComparison.OrdinalIgnoreCase)))
							{
								var matchingMapping =
									fieldMappings.Where(x => x.MainDatamodelFieldName.Equals(fieldDefinition.Name, StringComparison.OrdinalIgnoreCase))
										.FirstOrDefault();
								if (matchingMapping != null)
								{
									treatmentFieldName = matchingMapping.TreatmentDatamodelFieldName;
								}
							}

							// Prevents sending the same treatment field twice, so values added
							// from the mappings in the first pass take precedence. For example, a
							// mapping Age→RespAge plus a show-in-more Age field yields one RespAge
							// entry. This check is case-sensitive.
							if (!result.Any(x => x.FieldName.Equals(treatmentFieldName)))
							{
								result.Add(
									new UntypedFieldData
										{
											FieldName = treatmentFieldName,
											ValueAsString = Convert.ToUntypedString(field.Value)
										});
							}
						}
					}
					catch (Exception e)
					{
						System.Diagnostics.Trace.Write(e);
						sbWrongMappings.AppendLine(
							string.Format("Could not add startfield from fieldselection field '{0}'.", fieldDefinition.Name));
					}
				}
			}

			wrongMappings = sbWrongMappings.ToString();
			return result;
		}

		/// <summary>
		/// Adds the survey day info to the <paramref name="response"/>.
		/// </summary>
		/// <param name="response">
		/// The response.
		/// </param>
		public void AddSurveyDaysInfo(DataContractCati.IActionResponse response)
		{
			// Get the current survey days information
			var firstSurveyDay = CatiSpecification.SurveyDaysCollection.FirstSurveyDay;
			// Either day may be null. The first and last properties are then left unset on the
			// response.
			var lastSurveyDay = CatiSpecification.SurveyDaysCollection.LastSurveyDay;

			// Write the first and last survey days to the response
			if (response is DataContractCati.IHasFirstSurveyDay && firstSurveyDay != null)
			{
				(response as DataContractCati.IHasFirstSurveyDay).FirstSurveyDay = firstSurveyDay.Date.ActualDate;
			}

			if (response is DataContractCati.IHasLastSurveyDay && lastSurveyDay != null)
			{
				(response as DataContractCati.IHasLastSurveyDay).LastSurveyDay = lastSurveyDay.Date.ActualDate;
			}

			// Write the survey days to the response
			if (response is DataContractCati.IHasSurveyDays)
			{
				var surveyDaysString = new List<string>();
				foreach (var day in CatiSpecification.SurveyDaysCollection.SurveyDays)
				{
					// Keeps non-global days within the first-to-last range, both ends inclusive.
					// They are written as day-month-year text and joined with commas.
					if (!day.Global && day.Date.ActualDate >= firstSurveyDay.Date.ActualDate
						&& day.Date.ActualDate <= lastSurveyDay.Date.ActualDate)
					{
						surveyDaysString.Add(day.Date.ActualDate.ToString("dd-MM-yyyy"));
					}
				}

				(response as DataContractCati.IHasSurveyDays).SurveyDays = string.Join(",", surveyDaysString);
			}
		}

		#endregion
	}
}
