/*
 * Works out what changed between an old and a new CATI specification, in two separate ways. The
 * Get methods build "Set" objects section by section (general, appointment, daybatch, scheduler,
 * survey days, field selection, select and sort fields, time zones, time slices, treatments) that
 * carry only the values that differ, and a null old specification makes every value count as
 * changed. They rely on the PropertyHasChanged overloads, which pick a comparison by type and fall
 * back to reflection over declared public read/write properties. Overloads that receive the
 * data-contract specification first configure AutoMapper, map it to CatiSpecification and then
 * call the plain overloads. Compare instead walks both object graphs by reflection through
 * DetailedCompare and CompareLists, returning Variance records and keeping whatever it gathered if
 * an exception stops the walk.
 */
using PritaNor.Blaise.Runtime.DataContract.Cati;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using AutoMapper;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO
{
    /// <summary>
    /// Holds no fields, so instances carry no state of their own; the only shared state touched is
    /// the static AutoMapper configuration set up by CatiMappingConfig.Config in the data-contract
    /// overloads. Every public method takes the old specification first and the new values second.
    /// </summary>
    public class SpecificationComparer
    {
        public List<Object> GetChangedSpecificationParts(ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            return new List<Object>();
        }

        /// <summary>
        /// Treats null and empty as the same value, so a change from null to "" or back is not
        /// reported. A non-empty value on only one side is a change, and two non-empty strings go
        /// to Comparer&lt;String&gt;.Default. Example: ("", null) gives false, ("a", "") gives
        /// true, ("a", "b") gives true.
        /// </summary>
        private Boolean PropertyHasChanged(String oldValue, String newValue)
        {
            if(String.IsNullOrEmpty(oldValue) && String.IsNullOrEmpty(newValue))
                return false;
            if (!String.IsNullOrEmpty(oldValue) && String.IsNullOrEmpty(newValue))
                return true;
            if (String.IsNullOrEmpty(oldValue) && !String.IsNullOrEmpty(newValue))
                return true;
            // Reached only when both strings are non-empty. Comparer<String>.Default uses
            // culture-sensitive ordering rather than ordinal equality, so a result of zero,
            // meaning unchanged, follows the current culture's idea of equal strings.
            return Comparer<String>.Default.Compare(oldValue, newValue) != 0;
        }

        /// <summary>
        /// Plain value equality on the integers; the Object overload forwards boxed Int32 pairs
        /// here.
        /// </summary>
        private Boolean PropertyHasChanged(Int32 oldValue, Int32 newValue)
        {
            return !oldValue.Equals(newValue);
        }

        /// <summary>
        /// Plain equality on the flags, so either direction, true to false or false to true, is a
        /// change.
        /// </summary>
        private Boolean PropertyHasChanged(Boolean oldValue, Boolean newValue)
        {
            return !oldValue.Equals(newValue);
        }

        /// <summary>
        /// Arrays of different length are changed; otherwise elements are compared in order and the
        /// first mismatch ends the loop with true. Order matters, so {1,2} against {2,1} is a
        /// change. Both arrays must be non-null, since Length is read without a check; the Object
        /// overload filters out nulls before it dispatches here.
        /// </summary>
        private Boolean PropertyHasChanged(Int32[] oldValue, Int32[] newValue)
        {
            if (oldValue.Length != newValue.Length)
                return true;
            for (int i = 0; i < oldValue.Length; i++)
            {
                if (oldValue[i] != newValue[i])
                    return true;
            }
            return false;
        }

        private Boolean PropertyHasChanged(List<SurveyDay> oldValue, List<SurveyDay> newValue)
        {
            if (oldValue.Count != newValue.Count)
                return true;
            for (int i = 0; i < oldValue.Count; i++)
            {
                if (!ReferenceEquals(oldValue[i].Date, newValue[i].Date))
                    return true;
            }
            return false;
        }

        private Boolean PropertyHasChanged(List<SchedulerParameters> oldValue, List<SchedulerParameters> newValue)
        {
            return true;
        }
        
        private Boolean PropertyHasChanged(List<TimeZone> oldValue, List<TimeZone> newValue)
        {
            return true;
        }

        /// <summary>
        /// Sets are paired by position, and lists of different size are changed at once.
        /// TimeSliceSet has no overload of its own, so each pair binds to the Object overload,
        /// which compares the two sets through reflection over their declared public read/write
        /// properties, nested slice lists included.
        /// </summary>
        private Boolean PropertyHasChanged(List<TimeSliceSet> oldValue, List<TimeSliceSet> newValue)
        {
            if (oldValue.Count != newValue.Count)
                return true;
            for (int i = 0; i < oldValue.Count; i++)
            {
                if (PropertyHasChanged(oldValue[i], newValue[i]))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Slices are paired by position and compared only on Days, StartTime, EndTime and MaxTry
        /// with the != operator; no other member of TimeSlice takes part. A count mismatch is a
        /// change without looking at any item.
        /// </summary>
        private Boolean PropertyHasChanged(List<TimeSlice> oldValue, List<TimeSlice> newValue)
        {
            if (oldValue.Count != newValue.Count)
                return true;
            for (int i = 0; i < oldValue.Count; i++)
            {
                if (oldValue[i].Days != newValue[i].Days || oldValue[i].StartTime != newValue[i].StartTime || oldValue[i].EndTime != newValue[i].EndTime || oldValue[i].MaxTry != newValue[i].MaxTry)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Items are paired by position and compared on eight members. A single differing member in
        /// any pair, or a different item count, makes the whole list changed; equal lists of any
        /// length, including two empty lists, give false.
        /// </summary>
        private Boolean PropertyHasChanged(List<FieldSelectionItem> oldValue, List<FieldSelectionItem> newValue)
        {
            if (oldValue.Count != newValue.Count)
                return true;
            for (int i = 0; i < oldValue.Count; i++)
            {
                if (oldValue[i].EditAllowed != newValue[i].EditAllowed || oldValue[i].EditPossible != newValue[i].EditPossible || oldValue[i].FieldType != newValue[i].FieldType || oldValue[i].Function != newValue[i].Function || oldValue[i].Name != newValue[i].Name || oldValue[i].ShowInMore != newValue[i].ShowInMore || oldValue[i].ShowInViewer != newValue[i].ShowInViewer || oldValue[i].WriteToHist != newValue[i].WriteToHist)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Runtime dispatcher, used wherever the static argument types match no other overload.
        /// Nulls are settled first: both null is unchanged, one null is a change. The runtime types
        /// then pick a typed overload. The specific tests must come before the ValueType and IList
        /// catch-alls, because a List&lt;TimeSlice&gt; also passes the later IList test. A typed
        /// branch needs both values to be of that type; a String paired with an Int32 matches none
        /// of them and falls through to the reflection walk at the end.
        /// </summary>
        private Boolean PropertyHasChanged(Object oldValue, Object newValue)
        {
            if (oldValue == null && newValue == null)
                return false;
            if (oldValue == null || newValue == null)
                return true;
            if (oldValue is String && newValue is String)
                return PropertyHasChanged((String)oldValue, (String)newValue);
            if (oldValue is Int32 && newValue is Int32)
                return PropertyHasChanged((Int32)oldValue, (Int32)newValue);
            if (oldValue is Boolean && newValue is Boolean)
                return PropertyHasChanged((Boolean)oldValue, (Boolean)newValue);
            // JulianDate values are compared by their JulianNumber, so two distinct JulianDate
            // objects holding the same number count as unchanged.
            if (oldValue is JulianDate && newValue is JulianDate)
                return PropertyHasChanged((oldValue as JulianDate).JulianNumber, (newValue as JulianDate).JulianNumber);
            if (oldValue is Int32[] && newValue is Int32[])
                return PropertyHasChanged((Int32[])oldValue, (Int32[])newValue);
            if (oldValue is List<SurveyDay> && newValue is List<SurveyDay>)
                return PropertyHasChanged((List<SurveyDay>)oldValue, (List<SurveyDay>)newValue);
            if (oldValue is List<TimeSliceSet> && newValue is List<TimeSliceSet>)
                return PropertyHasChanged((List<TimeSliceSet>)oldValue, (List<TimeSliceSet>)newValue);
            if (oldValue is List<TimeSlice> && newValue is List<TimeSlice>)
                return PropertyHasChanged((List<TimeSlice>)oldValue, (List<TimeSlice>)newValue);
            if (oldValue is List<FieldSelectionItem> && newValue is List<FieldSelectionItem>)
                return PropertyHasChanged((List<FieldSelectionItem>)oldValue, (List<FieldSelectionItem>)newValue);
            if (oldValue is List<SchedulerParameters> && newValue is List<SchedulerParameters>)
                return PropertyHasChanged((List<SchedulerParameters>)oldValue, (List<SchedulerParameters>)newValue);
            if (oldValue is List<TimeZone> && newValue is List<TimeZone>)
                return PropertyHasChanged((List<TimeZone>)oldValue, (List<TimeZone>)newValue);
            // Catches value types not handled above, such as enums or DateTime, and compares them
            // with boxed Equals; two boxed values of the same enum type are equal when their
            // underlying values match.
            if (oldValue is ValueType && newValue is ValueType)
                return !oldValue.Equals(newValue);
            // Any other pair of lists is copied into List<Object> so the List<Object> overload can
            // compare them item by item, each item coming back through this dispatcher.
            if (oldValue is System.Collections.IList && newValue is System.Collections.IList)
                return PropertyHasChanged(((System.Collections.IList)oldValue).Cast<Object>().ToList(), ((System.Collections.IList)newValue).Cast<Object>().ToList());
                
            // Both values are non-null by this point, so the type always comes from the old value;
            // properties that exist only on a derived type of the new value are not looked at.
            var type = oldValue != null ? oldValue.GetType() : newValue.GetType();
            // DeclaredOnly limits the walk to properties declared on that exact type, so inherited
            // properties are not compared.
            var properties = type.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            var hasChanges = false;
            // Only properties with both a getter and a setter take part; read-only computed
            // properties are skipped. A type with no such properties yields false.
            foreach (var property in properties.Where(property => property.CanRead && property.CanWrite).ToList())
            {
                // The |= keeps going after the first difference, so every property is read even
                // once a change is known, and each value pair recurses through this same
                // dispatcher. Example: two objects that differ in one property out of five give
                // false for four of them and true overall.
                hasChanges |= PropertyHasChanged(property.GetValue(oldValue), property.GetValue(newValue));
            }
            return hasChanges;
        }

        /// <summary>
        /// Compares two lists of boxed items by position. One list null and the other not is a
        /// change, and so is a count mismatch; otherwise the first pair the Object overload reports
        /// as changed ends the loop with true. Example: [1, "a"] against [1, "b"] returns true at
        /// the second item, and equal lists give false.
        /// </summary>
        private Boolean PropertyHasChanged(List<Object> oldValue, List<Object> newValue)
        {
            if ((oldValue == null && newValue != null) || (oldValue != null && newValue == null) || (oldValue.Count != newValue.Count))
                return true;
            for (int i = 0; i < oldValue.Count; i++)
            {
                if (PropertyHasChanged(oldValue[i], newValue[i]))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a SetGeneralParameters holding the new survey description when there is no old
        /// specification or the description differs; otherwise returns null, meaning nothing to
        /// report. The String overload is used, so a null old description and an empty new one
        /// count as equal and the method returns null.
        /// </summary>
        public SetGeneralParameters GetSetGeneralParameters(ICatiSpecification oldSpec, GeneralParameters newGeneralParameters)
        {
            if (oldSpec == null || PropertyHasChanged(oldSpec.SurveyDescription, newGeneralParameters.SurveyDescription))
            {
                return new SetGeneralParameters
                {
                    SurveyDescription = newGeneralParameters.SurveyDescription
                };
            }
            return null;
        }
    
        /// <summary>
        /// Unlike the daybatch and survey-day methods, this one always returns an object; when
        /// nothing changed, that object is empty and all its fields are left unassigned. The whole
        /// AppointmentParameters object is compared first through the reflection-based Object
        /// overload. Only when that finds a change are the five fields checked one at a time, and
        /// only the ones that differ are copied.
        /// </summary>
        public SetAppointmentParameters GetSetAppointmentParameters(ICatiSpecification spec, AppointmentParameters newAppointmentParameters)
        {
            // Created up front, so it is the value returned even when settingsChanged is false.
            var notChangedSetAppointmentParameters = new SetAppointmentParameters();
            var isNewSpecification = (spec == null);

            // The short-circuit on isNewSpecification keeps spec.AppointmentParameters from being
            // read when spec is null; the same guard protects each field test below.
            Boolean settingsChanged = (isNewSpecification || PropertyHasChanged(spec.AppointmentParameters, newAppointmentParameters));
            if (settingsChanged)
            {
                // Each field comparison binds at compile time to the PropertyHasChanged overload
                // matching the field's declared type, or to the Object overload when none matches.
                if (isNewSpecification || PropertyHasChanged(spec.AppointmentParameters.AppointmentBuffer, newAppointmentParameters.AppointmentBuffer))
                    notChangedSetAppointmentParameters.AppointmentBuffer = newAppointmentParameters.AppointmentBuffer;
                if (isNewSpecification || PropertyHasChanged(spec.AppointmentParameters.AppointmentInterval, newAppointmentParameters.AppointmentInterval))
                    notChangedSetAppointmentParameters.AppointmentInterval = newAppointmentParameters.AppointmentInterval;
                if (isNewSpecification || PropertyHasChanged(spec.AppointmentParameters.KeepTimeOfExpiredAppointment, newAppointmentParameters.KeepTimeOfExpiredAppointment))
                    notChangedSetAppointmentParameters.KeepTimeOfExpiredAppointment = newAppointmentParameters.KeepTimeOfExpiredAppointment;
                if (isNewSpecification || PropertyHasChanged(spec.AppointmentParameters.ShowAppointmentSummary, newAppointmentParameters.ShowAppointmentSummary))
                    notChangedSetAppointmentParameters.ShowAppointmentSummary = newAppointmentParameters.ShowAppointmentSummary;
                if (isNewSpecification || PropertyHasChanged(spec.AppointmentParameters.TreatExpiredAppAsMedium, newAppointmentParameters.TreatExpiredAppAsMedium))
                    notChangedSetAppointmentParameters.TreatExpiredAppAsMedium = newAppointmentParameters.TreatExpiredAppAsMedium;
            }
            return notChangedSetAppointmentParameters;
        }

        /// <summary>
        /// Returns null when the daybatch settings are unchanged. Otherwise it returns a
        /// SetDaybatchParameters carrying only the differing fields among DaybatchSize,
        /// DaysBetweenAnsweringMachine, DaysBetweenNoAnswer and MaxNumberOfCalls, and a new
        /// specification copies all four. Example: if only MaxNumberOfCalls moves from 5 to 8, the
        /// result carries MaxNumberOfCalls = 8 and leaves the other three unassigned.
        /// </summary>
        public SetDaybatchParameters GetSetDaybatchParameters(ICatiSpecification spec, DaybatchParameters newDaybatchParameters)
        {
            var isNewSpecification = (spec == null);

            Boolean settingsChanged = (isNewSpecification || PropertyHasChanged(spec.DaybatchParameters, newDaybatchParameters));
            if (settingsChanged)
            {                
                // Created only once a difference is known, so the null returned below marks an
                // unchanged section.
                var notChangedSetDaybatchParameters = new SetDaybatchParameters();
                if (isNewSpecification || PropertyHasChanged(spec.DaybatchParameters.DaybatchSize, newDaybatchParameters.DaybatchSize))
                    notChangedSetDaybatchParameters.DaybatchSize = newDaybatchParameters.DaybatchSize;
                if (isNewSpecification || PropertyHasChanged(spec.DaybatchParameters.DaysBetweenAnsweringMachine, newDaybatchParameters.DaysBetweenAnsweringMachine))
                    notChangedSetDaybatchParameters.DaysBetweenAnsweringMachine = newDaybatchParameters.DaysBetweenAnsweringMachine;
                if (isNewSpecification || PropertyHasChanged(spec.DaybatchParameters.DaysBetweenNoAnswer, newDaybatchParameters.DaysBetweenNoAnswer))
                    notChangedSetDaybatchParameters.DaysBetweenNoAnswer = newDaybatchParameters.DaysBetweenNoAnswer;
                if (isNewSpecification || PropertyHasChanged(spec.DaybatchParameters.MaxNumberOfCalls, newDaybatchParameters.MaxNumberOfCalls))
                    notChangedSetDaybatchParameters.MaxNumberOfCalls = newDaybatchParameters.MaxNumberOfCalls;
                return notChangedSetDaybatchParameters;
            }
            return null;
        }

        /// <summary>
        /// Wraps a single SchedulerParameters in a one-item list and hands it to the list overload,
        /// so at most the one appointment group whose Name matches gets filled.
        /// </summary>
        public SetSchedulerParameters GetSetSchedulerParameters(ICatiSpecification spec, SchedulerParameters newSchedulerParameters)
        {
            return GetSetSchedulerParameters(spec, new List<SchedulerParameters>() { newSchedulerParameters });
        }

        /// <summary>
        /// Handles up to four appointment groups, each found in the new list by exact,
        /// case-sensitive Name: NoAppointment, SoftAppointment, MediumAppointment and
        /// HardAppointment. For each group present, the current values for the matching
        /// SchedulerAppType come from DaybatchScheduler and are compared as a whole. When they
        /// differ, only the changed fields are copied into a fresh sub-object. Groups that are
        /// missing from the list, or that are unchanged, leave their sub-object unassigned, and the
        /// returned SetSchedulerParameters is never null.
        /// </summary>
        public SetSchedulerParameters GetSetSchedulerParameters(ICatiSpecification spec, List<SchedulerParameters> newSchedulerParameters)
        {
            var isNewSpecification = (spec == null);

            var notChangedSetSchedulerParameters = new SetSchedulerParameters();

            // FirstOrDefault takes the first entry with this name and ignores any later ones.
            // Every entry it scans must have a non-null Name, because Equals is called on it.
            var newNoAppParameters = newSchedulerParameters.FirstOrDefault(x => x.Name.Equals("NoAppointment"));
            if(newNoAppParameters != null)
            {
                // Current values come from DaybatchScheduler rather than from spec directly; for a
                // new specification the isNewSpecification guards below keep these values from
                // ever being compared or dereferenced.
                var currentNoAppParameters = DaybatchScheduler.GetSchedulerParameters(SchedulerAppType.NoApp, spec);
                Boolean noAppSettingsChanged = (isNewSpecification || PropertyHasChanged(currentNoAppParameters, newNoAppParameters));
                if (noAppSettingsChanged)
                {
                    // The no-appointment and soft groups use SetDefaultSoftSchedulerParameters,
                    // which has the five dial and timing fields; the medium and hard groups use
                    // SetMediumHardSchedulerParameters, which adds three deactivation fields.
                    notChangedSetSchedulerParameters.DefaultSchedulerParameters = new SetDefaultSoftSchedulerParameters();
                    if (isNewSpecification || PropertyHasChanged(currentNoAppParameters.MaxNumberOfBusyDials, newNoAppParameters.MaxNumberOfBusyDials))
                        notChangedSetSchedulerParameters.DefaultSchedulerParameters.MaxNumberOfBusyDials = newNoAppParameters.MaxNumberOfBusyDials;
                    if (isNewSpecification || PropertyHasChanged(currentNoAppParameters.MaxNumberOfDials, newNoAppParameters.MaxNumberOfDials))
                        notChangedSetSchedulerParameters.DefaultSchedulerParameters.MaxNumberOfDials = newNoAppParameters.MaxNumberOfDials;
                    if (isNewSpecification || PropertyHasChanged(currentNoAppParameters.MinimumTimeBetweenNoAnswer, newNoAppParameters.MinimumTimeBetweenNoAnswer))
                        notChangedSetSchedulerParameters.DefaultSchedulerParameters.MinimumTimeBetweenNoAnswer = newNoAppParameters.MinimumTimeBetweenNoAnswer;
                    if (isNewSpecification || PropertyHasChanged(currentNoAppParameters.MinutesBetweenBusyDials, newNoAppParameters.MinutesBetweenBusyDials))
                        notChangedSetSchedulerParameters.DefaultSchedulerParameters.MinutesBetweenBusyDials = newNoAppParameters.MinutesBetweenBusyDials;
                    if (isNewSpecification || PropertyHasChanged(currentNoAppParameters.NoSameDayAnsweringsMachineCalls, newNoAppParameters.NoSameDayAnsweringsMachineCalls))
                        notChangedSetSchedulerParameters.DefaultSchedulerParameters.NoSameDayAnsweringsMachineCalls = newNoAppParameters.NoSameDayAnsweringsMachineCalls;
                }
            }

            var newSoftAppParameters = newSchedulerParameters.FirstOrDefault(x => x.Name.Equals("SoftAppointment"));
            if (newSoftAppParameters != null)
            {
                // Same steps as the no-appointment group, but against the Soft scheduler values
                // and filling SoftSchedulerParameters.
                var currentSoftAppParameters = DaybatchScheduler.GetSchedulerParameters(SchedulerAppType.Soft, spec);
                Boolean softAppSettingsChanged = (isNewSpecification || PropertyHasChanged(currentSoftAppParameters, newSoftAppParameters));
                if (softAppSettingsChanged)
                {
                    notChangedSetSchedulerParameters.SoftSchedulerParameters = new SetDefaultSoftSchedulerParameters();
                    if (isNewSpecification || PropertyHasChanged(currentSoftAppParameters.MaxNumberOfBusyDials, newSoftAppParameters.MaxNumberOfBusyDials))
                        notChangedSetSchedulerParameters.SoftSchedulerParameters.MaxNumberOfBusyDials = newSoftAppParameters.MaxNumberOfBusyDials;
                    if (isNewSpecification || PropertyHasChanged(currentSoftAppParameters.MaxNumberOfDials, newSoftAppParameters.MaxNumberOfDials))
                        notChangedSetSchedulerParameters.SoftSchedulerParameters.MaxNumberOfDials = newSoftAppParameters.MaxNumberOfDials;
                    if (isNewSpecification || PropertyHasChanged(currentSoftAppParameters.MinimumTimeBetweenNoAnswer, newSoftAppParameters.MinimumTimeBetweenNoAnswer))
                        notChangedSetSchedulerParameters.SoftSchedulerParameters.MinimumTimeBetweenNoAnswer = newSoftAppParameters.MinimumTimeBetweenNoAnswer;
                    if (isNewSpecification || PropertyHasChanged(currentSoftAppParameters.MinutesBetweenBusyDials, newSoftAppParameters.MinutesBetweenBusyDials))
                        notChangedSetSchedulerParameters.SoftSchedulerParameters.MinutesBetweenBusyDials = newSoftAppParameters.MinutesBetweenBusyDials;
                    if (isNewSpecification || PropertyHasChanged(currentSoftAppParameters.NoSameDayAnsweringsMachineCalls, newSoftAppParameters.NoSameDayAnsweringsMachineCalls))
                        notChangedSetSchedulerParameters.SoftSchedulerParameters.NoSameDayAnsweringsMachineCalls = newSoftAppParameters.NoSameDayAnsweringsMachineCalls;
                }
            }

            var newMediumAppParameters = newSchedulerParameters.FirstOrDefault(x => x.Name.Equals("MediumAppointment"));
            if (newMediumAppParameters != null)
            {
                // Medium groups compare eight fields: the five shared ones plus
                // GroupDeactivationDelay, InterviewerDeactivationDelay and
                // OnlyExpireOnDeactivationDelays.
                var currentMediumAppParameters = DaybatchScheduler.GetSchedulerParameters(SchedulerAppType.Medium, spec);
                Boolean mediumAppSettingsChanged = (isNewSpecification || PropertyHasChanged(currentMediumAppParameters, newMediumAppParameters));
                if (mediumAppSettingsChanged)
                {
                    notChangedSetSchedulerParameters.MediumSchedulerParameters = new SetMediumHardSchedulerParameters();
                    if (isNewSpecification || PropertyHasChanged(currentMediumAppParameters.MaxNumberOfBusyDials, newMediumAppParameters.MaxNumberOfBusyDials))
                        notChangedSetSchedulerParameters.MediumSchedulerParameters.MaxNumberOfBusyDials = newMediumAppParameters.MaxNumberOfBusyDials;
                    if (isNewSpecification || PropertyHasChanged(currentMediumAppParameters.MaxNumberOfDials, newMediumAppParameters.MaxNumberOfDials))
                        notChangedSetSchedulerParameters.MediumSchedulerParameters.MaxNumberOfDials = newMediumAppParameters.MaxNumberOfDials;
                    if (isNewSpecification || PropertyHasChanged(currentMediumAppParameters.MinimumTimeBetweenNoAnswer, newMediumAppParameters.MinimumTimeBetweenNoAnswer))
                        notChangedSetSchedulerParameters.MediumSchedulerParameters.MinimumTimeBetweenNoAnswer = newMediumAppParameters.MinimumTimeBetweenNoAnswer;
                    if (isNewSpecification || PropertyHasChanged(currentMediumAppParameters.MinutesBetweenBusyDials, newMediumAppParameters.MinutesBetweenBusyDials))
                        notChangedSetSchedulerParameters.MediumSchedulerParameters.MinutesBetweenBusyDials = newMediumAppParameters.MinutesBetweenBusyDials;
                    if (isNewSpecification || PropertyHasChanged(currentMediumAppParameters.NoSameDayAnsweringsMachineCalls, newMediumAppParameters.NoSameDayAnsweringsMachineCalls))
                        notChangedSetSchedulerParameters.MediumSchedulerParameters.NoSameDayAnsweringsMachineCalls = newMediumAppParameters.NoSameDayAnsweringsMachineCalls;
                    if (isNewSpecification || PropertyHasChanged(currentMediumAppParameters.GroupDeactivationDelay, newMediumAppParameters.GroupDeactivationDelay))
                        notChangedSetSchedulerParameters.MediumSchedulerParameters.GroupDeactivationDelay = newMediumAppParameters.GroupDeactivationDelay;
                    if (isNewSpecification || PropertyHasChanged(currentMediumAppParameters.InterviewerDeactivationDelay, newMediumAppParameters.InterviewerDeactivationDelay))
                        notChangedSetSchedulerParameters.MediumSchedulerParameters.InterviewerDeactivationDelay = newMediumAppParameters.InterviewerDeactivationDelay;
                    if (isNewSpecification || PropertyHasChanged(currentMediumAppParameters.OnlyExpireOnDeactivationDelays, newMediumAppParameters.OnlyExpireOnDeactivationDelays))
                        notChangedSetSchedulerParameters.MediumSchedulerParameters.OnlyExpireOnDeactivationDelays = newMediumAppParameters.OnlyExpireOnDeactivationDelays;
                }
            }

            var newHardAppParameters = newSchedulerParameters.FirstOrDefault(x => x.Name.Equals("HardAppointment"));
            if (newHardAppParameters != null)
            {
                // Same as the medium branch, but reading the Hard scheduler values and writing to
                // HardSchedulerParameters.
                var currentHardAppParameters = DaybatchScheduler.GetSchedulerParameters(SchedulerAppType.Hard, spec);
                Boolean hardAppSettingsChanged = (isNewSpecification || PropertyHasChanged(currentHardAppParameters, newHardAppParameters));
                if (hardAppSettingsChanged)
                {
                    notChangedSetSchedulerParameters.HardSchedulerParameters = new SetMediumHardSchedulerParameters();
                    if (isNewSpecification || PropertyHasChanged(currentHardAppParameters.MaxNumberOfBusyDials, newHardAppParameters.MaxNumberOfBusyDials))
                        notChangedSetSchedulerParameters.HardSchedulerParameters.MaxNumberOfBusyDials = newHardAppParameters.MaxNumberOfBusyDials;
                    if (isNewSpecification || PropertyHasChanged(currentHardAppParameters.MaxNumberOfDials, newHardAppParameters.MaxNumberOfDials))
                        notChangedSetSchedulerParameters.HardSchedulerParameters.MaxNumberOfDials = newHardAppParameters.MaxNumberOfDials;
                    if (isNewSpecification || PropertyHasChanged(currentHardAppParameters.MinimumTimeBetweenNoAnswer, newHardAppParameters.MinimumTimeBetweenNoAnswer))
                        notChangedSetSchedulerParameters.HardSchedulerParameters.MinimumTimeBetweenNoAnswer = newHardAppParameters.MinimumTimeBetweenNoAnswer;
                    if (isNewSpecification || PropertyHasChanged(currentHardAppParameters.MinutesBetweenBusyDials, newHardAppParameters.MinutesBetweenBusyDials))
                        notChangedSetSchedulerParameters.HardSchedulerParameters.MinutesBetweenBusyDials = newHardAppParameters.MinutesBetweenBusyDials;
                    if (isNewSpecification || PropertyHasChanged(currentHardAppParameters.NoSameDayAnsweringsMachineCalls, newHardAppParameters.NoSameDayAnsweringsMachineCalls))
                        notChangedSetSchedulerParameters.HardSchedulerParameters.NoSameDayAnsweringsMachineCalls = newHardAppParameters.NoSameDayAnsweringsMachineCalls;
                    if (isNewSpecification || PropertyHasChanged(currentHardAppParameters.GroupDeactivationDelay, newHardAppParameters.GroupDeactivationDelay))
                        notChangedSetSchedulerParameters.HardSchedulerParameters.GroupDeactivationDelay = newHardAppParameters.GroupDeactivationDelay;
                    if (isNewSpecification || PropertyHasChanged(currentHardAppParameters.InterviewerDeactivationDelay, newHardAppParameters.InterviewerDeactivationDelay))
                        notChangedSetSchedulerParameters.HardSchedulerParameters.InterviewerDeactivationDelay = newHardAppParameters.InterviewerDeactivationDelay;
                    if (isNewSpecification || PropertyHasChanged(currentHardAppParameters.OnlyExpireOnDeactivationDelays, newHardAppParameters.OnlyExpireOnDeactivationDelays))
                        notChangedSetSchedulerParameters.HardSchedulerParameters.OnlyExpireOnDeactivationDelays = newHardAppParameters.OnlyExpireOnDeactivationDelays;
                }
            }
            // Returned even when no group changed, in which case all four sub-objects stay
            // unassigned.
            return notChangedSetSchedulerParameters;
        }

        /// <summary>
        /// Returns null when the survey-day collection is unchanged. Otherwise it reports
        /// AllowPastMidnightCalling if that differs and, when the day list differs, one
        /// SetSurveyDay per new day, paired with the old day at the same position. Example: with 3
        /// old days and 5 new ones, positions 0 to 2 carry only those of Active, Date and Global
        /// that differ, while positions 3 and 4 carry all three. Old days beyond the new count
        /// produce no entry.
        /// </summary>
        public SetSurveyDaySettings GetSetSurveyDaySettings(ICatiSpecification spec, SurveyDaysCollection newSurveyDaysCollection)
        {
            var isNewSpecification = (spec == null);

            Boolean settingsChanged = (isNewSpecification || PropertyHasChanged(spec.SurveyDaysCollection, newSurveyDaysCollection));
            if(settingsChanged)
            {
                var notChangedSetSurveyDaySettings = new SetSurveyDaySettings();
                if (isNewSpecification || PropertyHasChanged(spec.SurveyDaysCollection.AllowPastMidnightCalling, newSurveyDaysCollection.AllowPastMidnightCalling))
                    notChangedSetSurveyDaySettings.AllowPastMidnightCalling = newSurveyDaysCollection.AllowPastMidnightCalling;
                if (isNewSpecification || PropertyHasChanged(spec.SurveyDaysCollection.SurveyDays, newSurveyDaysCollection.SurveyDays))
                {
                    notChangedSetSurveyDaySettings.SurveyDays = new List<SetSurveyDay>();
                    // A new specification uses an empty old list, so every day lands in the index
                    // >= count branch and prevSurveyDays is never indexed.
                    var prevSurveyDays = spec != null ? spec.SurveyDaysCollection.SurveyDays : new List<SurveyDay>();
                    var prevSurveyDaysCount = prevSurveyDays.Count;
                    foreach (var surveyDay in newSurveyDaysCollection.SurveyDays)
                    {
                        var notChangedSetSurveyDay = new SetSurveyDay();
                        // The position comes from IndexOf on the new list and picks the old day at
                        // that same position.
                        var index = newSurveyDaysCollection.SurveyDays.IndexOf(surveyDay);
                        if (index >= prevSurveyDaysCount || PropertyHasChanged(prevSurveyDays[index].Active, surveyDay.Active))
                            notChangedSetSurveyDay.Active = surveyDay.Active;
                        // The result carries the date as its JulianNumber rather than as the date
                        // object.
                        if (index >= prevSurveyDaysCount || PropertyHasChanged(prevSurveyDays[index].Date, surveyDay.Date))
                            notChangedSetSurveyDay.Date = surveyDay.Date.JulianNumber;
                        if (index >= prevSurveyDaysCount || PropertyHasChanged(prevSurveyDays[index].Global, surveyDay.Global))
                            notChangedSetSurveyDay.Global = surveyDay.Global;
                        // An entry is added for every new day, even one with no changed fields, so
                        // the result list keeps the positions of the new day list.
                        notChangedSetSurveyDaySettings.SurveyDays.Add(notChangedSetSurveyDay);
                    }
                }
                return notChangedSetSurveyDaySettings;
            }
            return null;
        }

        /// <summary>
        /// Returns null when the field selection list is unchanged under the position-wise
        /// eight-member comparison. Otherwise it returns one SetFieldSelectionItem per new item
        /// with only the differing members filled; every member is filled for items beyond the old
        /// count and for a new specification.
        /// </summary>
        public List<SetFieldSelectionItem> GetSetFieldSelectionItems(ICatiSpecification spec, List<FieldSelectionItem> newFieldSelectionItems)
        {
            var isNewSpecification = (spec == null);

            if (isNewSpecification || PropertyHasChanged(spec.FieldSelection, newFieldSelectionItems))
            {
                List<SetFieldSelectionItem> notChangedFieldSelectionItemList = new List<SetFieldSelectionItem>();
                // Only a count is kept here, and it is 0 for a new specification; that makes every
                // index >= 0 test true, so spec.FieldSelection is never indexed when spec is null.
                var prevFieldSelection = spec != null ? spec.FieldSelection.Count : 0;
                foreach (var fieldSelectionItem in newFieldSelectionItems)
                {
                    var notChangedSetFieldSelectionItem = new SetFieldSelectionItem();
                    var index = newFieldSelectionItems.IndexOf(fieldSelectionItem);
                    if (index >= prevFieldSelection || PropertyHasChanged(spec.FieldSelection[index].EditAllowed, fieldSelectionItem.EditAllowed))
                        notChangedSetFieldSelectionItem.EditAllowed = fieldSelectionItem.EditAllowed;
                    if (index >= prevFieldSelection || PropertyHasChanged(spec.FieldSelection[index].EditPossible, fieldSelectionItem.EditPossible))
                        notChangedSetFieldSelectionItem.EditPossible = fieldSelectionItem.EditPossible;
                    if (index >= prevFieldSelection || PropertyHasChanged(spec.FieldSelection[index].FieldType, fieldSelectionItem.FieldType))
                        notChangedSetFieldSelectionItem.FieldType = fieldSelectionItem.FieldType;
                    // Function is stored in the result as its ToString text.
                    if (index >= prevFieldSelection || PropertyHasChanged(spec.FieldSelection[index].Function, fieldSelectionItem.Function))
                        notChangedSetFieldSelectionItem.Function = fieldSelectionItem.Function.ToString();
                    if (index >= prevFieldSelection || PropertyHasChanged(spec.FieldSelection[index].Name, fieldSelectionItem.Name))
                        notChangedSetFieldSelectionItem.Name = fieldSelectionItem.Name;
                    if (index >= prevFieldSelection || PropertyHasChanged(spec.FieldSelection[index].ShowInMore, fieldSelectionItem.ShowInMore))
                        notChangedSetFieldSelectionItem.ShowInMore = fieldSelectionItem.ShowInMore;
                    if (index >= prevFieldSelection || PropertyHasChanged(spec.FieldSelection[index].ShowInViewer, fieldSelectionItem.ShowInViewer))
                        notChangedSetFieldSelectionItem.ShowInViewer = fieldSelectionItem.ShowInViewer;
                    if (index >= prevFieldSelection || PropertyHasChanged(spec.FieldSelection[index].WriteToHist, fieldSelectionItem.WriteToHist))
                        notChangedSetFieldSelectionItem.WriteToHist = fieldSelectionItem.WriteToHist;
                    // Items with nothing changed are still added as empty objects, keeping
                    // positions aligned with the new list.
                    notChangedFieldSelectionItemList.Add(notChangedSetFieldSelectionItem);
                }
                return notChangedFieldSelectionItemList;
            }
            return null;
        }
 
        /// <summary>
        /// Has no whole-object check and never returns null. Each of the five scalar settings is
        /// copied when it differs or when there is no old specification. Whenever the new Fields
        /// list is non-null, a SetSelectField is produced for every new field, even unchanged ones,
        /// which then carry no values; a null new Fields list leaves Fields unassigned.
        /// </summary>
        public SetSelectFieldsSettings GetSetSelectFieldSettings(ICatiSpecification spec, SelectFieldsCollection newSelectFieldsCollection)
        {
            var isNewSpecification = (spec == null);

            var notChangedSetSelectFieldsSettings = new SetSelectFieldsSettings();
            if(isNewSpecification || PropertyHasChanged(spec.SelectFieldsCollection.Active, newSelectFieldsCollection.Active))
                notChangedSetSelectFieldsSettings.Active = newSelectFieldsCollection.Active;
            if (isNewSpecification || PropertyHasChanged(spec.SelectFieldsCollection.ApplyAfterDial, newSelectFieldsCollection.ApplyAfterDial))
                notChangedSetSelectFieldsSettings.ApplyAfterDial = newSelectFieldsCollection.ApplyAfterDial;
            if (isNewSpecification || PropertyHasChanged(spec.SelectFieldsCollection.ApplyDuringAutoGet, newSelectFieldsCollection.ApplyDuringAutoGet))
                notChangedSetSelectFieldsSettings.ApplyDuringAutoGet = newSelectFieldsCollection.ApplyDuringAutoGet;
            if (isNewSpecification || PropertyHasChanged(spec.SelectFieldsCollection.ApplyDuringGet, newSelectFieldsCollection.ApplyDuringGet))
                notChangedSetSelectFieldsSettings.ApplyDuringGet = newSelectFieldsCollection.ApplyDuringGet;
            if (isNewSpecification || PropertyHasChanged(spec.SelectFieldsCollection.SelectExpression, newSelectFieldsCollection.SelectExpression))
                notChangedSetSelectFieldsSettings.SelectExpression = newSelectFieldsCollection.SelectExpression;
            if (newSelectFieldsCollection.Fields != null)
            {
                notChangedSetSelectFieldsSettings.Fields = new List<SetSelectField>();
                // With no old specification the old list is empty, which sends every field down
                // the index >= count branch.
                var prevSelectFields = spec != null ? spec.SelectFieldsCollection.Fields : new List<SelectField>();
                var prevSelectFieldsCount = prevSelectFields.Count;
                foreach (var selectField in newSelectFieldsCollection.Fields)
                {
                    var notChangedSetSelectField = new SetSelectField();
                    var index = newSelectFieldsCollection.Fields.IndexOf(selectField);
                    // Each field is paired with the old field at the same position; fields past
                    // the old count copy all five members: Func, Include, Name, Type and Values.
                    if (index >= prevSelectFieldsCount || PropertyHasChanged(prevSelectFields[index].Func, selectField.Func))
                        notChangedSetSelectField.Func = selectField.Func;
                    if (index >= prevSelectFieldsCount || PropertyHasChanged(prevSelectFields[index].Include, selectField.Include))
                        notChangedSetSelectField.Include = selectField.Include;
                    if (index >= prevSelectFieldsCount || PropertyHasChanged(prevSelectFields[index].Name, selectField.Name))
                        notChangedSetSelectField.Name = selectField.Name;
                    if (index >= prevSelectFieldsCount || PropertyHasChanged(prevSelectFields[index].Type, selectField.Type))
                        notChangedSetSelectField.Type = selectField.Type;
                    if (index >= prevSelectFieldsCount || PropertyHasChanged(prevSelectFields[index].Values, selectField.Values))
                        notChangedSetSelectField.Values = selectField.Values;
                    notChangedSetSelectFieldsSettings.Fields.Add(notChangedSetSelectField);
                }
            }
            return notChangedSetSelectFieldsSettings;
        }

        /// <summary>
        /// Same shape as the select-field method with fewer members. Active is copied when it
        /// differs or the specification is new. A non-null new Fields list yields one SetSortField
        /// per entry, carrying Name and SortOrder where they differ from the old field at the same
        /// position. Never returns null.
        /// </summary>
        public SetSortFieldsSettings GetSetSortFieldSettings(ICatiSpecification spec, SortFieldsCollection newSortFieldsCollection)
        {
            var isNewSpecification = (spec == null);

            var notChangedSetSortFieldsSettings = new SetSortFieldsSettings();
            if (isNewSpecification || PropertyHasChanged(spec.SortFieldsCollection.Active, newSortFieldsCollection.Active))
                notChangedSetSortFieldsSettings.Active = newSortFieldsCollection.Active;
            if (newSortFieldsCollection.Fields != null)
            {
                notChangedSetSortFieldsSettings.Fields = new List<SetSortField>();
                var prevSortFields = spec != null ? spec.SortFieldsCollection.Fields : new List<SortField>();
                var prevSortFieldsCount = prevSortFields.Count;
                foreach (var sortField in newSortFieldsCollection.Fields)
                {
                    var notChangedSetSortField = new SetSortField();
                    var index = newSortFieldsCollection.Fields.IndexOf(sortField);
                    if (index >= prevSortFieldsCount || PropertyHasChanged(prevSortFields[index].Name, sortField.Name))
                        notChangedSetSortField.Name = sortField.Name;
                    if (index >= prevSortFieldsCount || PropertyHasChanged(prevSortFields[index].SortOrder, sortField.SortOrder))
                        notChangedSetSortField.SortOrder = sortField.SortOrder;
                    notChangedSetSortFieldsSettings.Fields.Add(notChangedSetSortField);
                }
            }
            return notChangedSetSortFieldsSettings;
        }

        /// <summary>
        /// Copies AppointmentGrace, DoNotCallAfter, DoNotCallBefore and ServerTimeZoneId where they
        /// differ or the specification is new. For a non-null new TimeZones list it then adds one
        /// SetTimeZone per entry, with Name and Code compared by position. Never returns null, and
        /// an entry with no changes is still added empty.
        /// </summary>
        public SetTimeZoneSettings GetSetTimeZoneSettings(ICatiSpecification spec, TimeZoneCollection newTimeZoneCollection)
        {
            var isNewSpecification = (spec == null);

            var notChangedSetTimeZoneSettings = new SetTimeZoneSettings();
            if (isNewSpecification || PropertyHasChanged(spec.TimeZoneCollection.AppointmentGrace, newTimeZoneCollection.AppointmentGrace))
                notChangedSetTimeZoneSettings.AppointmentGrace = newTimeZoneCollection.AppointmentGrace;
            if (isNewSpecification || PropertyHasChanged(spec.TimeZoneCollection.DoNotCallAfter, newTimeZoneCollection.DoNotCallAfter))
                notChangedSetTimeZoneSettings.DoNotCallAfter = newTimeZoneCollection.DoNotCallAfter;
            if (isNewSpecification || PropertyHasChanged(spec.TimeZoneCollection.DoNotCallBefore, newTimeZoneCollection.DoNotCallBefore))
                notChangedSetTimeZoneSettings.DoNotCallBefore = newTimeZoneCollection.DoNotCallBefore;
            if (isNewSpecification || PropertyHasChanged(spec.TimeZoneCollection.ServerTimeZoneId, newTimeZoneCollection.ServerTimeZoneId))
                notChangedSetTimeZoneSettings.ServerTimeZoneId = newTimeZoneCollection.ServerTimeZoneId;
            if (newTimeZoneCollection.TimeZones != null)
            {
                notChangedSetTimeZoneSettings.TimeZones = new List<SetTimeZone>();
                // With no old specification the old list is empty, so every time zone is reported
                // with both Name and Code.
                var prevTimeZones = spec != null ? spec.TimeZoneCollection.TimeZones : new List<TimeZone>();
                var prevTimeZonesCount = prevTimeZones.Count;
                foreach (var timeZone in newTimeZoneCollection.TimeZones)
                {
                    var notChangedSetTimeZone = new SetTimeZone();
                    var index = newTimeZoneCollection.TimeZones.IndexOf(timeZone);
                    if (index >= prevTimeZonesCount || PropertyHasChanged(prevTimeZones[index].Name, timeZone.Name))
                        notChangedSetTimeZone.Name = timeZone.Name;
                    if (index >= prevTimeZonesCount || PropertyHasChanged(prevTimeZones[index].Code, timeZone.Code))
                        notChangedSetTimeZone.Code = timeZone.Code;
                    notChangedSetTimeZoneSettings.TimeZones.Add(notChangedSetTimeZone);
                }
            }
            return notChangedSetTimeZoneSettings;
        }

        /// <summary>
        /// Returns null when the time slice collection is unchanged, judged through the
        /// reflection-based Object overload. Otherwise it builds one SetTimeSliceSet per new set,
        /// filling Name, Code, ForFirstCall and SameDay where they differ from the old set at the
        /// same position. A set's Slices list is emitted only when it differs, and then holds one
        /// SetTimeSlice per new slice with the differing members among StartTime, EndTime, Days and
        /// MaxTry.
        /// </summary>
        public List<SetTimeSliceSet> GetSetTimeSliceSets(ICatiSpecification spec, TimeSliceCollection newTimeSliceCollection)
        {
            var isNewSpecification = (spec == null);

            if (isNewSpecification || PropertyHasChanged(spec.TimeSliceCollection, newTimeSliceCollection))
            {
                List<SetTimeSliceSet> notChangedSetTimeSliceSetList = new List<SetTimeSliceSet>();
                var prevTimeSliceSets = spec != null ? spec.TimeSliceCollection.Sets : new List<TimeSliceSet>();
                var prevTimeSliceSetsCount = prevTimeSliceSets.Count;
                // A changed collection whose new Sets list is null gives an empty list, not null.
                if (newTimeSliceCollection.Sets != null)
                {
                    foreach (var timeSliceSet in newTimeSliceCollection.Sets)
                    {
                        var notChangedSetTimeSliceSet = new SetTimeSliceSet();
                        var index = newTimeSliceCollection.Sets.IndexOf(timeSliceSet);
                        if (index >= prevTimeSliceSetsCount || PropertyHasChanged(prevTimeSliceSets[index].Name, timeSliceSet.Name))
                            notChangedSetTimeSliceSet.Name = timeSliceSet.Name;
                        if (index >= prevTimeSliceSetsCount || PropertyHasChanged(prevTimeSliceSets[index].Code, timeSliceSet.Code))
                            notChangedSetTimeSliceSet.Code = timeSliceSet.Code;
                        if (index >= prevTimeSliceSetsCount || PropertyHasChanged(prevTimeSliceSets[index].ForFirstCall, timeSliceSet.ForFirstCall))
                            notChangedSetTimeSliceSet.ForFirstCall = timeSliceSet.ForFirstCall;
                        if (index >= prevTimeSliceSetsCount || PropertyHasChanged(prevTimeSliceSets[index].SameDay, timeSliceSet.SameDay))
                            notChangedSetTimeSliceSet.SameDay = timeSliceSet.SameDay;
                        // For a set beyond the old count this test short-circuits to true, so
                        // every one of its slices is reported.
                        if (index >= prevTimeSliceSetsCount || PropertyHasChanged(prevTimeSliceSets[index].Slices, timeSliceSet.Slices))
                        {
                            var notChangedSetTimeSliceList = new List<SetTimeSlice>();
                            var prevTimeSlices = new List<TimeSlice>();
                            // Only sets with an old counterpart take its slices; other sets keep
                            // the empty list created just above, so every slice index falls past
                            // its end.
                            if (index < prevTimeSliceSetsCount)
                            {
                                prevTimeSlices = prevTimeSliceSets[index].Slices;
                            }
                            var prevTimeSliceCount = prevTimeSlices.Count;
                            foreach (var timeSlice in timeSliceSet.Slices)
                            {
                                var notChangedSetTimeSlice = new SetTimeSlice();
                                // Slices are paired with the old slices at the same position
                                // within the same set. Example: if the old set has 2 slices and
                                // the new one has 3, slices 0 and 1 carry only the members that
                                // differ and slice 2 carries all four.
                                var timeSliceIndex = timeSliceSet.Slices.IndexOf(timeSlice);
                                if (timeSliceIndex >= prevTimeSliceCount || PropertyHasChanged(prevTimeSlices[timeSliceIndex].StartTime, timeSlice.StartTime))
                                    notChangedSetTimeSlice.StartTime = timeSlice.StartTime;
                                if (timeSliceIndex >= prevTimeSliceCount || PropertyHasChanged(prevTimeSlices[timeSliceIndex].EndTime, timeSlice.EndTime))
                                    notChangedSetTimeSlice.EndTime = timeSlice.EndTime;
                                if (timeSliceIndex >= prevTimeSliceCount || PropertyHasChanged(prevTimeSlices[timeSliceIndex].Days, timeSlice.Days))
                                    notChangedSetTimeSlice.Days = timeSlice.Days;
                                if (timeSliceIndex >= prevTimeSliceCount || PropertyHasChanged(prevTimeSlices[timeSliceIndex].MaxTry, timeSlice.MaxTry))
                                    notChangedSetTimeSlice.MaxTry = timeSlice.MaxTry;
                                notChangedSetTimeSliceList.Add(notChangedSetTimeSlice);
                            }
                            // Slices is assigned only inside this branch, so it stays unassigned
                            // for a set whose slices match.
                            notChangedSetTimeSliceSet.Slices = notChangedSetTimeSliceList;
                        }
                        notChangedSetTimeSliceSetList.Add(notChangedSetTimeSliceSet);
                    }
                }
                return notChangedSetTimeSliceSetList;
            }
            return null;
        }

        /// <summary>
        /// Returns null when the treatments are unchanged, and otherwise a list with one
        /// SetSurveyTreatment per new treatment. InstrumentId, ParallelName and Treatment are
        /// compared with the old treatment at the same position, and Treatment is sent as its
        /// ToString text. FieldMappings is emitted only when it differs, with each mapping's two
        /// field names compared by position.
        /// </summary>
        public List<SetSurveyTreatment> GetSetSurveyTreatments(ICatiSpecification spec, List<SurveyTreatment> newSurveyTreatments)
        {
            var isNewSpecification = (spec == null);

            if (isNewSpecification || PropertyHasChanged(spec.SurveyTreatments, newSurveyTreatments))
            {
                List<SetSurveyTreatment> notChangedSurveyTreatments = new List<SetSurveyTreatment>();
                var prevSurveyTreatments = spec != null ? spec.SurveyTreatments : new List<SurveyTreatment>();
                var prevSurveyTreatmentsCount = prevSurveyTreatments.Count;
                // A null new list after a detected change gives an empty result list.
                if (newSurveyTreatments != null)
                {
                    foreach (var surveyTreatment in newSurveyTreatments)
                    {
                        var notChangedSetSurveyTreatment = new SetSurveyTreatment();
                        var index = newSurveyTreatments.IndexOf(surveyTreatment);
                        if (index >= prevSurveyTreatmentsCount || PropertyHasChanged(prevSurveyTreatments[index].InstrumentId, surveyTreatment.InstrumentId))
                            notChangedSetSurveyTreatment.InstrumentId = surveyTreatment.InstrumentId;
                        if (index >= prevSurveyTreatmentsCount || PropertyHasChanged(prevSurveyTreatments[index].ParallelName, surveyTreatment.ParallelName))
                            notChangedSetSurveyTreatment.ParallelName = surveyTreatment.ParallelName;
                        if (index >= prevSurveyTreatmentsCount || PropertyHasChanged(prevSurveyTreatments[index].Treatment, surveyTreatment.Treatment))
                            notChangedSetSurveyTreatment.Treatment = surveyTreatment.Treatment.ToString();
                        if (index >= prevSurveyTreatmentsCount || PropertyHasChanged(prevSurveyTreatments[index].FieldMappings, surveyTreatment.FieldMappings))
                        {
                            var notChangedSetFieldMappings = new List<SetFieldMapping>();
                            var prevFieldMappings = new List<FieldMapping>();
                            // Only treatments with an old counterpart compare against its
                            // mappings; for the others every mapping falls past the end of the
                            // empty list and carries both names.
                            if (index < prevSurveyTreatmentsCount)
                            {
                                prevFieldMappings = prevSurveyTreatments[index].FieldMappings;
                            }
                            var prevFieldMappingsCount = prevFieldMappings.Count;
                            foreach (var fieldMapping in surveyTreatment.FieldMappings)
                            {
                                var notChangedSetFieldMapping = new SetFieldMapping();
                                var fieldMappingIndex = surveyTreatment.FieldMappings.IndexOf(fieldMapping);
                                if (fieldMappingIndex >= prevFieldMappingsCount || PropertyHasChanged(prevFieldMappings[fieldMappingIndex].MainDatamodelFieldName, fieldMapping.MainDatamodelFieldName))
                                    notChangedSetFieldMapping.MainDatamodelFieldName = fieldMapping.MainDatamodelFieldName;
                                if (fieldMappingIndex >= prevFieldMappingsCount || PropertyHasChanged(prevFieldMappings[fieldMappingIndex].TreatmentDatamodelFieldName, fieldMapping.TreatmentDatamodelFieldName))
                                    notChangedSetFieldMapping.TreatmentDatamodelFieldName = fieldMapping.TreatmentDatamodelFieldName;
                                notChangedSetFieldMappings.Add(notChangedSetFieldMapping);
                            }
                            notChangedSetSurveyTreatment.FieldMappings = notChangedSetFieldMappings;
                        }
                        notChangedSurveyTreatments.Add(notChangedSetSurveyTreatment);
                    }
                }
                return notChangedSurveyTreatments;
            }
            return null;
        }

        /// <summary>
        /// Same result as the GeneralParameters overload, but the description is taken straight
        /// from the new specification, which must therefore be non-null.
        /// </summary>
        public SetGeneralParameters GetSetGeneralParameters(ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            if (oldSpec == null || PropertyHasChanged(oldSpec.SurveyDescription, newSpec.SurveyDescription))
            {
                return new SetGeneralParameters
                {
                    SurveyDescription = newSpec.SurveyDescription
                };
            }
            return null;
        }

        /// <summary>
        /// This overload and the nine that follow each pass the matching section of the new
        /// specification to the section overload above, so they share its null and empty-result
        /// rules.
        /// </summary>
        public SetAppointmentParameters GetSetAppointmentParameters(ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            return GetSetAppointmentParameters(oldSpec, newSpec.AppointmentParameters);
        }

        public SetDaybatchParameters GetSetDaybatchParameters(ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            return GetSetDaybatchParameters(oldSpec, newSpec.DaybatchParameters);
        }

        /// <summary>
        /// Passes the new specification's whole SchedulerParameters list, so every named group in
        /// it is checked.
        /// </summary>
        public SetSchedulerParameters GetSetSchedulerParameters(ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            return GetSetSchedulerParameters(oldSpec, newSpec.SchedulerParameters);
        }

        public SetSurveyDaySettings GetSetSurveyDaySettings(ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            return GetSetSurveyDaySettings(oldSpec, newSpec.SurveyDaysCollection);
        }

        public List<SetFieldSelectionItem> GetSetFieldSelectionItems(ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            return GetSetFieldSelectionItems(oldSpec, newSpec.FieldSelection);
        }

        public SetSelectFieldsSettings GetSetSelectFieldSettings(ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            return GetSetSelectFieldSettings(oldSpec, newSpec.SelectFieldsCollection);
        }

        public SetSortFieldsSettings GetSetSortFieldSettings(ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            return GetSetSortFieldSettings(oldSpec, newSpec.SortFieldsCollection);
        }

        public SetTimeZoneSettings GetSetTimeZoneSettings(ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            return GetSetTimeZoneSettings(oldSpec, newSpec.TimeZoneCollection);
        }

        public List<SetTimeSliceSet> GetSetTimeSliceSets(ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            return GetSetTimeSliceSets(oldSpec, newSpec.TimeSliceCollection);
        }

        public List<SetSurveyTreatment> GetSetSurveyTreatments(ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            return GetSetSurveyTreatments(oldSpec, newSpec.SurveyTreatments);
        }

        /// <summary>
        /// Every data-contract overload follows the same steps: configure AutoMapper, map the old
        /// specification to CatiSpecification, then delegate to the plain overload with the new
        /// values. The old specification is cast with 'as' to CatiSpecification201606, so an object
        /// of any other implementation reaches Mapper.Map as null.
        /// </summary>
        public SetAppointmentParameters GetSetAppointmentParameters(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            // Config must run before Mapper.Map, because the static Mapper reads the configuration
            // it sets up; it runs again on every call.
            CatiMappingConfig.Config();
            // The mapped object is used as the old specification in every comparison done by the
            // delegated method.
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetAppointmentParameters(new_oldSpec, newSpec.AppointmentParameters);
        }

        public SetDaybatchParameters GetSetDaybatchParameters(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetDaybatchParameters(new_oldSpec, newSpec.DaybatchParameters);
        }

        public SetSchedulerParameters GetSetSchedulerParameters(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetSchedulerParameters(new_oldSpec, newSpec.SchedulerParameters);
        }

        public SetSurveyDaySettings GetSetSurveyDaySettings(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetSurveyDaySettings(new_oldSpec, newSpec.SurveyDaysCollection);
        }

        public List<SetFieldSelectionItem> GetSetFieldSelectionItems(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetFieldSelectionItems(new_oldSpec, newSpec.FieldSelection);
        }

        public SetSelectFieldsSettings GetSetSelectFieldSettings(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetSelectFieldSettings(new_oldSpec, newSpec.SelectFieldsCollection);
        }

        public SetSortFieldsSettings GetSetSortFieldSettings(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetSortFieldSettings(new_oldSpec, newSpec.SortFieldsCollection);
        }

        public SetTimeZoneSettings GetSetTimeZoneSettings(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetTimeZoneSettings(new_oldSpec, newSpec.TimeZoneCollection);
        }

        public List<SetTimeSliceSet> GetSetTimeSliceSets(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetTimeSliceSets(new_oldSpec, newSpec.TimeSliceCollection);
        }

        public List<SetSurveyTreatment> GetSetSurveyTreatments(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, ICatiSpecification newSpec)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetSurveyTreatments(new_oldSpec, newSpec.SurveyTreatments);
        }

        /// <summary>
        /// The overloads from here on take a new section directly instead of a whole new
        /// specification, but map the old specification the same way.
        /// </summary>
        public SetGeneralParameters GetSetGeneralParameters(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, GeneralParameters newGeneralParameters)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetGeneralParameters(new_oldSpec, newGeneralParameters);
        }

        public SetAppointmentParameters GetSetAppointmentParameters(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, AppointmentParameters newAppointmentParameters)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetAppointmentParameters(new_oldSpec, newAppointmentParameters);
        }

        public SetDaybatchParameters GetSetDaybatchParameters(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, DaybatchParameters newDaybatchParameters)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetDaybatchParameters(new_oldSpec, newDaybatchParameters);
        }

        /// <summary>
        /// Wraps the single group in a list and hands it to the list overload, which does the
        /// mapping.
        /// </summary>
        public SetSchedulerParameters GetSetSchedulerParameters(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, SchedulerParameters newSchedulerParameters)
        {
            return GetSetSchedulerParameters(oldSpec, new List<SchedulerParameters>() { newSchedulerParameters });
        }

        public SetSchedulerParameters GetSetSchedulerParameters(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, List<SchedulerParameters> newSchedulerParameters)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetSchedulerParameters(new_oldSpec, newSchedulerParameters);
        }

        public SetSurveyDaySettings GetSetSurveyDaySettings(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, SurveyDaysCollection newSurveyDaysCollection)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetSurveyDaySettings(new_oldSpec, newSurveyDaysCollection);
        }

        public List<SetFieldSelectionItem> GetSetFieldSelectionItems(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, List<FieldSelectionItem> newFieldSelectionItems)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetFieldSelectionItems(new_oldSpec, newFieldSelectionItems);
        }

        public SetSelectFieldsSettings GetSetSelectFieldSettings(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, SelectFieldsCollection newSelectFieldsCollection)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetSelectFieldSettings(new_oldSpec, newSelectFieldsCollection);
        }

        public SetSortFieldsSettings GetSetSortFieldSettings(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, SortFieldsCollection newSortFieldsCollection)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetSortFieldSettings(new_oldSpec, newSortFieldsCollection);
        }

        public SetTimeZoneSettings GetSetTimeZoneSettings(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, TimeZoneCollection newTimeZoneCollection)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetTimeZoneSettings(new_oldSpec, newTimeZoneCollection);
        }

        public List<SetTimeSliceSet> GetSetTimeSliceSets(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, TimeSliceCollection newTimeSliceCollection)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetTimeSliceSets(new_oldSpec, newTimeSliceCollection);
        }

        public List<SetSurveyTreatment> GetSetSurveyTreatments(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification oldSpec, List<SurveyTreatment> newSurveyTreatments)
        {
            CatiMappingConfig.Config();
            var new_oldSpec = Mapper.Map<PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606, CatiSpecification>(oldSpec as PritaNor.Blaise.Runtime.DataContract.Cati.CatiSpecification201606);
            return GetSetSurveyTreatments(new_oldSpec, newSurveyTreatments);
        }
        /// <summary>
        /// Compares two specifications and returns a list of differences
        /// </summary>
        /// <param name="prevSpec">previous (old) specification</param>
        /// <param name="newSpec">new specification</param>
        /// <returns>The list of differences</returns>
        public List<Variance> Compare(ICatiSpecification prevSpec, ICatiSpecification newSpec)
        {
            // The walk starts at the root path "Specification", so every variance path from this
            // overload begins with it.
            var variances = new List<Variance>();
            try
            {
                // An exception anywhere in the walk stops it, but the variances already added to
                // the list are kept and returned.
                DetailedCompare(prevSpec, newSpec, "Specification", variances);
            }
            catch (Exception)
            {
                // ignore any errors -> return any variances gathered
            }
            return variances;
        }

        /// <summary>
        /// Compares two specifications and returns a list of differences
        /// </summary>
        /// <param name="prevSpec">previous (old) specification</param>
        /// <param name="newSpec">new specification</param>
        /// <returns>The list of differences</returns>
        public List<Variance> Compare(PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification prevSpec, PritaNor.Blaise.Runtime.DataContract.Cati.ICatiSpecification newSpec)
        {
            // Differs from the other Compare only in its root path, so variance paths from this
            // overload start with "Main".
            var variances = new List<Variance>();
            try
            {
                DetailedCompare(prevSpec, newSpec, "Main", variances);
            }
            catch (Exception)
            {
                // ignore any errors -> return any variances gathered
            }
            return variances;
        }

        /// <summary>
        /// Walks the readable and writable public properties declared on the runtime type of
        /// whichever value is non-null, appending to and returning the same variances list. Simple
        /// properties become Variance records, list properties go to CompareLists, and anything
        /// else recurses with a longer path. A pair of nulls returns at once, which is also where
        /// recursion ends for two missing sub-objects.
        /// </summary>
        private List<Variance> DetailedCompare(object val1, object val2, string recursionPath, List<Variance> variances)
        {
            if (val1 == null && val2 == null)
                return variances;

            // The old value's type wins when both values exist, so properties declared only on a
            // derived type of the new value are never visited.
            var type = val1 != null ? val1.GetType() : val2.GetType();
            foreach (var property in type.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance).Where(property => property.CanRead && property.CanWrite).ToList())
            {
                // Primitive, string and enum properties are leaves. DateTime and decimal are not
                // primitive, so such properties take the recursive branch and are compared only
                // through their own declared public read/write properties.
                if (IsSimple(property.PropertyType))
                {
                    var variance = new Variance();
                    variance.Path = recursionPath;
                    variance.TypeName = type.Name;
                    variance.PropertyName = property.Name;
                    try
                    {
                        // A missing side leaves its value null. The test below reports a change
                        // when only the new value exists, or when the old value does not equal the
                        // new one, which includes the case where the new side is missing.
                        if (val1 != null) variance.OldValue = property.GetValue(val1);
                        if (val2 != null) variance.NewValue = property.GetValue(val2);
                        // Equals on the boxed values: for example, old 5 and new 7 add a Variance
                        // holding those two values, while 5 and 5 add nothing.
                        if ((variance.OldValue != null && !variance.OldValue.Equals(variance.NewValue)) ||
                            (variance.OldValue == null && variance.NewValue != null))
                            variances.Add(variance);
                    }
                    catch (Exception)
                    {
                        //ignore exceptions -> singleton-collection
                        continue;
                    }
                }
                else if (IsList(property.PropertyType))
                {
                    // List properties are read only from an object that exists. Comparison
                    // happens only when both lists exist, so a list present on one side only
                    // produces no variance.
                    var oldList = val1 != null ? (System.Collections.IList)property.GetValue(val1, null) : null;
                    var newList = val2 != null ? (System.Collections.IList)property.GetValue(val2, null) : null;
                    if (oldList != null && newList != null)
                        CompareLists(oldList, newList, recursionPath, property.Name, variances);
                }
                else
                {
                    Object oldValue = null;
                    Object newValue = null;
                    try
                    {
                        // Indexer properties need index arguments and cannot be read this way, so
                        // both values stay null and the recursive call below returns at once.
                        if (property.GetIndexParameters().Length == 0)
                        {
                            // Reading an instance property from a null object throws, and the
                            // catch then skips the property, so non-simple properties are compared
                            // only when both parents exist.
                            oldValue = property.GetValue(val1);
                            newValue = property.GetValue(val2);
                        }                        
                    }
                    catch (Exception)
                    {
                        //ignore exceptions -> singleton-collection
                        continue;
                    }
                    // The path is extended with the property's type name, not with the property's
                    // own name.
                    string typeName = property.PropertyType.ToString();
                    // The prefix tested here is 57 characters long, so Substring(57) strips
                    // exactly that namespace prefix and leaves the type name relative to it. For
                    // example, "PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Timing.X"
                    // becomes "Timing.X". The number must stay in step with the prefix string if
                    // either changes.
                    if (typeName.StartsWith("PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification."))
                        typeName = typeName.Substring(57);
                    // Two properties of the same type under one parent get the same path segment;
                    // the property name appears only in the Variance records added at the leaves.
                    DetailedCompare(oldValue, newValue, recursionPath + "." + typeName, variances);
                }
            }
            return variances;
        }

        /// <summary>
        /// Leaf test for DetailedCompare: primitive types such as integers, floating types, bool
        /// and char, plus string and enums. Nullable&lt;T&gt; and other structs do not qualify.
        /// </summary>
        private bool IsSimple(Type type)
        {
            return type.IsPrimitive || type.Equals(typeof(string)) || type.IsEnum;
        }

        /// <summary>
        /// A property counts as a list when its declared type implements the non-generic IList,
        /// which List&lt;T&gt; and arrays both do.
        /// </summary>
        private bool IsList(Type propType)
        {
            return typeof(System.Collections.IList).IsAssignableFrom(propType) ||
                typeof(System.Collections.Generic.IList<>).IsAssignableFrom(propType);
        }

        /// <summary>
        /// Lists of equal length are compared item by item through DetailedCompare, while lists of
        /// different length produce one Variance of type "List" whose values come from
        /// SpecificationXmlSerializer.SerializeXml. Variances are gathered in a local list and
        /// appended to the caller's list only after all items are done, so an exception partway
        /// through leaves none of this list's variances in the result.
        /// </summary>
        private void CompareLists(System.Collections.IList list1, System.Collections.IList list2, string recursionPath, string propertyName, List<Variance> variances)
        {
            List<Variance> checkVariances = new List<Variance>();
            if (list1.Count == list2.Count)
            {
                for (int i = 0; i < list1.Count; i++)
                {
                    // Each item extends the path with its 1-based position and its ToString text;
                    // for example, the second item with ToString "Alpha" under path "Main" gets
                    // "Main item 2 (Alpha)". DetailedCompare returns the list it was given, so the
                    // reassignment keeps adding to the same list.
                    checkVariances = DetailedCompare(list1[i], list2[i], recursionPath + String.Format(" item {0} ({1})", i + 1, list1[i].ToString()), checkVariances);
                }
            }
            else
            {
                // The counts differ, so no item-level detail is produced and the whole list is
                // reported once under the property name.
                var diff = new Variance();
                diff.PropertyName = propertyName;
                diff.TypeName = "List";
                diff.Path = recursionPath;
                diff.OldValue = SpecificationXmlSerializer.SerializeXml(list1 as List<Object>);
                diff.NewValue = SpecificationXmlSerializer.SerializeXml(list2 as List<Object>);
                checkVariances.Add(diff);
            }
            foreach (var item in checkVariances)
                variances.Add(item);
        }

        /// <summary>
        /// One difference found by Compare: where it was found, on which type and property, and the
        /// old and new values.
        /// </summary>
        public class Variance
        {
            public string Path { get; set; }
            /// <summary>
            /// Holds the declaring type name for leaf properties, or "List" for a count mismatch;
            /// ToString does not show it.
            /// </summary>
            public string TypeName { get; set; }
            public string PropertyName { get; set; }
            public object OldValue { get; set; }
            public object NewValue { get; set; }
            public override String ToString()
            {
                // Shows Path.PropertyName with both values quoted and null shown as <null>. For
                // example, path "Main", property "Name", old null and new "A" give: Main.Name
                // changed from '<null>' to 'A'.
                return String.Format("{0}.{1} changed from '{2}' to '{3}'.", Path, PropertyName, OldValue != null ? OldValue : "<null>", NewValue != null ? NewValue : "<null>");
            }
        }
    }
}
