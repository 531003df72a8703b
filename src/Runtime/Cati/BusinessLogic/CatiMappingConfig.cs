/*
 * Builds the process-wide AutoMapper setup that converts the CATI data-contract types to and from
 * their Specification counterparts, with a map in each direction for each type. Config takes a
 * private lock, checks a static flag, registers every map in one Mapper.Initialize call, validates
 * the result and only then sets the flag. Every map goes through IgnoreAllNonExisting so
 * validation accepts members found on one side only. SurveyDay dates are the one converted member:
 * an int Julian number on the contract side becomes a JulianDate through JulianDateConvert, and
 * comes back through its JulianNumber.
 */
using System;
using System.Linq;
using AutoMapper;

using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Runtime.DataContract.Cati;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic
{
    /// <summary>
    /// Holds both the one-time mapper setup and the extension and resolver it uses; the maps live
    /// in the static Mapper, so they are shared by all callers in the process.
    /// </summary>
    public static class CatiMappingConfig
    {
        /// <summary>
        /// Call this before any Mapper.Map use of these types; repeated calls after a successful
        /// one return without touching the mapper.
        /// </summary>
        public static void Config()
        {
            // The lock makes the flag check and Initialize one step, so two threads starting
            // together cannot both initialize the static Mapper.
            lock (_lockObject)
            {
                // Later calls skip everything here, so the maps are registered once per process.
                if (!_initialized)
                {
                    // The static Mapper takes its maps in one Initialize call; the lambda's
                    // parameter keeps the name Mapper, so the CreateMap lines below go to it.
                    Mapper.Initialize(Mapper => {
                    Mapper.CreateMap<CatiSpecification, Specification.CatiSpecification>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.CatiSpecification, CatiSpecification>().IgnoreAllNonExisting();
                    // The dated contract variants CatiSpecification201603 and
                    // CatiSpecification201606 map onto the same Specification.CatiSpecification,
                    // so any of the three contract shapes can be read into and written from one
                    // internal model.
                    Mapper.CreateMap<CatiSpecification201603, Specification.CatiSpecification>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.CatiSpecification, CatiSpecification201603>().IgnoreAllNonExisting();
                    Mapper.CreateMap<CatiSpecification201606, Specification.CatiSpecification>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.CatiSpecification, CatiSpecification201606>().IgnoreAllNonExisting();
                    Mapper.CreateMap<AppointmentParameters, Specification.AppointmentParameters>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.AppointmentParameters, AppointmentParameters>().IgnoreAllNonExisting();
                    Mapper.CreateMap<DaybatchParameters, Specification.DaybatchParameters>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.DaybatchParameters, DaybatchParameters>().IgnoreAllNonExisting();
                    Mapper.CreateMap<DialMenu, Specification.DialMenu>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.DialMenu, DialMenu>().IgnoreAllNonExisting();
                    Mapper.CreateMap<FieldSelectionItem, Specification.FieldSelectionItem>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.FieldSelectionItem, FieldSelectionItem>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Group, Specification.Group>().IgnoreAllNonExisting().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.Group, Group>().IgnoreAllNonExisting().IgnoreAllNonExisting();
                    Mapper.CreateMap<Interviewer, Specification.Interviewer>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.Interviewer, Interviewer>().IgnoreAllNonExisting();
                    Mapper.CreateMap<QuotaField, Specification.QuotaField>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.QuotaField, QuotaField>().IgnoreAllNonExisting();
                    Mapper.CreateMap<QuotaFieldsCollection, Specification.QuotaFieldsCollection>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.QuotaFieldsCollection, QuotaFieldsCollection>().IgnoreAllNonExisting();
                    Mapper.CreateMap<SchedulerParameters, Specification.SchedulerParameters>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.SchedulerParameters, SchedulerParameters>().IgnoreAllNonExisting();
                    Mapper.CreateMap<SelectField, Specification.SelectField>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.SelectField, SelectField>().IgnoreAllNonExisting();
                    Mapper.CreateMap<SelectFieldsCollection, Specification.SelectFieldsCollection>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.SelectFieldsCollection, SelectFieldsCollection>().IgnoreAllNonExisting();
                    Mapper.CreateMap<SortField, Specification.SortField>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.SortField, SortField>().IgnoreAllNonExisting();
                    Mapper.CreateMap<SortFieldsCollection, Specification.SortFieldsCollection>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.SortFieldsCollection, SortFieldsCollection>().IgnoreAllNonExisting();
                    // The Specification date is a JulianDate but the contract holds an int, so the
                    // mapper copies its JulianNumber: a JulianDate with JulianNumber 2457000 gives
                    // a SurveyDay Date of 2457000.
                    Mapper.CreateMap<Specification.SurveyDay, SurveyDay>().ForMember(dest => dest.Date, opt => opt.MapFrom(src => src.Date.JulianNumber)).IgnoreAllNonExisting();
                    // The reverse direction cannot read a property off the int, so
                    // JulianDateConvert receives src.Date and builds the JulianDate; 2457000 comes
                    // back as new JulianDate(2457000).
                    Mapper.CreateMap<SurveyDay, Specification.SurveyDay>().ForMember(dest => dest.Date, opt => opt.MapFrom<JulianDateConvert, int>(src => src.Date)).IgnoreAllNonExisting();
                    Mapper.CreateMap<SurveyDaysCollection, Specification.SurveyDaysCollection>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.SurveyDaysCollection, SurveyDaysCollection>().IgnoreAllNonExisting();
                    Mapper.CreateMap<DataContract.Cati.SurveyTreatment, Specification.SurveyTreatment>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.SurveyTreatment, DataContract.Cati.SurveyTreatment>().IgnoreAllNonExisting();
                    // SurveyTreatment2 shares Specification.SurveyTreatment with the contract
                    // SurveyTreatment, as the dated CatiSpecification variants do.
                    Mapper.CreateMap<SurveyTreatment2, Specification.SurveyTreatment>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.SurveyTreatment, SurveyTreatment2>().IgnoreAllNonExisting();
                    Mapper.CreateMap<DataContract.Cati.FieldMapping, Specification.FieldMapping>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.FieldMapping, DataContract.Cati.FieldMapping>().IgnoreAllNonExisting();
                    Mapper.CreateMap<DataContract.Cati.TimeSlice, Specification.TimeSlice>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.TimeSlice, DataContract.Cati.TimeSlice>().IgnoreAllNonExisting();
                    Mapper.CreateMap<TimeSliceCollection, Specification.TimeSliceCollection>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.TimeSliceCollection, TimeSliceCollection>().IgnoreAllNonExisting();
                    Mapper.CreateMap<DataContract.Cati.TimeSliceSet, Specification.TimeSliceSet>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.TimeSliceSet, DataContract.Cati.TimeSliceSet>().IgnoreAllNonExisting();
                    Mapper.CreateMap<DataContract.Cati.TimeZone, Specification.TimeZone>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.TimeZone, DataContract.Cati.TimeZone>().IgnoreAllNonExisting();
                    Mapper.CreateMap<TimeZoneCollection, Specification.TimeZoneCollection>().IgnoreAllNonExisting();
                    Mapper.CreateMap<Specification.TimeZoneCollection, TimeZoneCollection>().IgnoreAllNonExisting();
                    // A bare int maps to a JulianDate by setting JulianNumber from the int itself.
                    Mapper.CreateMap<int, Timing.JulianDate>().ForMember(des => des.JulianNumber, opt => opt.MapFrom(src => src)).IgnoreAllNonExisting();
                    });

                    // Throws if a map is invalid; this runs before the flag is set, so a failed
                    // check leaves _initialized false and the next Config call tries Initialize
                    // again.
                    Mapper.AssertConfigurationIsValid();
                    _initialized = true;
                }
            }
        }
        /// <summary>
        /// Returns the same expression it was given, so it can end a CreateMap chain or be followed
        /// by further calls.
        /// </summary>
        public static IMappingExpression<TSource, TDestination> IgnoreAllNonExisting<TSource, TDestination>
        (this IMappingExpression<TSource, TDestination> expression)
        {
            // Destination members that AutoMapper cannot match by name are left out of the
            // check, so AssertConfigurationIsValid does not fail on properties that exist on
            // only one side.
            expression.ValidateMemberList(MemberList.None);
            return expression;
        }
        /// <summary>
        /// Shared only by Config as its lock target.
        /// </summary>
        private static object _lockObject = new object();
        /// <summary>
        /// True only after all maps have been registered and have passed validation.
        /// </summary>
        private static bool _initialized = false;
        /// <summary>
        /// Source and destination object types are both object, so one resolver serves any map
        /// whose source member is an int and destination member a JulianDate.
        /// </summary>
        public class JulianDateConvert : IMemberValueResolver<object, object, int, JulianDate>
        {

            /// <summary>
            /// Only the int source member is used; the object, destination, existing destMember and
            /// context arguments do not affect the result.
            /// </summary>
            public JulianDate Resolve(object sourceObject, object destination, int source, JulianDate destMember, ResolutionContext context)
            {
                // Each call returns a new JulianDate, so any existing destination value is
                // replaced rather than updated.
                return new JulianDate(source);
            }
        }
    }
}
