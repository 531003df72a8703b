using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;

using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using Date = PritaNor.Blaise.Data.DataValues.Date;

using PritaNor.Blaise.Constants;

namespace PritaNor.Blaise.Layout.Controls {
	/// <summary>
	/// Control for input of selecting a date
	/// </summary>
	public class DateControl : BorderInputControl {

		#region properties

		internal const string AppearanceName = "Appearance";
		internal const string MinDateName = "MinDate";
		internal const string MaxDateName = "MaxDate";
		internal const string DayFilterName = "DayFilter";
		internal const string EnabledDaysName = "EnabledDays";
		internal const string DisabledDaysName = "DisabledDays";


		protected override void InitProperties() {
			base.InitProperties();

			AddProperty(AppearanceName, new Property<DateControlAppearance>(DateControlAppearance.Calendar) { IsStyleable = false, IsParameterizable = true, IsConditionalValueAllowed = false });
			AddProperty(MinDateName, new Property<Date>(null) { IsStyleable = false, IsParameterizable = true, IsConditionalValueAllowed = true, IsExpressionAllowed = true, IsEmptyAllowed = true});
			AddProperty(MaxDateName, new Property<Date>(null) { IsStyleable = false, IsParameterizable = true, IsConditionalValueAllowed = true, IsExpressionAllowed = true, IsEmptyAllowed = true });
			// Unlike DisabledDays below, the enabled days take no conditional value.
			AddProperty(EnabledDaysName, new DateListProperty(String.Empty) { IsStyleable = false, IsParameterizable = true, IsConditionalValueAllowed = false, IsExpressionAllowed = true, IsEmptyAllowed = true });
			AddProperty(DisabledDaysName, new DateListProperty(String.Empty) { IsStyleable = false, IsParameterizable = true, IsConditionalValueAllowed = true, IsExpressionAllowed = true, IsEmptyAllowed = true });
			// The default is a copy of AllDays, so each control gets its own list rather than the
			// shared static instance.
			AddProperty(DayFilterName, new Property<DayFilter>(new DayFilter(PritaNor.Blaise.Layout.Controls.DayFilter.AllDays)) { IsStyleable = false, IsParameterizable = true, IsConditionalValueAllowed = false });
		}

		/// <summary>
		/// Gets the kind of this control, which is the same as <see cref="ControlKind.DateControl" />.
		/// </summary>
		/// <value>DateControl</value>
		public override ControlKind Kind {
			get { return ControlKind.DateControl; }
		}

		/// <summary>
		/// Gets the appearance of the date control.
		/// </summary>
		/// <value>The appearance.</value>
		[SizeProperty]
		[Description("The appearance of the date control. The TextBoxes and DropDownLists values do not work anymore. They will result in the DatePicker appearance")]
		public Property<DateControlAppearance> Appearance { get { return GetProperty(AppearanceName, true) as Property<DateControlAppearance>; } }

		/// <summary>
		/// XmlSerializer writes only simple types as attributes, so each Property is exposed
		/// through a string proxy. It omits the proxy whenever the matching ShouldSerialize method
		/// returns false.
		/// </summary>
		[XmlAttribute(AttributeName = AppearanceName)]
		public string AppearanceProperty {
			get { return ((Property<DateControlAppearance>)GetProperty(AppearanceName, true)).ToString(); }
			set { Appearance.SetValue(value); }
		}

		/// <summary>
		/// Only DatePicker is written. Every other appearance, including the Calendar default, is
		/// left out of the XML and falls back to the default when read.
		/// </summary>
		public virtual bool ShouldSerializeAppearanceProperty() { return Appearance.TypedValue == DateControlAppearance.DatePicker; }

		/// <summary>
		/// Returns the <see cref="PritaNor.Blaise.Layout.Types.DateControlAppearance" /> to use. The type is dictated by <see cref="Appearance" />.
		/// </summary>
		/// <returns>The appearance that will be used</returns>
		public DateControlAppearance GetAppearance() { return (DateControlAppearance)(GetProperty(AppearanceName, true) as Property<DateControlAppearance>).Value; }


		/// <summary>
		/// Gets the minimum selectable date. Supports conditional properties hence <see cref="T:DateTime" /> is not used.
		/// </summary>
		/// <value>The first selectable date.</value>
		[Description("The earliest day that is allowed")]
		public Property<Date> MinDate { get { return GetProperty(MinDateName, true) as Property<Date>; } }

		[XmlAttribute(AttributeName = MinDateName)]
		public string MinDateProperty {
			get {
				Property<Date> value = GetProperty(MinDateName, true) as Property<Date>;
				if (value != null) {
					return value.ToString();
				} else { 
					return "";
				}
			}
			set {
				DateTime dateValue;

				// Accepts day-month-year with the day first and one- or two-digit day and month,
				// in the invariant culture. Text that does not match, such as an expression or
				// conditional text, is handed to SetValue unchanged.
				if (DateTime.TryParseExact(value, "d-M-yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateValue)) {
					MinDate.SetExplicit(new Date(dateValue));
				} else {
					MinDate.SetValue(value);
				}
			}
		}

		public virtual bool ShouldSerializeMinDateProperty() { return !MinDate.HasDefaultValue; }

		/// <summary>
		/// Gets the minimum selectable date. This method cannot be used to retrieve conditional values.
		/// </summary>
		/// <returns>The first selectable date.</returns>
		public Date GetMinDate() {
			// Reads only the plain value, never a conditional one. It is null while no minimum is
			// set, since the default is null.
			if (((Property<Date>)GetProperty(MinDateName, true)).Value != null)
				return (Date)((Property<Date>)GetProperty(MinDateName, true)).Value;
			else
				return null;
		}

		/// <summary>
		/// Gets the maximum selectable date. Supports conditional properties hence <see cref="T:DateTime" /> is not used.
		/// </summary>
		/// <value>The last selectable date.</value>
		[Description("The latest day that is allowed")]
		public Property<Date> MaxDate { get { return GetProperty(MaxDateName, true) as Property<Date>; } }

		[XmlAttribute(AttributeName = MaxDateName)]
		public string MaxDateProperty {
			get {
				Property<Date> value = GetProperty(MaxDateName, true) as Property<Date>;
				if (value != null) {
					return value.ToString();
				} else {
					return "";
				}
			}
			set {
				DateTime dateValue;

				// Same parsing rule as MinDateProperty: day-month-year as explicit values,
				// anything else through SetValue.
				if (DateTime.TryParseExact(value, "d-M-yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateValue)) {
					MaxDate.SetExplicit(new Date(dateValue));
				} else {
					MaxDate.SetValue(value);
				}
			}
		}

		public virtual bool ShouldSerializeMaxDateProperty() { return !MaxDate.HasDefaultValue; }

		/// <summary>
		/// Gets the maximum selectable date. This method cannot be used to retrieve conditional values.
		/// </summary>
		/// <returns>The last selectable date.</returns>
		public Date GetMaxDate() {
			// Reads only the plain value, never a conditional one. It is null while no maximum is
			// set.
			if (((Property<Date>)GetProperty(MaxDateName, true)).Value != null)
				return (Date)((Property<Date>)GetProperty(MaxDateName, true)).Value;
			else
				return null;
		}

		/// <summary>
		/// Gets the single selectable days. Supports conditional properties.
		/// </summary>
		/// <value>The single selectable days.</value>
		[Description("The days that are explictly enabled")]
		public DateListProperty EnabledDays { get { return GetProperty(EnabledDaysName, true) as DateListProperty; } }

		[XmlAttribute(AttributeName = EnabledDaysName)]
		public string EnabledDaysProperty {
			get { return ((DateListProperty)GetProperty(EnabledDaysName, true)).ToString(); }
			set { EnabledDays.SetValue(value); }
		}

		public virtual bool ShouldSerializeEnabledDaysProperty() { return !EnabledDays.HasDefaultValue; }

		/// <summary>
		/// Returns the days that are explicitly enabled. This method cannot be used to retrieve conditional values.
		/// </summary>
		/// <returns>
		/// The Dates, or null if dates are not specified.
		/// </returns>
		public IEnumerable<Date> GetEnabledDays() {
			// The value is null only when the text is null; empty text gives an empty sequence.
			if (((Property<string>)GetProperty(EnabledDaysName, true)).Value != null)
				return ((DateListProperty)GetProperty(EnabledDaysName, true)).ToListOfDates();
			else
				return null;
		}

		/// <summary>
		/// Gets the single non selectable days. Supports conditional properties.
		/// </summary>
		/// <value>The single non selectable days.</value>
		[Description("The days that are explictly disabled")]
		public DateListProperty DisabledDays { get { return GetProperty(DisabledDaysName, true) as DateListProperty; } }

		[XmlAttribute(AttributeName = DisabledDaysName)]
		public string DisabledDaysProperty {
			get { return ((DateListProperty)GetProperty(DisabledDaysName, true)).ToString(); }
			set { DisabledDays.SetValue(value); }
		}

		public virtual bool ShouldSerializeDisabledDaysProperty() { return !DisabledDays.HasDefaultValue; }

		/// <summary>
		/// Returns the dates that should not be able to be chosen. This method cannot be used to retrieve conditional values.
		/// </summary>
		/// <returns>
		/// The Dates, or null if dates are not specified.
		/// </returns>
		public IEnumerable<Date> GetDisabledDaysDays() {
			if (((Property<string>)GetProperty(DisabledDaysName, true)).Value != null)
				return ((DateListProperty)GetProperty(DisabledDaysName, true)).ToListOfDates();
			else
				return null;
		}

		/// <summary>
		/// Gets the day filter
		/// </summary>
		/// <value>
		/// The DayOfWeek
		/// </value>
		[Description("The DayFilter determines which days of the week are allowed")]
		public Property<DayFilter> DayFilter { get { return GetProperty(DayFilterName, true) as Property<DayFilter>; } }

		public bool ShouldSerializeDayFilterProperty() { return !DayFilter.HasDefaultValue; }

		[XmlAttribute("DayFilter")]
		public string DayFilterProperty {
			get { return DayFilter.ToString(); }
			set {
				// A null or empty attribute restores all seven days, so an empty attribute never
				// yields a filter that allows no day at all.
				if (!string.IsNullOrEmpty(value))
					DayFilter.SetValue(value);
				else {
					DayFilter df = new DayFilter(PritaNor.Blaise.Layout.Controls.DayFilter.AllDays);
					DayFilter.SetValue(df.ToString());
				}
			}
		}

		/// <summary>
		/// Gets the selectable days of week.
		/// </summary>
		/// <returns>
		/// The selectable days of week.
		/// </returns>
		public DayFilter GetDayFilter() {
			return this.DayFilter.TypedValue;
		}

		/// <summary>
		/// Gets the selectable days of week in short form.
		/// </summary>
		/// <returns>
		/// The selectable days of week in short form.
		/// </returns>

		public string GetShortDayFilter() {
			// The array is sized by the filter's Count. The loop walks DayOfWeek in enum order,
			// Sunday as 0 through Saturday as 6, so the output is ascending whatever order the
			// days are stored in. For example, a filter of Friday,Monday gives "1,5".
			int[] days = new int[DayFilter.TypedValue.Count];

			int index = 0;
			foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek))) {
				if (DayFilter.TypedValue.Contains(day)) {
					days[index++] = (int)day;
				}
			}
			return String.Join(",", days);
		}
		#endregion

		/// <summary>
		/// Gets the default control <see cref="StyleableFontDefinition" /> used if it's not set explicitly.
		/// </summary>
		/// <returns>The default</returns>
		public static PritaNor.Blaise.Layout.Types.StyleableFontDefinition GetDefaultControlStyleableFontDefinition() {
			return new PritaNor.Blaise.Layout.Types.StyleableFontDefinition(false);
		}

		protected override void InitSystemTexts(PritaNor.Blaise.Meta.ValueTypes.ValueType valuetype) {
			AddSystemText("txtAnswerDateInfo");
			AddSystemText("txtIncompleteDate");

			// Every month and day name registers both a full and a short text key, for example
			// txtMonth plus the name and txtAbbrMonth plus the name.
			foreach (String month in DateTimeNames.MonthNames) {
				AddSystemText("txtMonth" + month);
				AddSystemText("txtAbbrMonth" + month);
			}
			foreach (String day in DateTimeNames.DayNames) {
				AddSystemText("txtDay" + day);
				AddSystemText("txtShortestDay" + day);
			}

		}

	}
	/// <summary>
	/// A property to manage a date list
	/// </summary>
	public class DateListProperty : Property<String> {
		public DateListProperty()
			: this(String.Empty) {
		}

	
		public DateListProperty(String value)
			: base(value) {
			IsStyleable = false;
			IsEmptyAllowed = true;
			PropertyEditor = PritaNor.Blaise.Layout.Types.PropertyEditor.DateList;
		}

		public IEnumerable<Date> ToListOfDates() {
			List<Date> dateList = new List<Date>();
			// Null or empty text gives an empty list, never null. Entries are split on commas and
			// trimmed. Entries that do not match d-M-yyyy are skipped, and duplicates are kept.
			if (!String.IsNullOrEmpty(TypedValue)) {
				foreach (String date in TypedValue.Split(new char[] { ',' })) {
					DateTime dateValue;
					if (DateTime.TryParseExact(date.Trim(),"d-M-yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateValue)) {
						dateList.Add(new Date(dateValue));
					}
				}
			}

			return dateList;
		}
		
		public DateTime[] ToDateTimesArray() {
			// Returns null only when the text is null; empty text gives an empty array.
			if (this.TypedValue != null) {
				IEnumerable<Date> dateList = ToListOfDates();
				DateTime[] aDateList = new DateTime[dateList.Count()];
				int index = 0;
				foreach(Date datevalue in dateList){
					// Each entry is rebuilt from year, month and day only, so the time of day is
					// always midnight.
					aDateList[index++] = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day);
				}
				return aDateList;
			}
			return null;
		}
	}


	/// <summary>
	/// Stores DayOfWeek settings and offers some convenient methods to use it.
	/// </summary>
	[TypeConverter(typeof(DayFilterConverter))]
	public class DayFilter : List<DayOfWeek>, ICloneable {

		/// <summary>
		/// These are public static, mutable lists shared by every user. Copy them through the
		/// DayFilter(DayFilter) constructor rather than storing them directly.
		/// </summary>
		public static DayFilter AllDays = new DayFilter() { DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday };
		public static DayFilter AllWeekdays = new DayFilter() { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday };
		
		public DayFilter() : base() {
		}

		public DayFilter(string value) : this() {
			SetValue(value);		
		}

		public DayFilter(int value) : this() {
			SetValue(value);
		}

		/// <summary>
		/// The new filter is rebuilt from the source's text form, so it never shares a list with
		/// the source.
		/// </summary>
		public DayFilter(DayFilter dayFilter) : this() {
			DayFilter cloned = dayFilter.Clone() as DayFilter;
			SetValue(cloned.ToString());
		}

		/// <summary>
		/// Compares count and membership only, so order does not matter. Both arguments must be
		/// non-null.
		/// </summary>
		public static bool Equals(DayFilter dayFilter1, DayFilter dayFilter2) {
			if (dayFilter1.Count != dayFilter2.Count)
				return false;
			foreach(DayOfWeek day in dayFilter1){
				if (!dayFilter2.Contains(day)) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Sets the days from a comma separated list of day names.
		/// </summary>
		/// <param name="value"></param>
		public void SetValue(string value) {
			// Clearing first makes this a replacement, not a merge. Names must parse as DayOfWeek,
			// and any that fail are dropped. Duplicates are added again.
			Clear();
			if (! string.IsNullOrEmpty(value)) {
				string[] days = value.Split(',');
				foreach (string day in days) {
					DayOfWeek dayOfWeek;
					if (Enum.TryParse<DayOfWeek>(day, out dayOfWeek)) {
						Add(dayOfWeek);
					}
				}
			}
		}
		
		public void SetValue(int value) {
			Clear();
			if (value >= 1) {
				for (int i = 0; i <= 6; i++) {
					// Only values of 1 or more add any day; zero or a negative value leaves the
					// filter empty, because the list is cleared first.
					if (((value >> i) & 1) == 1) {
						Add((DayOfWeek)i);
					}
				}
			}
		}

		/// <summary>
		/// Writes enum names, such as "Monday,Tuesday", which SetValue(string) reads back.
		/// </summary>
		public override string ToString() {
			return string.Join(",", this);
		}


		public object Clone() {
			return new DayFilter(this.ToString());
		}
	}

	/// <summary>
	/// Converts DayFilter values to string and back.
	/// </summary>
	public class DayFilterConverter : TypeConverter {

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			if (sourceType == typeof(string)) {
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
			if (value is string) {
				return new DayFilter((string)value);
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

	public abstract class DefinitionExpressionReference : ExpressionReference, IHaveObjectReference, IBindToObjectDefinition {
		
		#region Factory method
		
		/// <summary>
		/// Returns null for any kind not listed. Clone relies on this mapping for the kind of the
		/// instance being cloned.
		/// </summary>
		public static DefinitionExpressionReference Create(ObjectDefinitionKind kind) {
			switch (kind) {
				case ObjectDefinitionKind.Field:
					return new FieldExpressionReference();
				case ObjectDefinitionKind.TableGroup:
					return new TableGroupExpressionReference();
				case ObjectDefinitionKind.RowGroup:
					return new RowGroupExpressionReference();
				case ObjectDefinitionKind.OtherSpecifyGroup:
					return new OtherSpecifyGroupExpressionReference();
					
				case ObjectDefinitionKind.Category:
					return new CategoryExpressionReference();
				case ObjectDefinitionKind.SpecialAnswer:
					return new SpecialAnswerExpressionReference();
				case ObjectDefinitionKind.SectionGroup:
					return new SectionGroupExpressionReference();
				case ObjectDefinitionKind.Language:
					return new LanguageExpressionReference();
				case ObjectDefinitionKind.Parallel:
					return new ParallelExpressionReference();
				case ObjectDefinitionKind.FieldProperty:
					return new FieldPropertyExpressionReference();
				case ObjectDefinitionKind.FieldPropertyCategory:
					return new FieldPropertyCategoryExpressionReference();
				default:
					return null;
			}
		}

		#endregion
		#region Fields
		private ObjectDefinitionKind _definitionKind;
		private ObjectReference _reference;
		#endregion

		#region (De)serialization support
		/// <summary>
		/// Get the object reference of the definition as the specialized type.
		/// </summary>
		/// <returns>The reference.</returns>
		protected abstract ObjectReference GetObjectReference(ObjectDefinition definition);
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DefinitionExpressionReference" /> class.
		/// </summary>
		/// <param name="definitionKind">The definition kind.</param>
		/// <param name="dataKind">The data kind.</param>
		protected DefinitionExpressionReference(ObjectDefinitionKind definitionKind, DataKind dataKind)
			: base(dataKind) {
			_definitionKind = definitionKind;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DefinitionExpressionReference" /> class.
		/// </summary>
		/// <param name="kind">The definition kind.</param>
		protected DefinitionExpressionReference(ObjectDefinitionKind kind)
			: this(kind, NamedDataObject.ToDataKind(kind)) {
		}
		#endregion

		#region ExpressionReference
		public override void CopyTo(ExpressionReference target) {
			// The reference is cloned, not shared, and nothing is copied when it is null or the
			// target holds no reference.
			if (target is IHaveObjectReference && Reference != null)
				(target as IHaveObjectReference).Reference = Reference.Clone();
		}

		/// <summary>
		/// IsCreatedByTemplate is copied only inside a template; otherwise the clone keeps the
		/// value it was constructed with.
		/// </summary>
		public override ExpressionReference Clone(bool insideTemplate = false) {
			DefinitionExpressionReference clone = DefinitionExpressionReference.Create(_definitionKind);
			if (insideTemplate)
				clone.IsCreatedByTemplate = this.IsCreatedByTemplate;
			CopyTo(clone);
			return clone;
		}
		#endregion


		#region IBindToObjectDefinition Members

		/// <summary>
		/// Set up a reference to a specific object definition. This enables you to
		/// reference the definition later on without having to worry that the definition
		/// you are referencing has been removed. See also <see cref="IHaveObjectReference.Reference" />.
		/// </summary>
		/// <value>The definition. Must not be <code>null</code>.</value>
		public ObjectDefinition Definition {
			set {
				// A null or unsupported definition is ignored and leaves the current reference as
				// it is.
				if (value != null && Supports(value.Kind))
					_reference = GetObjectReference(value);
			}
		}

		/// <summary>
		/// Gets the kind of object definition this instance supports.
		/// </summary>
		/// <value>The definition kind.</value>
		internal ObjectDefinitionKind DefinitionKind { get { return _definitionKind; } }

		/// <summary>
		/// Gets a value indicating whether this instance supports the specified definition kind.
		/// </summary>
		/// <param name="kind">The kind of definition to test against.</param>
		/// <returns><code>true</code> if the definition requirements are supported; otherwise <code>false</code>.</returns>
		public bool Supports(ObjectDefinitionKind kind) {
			// Only an exact kind match is supported, with no related or derived kinds.
			return kind == _definitionKind;
		}

		#endregion

		#region IHaveObjectReference

		/// <summary>
		/// XmlSerializer needs every concrete reference type listed here to choose the element
		/// name. A new ObjectReference subtype must be added or it cannot be written.
		/// </summary>
		[XmlElement(typeof(PritaNor.Blaise.Layout.RenderDefinition.FieldReference))]
		[XmlElement(typeof(PritaNor.Blaise.Layout.RenderDefinition.CategoryReference))]
		[XmlElement(typeof(PritaNor.Blaise.Layout.RenderDefinition.InterviewStateReference))]
		[XmlElement(typeof(PritaNor.Blaise.Layout.RenderDefinition.ActiveFieldReference))]
		[XmlElement(typeof(PritaNor.Blaise.Layout.RenderDefinition.FieldPropertyCategoryReference))]
		[XmlElement(typeof(PritaNor.Blaise.Layout.RenderDefinition.GroupReference))]
		[XmlElement(typeof(PritaNor.Blaise.Layout.RenderDefinition.FieldPropertyReference))]
		[XmlElement(typeof(PritaNor.Blaise.Layout.RenderDefinition.SectionReference))]
		[XmlElement(typeof(PritaNor.Blaise.Layout.RenderDefinition.ParallelReference))]
		[XmlElement(typeof(PritaNor.Blaise.Layout.RenderDefinition.SpecialAnswerReference))]
		[XmlElement(typeof(PritaNor.Blaise.Layout.RenderDefinition.LanguageReference))]
		public ObjectReference Reference {
			get { return _reference; }
			set { _reference = value; }
		}

		/// <summary>
		/// A missing reference is left out of the XML rather than written as an empty element.
		/// </summary>
		public bool ShouldSerializeReference() {
			return Reference != null;
		}
		#endregion
	}
}
