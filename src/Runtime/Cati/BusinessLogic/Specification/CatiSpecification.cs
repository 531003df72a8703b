/*
 * Builds the root object of a survey specification. It owns the parameter objects and collections
 * that describe how a survey is scheduled and shown. Child objects report edits by calling the
 * internal FireChanged, which raises PropertyChanged with the child's property name. Children are
 * wired to this parent only when change tracking is requested, either through the bool constructor
 * or by calling InitPropertyChanged later. The Add, Insert and Remove methods keep that parent
 * link in step with membership of the FieldSelection and SurveyTreatments lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml.Serialization;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    public class CatiSpecification : ICatiSpecification
    {
        private string _surveyDescription;
        /// <summary>
        /// Records whether children should be wired to this object. InitSchedulerParameters checks
        /// it when it creates new items.
        /// </summary>
        private bool _usePropertyChanged;

        /// <summary>
        /// Creates every child empty and leaves them unattached, so edits made to them are not
        /// reported. Setting SurveyDescription here reaches FireChanged while PropertyChanged still
        /// has no handlers, so nothing is raised.
        /// </summary>
        public CatiSpecification()
        {
           
            AppointmentParameters = new AppointmentParameters();
            SurveyDaysCollection = new SurveyDaysCollection();
            DaybatchParameters= new DaybatchParameters();
            SelectFieldsCollection = new SelectFieldsCollection();
            SortFieldsCollection = new SortFieldsCollection();
            DialMenu = new DialMenu();
            Events = new List<EventItem>();
            FieldSelection = new List<FieldSelectionItem>();
            TimeZoneCollection = new TimeZoneCollection();
            SurveyDescription = "";
            ParallelBlocksCollection = new ParallelBlocksCollection();
            QuotaFieldsCollection = new QuotaFieldsCollection();
            SchedulerParameters = new List<SchedulerParameters>();
            TimeSliceCollection = new TimeSliceCollection();
            SurveyTreatments = new List<SurveyTreatment>();
        }

        /// <summary>
        /// Runs the parameterless constructor first, so every child exists before
        /// InitPropertyChanged attaches them.
        /// </summary>
        public CatiSpecification(bool usePropertyChanged) : this()
        {
           _usePropertyChanged = usePropertyChanged;
           if (_usePropertyChanged)
           {
               InitPropertyChanged();
           }
        }

        /// <summary>
        /// This is the single point where child changes become PropertyChanged events. With no
        /// subscribers it does nothing.
        /// </summary>
        internal void FireChanged(string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Replaces the list with four items, named in this order: no, soft, medium and hard
        /// appointment. Adding them raises no change event. With tracking on, each pass sets the
        /// parent on every item added so far, so all four end up attached.
        /// </summary>
        public void InitSchedulerParameters()
        {
            SchedulerParameters.Clear();
            for (int i = 0; i < 4; i++)
            {
                string name = string.Empty;
                switch (i)
                {
                    case 0: name = "NoAppointment"; break;
                    case 1: name = "SoftAppointment"; break;
                    case 2: name = "MediumAppointment"; break;
                    case 3: name = "HardAppointment"; break;
                }
                var item = new SchedulerParameters { Name = name };
                SchedulerParameters.Add(item);
                if (_usePropertyChanged)
                {
                    foreach (var schedulerParameter in SchedulerParameters)
                    {
                        schedulerParameter.SetParent(this);
                    }
                }
            }
        }

        /// <summary>
        /// Attaches the child objects present at call time. Events, ParallelBlocksCollection and
        /// QuotaFieldsCollection are not attached. A child assigned later through a property setter
        /// stays detached until this is called again.
        /// </summary>
        public void InitPropertyChanged()
        {
            AppointmentParameters.SetParent(this);
            SurveyDaysCollection.SetParent(this);
            DaybatchParameters.SetParent(this);
            SelectFieldsCollection.SetParent(this);
            SortFieldsCollection.SetParent(this);
            DialMenu.SetParent(this);
            foreach (var fieldSelectionItem in FieldSelection)
            {
                fieldSelectionItem.SetParent(this);
            }
            TimeZoneCollection.SetParent(this);
            foreach (var schedulerParameter in SchedulerParameters)
            {
                schedulerParameter.SetParent(this);
            }
            TimeSliceCollection.SetParent(this);
            foreach (var surveyTreatment in SurveyTreatments)
            {
                surveyTreatment.SetParent(this);
            }
        }

        /// <summary>
        /// This is a public route to the internal FireChanged, so callers outside the assembly can
        /// raise PropertyChanged for any name.
        /// </summary>
        public void FireChangedForKeyDown(string propertyName = "")
        {
            FireChanged(propertyName);
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        // props
        public AppointmentParameters AppointmentParameters { get; set; }
        public SurveyDaysCollection SurveyDaysCollection { get; set; }
        public DaybatchParameters DaybatchParameters { get; set; }
        public SelectFieldsCollection SelectFieldsCollection { get; set; }
        public SortFieldsCollection SortFieldsCollection { get; set; }
        public DialMenu DialMenu { get; set; }
        public List<EventItem> Events { get; set; }
        public List<FieldSelectionItem> FieldSelection { get; set; }
        public TimeZoneCollection TimeZoneCollection { get; set; }

        /// <summary>
        /// Unlike the auto-properties above, replacing the description raises PropertyChanged.
        /// Assigning the same string again does not.
        /// </summary>
        public string SurveyDescription
        {
            get { return _surveyDescription; }
            set
            {
                if (value != _surveyDescription)
                {
                    _surveyDescription = value;
                    FireChanged("SurveyDescription");
                }
            }
        }

        public ParallelBlocksCollection ParallelBlocksCollection { get; set; }
        public QuotaFieldsCollection QuotaFieldsCollection { get; set; }
        public List<SchedulerParameters> SchedulerParameters { get; set; }
        public TimeSliceCollection TimeSliceCollection { get; set; }
        public List<SurveyTreatment> SurveyTreatments { get; set; }

        // methods
        public FieldSelectionItem CreateFieldSelectionItem(bool autoAdd = true)
        {
            var item = new FieldSelectionItem();
            if (autoAdd)
            {
                item.SetParent(this);
                FieldSelection.Add(item);
                FireChanged("FieldSelection");
            }
            return item;
        }

        /// <summary>
        /// Adds without a duplicate check. The same instance can appear twice in FieldSelection.
        /// </summary>
        public void AddFieldSelectionItem(FieldSelectionItem fieldSelectionItem)
        {
            fieldSelectionItem.SetParent(this);
            FieldSelection.Add(fieldSelectionItem);
            FireChanged("FieldSelection");
        }

        /// <summary>
        /// The index must lie between 0 and Count, or List.Insert throws
        /// ArgumentOutOfRangeException before anything is reported.
        /// </summary>
        public FieldSelectionItem InsertFieldSelectionItem(int index)
        {
            var item = new FieldSelectionItem();
            item.SetParent(this);
            FieldSelection.Insert(index, item);
            FireChanged("FieldSelection");
            return item;
        }

        /// <summary>
        /// An item not in the list is ignored. For one that is, the parent link is cleared before
        /// removal so it stops reporting. Only its first occurrence is removed.
        /// </summary>
        public void RemoveFieldSelectionItem(FieldSelectionItem fieldSelectionItem)
        {
            if (FieldSelection.Contains(fieldSelectionItem))
            {
                fieldSelectionItem.SetParent(null);
                FieldSelection.Remove(fieldSelectionItem);
                FireChanged("FieldSelection");
            }
        }

        /// <summary>
        /// Keeps at most one entry per treatment. Asking again for a treatment already present
        /// returns the existing entry and raises no change event.
        /// </summary>
        public SurveyTreatment AddSurveyTreatment(Treatment treatment)
        {
            if (SurveyTreatments.Where(x => x.Treatment == treatment).Count() == 0)
            {
                var item = new SurveyTreatment(treatment);
                item.SetParent(this);
                SurveyTreatments.Add(item);
                FireChanged("SurveyTreatments");
                return item;
            }
            else
            {
                var item = SurveyTreatments.Where(x => x.Treatment == treatment).FirstOrDefault();
                if (item != null)
                {
                    return item;
                }
                throw new Exception("Error in AddSurveyTreatment");
            }
        }

        /// <summary>
        /// Like RemoveFieldSelectionItem, this ignores unknown entries and detaches the removed one
        /// before it leaves the list.
        /// </summary>
        public void RemoveSurveyTreatment(SurveyTreatment surveyTreatment)
        {
            if (SurveyTreatments.Contains(surveyTreatment))
            {
                surveyTreatment.SetParent(null);
                SurveyTreatments.Remove(surveyTreatment);
                FireChanged("SurveyTreatments");
            }
        }
    }
}
