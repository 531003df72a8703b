/*
 * Loads CATI specifications from files, turns a specification into per-section set actions, sends
 * those actions to a CATI management service, and applies partial setting requests onto an
 * in-memory specification. GetCatiSpecification tries an XML reader first and a version 4 import
 * second. UploadCatiSpecification passes the specification to SetCatiSpecificationSplitter with no
 * old specification, then sends each resulting action in the splitter's fixed section order and
 * stops after the first failed response. Each UpdateCatiSpecification overload copies the supplied
 * values of one kind of Set request into the matching part of the specification in place,
 * reconciling lists by index. All members are static and keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Runtime.Cati.IServiceContract;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO
{
    /// <summary>
    /// Stateless holder of static helpers. Every call receives the specification and, for uploads,
    /// the management service it needs, so nothing set by one call carries into the next, and
    /// callers can use the methods in any order.
    /// </summary>
    public static class CatiSpecificationHelper
    {
        /// <summary>
        /// Gets the CATI specification object based on the file name
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static ICatiSpecification GetCatiSpecification(string fileName)
        {
            // A null or empty file name skips both readers, and the method returns null without
            // touching the file system.
            if (!string.IsNullOrEmpty(fileName))
            {
                // first try and deserialize the file as Xml (version 5)
                try
                {
                    // The cast sits inside the try, so an InvalidCastException for a result that
                    // does not implement ICatiSpecification is swallowed by the empty catch just
                    // like a read failure. Either way control moves on to the version 4 import. A
                    // null result also falls through to that import instead of being returned.
                    ICatiSpecification catiSpecification = (ICatiSpecification)SpecificationXmlSerializer.DeserializeXmlFile(fileName, false);
                    if (catiSpecification != null && catiSpecification != null)
                    {
                        return catiSpecification;
                    }
                }
                catch { }

                // secondly try and import the file as a version 4 specification
                try
                {
                    var fileExtension = System.IO.Path.GetExtension(fileName);

                    // Whatever Import returns is handed back as it is, null included. Only an
                    // exception thrown by Import reaches the final return below, because the empty
                    // catch swallows it.
                    return CatiSpecification4to5Converter.Import(fileName);
                }
                catch { }
            }
            // Reached for an empty name, or when the XML read failed or gave null and the version
            // 4 import then threw. Callers must treat null as "could not be read" and cannot learn
            // which reader failed or why.
            return null;
        }

        /// <summary>
        /// Splits the CATI specification into a list of update actions
        /// </summary>
        /// <param name="instrumentId"></param>
        /// <param name="serverPark"></param>
        /// <param name="newSpec"></param>
        /// <param name="oldSpec"></param>
        /// <returns></returns>
        public static List<IVoidResponseAction> SetCatiSpecificationSplitter(Guid instrumentId, string serverPark,
            ICatiSpecification newSpec, ICatiSpecification oldSpec = null)
        {
            // Actions are appended in a fixed section order: general, appointment, daybatch,
            // scheduler, field selection, select fields, sort fields, time zones, time slice sets,
            // treatments, survey days. UploadCatiSpecification sends them in the order of this
            // list, so reordering the blocks below also reorders the service calls.
            List<IVoidResponseAction> changes = new List<IVoidResponseAction>();
            // One comparer instance serves all eleven section comparisons. Each GetSet call
            // receives the old specification first and the new one second. oldSpec may be null,
            // which is both the parameter default and what the upload path passes.
            SpecificationComparer specificationComparer = new SpecificationComparer();

            // Determine the changed settings for each element
            var generalParametersChangeSet = specificationComparer.GetSetGeneralParameters(oldSpec, newSpec);
            // All comparisons run before any action is built, so every change set is computed from
            // the same pair of specifications, whatever the comparer returns for the other
            // sections.
            var appoitmentParametersChangeSet = specificationComparer.GetSetAppointmentParameters(oldSpec, newSpec);
            var daybatchParametersChangeSet = specificationComparer.GetSetDaybatchParameters(oldSpec, newSpec);
            var schedulerParametersChangeSet = specificationComparer.GetSetSchedulerParameters(oldSpec, newSpec);
            var fieldSelectionChangeSet = specificationComparer.GetSetFieldSelectionItems(oldSpec, newSpec);
            var selectFieldSettingsChangeSet = specificationComparer.GetSetSelectFieldSettings(oldSpec, newSpec);
            var sortFieldSettingsChangeSet = specificationComparer.GetSetSortFieldSettings(oldSpec, newSpec);
            var timeZoneSettingsChangeSet = specificationComparer.GetSetTimeZoneSettings(oldSpec, newSpec);
            var timeSliceSetsChangeSet = specificationComparer.GetSetTimeSliceSets(oldSpec, newSpec);
            var surveyTreatmentsChangeSet = specificationComparer.GetSetSurveyTreatments(oldSpec, newSpec);
            var surveyDaySetttingsChangeSet = specificationComparer.GetSetSurveyDaySettings(oldSpec, newSpec);

            // Each block below follows one pattern: when a section's change set is non-null, build
            // one action carrying the instrument id, the server park and that change set, then
            // append it. A null change set leaves that section out, so the list can end up empty.
            if (generalParametersChangeSet != null)
            {
                var action = new SetCatiSpecificationGeneralParametersAction
                {
                    MainInstrumentId = instrumentId,
                    ServerPark = serverPark,
                    GeneralParameters = generalParametersChangeSet
                };
                changes.Add(action);
            }

            if (appoitmentParametersChangeSet != null)
            {
                var action = new SetCatiSpecificationAppointmentParametersAction
                {
                    MainInstrumentId = instrumentId,
                    ServerPark = serverPark,
                    AppointmentParameters = appoitmentParametersChangeSet
                };
                changes.Add(action);
            }

            if (daybatchParametersChangeSet != null)
            {
                var action = new SetCatiSpecificationDaybatchParametersAction
                {
                    MainInstrumentId = instrumentId,
                    ServerPark = serverPark,
                    DaybatchParameters = daybatchParametersChangeSet
                };
                changes.Add(action);
            }

            if (schedulerParametersChangeSet != null)
            {
                var action = new SetCatiSpecificationSchedulerParametersAction
                {
                    MainInstrumentId = instrumentId,
                    ServerPark = serverPark,
                    SchedulerParameters = schedulerParametersChangeSet
                };
                changes.Add(action);
            }

            if (fieldSelectionChangeSet != null)
            {
                // Field selection items, time slice sets and treatments come back as sequences and
                // are copied into arrays with ToArray. The other sections' change sets are
                // assigned to their actions as they are.
                var action = new SetCatiSpecificationFieldSelectionAction
                {
                    MainInstrumentId = instrumentId,
                    ServerPark = serverPark,
                    FieldSelectionItems = fieldSelectionChangeSet.ToArray()
                };
                changes.Add(action);
            }

            if (selectFieldSettingsChangeSet != null)
            {
                var action = new SetCatiSpecificationSelectFieldSettingsAction
                {
                    MainInstrumentId = instrumentId,
                    ServerPark = serverPark,
                    SelectFieldSettings = selectFieldSettingsChangeSet
                };
                changes.Add(action);
            }

            if (sortFieldSettingsChangeSet != null)
            {
                var action = new SetCatiSpecificationSortFieldSettingsAction
                {
                    MainInstrumentId = instrumentId,
                    ServerPark = serverPark,
                    SortFieldSettings = sortFieldSettingsChangeSet
                };
                changes.Add(action);
            }

            if (timeZoneSettingsChangeSet != null)
            {
                var action = new SetCatiSpecificationTimeZoneSettingsAction
                {
                    MainInstrumentId = instrumentId,
                    ServerPark = serverPark,
                    TimeZoneSettings = timeZoneSettingsChangeSet
                };
                changes.Add(action);
            }

            if (timeSliceSetsChangeSet != null)
            {
                var action = new SetCatiSpecificationTimeSliceSetsAction
                {
                    MainInstrumentId = instrumentId,
                    ServerPark = serverPark,
                    TimeSliceSets = timeSliceSetsChangeSet.ToArray()
                };
                changes.Add(action);
            }

            if (surveyTreatmentsChangeSet != null)
            {
                var action = new SetCatiSpecificationTreatmentsAction
                {
                    MainInstrumentId = instrumentId,
                    ServerPark = serverPark,
                    Treatments = surveyTreatmentsChangeSet.ToArray()
                };
                changes.Add(action);
            }

            if (surveyDaySetttingsChangeSet != null)
            {
                var action = new SetCatiSpecificationSurveyDaySettingsAction
                {
                    MainInstrumentId = instrumentId,
                    ServerPark = serverPark,
                    SurveyDaySettings = surveyDaySetttingsChangeSet
                };
                changes.Add(action);
            }

            // The list holds from zero to eleven actions, at most one per section, in the order
            // described above.
            return changes;
        }

        /// <summary>
        /// Uploads the CATI specification
        /// </summary>
        /// <param name="catiManagementService"></param>
        /// <param name="instrumentId"></param>
        /// <param name="serverPark"></param>
        /// <param name="catiSpecification"></param>
        /// <returns></returns>
        public static VoidResponse UploadCatiSpecification(ICatiManagementService catiManagementService,
            Guid instrumentId, string serverPark, CatiSpecification201606 catiSpecification)
        {
            // The mapping configuration is set up before the static AutoMapper Mapper is used,
            // since Map needs a configured map from CatiSpecification201606 to CatiSpecification
            // or it cannot convert.
            CatiMappingConfig.Config();
            var model = AutoMapper.Mapper.Map<CatiSpecification201606, CatiSpecification>(catiSpecification); // we convert to a different type
            // The converted model goes through the ICatiSpecification overload, so both upload
            // overloads share one splitting and sending path and return the same kind of response.
            return UploadCatiSpecification(catiManagementService, instrumentId, serverPark, model);
        }

        /// <summary>
        /// Uploads the CATI specification
        /// </summary>
        /// <param name="catiManagementService"></param>
        /// <param name="instrumentId"></param>
        /// <param name="serverPark"></param>
        /// <param name="catiSpecification"></param>
        /// <returns></returns>
        public static VoidResponse UploadCatiSpecification(ICatiManagementService catiManagementService,
            Guid instrumentId, string serverPark, ICatiSpecification catiSpecification)
        {
            // Split the CatiSpecification object off into different actions.
            var actions = SetCatiSpecificationSplitter(instrumentId, serverPark, catiSpecification, null);

            // Process each action in order and stop at the first one that fails.
            bool result = true;
            // Holds the response of the most recent service call. It stays null when the splitter
            // produced no actions, so in that case callers receive null rather than a response.
            VoidResponse response = null;

            // Actions are sent one at a time in list order. result becomes false once a response
            // reports IsSucceeded false, and the check at the top of the next pass ends the loop.
            // The returned response is therefore the failing one, or the last successful one when
            // all succeed. Earlier successful calls are not undone.
            foreach (var action in actions)
            {

                if (!result)
                {
                    // Abort execution if an action fails
                    break;
                }

                // Each action is tested against every action type and sent to the matching 201606
                // service method. Example: a list of general then treatments sends
                // SetCatiGeneralParameters201606 first; if that succeeds, SetCatiTreatments201606
                // follows.
                if (action is SetCatiSpecificationGeneralParametersAction)
                {
                    response = catiManagementService.SetCatiGeneralParameters201606(action as SetCatiSpecificationGeneralParametersAction);
                    // The &= keeps result false once any call has failed. The service response
                    // must carry a non-null Result here for IsSucceeded to be read.
                    result &= response.Result.IsSucceeded;
                }
                // The result && guard repeated on each later test stops a second call within the
                // same pass after a failure, before the loop check gets a chance to break.
                if (result && action is SetCatiSpecificationAppointmentParametersAction)
                {
                    response = catiManagementService.SetCatiAppointmentParameters201606(action as SetCatiSpecificationAppointmentParametersAction);
                    result &= response.Result.IsSucceeded;
                }
                if (result && action is SetCatiSpecificationDaybatchParametersAction)
                {
                    response = catiManagementService.SetCatiDaybatchParameters201606(action as SetCatiSpecificationDaybatchParametersAction);
                    result &= response.Result.IsSucceeded;
                }
                if (result && action is SetCatiSpecificationSchedulerParametersAction)
                {
                    response = catiManagementService.SetCatiSchedulerParameters201606(action as SetCatiSpecificationSchedulerParametersAction);
                    result &= response.Result.IsSucceeded;
                }
                if (result && action is SetCatiSpecificationFieldSelectionAction)
                {
                    response = catiManagementService.SetCatiFieldSelection201606(action as SetCatiSpecificationFieldSelectionAction);
                    result &= response.Result.IsSucceeded;
                }
                if (result && action is SetCatiSpecificationSelectFieldSettingsAction)
                {
                    response =  catiManagementService.SetCatiSelectFieldSettings201606(action as SetCatiSpecificationSelectFieldSettingsAction);
                    result &= response.Result.IsSucceeded;
                }
                if (result && action is SetCatiSpecificationSortFieldSettingsAction)
                {
                    response = catiManagementService.SetCatiSortFieldSettings201606(action as SetCatiSpecificationSortFieldSettingsAction);
                    result &= response.Result.IsSucceeded;
                }
                if (result && action is SetCatiSpecificationTimeZoneSettingsAction)
                {
                    response = catiManagementService.SetCatiTimeZoneSettings201606(action as SetCatiSpecificationTimeZoneSettingsAction);
                    result &= response.Result.IsSucceeded;
                }
                if (result && action is SetCatiSpecificationTimeSliceSetsAction)
                {
                    response = catiManagementService.SetCatiTimeSliceSets201606(action as SetCatiSpecificationTimeSliceSetsAction);
                    result &= response.Result.IsSucceeded;
                }
                if (result && action is SetCatiSpecificationTreatmentsAction)
                {
                    response = catiManagementService.SetCatiTreatments201606(action as SetCatiSpecificationTreatmentsAction);
                    result &= response.Result.IsSucceeded;
                }
                if (result && action is SetCatiSpecificationSurveyDaySettingsAction)
                {
                    response = catiManagementService.SetCatiSurveyDaySettings201606(action as SetCatiSpecificationSurveyDaySettingsAction);
                    result &= response.Result.IsSucceeded;
                }
            }
            // Returns the last response received rather than a combined one, so a caller sees only
            // the status of the final call that was made.
            return response;
        }

        #region Updates

        #region Update CATI Specification With Settings

        /// <summary>
        /// Copies each supplied appointment value onto catiSpecification.AppointmentParameters in
        /// place and returns one Variance per supplied value, carrying a path, a property name, a
        /// type label and the old and new values.
        /// </summary>
        public static List<SpecificationComparer.Variance> UpdateCatiSpecification(
            ICatiSpecification catiSpecification, SetAppointmentParameters setAppointmentParameters)
        {
            var changes = new List<SpecificationComparer.Variance>();
            // A null specification or a null request leaves everything untouched and returns an
            // empty list, never null. When any value is supplied, AppointmentParameters must be
            // non-null, because it is read for OldValue without a check.
            if (catiSpecification != null && setAppointmentParameters != null)
            {
                // Only values with HasValue are applied. A Variance is recorded whenever a value
                // is supplied, even when it equals the stored one, so the list mirrors the request
                // rather than real differences.
                if (setAppointmentParameters.AppointmentBuffer.HasValue)
                {
                    // The Variance is built before the assignment so that OldValue captures the
                    // value held before this call. Swapping the two steps would make OldValue
                    // equal NewValue.
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "AppointmentParameters",
                        PropertyName = "AppointmentBuffer",
                        TypeName = "Int",
                        OldValue = catiSpecification.AppointmentParameters.AppointmentBuffer,
                        NewValue = setAppointmentParameters.AppointmentBuffer.Value
                    });
                    catiSpecification.AppointmentParameters.AppointmentBuffer = setAppointmentParameters.AppointmentBuffer.Value;
                }

                // Same pattern for the interval. TypeName is a fixed label written here by hand,
                // not taken from the property, so it must be kept in step if the property's type
                // changes.
                if (setAppointmentParameters.AppointmentInterval.HasValue)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "AppointmentParameters",
                        PropertyName = "AppointmentInterval",
                        TypeName = "Int",
                        OldValue = catiSpecification.AppointmentParameters.AppointmentInterval,
                        NewValue = setAppointmentParameters.AppointmentInterval.Value
                    });
                    catiSpecification.AppointmentParameters.AppointmentInterval = setAppointmentParameters.AppointmentInterval.Value;
                }

                // Bool settings use the label Bool. Example: stored false, request true gives a
                // Variance with OldValue false and NewValue true, and the stored value then
                // becomes true.
                if (setAppointmentParameters.KeepTimeOfExpiredAppointment.HasValue)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "AppointmentParameters",
                        PropertyName = "KeepTimeOfExpiredAppointment",
                        TypeName = "Bool",
                        OldValue = catiSpecification.AppointmentParameters.KeepTimeOfExpiredAppointment,
                        NewValue = setAppointmentParameters.KeepTimeOfExpiredAppointment.Value
                    });
                    catiSpecification.AppointmentParameters.KeepTimeOfExpiredAppointment = setAppointmentParameters.KeepTimeOfExpiredAppointment.Value;
                }

                if (setAppointmentParameters.ShowAppointmentSummary.HasValue)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "AppointmentParameters",
                        PropertyName = "ShowAppointmentSummary",
                        TypeName = "Bool",
                        OldValue = catiSpecification.AppointmentParameters.ShowAppointmentSummary,
                        NewValue = setAppointmentParameters.ShowAppointmentSummary.Value
                    });
                    catiSpecification.AppointmentParameters.ShowAppointmentSummary = setAppointmentParameters.ShowAppointmentSummary.Value;
                }

                // A request with every value null yields an empty list and no change, the same
                // result as a null request.
                if (setAppointmentParameters.TreatExpiredAppAsMedium.HasValue)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "AppointmentParameters",
                        PropertyName = "TreatExpiredAppAsMedium",
                        TypeName = "Bool",
                        OldValue = catiSpecification.AppointmentParameters.TreatExpiredAppAsMedium,
                        NewValue = setAppointmentParameters.TreatExpiredAppAsMedium.Value
                    });
                    catiSpecification.AppointmentParameters.TreatExpiredAppAsMedium = setAppointmentParameters.TreatExpiredAppAsMedium.Value;
                }
            }

            // Entries follow the fixed order of the checks above, not any order in the request.
            return changes;
        }
        /// <summary>
        /// Copies supplied daybatch values onto catiSpecification.DaybatchParameters and records
        /// one Variance per supplied value, using the same read-old, record, then assign order as
        /// the appointment overload.
        /// </summary>
        public static List<SpecificationComparer.Variance> UpdateCatiSpecification(
            ICatiSpecification catiSpecification, SetDaybatchParameters setDaybatchParameters)
        {
            var changes = new List<SpecificationComparer.Variance>();
            // A null specification or null request returns an empty list. DaybatchParameters must
            // be non-null when any value is supplied, since it is read for OldValue before
            // anything is assigned.
            if (catiSpecification != null && setDaybatchParameters != null)
            {

                if (setDaybatchParameters.DaybatchSize.HasValue)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "DaybatchParameters",
                        PropertyName = "DaybatchSize",
                        TypeName = "Int",
                        OldValue = catiSpecification.DaybatchParameters.DaybatchSize,
                        NewValue = setDaybatchParameters.DaybatchSize.Value
                    });
                    catiSpecification.DaybatchParameters.DaybatchSize = setDaybatchParameters.DaybatchSize.Value;
                }

                // The day counts are labelled Int. Supplying the stored value again still records
                // a Variance whose old and new values are equal.
                if (setDaybatchParameters.DaysBetweenAnsweringMachine.HasValue)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "DaybatchParameters",
                        PropertyName = "DaysBetweenAnsweringMachine",
                        TypeName = "Int",
                        OldValue = catiSpecification.DaybatchParameters.DaysBetweenAnsweringMachine,
                        NewValue = setDaybatchParameters.DaysBetweenAnsweringMachine.Value
                    });
                    catiSpecification.DaybatchParameters.DaysBetweenAnsweringMachine = setDaybatchParameters.DaysBetweenAnsweringMachine.Value;
                }

                if (setDaybatchParameters.DaysBetweenNoAnswer.HasValue)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "DaybatchParameters",
                        PropertyName = "DaysBetweenNoAnswer",
                        TypeName = "Int",
                        OldValue = catiSpecification.DaybatchParameters.DaysBetweenNoAnswer,
                        NewValue = setDaybatchParameters.DaysBetweenNoAnswer.Value
                    });
                    catiSpecification.DaybatchParameters.DaysBetweenNoAnswer = setDaybatchParameters.DaysBetweenNoAnswer.Value;
                }

                // Example: stored MaxNumberOfCalls 5, request 8 gives a Variance from 5 to 8, and
                // the specification then holds 8.
                if (setDaybatchParameters.MaxNumberOfCalls.HasValue)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "DaybatchParameters",
                        PropertyName = "MaxNumberOfCalls",
                        TypeName = "Int",
                        OldValue = catiSpecification.DaybatchParameters.MaxNumberOfCalls,
                        NewValue = setDaybatchParameters.MaxNumberOfCalls.Value
                    });
                    catiSpecification.DaybatchParameters.MaxNumberOfCalls = setDaybatchParameters.MaxNumberOfCalls.Value;
                }
            }

            // Entries come out in the order size, answering machine days, no-answer days, maximum
            // calls.
            return changes;
        }
        /// <summary>
        /// Handles up to four scheduler parameter groups: default, soft, medium and hard. Each
        /// group is processed only when its own sub-request is non-null, and its paths read
        /// "SchedulerParameters (Default)", "(Soft)", "(Medium)" or "(Hard)".
        /// </summary>
        public static List<SpecificationComparer.Variance> UpdateCatiSpecification(
            ICatiSpecification catiSpecification, SetSchedulerParameters setSchedulerParameters)
        {
            var changes = new List<SpecificationComparer.Variance>();
            // A null specification or null request returns an empty list. When all four
            // sub-requests are null, the list is also empty and GetSchedulerParameters is never
            // called.
            if (catiSpecification != null && setSchedulerParameters != null)
            {
                if (setSchedulerParameters.DefaultSchedulerParameters != null)
                {
                    // The default group's current parameters come from
                    // DaybatchScheduler.GetSchedulerParameters with NoApp. Old values are read
                    // from, and new ones written to, the object it returns, so whether the
                    // specification itself changes depends on that object.
                    var parameters = Scheduler.DaybatchScheduler.GetSchedulerParameters(SchedulerAppType.NoApp, catiSpecification);

                    // Each setting follows the pattern used elsewhere in this file: record a
                    // Variance with the current value first, then assign the new one.
                    if (setSchedulerParameters.DefaultSchedulerParameters.MaxNumberOfBusyDials.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Default)",
                            PropertyName = "MaxNumberOfBusyDials",
                            TypeName = "Int",
                            OldValue = parameters.MaxNumberOfBusyDials,
                            NewValue = setSchedulerParameters.DefaultSchedulerParameters.MaxNumberOfBusyDials.Value
                        });
                        parameters.MaxNumberOfBusyDials = setSchedulerParameters.DefaultSchedulerParameters.MaxNumberOfBusyDials.Value;
                    }
                    if (setSchedulerParameters.DefaultSchedulerParameters.MaxNumberOfDials.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Default)",
                            PropertyName = "MaxNumberOfDials",
                            TypeName = "Int",
                            OldValue = parameters.MaxNumberOfDials,
                            NewValue = setSchedulerParameters.DefaultSchedulerParameters.MaxNumberOfDials.Value
                        });
                        parameters.MaxNumberOfDials = setSchedulerParameters.DefaultSchedulerParameters.MaxNumberOfDials.Value;
                    }
                    if (setSchedulerParameters.DefaultSchedulerParameters.MinimumTimeBetweenNoAnswer.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Default)",
                            PropertyName = "MinimumTimeBetweenNoAnswer",
                            TypeName = "Int",
                            OldValue = parameters.MinimumTimeBetweenNoAnswer,
                            NewValue = setSchedulerParameters.DefaultSchedulerParameters.MinimumTimeBetweenNoAnswer.Value
                        });
                        parameters.MinimumTimeBetweenNoAnswer = setSchedulerParameters.DefaultSchedulerParameters.MinimumTimeBetweenNoAnswer.Value;
                    }
                    // The busy-dial intervals are a reference type, so they are tested against
                    // null rather than HasValue. Both lists are flattened with string.Join so the
                    // Variance shows them as text; for example 5, 10 and 15 become "5, 10, 15".
                    if (setSchedulerParameters.DefaultSchedulerParameters.MinutesBetweenBusyDials != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Default)",
                            PropertyName = "MinutesBetweenBusyDials",
                            TypeName = "Int[]",
                            OldValue = string.Join(", ", parameters.MinutesBetweenBusyDials),
                            NewValue = string.Join(", ", setSchedulerParameters.DefaultSchedulerParameters.MinutesBetweenBusyDials)
                        });
                        // The incoming collection is assigned by reference, so the request and the
                        // parameters share the same collection afterwards; later edits to one show
                        // in the other.
                        parameters.MinutesBetweenBusyDials = setSchedulerParameters.DefaultSchedulerParameters.MinutesBetweenBusyDials;
                    }
                    if (setSchedulerParameters.DefaultSchedulerParameters.NoSameDayAnsweringsMachineCalls.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Default)",
                            PropertyName = "NoSameDayAnsweringsMachineCalls",
                            TypeName = "Bool",
                            OldValue = parameters.NoSameDayAnsweringsMachineCalls,
                            NewValue = setSchedulerParameters.DefaultSchedulerParameters.NoSameDayAnsweringsMachineCalls.Value
                        });
                        parameters.NoSameDayAnsweringsMachineCalls = setSchedulerParameters.DefaultSchedulerParameters.NoSameDayAnsweringsMachineCalls.Value;
                    }
                }

                // The soft group uses GetSchedulerParameters with Soft and handles the same five
                // settings as the default group, in the same order.
                if (setSchedulerParameters.SoftSchedulerParameters != null)
                {
                    // Fetched separately from the default group's object, so the settings of one
                    // group never leak into another within this call.
                    var parameters = Scheduler.DaybatchScheduler.GetSchedulerParameters(SchedulerAppType.Soft, catiSpecification);

                    if (setSchedulerParameters.SoftSchedulerParameters.MaxNumberOfBusyDials.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Soft)",
                            PropertyName = "MaxNumberOfBusyDials",
                            TypeName = "Int",
                            OldValue = parameters.MaxNumberOfBusyDials,
                            NewValue = setSchedulerParameters.SoftSchedulerParameters.MaxNumberOfBusyDials.Value
                        });
                        parameters.MaxNumberOfBusyDials = setSchedulerParameters.SoftSchedulerParameters.MaxNumberOfBusyDials.Value;
                    }
                    if (setSchedulerParameters.SoftSchedulerParameters.MaxNumberOfDials.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Soft)",
                            PropertyName = "MaxNumberOfDials",
                            TypeName = "Int",
                            OldValue = parameters.MaxNumberOfDials,
                            NewValue = setSchedulerParameters.SoftSchedulerParameters.MaxNumberOfDials.Value
                        });
                        parameters.MaxNumberOfDials = setSchedulerParameters.SoftSchedulerParameters.MaxNumberOfDials.Value;
                    }
                    if (setSchedulerParameters.SoftSchedulerParameters.MinimumTimeBetweenNoAnswer.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Soft)",
                            PropertyName = "MinimumTimeBetweenNoAnswer",
                            TypeName = "Int",
                            OldValue = parameters.MinimumTimeBetweenNoAnswer,
                            NewValue = setSchedulerParameters.SoftSchedulerParameters.MinimumTimeBetweenNoAnswer.Value
                        });
                        parameters.MinimumTimeBetweenNoAnswer = setSchedulerParameters.SoftSchedulerParameters.MinimumTimeBetweenNoAnswer.Value;
                    }
                    if (setSchedulerParameters.SoftSchedulerParameters.MinutesBetweenBusyDials != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Soft)",
                            PropertyName = "MinutesBetweenBusyDials",
                            TypeName = "Int[]",
                            OldValue = string.Join(", ", parameters.MinutesBetweenBusyDials),
                            NewValue = string.Join(", ", setSchedulerParameters.SoftSchedulerParameters.MinutesBetweenBusyDials)
                        });
                        parameters.MinutesBetweenBusyDials = setSchedulerParameters.SoftSchedulerParameters.MinutesBetweenBusyDials;
                    }
                    if (setSchedulerParameters.SoftSchedulerParameters.NoSameDayAnsweringsMachineCalls.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Soft)",
                            PropertyName = "NoSameDayAnsweringsMachineCalls",
                            TypeName = "Bool",
                            OldValue = parameters.NoSameDayAnsweringsMachineCalls,
                            NewValue = setSchedulerParameters.SoftSchedulerParameters.NoSameDayAnsweringsMachineCalls.Value
                        });
                        parameters.NoSameDayAnsweringsMachineCalls = setSchedulerParameters.SoftSchedulerParameters.NoSameDayAnsweringsMachineCalls.Value;
                    }
                }

                // The medium group handles the five common settings plus three more:
                // GroupDeactivationDelay, InterviewerDeactivationDelay and
                // OnlyExpireOnDeactivationDelays. The default and soft sub-requests are not read
                // for these.
                if (setSchedulerParameters.MediumSchedulerParameters != null)
                {
                    var parameters = Scheduler.DaybatchScheduler.GetSchedulerParameters(SchedulerAppType.Medium, catiSpecification);

                    if (setSchedulerParameters.MediumSchedulerParameters.MaxNumberOfBusyDials.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Medium)",
                            PropertyName = "MaxNumberOfBusyDials",
                            TypeName = "Int",
                            OldValue = parameters.MaxNumberOfBusyDials,
                            NewValue = setSchedulerParameters.MediumSchedulerParameters.MaxNumberOfBusyDials.Value
                        });
                        parameters.MaxNumberOfBusyDials = setSchedulerParameters.MediumSchedulerParameters.MaxNumberOfBusyDials.Value;
                    }
                    if (setSchedulerParameters.MediumSchedulerParameters.MaxNumberOfDials.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Medium)",
                            PropertyName = "MaxNumberOfDials",
                            TypeName = "Int",
                            OldValue = parameters.MaxNumberOfDials,
                            NewValue = setSchedulerParameters.MediumSchedulerParameters.MaxNumberOfDials.Value
                        });
                        parameters.MaxNumberOfDials = setSchedulerParameters.MediumSchedulerParameters.MaxNumberOfDials.Value;
                    }
                    if (setSchedulerParameters.MediumSchedulerParameters.MinimumTimeBetweenNoAnswer.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Medium)",
                            PropertyName = "MinimumTimeBetweenNoAnswer",
                            TypeName = "Int",
                            OldValue = parameters.MinimumTimeBetweenNoAnswer,
                            NewValue = setSchedulerParameters.MediumSchedulerParameters.MinimumTimeBetweenNoAnswer.Value
                        });
                        parameters.MinimumTimeBetweenNoAnswer = setSchedulerParameters.MediumSchedulerParameters.MinimumTimeBetweenNoAnswer.Value;
                    }
                    if (setSchedulerParameters.MediumSchedulerParameters.MinutesBetweenBusyDials != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Medium)",
                            PropertyName = "MinutesBetweenBusyDials",
                            TypeName = "Int[]",
                            OldValue = string.Join(", ", parameters.MinutesBetweenBusyDials),
                            NewValue = string.Join(", ", setSchedulerParameters.MediumSchedulerParameters.MinutesBetweenBusyDials)
                        });
                        parameters.MinutesBetweenBusyDials = setSchedulerParameters.MediumSchedulerParameters.MinutesBetweenBusyDials;
                    }
                    if (setSchedulerParameters.MediumSchedulerParameters.NoSameDayAnsweringsMachineCalls.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Medium)",
                            PropertyName = "NoSameDayAnsweringsMachineCalls",
                            TypeName = "Bool",
                            OldValue = parameters.NoSameDayAnsweringsMachineCalls,
                            NewValue = setSchedulerParameters.MediumSchedulerParameters.NoSameDayAnsweringsMachineCalls.Value
                        });
                        parameters.NoSameDayAnsweringsMachineCalls = setSchedulerParameters.MediumSchedulerParameters.NoSameDayAnsweringsMachineCalls.Value;
                    }
                    // The two deactivation delays are labelled Int and are applied only when
                    // supplied. A null delay keeps the stored one.
                    if (setSchedulerParameters.MediumSchedulerParameters.GroupDeactivationDelay.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Medium)",
                            PropertyName = "GroupDeactivationDelay",
                            TypeName = "Int",
                            OldValue = parameters.GroupDeactivationDelay,
                            NewValue = setSchedulerParameters.MediumSchedulerParameters.GroupDeactivationDelay.Value
                        });
                        parameters.GroupDeactivationDelay = setSchedulerParameters.MediumSchedulerParameters.GroupDeactivationDelay.Value;
                    }
                    if (setSchedulerParameters.MediumSchedulerParameters.InterviewerDeactivationDelay.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Medium)",
                            PropertyName = "InterviewerDeactivationDelay",
                            TypeName = "Int",
                            OldValue = parameters.InterviewerDeactivationDelay,
                            NewValue = setSchedulerParameters.MediumSchedulerParameters.InterviewerDeactivationDelay.Value
                        });
                        parameters.InterviewerDeactivationDelay = setSchedulerParameters.MediumSchedulerParameters.InterviewerDeactivationDelay.Value;
                    }
                    if (setSchedulerParameters.MediumSchedulerParameters.OnlyExpireOnDeactivationDelays.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Medium)",
                            PropertyName = "OnlyExpireOnDeactivationDelays",
                            TypeName = "Bool",
                            OldValue = parameters.OnlyExpireOnDeactivationDelays,
                            NewValue = setSchedulerParameters.MediumSchedulerParameters.OnlyExpireOnDeactivationDelays.Value
                        });
                        parameters.OnlyExpireOnDeactivationDelays = setSchedulerParameters.MediumSchedulerParameters.OnlyExpireOnDeactivationDelays.Value;
                    }
                }

                // The hard group uses GetSchedulerParameters with Hard and handles the same eight
                // settings as the medium group, in the same order.
                if (setSchedulerParameters.HardSchedulerParameters != null)
                {
                    var parameters = Scheduler.DaybatchScheduler.GetSchedulerParameters(SchedulerAppType.Hard, catiSpecification);

                    if (setSchedulerParameters.HardSchedulerParameters.MaxNumberOfBusyDials.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Hard)",
                            PropertyName = "MaxNumberOfBusyDials",
                            TypeName = "Int",
                            OldValue = parameters.MaxNumberOfBusyDials,
                            NewValue = setSchedulerParameters.HardSchedulerParameters.MaxNumberOfBusyDials.Value
                        });
                        parameters.MaxNumberOfBusyDials = setSchedulerParameters.HardSchedulerParameters.MaxNumberOfBusyDials.Value;
                    }
                    if (setSchedulerParameters.HardSchedulerParameters.MaxNumberOfDials.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Hard)",
                            PropertyName = "MaxNumberOfDials",
                            TypeName = "Int",
                            OldValue = parameters.MaxNumberOfDials,
                            NewValue = setSchedulerParameters.HardSchedulerParameters.MaxNumberOfDials.Value
                        });
                        parameters.MaxNumberOfDials = setSchedulerParameters.HardSchedulerParameters.MaxNumberOfDials.Value;
                    }
                    if (setSchedulerParameters.HardSchedulerParameters.MinimumTimeBetweenNoAnswer.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Hard)",
                            PropertyName = "MinimumTimeBetweenNoAnswer",
                            TypeName = "Int",
                            OldValue = parameters.MinimumTimeBetweenNoAnswer,
                            NewValue = setSchedulerParameters.HardSchedulerParameters.MinimumTimeBetweenNoAnswer.Value
                        });
                        parameters.MinimumTimeBetweenNoAnswer = setSchedulerParameters.HardSchedulerParameters.MinimumTimeBetweenNoAnswer.Value;
                    }
                    if (setSchedulerParameters.HardSchedulerParameters.MinutesBetweenBusyDials != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Hard)",
                            PropertyName = "MinutesBetweenBusyDials",
                            TypeName = "Int[]",
                            OldValue = string.Join(", ", parameters.MinutesBetweenBusyDials),
                            NewValue = string.Join(", ", setSchedulerParameters.HardSchedulerParameters.MinutesBetweenBusyDials)
                        });
                        parameters.MinutesBetweenBusyDials = setSchedulerParameters.HardSchedulerParameters.MinutesBetweenBusyDials;
                    }
                    if (setSchedulerParameters.HardSchedulerParameters.NoSameDayAnsweringsMachineCalls.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Hard)",
                            PropertyName = "NoSameDayAnsweringsMachineCalls",
                            TypeName = "Bool",
                            OldValue = parameters.NoSameDayAnsweringsMachineCalls,
                            NewValue = setSchedulerParameters.HardSchedulerParameters.NoSameDayAnsweringsMachineCalls.Value
                        });
                        parameters.NoSameDayAnsweringsMachineCalls = setSchedulerParameters.HardSchedulerParameters.NoSameDayAnsweringsMachineCalls.Value;
                    }
                    if (setSchedulerParameters.HardSchedulerParameters.GroupDeactivationDelay.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Hard)",
                            PropertyName = "GroupDeactivationDelay",
                            TypeName = "Int",
                            OldValue = parameters.GroupDeactivationDelay,
                            NewValue = setSchedulerParameters.HardSchedulerParameters.GroupDeactivationDelay.Value
                        });
                        parameters.GroupDeactivationDelay = setSchedulerParameters.HardSchedulerParameters.GroupDeactivationDelay.Value;
                    }
                    if (setSchedulerParameters.HardSchedulerParameters.InterviewerDeactivationDelay.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Hard)",
                            PropertyName = "InterviewerDeactivationDelay",
                            TypeName = "Int",
                            OldValue = parameters.InterviewerDeactivationDelay,
                            NewValue = setSchedulerParameters.HardSchedulerParameters.InterviewerDeactivationDelay.Value
                        });
                        parameters.InterviewerDeactivationDelay = setSchedulerParameters.HardSchedulerParameters.InterviewerDeactivationDelay.Value;
                    }
                    if (setSchedulerParameters.HardSchedulerParameters.OnlyExpireOnDeactivationDelays.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SchedulerParameters (Hard)",
                            PropertyName = "OnlyExpireOnDeactivationDelays",
                            TypeName = "Bool",
                            OldValue = parameters.OnlyExpireOnDeactivationDelays,
                            NewValue = setSchedulerParameters.HardSchedulerParameters.OnlyExpireOnDeactivationDelays.Value
                        });
                        parameters.OnlyExpireOnDeactivationDelays = setSchedulerParameters.HardSchedulerParameters.OnlyExpireOnDeactivationDelays.Value;
                    }
                }
            }

            // The returned list holds the groups in default, soft, medium, hard order, each
            // group's settings in the order they are checked.
            return changes;
        }

        /// <summary>
        /// Applies the general parameters, of which only SurveyDescription is handled, and returns
        /// at most one Variance.
        /// </summary>
        public static List<SpecificationComparer.Variance> UpdateCatiSpecification(
            ICatiSpecification catiSpecification, SetGeneralParameters setGeneralParameters)
        {
            var changes = new List<SpecificationComparer.Variance>();
            // A null specification or null request returns an empty list without touching
            // SurveyDescription.
            if (catiSpecification != null && setGeneralParameters != null)
            {
                //let's set null also for not set 
                if (setGeneralParameters.SurveyDescription != null || (!String.IsNullOrEmpty(catiSpecification.SurveyDescription) && String.IsNullOrEmpty(setGeneralParameters.SurveyDescription)))
                {
                    // The condition covers two cases: a non-null description is always copied, and
                    // a null description clears a non-empty stored one. Examples: stored "Wave A",
                    // request null gives a Variance from "Wave A" to null and clears it; stored
                    // null or empty with request null gives nothing; request "" is non-null, so it
                    // is always copied.
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "GeneralParameters",
                        PropertyName = "SurveyDescription",
                        TypeName = "String",
                        OldValue = catiSpecification.SurveyDescription,
                        NewValue = setGeneralParameters.SurveyDescription
                    });
                    catiSpecification.SurveyDescription = setGeneralParameters.SurveyDescription;
                }
            }

            return changes;
        }
        /// <summary>
        /// Makes the stored field selection list match the request array, recording added, changed
        /// and removed items as Variance entries.
        /// </summary>
        public static List<SpecificationComparer.Variance> UpdateCatiSpecification(
            ICatiSpecification catiSpecification,
            SetFieldSelectionItem[] setFieldSelectionItems)
        {
            var changes = new List<SpecificationComparer.Variance>();
            // The request array is taken as the full ordered list. Position i updates stored
            // position i, extra request positions append new items, and stored items past the
            // request's length are removed. Items are matched by index, never by name, so
            // reordering the request rewrites the stored items in place.
            if (catiSpecification != null && setFieldSelectionItems != null)
            {
                // Update (or add) all the items
                for (int i = 0; i < setFieldSelectionItems.Length; i++)
                {
                    // When the request is longer than the stored list, a blank FieldSelectionItem
                    // is appended and an "<added>" Variance with empty old and new values is
                    // recorded. The rest of this pass then fills it from the request. Example: two
                    // stored items and three requested append one at index 2.
                    if (i >= catiSpecification.FieldSelection.Count)
                    {
                        var newItem = new FieldSelectionItem();
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "FieldSelection > Fields",
                            PropertyName = "<added>",
                            TypeName = "FieldSelection",
                            OldValue = "",
                            NewValue = ""
                        });
                        catiSpecification.FieldSelection.Add(newItem);
                    }

                    // The label uses the stored name when it is not empty, otherwise the requested
                    // one, so an item without a stored name is labelled by its incoming name. It
                    // is taken before Name is assigned, so a renamed item's entries in this pass
                    // all show the old name.
                    string prefix =
                        !string.IsNullOrEmpty(catiSpecification.FieldSelection[i].Name) ?
                        catiSpecification.FieldSelection[i].Name :
                        setFieldSelectionItems[i].Name;

                    // The flags are nullable in the request; null means keep the stored value.
                    // Each supplied flag records a Variance even if it already matches.
                    if (setFieldSelectionItems[i].EditAllowed != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"FieldSelection > Field {prefix}",
                            PropertyName = "EditAllowed",
                            TypeName = "Bool",
                            OldValue = catiSpecification.FieldSelection[i].EditAllowed,
                            NewValue = setFieldSelectionItems[i].EditAllowed.Value
                        });
                        catiSpecification.FieldSelection[i].EditAllowed = setFieldSelectionItems[i].EditAllowed.Value;
                    }

                    if (setFieldSelectionItems[i].EditPossible != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"FieldSelection > Field {prefix}",
                            PropertyName = "EditPossible",
                            TypeName = "Bool",
                            OldValue = catiSpecification.FieldSelection[i].EditPossible,
                            NewValue = setFieldSelectionItems[i].EditPossible.Value
                        });
                        catiSpecification.FieldSelection[i].EditPossible = setFieldSelectionItems[i].EditPossible.Value;
                    }

                    // FieldType is labelled Int and copied from the request's value when one is
                    // supplied.
                    if (setFieldSelectionItems[i].FieldType != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"FieldSelection > Field {prefix}",
                            PropertyName = "FieldType",
                            TypeName = "Int",
                            OldValue = catiSpecification.FieldSelection[i].FieldType,
                            NewValue = setFieldSelectionItems[i].FieldType.Value
                        });
                        catiSpecification.FieldSelection[i].FieldType = setFieldSelectionItems[i].FieldType.Value;
                    }

                    // Receives the parsed value only when TryParse succeeds in the test below;
                    // otherwise it is not used.
                    FieldSelectionFunction fieldSelectionItemFunction;
                    // The Function text must parse as a FieldSelectionFunction; Enum.TryParse in
                    // this form is case-sensitive and also accepts numeric text. Text that does
                    // not parse is skipped with no Variance and no change. The Variance keeps the
                    // request's text while the stored value becomes the parsed enum.
                    if (setFieldSelectionItems[i].Function != null && Enum.TryParse(
                        setFieldSelectionItems[i].Function,
                        out fieldSelectionItemFunction))
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"FieldSelection > Field {prefix}",
                            PropertyName = "Function",
                            TypeName = "String",
                            OldValue = catiSpecification.FieldSelection[i].Function,
                            NewValue = setFieldSelectionItems[i].Function
                        });
                        catiSpecification.FieldSelection[i].Function = fieldSelectionItemFunction;
                    }

                    // Name is assigned after the label was computed. A name supplied for a new
                    // item is what gives that item its identity in the stored list.
                    if (setFieldSelectionItems[i].Name != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"FieldSelection > Field {prefix}",
                            PropertyName = "Name",
                            TypeName = "String",
                            OldValue = catiSpecification.FieldSelection[i].Name,
                            NewValue = setFieldSelectionItems[i].Name
                        });
                        catiSpecification.FieldSelection[i].Name = setFieldSelectionItems[i].Name;
                    }

                    if (setFieldSelectionItems[i].ShowInMore != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"FieldSelection > Field {prefix}",
                            PropertyName = "ShowInMore",
                            TypeName = "Bool",
                            OldValue = catiSpecification.FieldSelection[i].ShowInMore,
                            NewValue = setFieldSelectionItems[i].ShowInMore.Value
                        });
                        catiSpecification.FieldSelection[i].ShowInMore = setFieldSelectionItems[i].ShowInMore.Value;
                    }

                    if (setFieldSelectionItems[i].ShowInViewer != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"FieldSelection > Field {prefix}",
                            PropertyName = "ShowInViewer",
                            TypeName = "Bool",
                            OldValue = catiSpecification.FieldSelection[i].ShowInViewer,
                            NewValue = setFieldSelectionItems[i].ShowInViewer.Value
                        });
                        catiSpecification.FieldSelection[i].ShowInViewer = setFieldSelectionItems[i].ShowInViewer.Value;
                    }

                    // WriteToHist is the last flag applied; after it the item at position i fully
                    // reflects every value supplied for that position.
                    if (setFieldSelectionItems[i].WriteToHist != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"FieldSelection > Field {prefix}",
                            PropertyName = "WriteToHist",
                            TypeName = "Bool",
                            OldValue = catiSpecification.FieldSelection[i].WriteToHist,
                            NewValue = setFieldSelectionItems[i].WriteToHist.Value
                        });
                        catiSpecification.FieldSelection[i].WriteToHist = setFieldSelectionItems[i].WriteToHist.Value;
                    }
                }

                // Remove remaining items
                for (int i = (catiSpecification.FieldSelection.Count - 1); i > setFieldSelectionItems.Length - 1; i--)
                {
                    // Removal walks from the last index down to the request length, so each
                    // RemoveAt leaves the lower indexes still to be visited unchanged. Example:
                    // five stored and three requested remove index 4, then 3. An empty request
                    // array removes every item, while a null array skips the method entirely.
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = $"FieldSelection > Field {catiSpecification.FieldSelection[i].Name}",
                        PropertyName = "<removed>",
                        TypeName = "FieldSelection",
                        OldValue = "",
                        NewValue = ""
                    });
                    catiSpecification.FieldSelection.RemoveAt(i);
                }
            }

            // The list shows additions first, in request order, with each item's property changes,
            // followed by removals from the highest index down.
            return changes;
        }
        /// <summary>
        /// Applies select field settings: four flags and an expression first, then the select field
        /// list reconciled by index in the same way as the field selection overload.
        /// </summary>
        public static List<SpecificationComparer.Variance> UpdateCatiSpecification(
            ICatiSpecification catiSpecification, SetSelectFieldsSettings setSelectFieldSettings)
        {
            var changes = new List<SpecificationComparer.Variance>();
            // A null specification or null request returns an empty list. SelectFieldsCollection
            // must be non-null here, since it is read for old values and holds the field list.
            if (catiSpecification != null && setSelectFieldSettings != null)
            {
                // The flags follow the pattern used throughout: HasValue decides, and a Variance
                // is recorded before the stored value is replaced.
                if (setSelectFieldSettings.Active.HasValue)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "SelectFieldsSettings",
                        PropertyName = "Active",
                        TypeName = "Bool",
                        OldValue = catiSpecification.SelectFieldsCollection.Active,
                        NewValue = setSelectFieldSettings.Active.Value
                    });
                    catiSpecification.SelectFieldsCollection.Active = setSelectFieldSettings.Active.Value;
                }

                if (setSelectFieldSettings.ApplyAfterDial.HasValue)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "SelectFieldsSettings",
                        PropertyName = "ApplyAfterDial",
                        TypeName = "Bool",
                        OldValue = catiSpecification.SelectFieldsCollection.ApplyAfterDial,
                        NewValue = setSelectFieldSettings.ApplyAfterDial.Value
                    });
                    catiSpecification.SelectFieldsCollection.ApplyAfterDial = setSelectFieldSettings.ApplyAfterDial.Value;
                }

                if (setSelectFieldSettings.ApplyDuringAutoGet.HasValue)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "SelectFieldsSettings",
                        PropertyName = "ApplyDuringAutoGet",
                        TypeName = "Bool",
                        OldValue = catiSpecification.SelectFieldsCollection.ApplyDuringAutoGet,
                        NewValue = setSelectFieldSettings.ApplyDuringAutoGet.Value
                    });
                    catiSpecification.SelectFieldsCollection.ApplyDuringAutoGet = setSelectFieldSettings.ApplyDuringAutoGet.Value;
                }

                if (setSelectFieldSettings.ApplyDuringGet.HasValue)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "SelectFieldsSettings",
                        PropertyName = "ApplyDuringGet",
                        TypeName = "Bool",
                        OldValue = catiSpecification.SelectFieldsCollection.ApplyDuringGet,
                        NewValue = setSelectFieldSettings.ApplyDuringGet.Value
                    });
                    catiSpecification.SelectFieldsCollection.ApplyDuringGet = setSelectFieldSettings.ApplyDuringGet.Value;
                }

                // SelectExpression is a string, so null means unchanged while an empty string is
                // copied and recorded like any other value.
                if (setSelectFieldSettings.SelectExpression != null)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "SelectFieldsSettings",
                        PropertyName = "SelectExpression",
                        TypeName = "String",
                        OldValue = catiSpecification.SelectFieldsCollection.SelectExpression,
                        NewValue = setSelectFieldSettings.SelectExpression
                    });
                    catiSpecification.SelectFieldsCollection.SelectExpression = setSelectFieldSettings.SelectExpression;
                }

                // Update (or add) all the items
                for (int i = 0; i < setSelectFieldSettings.Fields.Count; i++)
                {
                    // setSelectFieldSettings.Fields is read without a null check, so requests
                    // reaching this point need a non-null Fields list, possibly empty. An empty
                    // list removes every stored select field. When the request is longer, a blank
                    // SelectField is appended with an "<added>" entry.
                    if (i >= catiSpecification.SelectFieldsCollection.Fields.Count)
                    {
                        var newItem = new SelectField();
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SelectFieldsSettings > Fields",
                            PropertyName = "<added>",
                            TypeName = "SelectField",
                            OldValue = "",
                            NewValue = ""
                        });
                        catiSpecification.SelectFieldsCollection.Fields.Add(newItem);
                    }

                    // The label prefers the stored name and falls back to the requested one, and
                    // is fixed before Name is updated, so every entry for this field in this pass
                    // shares one label.
                    string prefix =
                        !string.IsNullOrEmpty(catiSpecification.SelectFieldsCollection.Fields[i].Name) ?
                        catiSpecification.SelectFieldsCollection.Fields[i].Name :
                        setSelectFieldSettings.Fields[i].Name;

                    // Func and Type are labelled Int and are copied only when the request supplies
                    // them.
                    if (setSelectFieldSettings.Fields[i].Func != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"SelectFieldsSettings > Field {prefix}",
                            PropertyName = "Func",
                            TypeName = "Int",
                            OldValue = catiSpecification.SelectFieldsCollection.Fields[i].Func,
                            NewValue = setSelectFieldSettings.Fields[i].Func.Value
                        });
                        catiSpecification.SelectFieldsCollection.Fields[i].Func = setSelectFieldSettings.Fields[i].Func.Value;
                    }

                    if (setSelectFieldSettings.Fields[i].Include != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"SelectFieldsSettings > Field {prefix}",
                            PropertyName = "Include",
                            TypeName = "Bool",
                            OldValue = catiSpecification.SelectFieldsCollection.Fields[i].Include,
                            NewValue = setSelectFieldSettings.Fields[i].Include.Value
                        });
                        catiSpecification.SelectFieldsCollection.Fields[i].Include = setSelectFieldSettings.Fields[i].Include.Value;
                    }

                    if (setSelectFieldSettings.Fields[i].Name != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"SelectFieldsSettings > Field {prefix}",
                            PropertyName = "Name",
                            TypeName = "String",
                            OldValue = catiSpecification.SelectFieldsCollection.Fields[i].Name,
                            NewValue = setSelectFieldSettings.Fields[i].Name
                        });
                        catiSpecification.SelectFieldsCollection.Fields[i].Name = setSelectFieldSettings.Fields[i].Name;
                    }

                    if (setSelectFieldSettings.Fields[i].Type != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"SelectFieldsSettings > Field {prefix}",
                            PropertyName = "Type",
                            TypeName = "Int",
                            OldValue = catiSpecification.SelectFieldsCollection.Fields[i].Type,
                            NewValue = setSelectFieldSettings.Fields[i].Type.Value
                        });
                        catiSpecification.SelectFieldsCollection.Fields[i].Type = setSelectFieldSettings.Fields[i].Type.Value;
                    }

                    // Values is copied as text. null keeps the stored text, and an empty string
                    // replaces it.
                    if (setSelectFieldSettings.Fields[i].Values != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"SelectFieldsSettings > Field {prefix}",
                            PropertyName = "Values",
                            TypeName = "String",
                            OldValue = catiSpecification.SelectFieldsCollection.Fields[i].Values,
                            NewValue = setSelectFieldSettings.Fields[i].Values
                        });
                        catiSpecification.SelectFieldsCollection.Fields[i].Values = setSelectFieldSettings.Fields[i].Values;
                    }
                }

                // Remove remaining items
                for (int i = (catiSpecification.SelectFieldsCollection.Fields.Count - 1); i > setSelectFieldSettings.Fields.Count - 1; i--)
                {
                    // Surplus select fields are removed from the end backwards and each is
                    // recorded as "<removed>" under its stored name.
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = $"SelectFieldsSettings > Field {catiSpecification.SelectFieldsCollection.Fields[i].Name}",
                        PropertyName = "<removed>",
                        TypeName = "SelectField",
                        OldValue = "",
                        NewValue = ""
                    });
                    catiSpecification.SelectFieldsCollection.Fields.RemoveAt(i);
                }
            }

            return changes;
        }
        /// <summary>
        /// Applies sort field settings: the Active flag, then the sort field list reconciled by
        /// index, with additions and removals recorded.
        /// </summary>
        public static List<SpecificationComparer.Variance> UpdateCatiSpecification(
            ICatiSpecification catiSpecification, SetSortFieldsSettings setSortFieldSettings)
        {
            var changes = new List<SpecificationComparer.Variance>();
            if (catiSpecification != null && setSortFieldSettings != null)
            {
                // Active is the only top-level setting here. It is recorded and assigned when
                // supplied and left alone when null.
                if (setSortFieldSettings.Active.HasValue)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "SortFieldsSettings",
                        PropertyName = "Active",
                        TypeName = "Bool",
                        OldValue = catiSpecification.SortFieldsCollection.Active,
                        NewValue = setSortFieldSettings.Active.Value
                    });
                    catiSpecification.SortFieldsCollection.Active = setSortFieldSettings.Active.Value;
                }

                // Update (or add) all the items
                for (int i = 0; i < setSortFieldSettings.Fields.Count; i++)
                {
                    // setSortFieldSettings.Fields must be non-null, since its Count drives this
                    // loop. A request longer than the stored list appends blank SortField items,
                    // each with an "<added>" entry.
                    if (i >= catiSpecification.SortFieldsCollection.Fields.Count)
                    {
                        var newItem = new SortField();
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "SortFieldsSettings > Fields",
                            PropertyName = "<added>",
                            TypeName = "SortField",
                            OldValue = "",
                            NewValue = ""
                        });
                        catiSpecification.SortFieldsCollection.Fields.Add(newItem);
                    }

                    // The label is taken before Name is applied, so a renamed sort field's entries
                    // show its previous name.
                    string prefix =
                        !string.IsNullOrEmpty(catiSpecification.SortFieldsCollection.Fields[i].Name) ?
                        catiSpecification.SortFieldsCollection.Fields[i].Name :
                        setSortFieldSettings.Fields[i].Name;

                    if (setSortFieldSettings.Fields[i].Name != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"SortFieldsSettings > Field {prefix}",
                            PropertyName = "Name",
                            TypeName = "String",
                            OldValue = catiSpecification.SortFieldsCollection.Fields[i].Name,
                            NewValue = setSortFieldSettings.Fields[i].Name
                        });
                        catiSpecification.SortFieldsCollection.Fields[i].Name = setSortFieldSettings.Fields[i].Name;
                    }

                    // SortOrder is labelled Int. Because positions are matched by index, the order
                    // of fields in the request also decides which stored field each entry updates.
                    if (setSortFieldSettings.Fields[i].SortOrder != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"SortFieldsSettings > Field {prefix}",
                            PropertyName = "SortOrder",
                            TypeName = "Int",
                            OldValue = catiSpecification.SortFieldsCollection.Fields[i].SortOrder,
                            NewValue = setSortFieldSettings.Fields[i].SortOrder.Value
                        });
                        catiSpecification.SortFieldsCollection.Fields[i].SortOrder = setSortFieldSettings.Fields[i].SortOrder.Value;
                    }
                }

                // Remove remaining items
                for (int i = (catiSpecification.SortFieldsCollection.Fields.Count - 1); i > setSortFieldSettings.Fields.Count - 1; i--)
                {
                    // Surplus sort fields are dropped from the end backwards, each recorded as
                    // "<removed>" with its stored name.
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = $"SortFieldsSettings > Field {catiSpecification.SortFieldsCollection.Fields[i].Name}",
                        PropertyName = "<removed>",
                        TypeName = "SortField",
                        OldValue = "",
                        NewValue = ""
                    });
                    catiSpecification.SortFieldsCollection.Fields.RemoveAt(i);
                }
            }

            return changes;
        }
        /// <summary>
        /// Applies survey day settings: the past-midnight flag, then the survey day list reconciled
        /// by index. A day can only be appended when the request supplies its date.
        /// </summary>
        public static List<SpecificationComparer.Variance> UpdateCatiSpecification(
            ICatiSpecification catiSpecification, SetSurveyDaySettings setSurveyDaySettings)
        {
            var changes = new List<SpecificationComparer.Variance>();
            // A null specification or null request returns an empty list.
            // setSurveyDaySettings.SurveyDays must be non-null, since its Count drives the loop
            // below.
            if (catiSpecification != null && setSurveyDaySettings != null)
            {
                if (setSurveyDaySettings.AllowPastMidnightCalling.HasValue)
                {
                    catiSpecification.SurveyDaysCollection.AllowPastMidnightCalling =
                        setSurveyDaySettings.AllowPastMidnightCalling.Value;
                }

                // Update (or add) all the items
                for (int i = 0; i < setSurveyDaySettings.SurveyDays.Count; i++)
                {
                    // An appended day is created with its Date already set because the date label
                    // below reads Date.ActualDate from the stored day. A missing Date throws a
                    // plain Exception, and any changes made earlier in this call stay applied to
                    // the specification.
                    if (i >= catiSpecification.SurveyDaysCollection.SurveyDays.Count)
                    {
                        if (setSurveyDaySettings.SurveyDays[i].Date.HasValue)
                        {
                            var newItem = new SurveyDay
                            {
                                Date = new JulianDate(setSurveyDaySettings.SurveyDays[i].Date.Value)
                            };
                            catiSpecification.SurveyDaysCollection.SurveyDays.Add(newItem);
                        }
                        else
                        {
                            throw new Exception(
                                "Error while trying to add a new survey day with an unspecified date");
                        }
                    }

                    string prefix = catiSpecification.SurveyDaysCollection.SurveyDays[i].Date.ActualDate.ToShortDateString();

                    // Active and Global are copied only when supplied. A null value keeps the
                    // stored one.
                    if (setSurveyDaySettings.SurveyDays[i].Active.HasValue)
                    {
                        catiSpecification.SurveyDaysCollection.SurveyDays[i].Active =
                            setSurveyDaySettings.SurveyDays[i].Active.Value;
                    }

                    // A supplied Date replaces the stored one with a new JulianDate built from the
                    // request's value. For a day appended in this pass, this rebuilds the date
                    // that was just set.
                    if (setSurveyDaySettings.SurveyDays[i].Date.HasValue)
                    {
                        catiSpecification.SurveyDaysCollection.SurveyDays[i].Date =
                            new JulianDate(setSurveyDaySettings.SurveyDays[i].Date.Value);
                    }

                    if (setSurveyDaySettings.SurveyDays[i].Global.HasValue)
                    {
                        catiSpecification.SurveyDaysCollection.SurveyDays[i].Global =
                            setSurveyDaySettings.SurveyDays[i].Global.Value;
                    }
                }

                // Remove remaining items
                for (int i = (catiSpecification.SurveyDaysCollection.SurveyDays.Count - 1); i > setSurveyDaySettings.SurveyDays.Count - 1; i--)
                {
                    string prefix = catiSpecification.SurveyDaysCollection.SurveyDays[i].Date.ActualDate.ToShortDateString();

                    // Extra stored days beyond the request's count are removed from the end
                    // backwards. Example: ten stored days and seven requested remove indexes 9, 8
                    // and 7.
                    catiSpecification.SurveyDaysCollection.SurveyDays.RemoveAt(i);
                }
            }

            return changes;
        }
        /// <summary>
        /// Applies time zone settings: the grace value, call window limits and server zone id, then
        /// the zone list when one is supplied.
        /// </summary>
        public static List<SpecificationComparer.Variance> UpdateCatiSpecification(
            ICatiSpecification catiSpecification, SetTimeZoneSettings setTimeZoneSettings)
        {
            var changes = new List<SpecificationComparer.Variance>();
            // A null specification or null request returns an empty list. TimeZoneCollection must
            // be non-null when any value is supplied, since old values are read from it.
            if (catiSpecification != null && setTimeZoneSettings != null)
            {
                if (setTimeZoneSettings.AppointmentGrace.HasValue)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "TimeZoneSettings",
                        PropertyName = "AppointmentGrace",
                        TypeName = "Int",
                        OldValue = catiSpecification.TimeZoneCollection.AppointmentGrace,
                        NewValue = setTimeZoneSettings.AppointmentGrace.Value
                    });
                    catiSpecification.TimeZoneCollection.AppointmentGrace =
                        setTimeZoneSettings.AppointmentGrace.Value;
                }

                // DoNotCallAfter and DoNotCallBefore are stored as raw values, but the Variance
                // shows them as short time strings by wrapping each in a TimeInterval and
                // formatting its Time. Only the recorded text is formatted; the value assigned is
                // the raw one.
                if (setTimeZoneSettings.DoNotCallAfter.HasValue)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "TimeZoneSettings",
                        PropertyName = "DoNotCallAfter",
                        TypeName = "Time",
                        OldValue =
                            new TimeInterval(catiSpecification.TimeZoneCollection.DoNotCallAfter).Time
                                .ToShortTimeString(),
                        NewValue =
                            new TimeInterval(setTimeZoneSettings.DoNotCallAfter.Value).Time
                                .ToShortTimeString()
                    });
                    catiSpecification.TimeZoneCollection.DoNotCallAfter =
                        setTimeZoneSettings.DoNotCallAfter.Value;
                }

                if (setTimeZoneSettings.DoNotCallBefore.HasValue)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "TimeZoneSettings",
                        PropertyName = "DoNotCallBefore",
                        TypeName = "Time",
                        OldValue =
                            new TimeInterval(catiSpecification.TimeZoneCollection.DoNotCallBefore)
                                .Time.ToShortTimeString(),
                        NewValue =
                            new TimeInterval(setTimeZoneSettings.DoNotCallBefore.Value).Time
                                .ToShortTimeString()
                    });
                    catiSpecification.TimeZoneCollection.DoNotCallBefore =
                        setTimeZoneSettings.DoNotCallBefore.Value;
                }

                // ServerTimeZoneId is a string, so null means unchanged and any non-null text,
                // empty included, is recorded and copied.
                if (setTimeZoneSettings.ServerTimeZoneId != null)
                {
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = "TimeZoneSettings",
                        PropertyName = "ServerTimeZoneId",
                        TypeName = "String",
                        OldValue = catiSpecification.TimeZoneCollection.ServerTimeZoneId,
                        NewValue = setTimeZoneSettings.ServerTimeZoneId
                    });
                    catiSpecification.TimeZoneCollection.ServerTimeZoneId =
                        setTimeZoneSettings.ServerTimeZoneId;
                }

                // The zone list is reconciled only when TimeZones is non-null. A null list keeps
                // every stored zone, while an empty list removes them all.
                if (setTimeZoneSettings.TimeZones != null)
                {
                    // Update (or add) all the items
                    for (int i = 0; i < setTimeZoneSettings.TimeZones.Count; i++)
                    {
                        // A request longer than the stored list appends an empty TimeZone and
                        // records an "<added>" entry; the loop then fills it from the request.
                        if (i >= catiSpecification.TimeZoneCollection.TimeZones.Count)
                        {
                            var newItem = new TimeZone
                            {
                            };
                            changes.Add(new SpecificationComparer.Variance
                            {
                                Path = "TimeZoneSettings > TimeZone",
                                PropertyName = "<added>",
                                TypeName = "TimeZone",
                                OldValue = "",
                                NewValue = ""
                            });
                            catiSpecification.TimeZoneCollection.TimeZones.Add(newItem);
                        }

                        // Zones are labelled by their stored Code, taken before this pass's
                        // update, so a changed Code shows the old one in every entry for that
                        // zone.
                        string prefix = catiSpecification.TimeZoneCollection.TimeZones[i].Code;

                        if (setTimeZoneSettings.TimeZones[i].Name != null)
                        {
                            changes.Add(new SpecificationComparer.Variance
                            {
                                Path = $"TimeZoneSettings > TimeZone {prefix}",
                                PropertyName = "Name",
                                TypeName = "String",
                                OldValue = catiSpecification.TimeZoneCollection.TimeZones[i].Name,
                                NewValue = setTimeZoneSettings.TimeZones[i].Name
                            });
                            catiSpecification.TimeZoneCollection.TimeZones[i].Name =
                                setTimeZoneSettings.TimeZones[i].Name;
                        }

                        if (setTimeZoneSettings.TimeZones[i].Code != null)
                        {
                            changes.Add(new SpecificationComparer.Variance
                            {
                                Path = $"TimeZoneSettings > TimeZone {prefix}",
                                PropertyName = "Code",
                                TypeName = "String",
                                OldValue = catiSpecification.TimeZoneCollection.TimeZones[i].Code,
                                NewValue = setTimeZoneSettings.TimeZones[i].Code
                            });
                            catiSpecification.TimeZoneCollection.TimeZones[i].Code =
                                setTimeZoneSettings.TimeZones[i].Code;
                        }
                    }

                    // Remove remaining items
                    for (int i = (catiSpecification.TimeZoneCollection.TimeZones.Count - 1); i > setTimeZoneSettings.TimeZones.Count - 1; i--)
                    {
                        // Surplus zones are removed from the end backwards, each labelled by its
                        // stored code.
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"TimeZoneSettings > TimeZone {catiSpecification.TimeZoneCollection.TimeZones[i].Code}",
                            PropertyName = " <removed>",
                            TypeName = "TimeZone",
                            OldValue = "",
                            NewValue = ""
                        });
                        catiSpecification.TimeZoneCollection.TimeZones.RemoveAt(i);
                    }
                }
            }

            // The list holds the top-level settings first, then per-zone entries in request order,
            // then removals.
            return changes;
        }
        /// <summary>
        /// Reconciles time slice sets by index, and inside each set its slices by index. The work
        /// runs on two nested levels: set properties, then that set's slices, then its surplus
        /// slices, and finally surplus sets.
        /// </summary>
        public static List<SpecificationComparer.Variance> UpdateCatiSpecification(
            ICatiSpecification catiSpecification,
            SetTimeSliceSet[] setTimeSliceSets)
        {
            var changes = new List<SpecificationComparer.Variance>();
            // A null specification or null array returns an empty list. An empty array removes
            // every stored set.
            if (catiSpecification != null && setTimeSliceSets != null)
            {
                // Update (or add) all the items
                for (int i = 0; i < setTimeSliceSets.Length; i++)
                {
                    // When the request has more sets than are stored, a blank TimeSliceSet is
                    // appended with an "<added>" entry, and its values and slices are filled in
                    // the rest of this pass.
                    if (i >= catiSpecification.TimeSliceCollection.Sets.Count)
                    {
                        var newItem = new TimeSliceSet();
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "TimeZoneSettings > TimeZone",
                            PropertyName = "<added>",
                            TypeName = "TimeZone",
                            OldValue = "",
                            NewValue = ""
                        });
                        catiSpecification.TimeSliceCollection.Sets.Add(newItem);
                    }

                    // The set label is its stored Code, taken before Code may be changed, so all
                    // entries for this set in this pass share the old code.
                    string prefix = catiSpecification.TimeSliceCollection.Sets[i].Code;

                    if (setTimeSliceSets[i].Code != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"TimeSliceSet {prefix}",
                            PropertyName = "Code",
                            TypeName = "String",
                            OldValue = catiSpecification.TimeSliceCollection.Sets[i].Code,
                            NewValue = setTimeSliceSets[i].Code
                        });
                        catiSpecification.TimeSliceCollection.Sets[i].Code = setTimeSliceSets[i].Code;
                    }

                    // ForFirstCall and SameDay are nullable flags in the request; null keeps the
                    // stored value.
                    if (setTimeSliceSets[i].ForFirstCall != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"TimeSliceSet {prefix}",
                            PropertyName = "ForFirstCall",
                            TypeName = "Bool",
                            OldValue = catiSpecification.TimeSliceCollection.Sets[i].ForFirstCall,
                            NewValue = setTimeSliceSets[i].ForFirstCall.Value
                        });
                        catiSpecification.TimeSliceCollection.Sets[i].ForFirstCall =
                            setTimeSliceSets[i].ForFirstCall.Value;
                    }

                    if (setTimeSliceSets[i].Name != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"TimeSliceSet {prefix}",
                            PropertyName = "Name",
                            TypeName = "String",
                            OldValue = catiSpecification.TimeSliceCollection.Sets[i].Name,
                            NewValue = setTimeSliceSets[i].Name
                        });
                        catiSpecification.TimeSliceCollection.Sets[i].Name = setTimeSliceSets[i].Name;
                    }

                    if (setTimeSliceSets[i].SameDay != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"TimeSliceSet {prefix}",
                            PropertyName = "SameDay",
                            TypeName = "Bool",
                            OldValue = catiSpecification.TimeSliceCollection.Sets[i].SameDay,
                            NewValue = setTimeSliceSets[i].SameDay.Value
                        });
                        catiSpecification.TimeSliceCollection.Sets[i].SameDay =
                            setTimeSliceSets[i].SameDay.Value;
                    }

                    //Time slices
                    for (int j = 0; j < setTimeSliceSets[i].Slices.Count; j++)
                    {
                        // Each requested set's Slices must be non-null, since its Count drives
                        // this loop. Slices are matched by index within the set, and missing ones
                        // are appended blank with an "<added>" entry.
                        if (j >= catiSpecification.TimeSliceCollection.Sets[i].Slices.Count)
                        {
                            var newItem = new TimeSlice();
                            changes.Add(new SpecificationComparer.Variance
                            {
                                Path = $"TimeSliceSet {prefix} > Slice",
                                PropertyName = "<added>",
                                TypeName = "TimeSlice",
                                OldValue = "",
                                NewValue = ""
                            });
                            catiSpecification.TimeSliceCollection.Sets[i].Slices.Add(newItem);
                        }

                        // The slice label is its stored start and end times formatted through
                        // TimeInterval as "start - end". It is taken before any time is edited, so
                        // a changed slice keeps its old range in its entries.
                        string prefix2 =
                            $"{new TimeInterval(catiSpecification.TimeSliceCollection.Sets[i].Slices[j].StartTime).Time.ToShortTimeString()} - {new TimeInterval(catiSpecification.TimeSliceCollection.Sets[i].Slices[j].EndTime).Time.ToShortTimeString()}";

                        if (setTimeSliceSets[i].Slices[j].Days != null)
                        {
                            changes.Add(new SpecificationComparer.Variance
                            {
                                Path = $"TimeSliceSet {prefix} > Slice {prefix2}",
                                PropertyName = "Days",
                                TypeName = "String",
                                OldValue = catiSpecification.TimeSliceCollection.Sets[i].Slices[j].Days,
                                NewValue = setTimeSliceSets[i].Slices[j].Days
                            });
                            catiSpecification.TimeSliceCollection.Sets[i].Slices[j].Days =
                                setTimeSliceSets[i].Slices[j].Days;
                        }

                        // EndTime is applied before StartTime, but both entries use the label
                        // computed above, so their order does not change the recorded paths.
                        if (setTimeSliceSets[i].Slices[j].EndTime.HasValue)
                        {
                            changes.Add(new SpecificationComparer.Variance
                            {
                                Path = $"TimeSliceSet {prefix} > Slice {prefix2}",
                                PropertyName = "EndTime",
                                TypeName = "Time",
                                OldValue =
                                    new TimeInterval(
                                            catiSpecification.TimeSliceCollection.Sets[i].Slices[j]
                                                .EndTime).Time.ToShortTimeString(),
                                NewValue =
                                    new TimeInterval(setTimeSliceSets[i].Slices[j].EndTime.Value).Time
                                        .ToShortTimeString()
                            });
                            catiSpecification.TimeSliceCollection.Sets[i].Slices[j].EndTime =
                                setTimeSliceSets[i].Slices[j].EndTime.Value;
                        }

                        // MaxTry is labelled Int and copied only when supplied.
                        if (setTimeSliceSets[i].Slices[j].MaxTry.HasValue)
                        {
                            changes.Add(new SpecificationComparer.Variance
                            {
                                Path = $"TimeSliceSet {prefix} > Slice {prefix2}",
                                PropertyName = "MaxTry",
                                TypeName = "Int",
                                OldValue = catiSpecification.TimeSliceCollection.Sets[i].Slices[j].MaxTry,
                                NewValue = setTimeSliceSets[i].Slices[j].MaxTry.Value
                            });
                            catiSpecification.TimeSliceCollection.Sets[i].Slices[j].MaxTry =
                                setTimeSliceSets[i].Slices[j].MaxTry.Value;
                        }

                        if (setTimeSliceSets[i].Slices[j].StartTime.HasValue)
                        {
                            changes.Add(new SpecificationComparer.Variance
                            {
                                Path = $"TimeSliceSet {prefix} > Slice {prefix2}",
                                PropertyName = "StartTime",
                                TypeName = "Time",
                                OldValue =
                                    new TimeInterval(catiSpecification.TimeSliceCollection.Sets[i].Slices[j]
                                            .StartTime).Time.ToShortTimeString(),
                                NewValue =
                                    new TimeInterval(setTimeSliceSets[i].Slices[j].StartTime.Value).Time
                                        .ToShortTimeString()
                            });
                            catiSpecification.TimeSliceCollection.Sets[i].Slices[j].StartTime =
                                setTimeSliceSets[i].Slices[j].StartTime.Value;
                        }
                    }

                    // Remove remaining items
                    for (int k = (catiSpecification.TimeSliceCollection.Sets[i].Slices.Count - 1); k > setTimeSliceSets[i].Slices.Count - 1; k--)
                    {
                        // Surplus slices in set i are dropped from the end backwards, each
                        // labelled by its stored time range. This runs before moving to the next
                        // set, so only sets being kept are trimmed.
                        string prefix2 =
                            $"{new TimeInterval(catiSpecification.TimeSliceCollection.Sets[i].Slices[k].StartTime).Time.ToShortTimeString()} - {new TimeInterval(catiSpecification.TimeSliceCollection.Sets[i].Slices[k].EndTime).Time.ToShortTimeString()}";
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"TimeSliceSet {prefix} > Slice {prefix2}",
                            PropertyName = "<removed>",
                            TypeName = "TimeSlice",
                            OldValue = "",
                            NewValue = ""
                        });
                        catiSpecification.TimeSliceCollection.Sets[i].Slices.RemoveAt(k);
                    }
                }

                // Remove remaining items
                for (int i = (catiSpecification.TimeSliceCollection.Sets.Count - 1); i > setTimeSliceSets.Length - 1; i--)
                {
                    // Surplus sets are removed only after every kept set has been reconciled.
                    // Example: four stored sets and two requested remove sets 3, then 2, each
                    // labelled by its code.
                    string prefix = catiSpecification.TimeSliceCollection.Sets[i].Code;
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = $"TimeSliceSet {prefix}",
                        PropertyName = "<removed>",
                        TypeName = "TimeSlice",
                        OldValue = "",
                        NewValue = ""
                    });
                    catiSpecification.TimeSliceCollection.Sets.RemoveAt(i);
                }
            }

            return changes;
        }
        /// <summary>
        /// Reconciles survey treatments by index, and inside each treatment its field mappings by
        /// index, recording additions, changes and removals.
        /// </summary>
        public static List<SpecificationComparer.Variance> UpdateCatiSpecification(
            ICatiSpecification catiSpecification,
            SetSurveyTreatment[] setSurveyTreatments)
        {
            var changes = new List<SpecificationComparer.Variance>();
            // A null specification or null array returns an empty list. An empty array removes
            // every stored treatment.
            if (catiSpecification != null && setSurveyTreatments != null)
            {

                for (int i = 0; i < setSurveyTreatments.Length; i++)
                {
                    // A request longer than the stored list appends a blank SurveyTreatment with
                    // an "<added>" entry, which the rest of the pass fills in.
                    if (i >= catiSpecification.SurveyTreatments.Count)
                    {
                        var newItem = new SurveyTreatment();
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = "Treatments > Treatment",
                            PropertyName = "<added>",
                            TypeName = "Treatment",
                            OldValue = "",
                            NewValue = ""
                        });
                        catiSpecification.SurveyTreatments.Add(newItem);
                    }

                    // The treatment label is the stored Treatment enum as text, taken before any
                    // change, so entries for a retyped treatment show its old type.
                    var prefix = catiSpecification.SurveyTreatments[i].Treatment.ToString();

                    PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums.Treatment treatmentType;
                    // Treatment text is applied only if Enum.TryParse turns it into the Treatment
                    // enum, case-sensitively; text that does not parse is skipped with no entry.
                    // The entry records text on both sides, and the stored value becomes the
                    // parsed enum.
                    if (setSurveyTreatments[i].Treatment != null && Enum.TryParse(
                        setSurveyTreatments[i].Treatment,
                        out treatmentType))
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"Treatments > Treatment {prefix}",
                            PropertyName = "Treatment",
                            TypeName = "String",
                            OldValue = catiSpecification.SurveyTreatments[i].Treatment.ToString(),
                            NewValue = setSurveyTreatments[i].Treatment
                        });
                        catiSpecification.SurveyTreatments[i].Treatment = treatmentType;
                    }

                    // Guid values are recorded as strings in both OldValue and NewValue and then
                    // assigned as a Guid.
                    if (setSurveyTreatments[i].InstrumentId.HasValue)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"Treatments > Treatment {prefix}",
                            PropertyName = "InstrumentId",
                            TypeName = "Guid",
                            OldValue = catiSpecification.SurveyTreatments[i].InstrumentId.ToString(),
                            NewValue = setSurveyTreatments[i].InstrumentId.Value.ToString()
                        });
                        catiSpecification.SurveyTreatments[i].InstrumentId =
                            setSurveyTreatments[i].InstrumentId.Value;
                    }

                    // ParallelName is a string: null keeps the stored name, and empty text
                    // replaces it.
                    if (setSurveyTreatments[i].ParallelName != null)
                    {
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"Treatments > Treatment {prefix}",
                            PropertyName = "ParallelName",
                            TypeName = "String",
                            OldValue = catiSpecification.SurveyTreatments[i].ParallelName,
                            NewValue = setSurveyTreatments[i].ParallelName
                        });
                        catiSpecification.SurveyTreatments[i].ParallelName =
                            setSurveyTreatments[i].ParallelName;
                    }

                    //Field Mappings
                    for (int j = 0; j < setSurveyTreatments[i].FieldMappings.Count; j++)
                    {
                        // Each requested treatment's FieldMappings must be non-null, since its
                        // Count drives this loop. Missing mappings are appended blank with an
                        // "<added>" entry under the treatment's label.
                        if (j >= catiSpecification.SurveyTreatments[i].FieldMappings.Count)
                        {
                            var newItem = new FieldMapping();
                            changes.Add(new SpecificationComparer.Variance
                            {
                                Path = $"Treatments > Treatment {prefix} > FieldMappings",
                                PropertyName = "<added>",
                                TypeName = "FieldMapping",
                                OldValue = "",
                                NewValue = ""
                            });
                            catiSpecification.SurveyTreatments[i].FieldMappings.Add(newItem);
                        }

                        // A mapping is labelled by its stored main field name, taken before that
                        // name may be changed in this pass.
                        string prefix2 =
                            catiSpecification.SurveyTreatments[i].FieldMappings[j].MainDatamodelFieldName;

                        // The two field names are strings; null keeps the stored name and any
                        // other text replaces it.
                        if (setSurveyTreatments[i].FieldMappings[j].MainDatamodelFieldName != null)
                        {
                            changes.Add(new SpecificationComparer.Variance
                            {
                                Path = $"Treatments > Treatment {prefix} > FieldMapping {prefix2}",
                                PropertyName = "MainDatamodelFieldName",
                                TypeName = "String",
                                OldValue =
                                    catiSpecification.SurveyTreatments[i].FieldMappings[j]
                                        .MainDatamodelFieldName,
                                NewValue = setSurveyTreatments[i].FieldMappings[j].MainDatamodelFieldName
                            });
                            catiSpecification.SurveyTreatments[i].FieldMappings[j].MainDatamodelFieldName =
                                setSurveyTreatments[i].FieldMappings[j].MainDatamodelFieldName;
                        }

                        if (setSurveyTreatments[i].FieldMappings[j].TreatmentDatamodelFieldName != null)
                        {
                            changes.Add(new SpecificationComparer.Variance
                            {
                                Path = $"Treatments > Treatment {prefix} > FieldMapping {prefix2}",
                                PropertyName = "TreatmentDatamodelFieldName",
                                TypeName = "String",
                                OldValue =
                                    catiSpecification.SurveyTreatments[i].FieldMappings[j]
                                        .TreatmentDatamodelFieldName,
                                NewValue =
                                    setSurveyTreatments[i].FieldMappings[j].TreatmentDatamodelFieldName
                            });
                            catiSpecification.SurveyTreatments[i].FieldMappings[j]
                                .TreatmentDatamodelFieldName =
                                setSurveyTreatments[i].FieldMappings[j].TreatmentDatamodelFieldName;
                        }

                        // AutoShow and PassValueBack are nullable flags, applied and recorded only
                        // when supplied.
                        if (setSurveyTreatments[i].FieldMappings[j].AutoShow.HasValue)
                        {
                            changes.Add(new SpecificationComparer.Variance
                            {
                                Path = $"Treatments > Treatment {prefix} > FieldMapping {prefix2}",
                                PropertyName = "AutoShow",
                                TypeName = "Bool",
                                OldValue = catiSpecification.SurveyTreatments[i].FieldMappings[j].AutoShow,
                                NewValue = setSurveyTreatments[i].FieldMappings[j].AutoShow.Value
                            });
                            catiSpecification.SurveyTreatments[i].FieldMappings[j].AutoShow =
                                setSurveyTreatments[i].FieldMappings[j].AutoShow.Value;
                        }

                        if (setSurveyTreatments[i].FieldMappings[j].PassValueBack.HasValue)
                        {
                            changes.Add(new SpecificationComparer.Variance
                            {
                                Path = $"Treatments > Treatment {prefix} > FieldMapping {prefix2}",
                                PropertyName = "PassValueBack",
                                TypeName = "Bool",
                                OldValue =
                                    catiSpecification.SurveyTreatments[i].FieldMappings[j].PassValueBack,
                                NewValue = setSurveyTreatments[i].FieldMappings[j].PassValueBack.Value
                            });
                            catiSpecification.SurveyTreatments[i].FieldMappings[j].PassValueBack =
                                setSurveyTreatments[i].FieldMappings[j].PassValueBack.Value;
                        }
                    }

                    // Remove remaining items
                    for (int j = (catiSpecification.SurveyTreatments[i].FieldMappings.Count - 1); j > setSurveyTreatments[i].FieldMappings.Count - 1; j--)
                    {
                        // Surplus mappings in treatment i are removed from the end backwards
                        // before the next treatment is handled, each labelled by its main field
                        // name.
                        string prefix2 =
                            catiSpecification.SurveyTreatments[i].FieldMappings[j].MainDatamodelFieldName;
                        changes.Add(new SpecificationComparer.Variance
                        {
                            Path = $"Treatments > Treatment {prefix} > FieldMapping {prefix2}",
                            PropertyName = "<removed>",
                            TypeName = "FieldMapping",
                            OldValue = "",
                            NewValue = ""
                        });
                        catiSpecification.SurveyTreatments[i].FieldMappings.RemoveAt(j);
                    }
                }

                // Remove remaining items
                for (int i = (catiSpecification.SurveyTreatments.Count - 1); i > setSurveyTreatments.Length - 1; i--)
                {
                    // Surplus treatments are removed last, from the end backwards, each labelled
                    // by its Treatment enum text.
                    var prefix = catiSpecification.SurveyTreatments[i].Treatment.ToString();
                    changes.Add(new SpecificationComparer.Variance
                    {
                        Path = $"Treatments > Treatment {prefix}",
                        PropertyName = "<removed>",
                        TypeName = "Treatment",
                        OldValue = "",
                        NewValue = ""
                    });
                    catiSpecification.SurveyTreatments.RemoveAt(i);
                }
            }

            // The list follows request order for treatments and their mappings, with mapping
            // removals inside each treatment and treatment removals at the end.
            return changes;
        }

        #endregion

        #endregion
    }
}
