/*
 * Defines the serializable action objects used in event handling, in four parallel families built
 * on the Action, Action2, Action3 and Action4 base types, each tied to its own kind enum and data
 * contract namespace. Each concrete class fixes its Kind by returning a constant, and most carry a
 * small payload (a name string, or a string dictionary) as [DataMember] properties that
 * DataContractSerializer writes and reads. Most payload kinds have one interface, such as
 * ISetLanguageAction, implemented by the matching class in every family, so code reading through
 * that interface handles any family alike. Only the first family marks Kind as a data member. The
 * objects are plain property bags, so no call order is needed.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
	using System;
	using System.Runtime.Serialization;
	using System.Collections.Generic;
	using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;

	#region Kind

	/// <summary>
	/// Members take implicit integer values from 0 in declaration order, so NextPage is 0, Quit is
	/// 7, SetLanguage is 8 and ToggleVisibility is 19. Inserting or reordering members would change
	/// the number behind every later name. DataContractSerializer writes enum values by member
	/// name, and only members marked [EnumMember] belong to the contract, so serializing an
	/// unmarked value throws a SerializationException.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/03")]
	public enum ActionKind
	{
		#region Navigation
		/// <summary>
		/// The region only groups members and has no effect on values: these eight navigation kinds
		/// hold 0 through 7 in all three enums shown here.
		/// </summary>
		[EnumMember]
		NextPage
		, [EnumMember] PreviousPage
		, [EnumMember] FirstPage
		, [EnumMember] LastPage
		, [EnumMember] CurrentPage
		, [EnumMember] NextField
		, [EnumMember] Save
		, [EnumMember] Quit
		#endregion Navigation
		, [EnumMember] SetLanguage
		, [EnumMember] SetLayoutSetGroup
		, [EnumMember] SetLayoutSet
		, [EnumMember] SetDataEntrySettings
		, [EnumMember] SetParallel
		, [EnumMember] GotoField
		, [EnumMember] SuppressSignal
		, [EnumMember] AssignField
		, [EnumMember] SetStyle
		, [EnumMember] SetDeviceFeatures
		, [EnumMember] ShowCustomPage
		, [EnumMember] ToggleVisibility
	}

	/// <summary>
	/// Repeats ActionKind's 20 members in the same order, so every shared name keeps its integer
	/// (GotoField is 13 in both), then appends GotoBlockField as 20, GotoGroup as 21 and GotoUri as
	/// 22. Because the contract namespace differs, the serializer treats this as a separate type
	/// from ActionKind, even though the names and numbers match.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/09")]
	public enum ActionKind2
	{
		#region Navigation
		/// <summary>
		/// The values line up with ActionKind member for member. An integer cast between the two
		/// enums therefore maps each shared name to itself; only 20 to 22 have no ActionKind name.
		/// </summary>
		[EnumMember]
		NextPage
		, [EnumMember] PreviousPage
		, [EnumMember] FirstPage
		, [EnumMember] LastPage
		, [EnumMember] CurrentPage
		, [EnumMember] NextField
		, [EnumMember] Save
		, [EnumMember] Quit
		#endregion Navigation
		, [EnumMember] SetLanguage
		, [EnumMember] SetLayoutSetGroup
		, [EnumMember] SetLayoutSet
		, [EnumMember] SetDataEntrySettings
		, [EnumMember] SetParallel
		, [EnumMember] GotoField
		, [EnumMember] SuppressSignal
		, [EnumMember] AssignField
		, [EnumMember] SetStyle
		, [EnumMember] SetDeviceFeatures
		, [EnumMember] ShowCustomPage
		, [EnumMember] ToggleVisibility
		, [EnumMember] GotoBlockField
		, [EnumMember] GotoGroup
		, [EnumMember] GotoUri
	}

	/// <summary>
	/// Keeps ActionKind2's 23 members in the same order and appends StartSurvey as 23. Cast to
	/// ActionKind2, a value of 23 is an unnamed integer, and the serializer rejects it because no
	/// [EnumMember] covers it.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/12")]
	public enum ActionKind3
	{
		#region Navigation
		/// <summary>
		/// Same leading block as the other two enums, so each navigation name holds the same value
		/// in all three.
		/// </summary>
		[EnumMember]
		NextPage
		, [EnumMember] PreviousPage
		, [EnumMember] FirstPage
		, [EnumMember] LastPage
		, [EnumMember] CurrentPage
		, [EnumMember] NextField
		, [EnumMember] Save
		, [EnumMember] Quit
		#endregion Navigation
		, [EnumMember] SetLanguage
		, [EnumMember] SetLayoutSetGroup
		, [EnumMember] SetLayoutSet
		, [EnumMember] SetDataEntrySettings
		, [EnumMember] SetParallel
		, [EnumMember] GotoField
		, [EnumMember] SuppressSignal
		, [EnumMember] AssignField
		, [EnumMember] SetStyle
		, [EnumMember] SetDeviceFeatures
		, [EnumMember] ShowCustomPage
		, [EnumMember] ToggleVisibility
		, [EnumMember] GotoBlockField
		, [EnumMember] GotoGroup
		, [EnumMember] GotoUri
		, [EnumMember] StartSurvey
	}

	#endregion Kind

	#region Action

	/// <summary>
	/// First-family pattern: Kind is a [DataMember] with an empty setter. DataContractSerializer
	/// needs a setter to deserialize a data member, so the incoming Kind is accepted and discarded,
	/// and the getter always returns SetDataEntrySettings. DataEntrySettings is stored as given; it
	/// stays null until assigned, and nothing here checks its content.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/03")]
	public class SetDataEntrySettingsAction : Action, ISetDataEntrySettingsAction
	{
		#region Kind

		/// <see cref="IAction">
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.SetDataEntrySettings; } set { } }

		#endregion Kind

		#region DataEntrySettings

		/// <see cref="ISetDataEntrySettingsAction.DataEntrySettings" />
		[DataMember]
		public string DataEntrySettings { get; set; }

		#endregion DataEntrySettings
	}

	/// <summary>
	/// Here Kind has only a getter and carries no [DataMember] in this class. The kind therefore
	/// comes from the concrete class, not from a value read off the message. The same
	/// ISetDataEntrySettingsAction is implemented by all four SetDataEntrySettings classes, so
	/// interface-based code handles each of them.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/09")]
	public class SetDataEntrySettingsAction2 : Action2, ISetDataEntrySettingsAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind2 Kind { get { return ActionKind2.SetDataEntrySettings; } }

		#endregion Kind

		#region DataEntrySettings

		/// <see cref="ISetDataEntrySettingsAction.DataEntrySettings" />
		[DataMember]
		public string DataEntrySettings { get; set; }

		#endregion DataEntrySettings
	}

	/// <summary>
	/// Same shape as SetDataEntrySettingsAction2, but built on Action3 and reporting
	/// ActionKind3.SetDataEntrySettings, which is 11 in each of the three enums shown.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/12")]
	public class SetDataEntrySettingsAction3 : Action3, ISetDataEntrySettingsAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind3 Kind { get { return ActionKind3.SetDataEntrySettings; } }

		#endregion Kind

		#region DataEntrySettings

		/// <see cref="ISetDataEntrySettingsAction.DataEntrySettings" />
		[DataMember]
		public string DataEntrySettings { get; set; }

		#endregion DataEntrySettings
	}

	/// <summary>
	/// Built on Action4, with Kind read from ActionKind4. Only DataEntrySettings is a data member
	/// in this class.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/12")]
	public class SetDataEntrySettingsAction4 : Action4, ISetDataEntrySettingsAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind4 Kind { get { return ActionKind4.SetDataEntrySettings; } }

		#endregion Kind

		#region DataEntrySettings

		/// <see cref="ISetDataEntrySettingsAction.DataEntrySettings" />
		[DataMember]
		public string DataEntrySettings { get; set; }

		#endregion DataEntrySettings
	}

	/// <summary>
	/// Features maps feature names to string values. Kind follows the first-family rule: it is
	/// serialized, and on deserialization its setter ignores whatever value arrives.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/03")]
	public class SetDeviceFeaturesAction : Action, ISetDeviceFeaturesAction
	{
		#region Kind

		/// <see cref="IAction.Kind" />
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.SetDeviceFeatures; } set { } }

		#endregion Kind

		#region Features

		/// <see cref="ISetDeviceFeaturesAction.Features" />
		[DataMember]
		public Dictionary<string, string> Features { get; set; }

		#endregion Features

		#region constructors

		/// <summary>
		/// The constructor makes sure an instance created with new starts with an empty, non-null
		/// Features, so callers can add entries without a null check.
		/// </summary>
		public SetDeviceFeaturesAction()
		{
			// With OrdinalIgnoreCase, a lookup for "Camera" finds an entry stored as "camera".
			// Calling Add for both keys throws an ArgumentException as a duplicate, while an
			// indexer set on the second replaces the value and keeps the first key's spelling.
			// This comparer applies only to the dictionary built here; a dictionary assigned
			// through the setter keeps its own comparer.
			this.Features = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		}

		#endregion constructors
	}

	/// <summary>
	/// Second-family counterpart of SetDeviceFeaturesAction. Kind is computed from the class, and
	/// Features is the only data member declared here.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/09")]
	public class SetDeviceFeaturesAction2 : Action2, ISetDeviceFeaturesAction
	{
		#region Kind

		/// <see cref="IAction.Kind" />
		public override ActionKind2 Kind { get { return ActionKind2.SetDeviceFeatures; } }

		#endregion Kind

		#region Features

		/// <see cref="ISetDeviceFeaturesAction.Features" />
		[DataMember]
		public Dictionary<string, string> Features { get; set; }

		#endregion Features

		#region constructors

		/// <summary>
		/// Sets up Features the same way as the first-family constructor, so a newly constructed
		/// instance never has a null Features.
		/// </summary>
		public SetDeviceFeaturesAction2()
		{
			// Keys match regardless of case: "GPS" and "gps" are one entry. A dictionary later
			// assigned to Features keeps whatever comparer it was created with.
			this.Features = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		}

		#endregion constructors
	}

	/// <summary>
	/// Third-family counterpart, reporting ActionKind3.SetDeviceFeatures, which is 17 in each of
	/// the three enums shown.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/12")]
	public class SetDeviceFeaturesAction3 : Action3, ISetDeviceFeaturesAction
	{
		#region Kind

		/// <see cref="IAction.Kind" />
		public override ActionKind3 Kind { get { return ActionKind3.SetDeviceFeatures; } }

		#endregion Kind

		#region Features

		/// <see cref="ISetDeviceFeaturesAction.Features" />
		[DataMember]
		public Dictionary<string, string> Features { get; set; }

		#endregion Features

		#region constructors

		/// <summary>
		/// Gives every newly constructed instance an empty Features, so consuming code can read or
		/// add entries straight away.
		/// </summary>
		public SetDeviceFeaturesAction3()
		{
			// Uses a case-insensitive ordinal comparer, matching the other SetDeviceFeatures
			// classes, so a key behaves the same whichever family the action comes from.
			this.Features = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		}

		#endregion constructors
	}

	/// <summary>
	/// Fourth-family counterpart on Action4; through ISetDeviceFeaturesAction it is handled like
	/// the other three classes.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2014/03")]
	public class SetDeviceFeaturesAction4 : Action4, ISetDeviceFeaturesAction
	{
		#region Kind

		/// <see cref="IAction.Kind" />
		public override ActionKind4 Kind { get { return ActionKind4.SetDeviceFeatures; } }

		#endregion Kind

		#region Features

		/// <see cref="ISetDeviceFeaturesAction.Features" />
		[DataMember]
		public Dictionary<string, string> Features { get; set; }

		#endregion Features

		#region constructors

		/// <summary>
		/// Same initialisation as the other SetDeviceFeatures constructors.
		/// </summary>
		public SetDeviceFeaturesAction4()
		{
			// Duplicate keys differing only in case collide, so Add("Mode") after Add("mode")
			// throws.
			this.Features = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		}

		#endregion constructors
	}

	/// <summary>
	/// Carries a language identifier as a free string; nothing here validates or normalises it, and
	/// it stays null until set. Kind is serialized, but its empty setter keeps it fixed at
	/// SetLanguage.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/03")]
	public class SetLanguageAction : Action, ISetLanguageAction
	{
		#region Kind

		/// <see cref="IAction">
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.SetLanguage; } set { } }

		#endregion Kind

		#region Language

		/// <see cref="ISetLanguageAction.Language" />
		[DataMember]
		public string Language { get; set; }

		#endregion Language
	}

	/// <summary>
	/// Second-family language action. Only Language is a data member in this class, and the kind
	/// comes from the type itself.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/09")]
	public class SetLanguageAction2 : Action2, ISetLanguageAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind2 Kind { get { return ActionKind2.SetLanguage; } }

		#endregion Kind

		#region Language

		/// <see cref="ISetLanguageAction.Language" />
		[DataMember]
		public string Language { get; set; }

		#endregion Language
	}

	/// <summary>
	/// Third-family language action, reporting ActionKind3.SetLanguage, which is 8 in each of the
	/// three enums shown.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/12")]
	public class SetLanguageAction3 : Action3, ISetLanguageAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind3 Kind { get { return ActionKind3.SetLanguage; } }

		#endregion Kind

		#region Language

		/// <see cref="ISetLanguageAction.Language" />
		[DataMember]
		public string Language { get; set; }

		#endregion Language
	}

	/// <summary>
	/// Fourth-family language action; ISetLanguageAction exposes the same Language property across
	/// all four classes.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2014/03")]
	public class SetLanguageAction4 : Action4, ISetLanguageAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind4 Kind { get { return ActionKind4.SetLanguage; } }

		#endregion Kind

		#region Language

		/// <see cref="ISetLanguageAction.Language" />
		[DataMember]
		public string Language { get; set; }

		#endregion Language
	}

	/// <summary>
	/// Holds the name of a layout set as a plain string, passed through unchecked. Kind is
	/// serialized and fixed at SetLayoutSet by its empty setter.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/03")]
	public class SetLayoutSetAction : Action, ISetLayoutSetAction
	{
		#region Kind

		/// <see cref="IAction">
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.SetLayoutSet; } set { } }

		#endregion Kind

		#region LayoutSetName

		/// <see cref="ISetLayoutSetAction.LayoutSetName" />
		[DataMember]
		public string LayoutSetName { get; set; }

		#endregion LayoutSetName
	}

	/// <summary>
	/// Second-family layout set action, with LayoutSetName as its only data member in this class.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/09")]
	public class SetLayoutSetAction2 : Action2, ISetLayoutSetAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind2 Kind { get { return ActionKind2.SetLayoutSet; } }

		#endregion Kind

		#region LayoutSetName

		/// <see cref="ISetLayoutSetAction.LayoutSetName" />
		[DataMember]
		public string LayoutSetName { get; set; }

		#endregion LayoutSetName
	}

	/// <summary>
	/// Third-family layout set action, reporting value 10 of ActionKind3.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/12")]
	public class SetLayoutSetAction3 : Action3, ISetLayoutSetAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind3 Kind { get { return ActionKind3.SetLayoutSet; } }

		#endregion Kind

		#region LayoutSetName

		/// <see cref="ISetLayoutSetAction.LayoutSetName" />
		[DataMember]
		public string LayoutSetName { get; set; }

		#endregion LayoutSetName
	}

	/// <summary>
	/// Fourth-family layout set action, readable through ISetLayoutSetAction like the others.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2014/03")]
	public class SetLayoutSetAction4 : Action4, ISetLayoutSetAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind4 Kind { get { return ActionKind4.SetLayoutSet; } }

		#endregion Kind

		#region LayoutSetName

		/// <see cref="ISetLayoutSetAction.LayoutSetName" />
		[DataMember]
		public string LayoutSetName { get; set; }

		#endregion LayoutSetName
	}

	/// <summary>
	/// Holds the name of a layout set group as a plain string; it differs from SetLayoutSetAction
	/// only in its kind (9 rather than 10) and its property name.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/03")]
	public class SetLayoutSetGroupAction : Action, ISetLayoutSetGroupAction
	{
		#region Kind

		/// <see cref="IAction">
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.SetLayoutSetGroup; } set { } }

		#endregion Kind

		#region LayoutSetGroupName

		/// <see cref="ISetLayoutSetGroupAction.LayoutSetGroupName" />
		[DataMember]
		public string LayoutSetGroupName { get; set; }

		#endregion LayoutSetGroupName
	}

	/// <summary>
	/// Second-family layout set group action, whose kind comes from the type.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/09")]
	public class SetLayoutSetGroupAction2 : Action2, ISetLayoutSetGroupAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind2 Kind { get { return ActionKind2.SetLayoutSetGroup; } }

		#endregion Kind

		#region LayoutSetGroupName

		/// <see cref="ISetLayoutSetGroupAction.LayoutSetGroupName" />
		[DataMember]
		public string LayoutSetGroupName { get; set; }

		#endregion LayoutSetGroupName
	}

	/// <summary>
	/// Third-family layout set group action on Action3.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/12")]
	public class SetLayoutSetGroupAction3 : Action3, ISetLayoutSetGroupAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind3 Kind { get { return ActionKind3.SetLayoutSetGroup; } }

		#endregion Kind

		#region LayoutSetGroupName

		/// <see cref="ISetLayoutSetGroupAction.LayoutSetGroupName" />
		[DataMember]
		public string LayoutSetGroupName { get; set; }

		#endregion LayoutSetGroupName
	}

	/// <summary>
	/// Fourth-family layout set group action on Action4.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2014/03")]
	public class SetLayoutSetGroupAction4 : Action4, ISetLayoutSetGroupAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind4 Kind { get { return ActionKind4.SetLayoutSetGroup; } }

		#endregion Kind

		#region LayoutSetGroupName

		/// <see cref="ISetLayoutSetGroupAction.LayoutSetGroupName" />
		[DataMember]
		public string LayoutSetGroupName { get; set; }

		#endregion LayoutSetGroupName
	}

	/// <summary>
	/// Parallel is a string here, not a flag or a number, and its content is passed through
	/// untouched. Kind is fixed at SetParallel (12).
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/03")]
	public class SetParallelAction : Action, ISetParallelAction
	{
		#region Kind

		/// <see cref="IAction">
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.SetParallel; } set { } }

		#endregion Kind

		#region Parallel

		/// <see cref="ISetParallelAction.Parallel" />
		[DataMember]
		public string Parallel { get; set; }

		#endregion Parallel
	}

	/// <summary>
	/// Second-family parallel action, with Parallel as its only data member in this class.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/09")]
	public class SetParallelAction2 : Action2, ISetParallelAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind2 Kind { get { return ActionKind2.SetParallel; } }

		#endregion Kind

		#region Parallel

		/// <see cref="ISetParallelAction.Parallel" />
		[DataMember]
		public string Parallel { get; set; }

		#endregion Parallel
	}

	/// <summary>
	/// Third-family parallel action on Action3.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/12")]
	public class SetParallelAction3 : Action3, ISetParallelAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind3 Kind { get { return ActionKind3.SetParallel; } }

		#endregion Kind

		#region Parallel

		/// <see cref="ISetParallelAction.Parallel" />
		[DataMember]
		public string Parallel { get; set; }

		#endregion Parallel
	}

	/// <summary>
	/// Fourth-family parallel action, readable through ISetParallelAction like the other three.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2014/03")]
	public class SetParallelAction4 : Action4, ISetParallelAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind4 Kind { get { return ActionKind4.SetParallel; } }

		#endregion Kind

		#region Parallel

		/// <see cref="ISetParallelAction.Parallel" />
		[DataMember]
		public string Parallel { get; set; }

		#endregion Parallel
	}

	/// <summary>
	/// Names a style through StyleName, which stays null until assigned. Kind is serialized and
	/// fixed at SetStyle (16).
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/03")]
	public class SetStyleAction : Action, ISetStyleAction
	{
		#region Kind

		/// <see cref="IAction">
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.SetStyle; } set { } }

		#endregion Kind

		#region StyleName

		/// <see cref="ISetStyleAction.StyleName" />
		[DataMember]
		public string StyleName { get; set; }

		#endregion StyleName
	}

	/// <summary>
	/// Second-family style action; the kind comes from the type rather than the message.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/09")]
	public class SetStyleAction2 : Action2, ISetStyleAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind2 Kind { get { return ActionKind2.SetStyle; } }

		#endregion Kind

		#region StyleName

		/// <see cref="ISetStyleAction.StyleName" />
		[DataMember]
		public string StyleName { get; set; }

		#endregion StyleName
	}

	/// <summary>
	/// Third-family style action on Action3.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/12")]
	public class SetStyleAction3 : Action3, ISetStyleAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind3 Kind { get { return ActionKind3.SetStyle; } }

		#endregion Kind

		#region StyleName

		/// <see cref="ISetStyleAction.StyleName" />
		[DataMember]
		public string StyleName { get; set; }

		#endregion StyleName
	}

	/// <summary>
	/// Fourth-family style action on Action4.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2014/03")]
	public class SetStyleAction4 : Action4, ISetStyleAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind4 Kind { get { return ActionKind4.SetStyle; } }

		#endregion Kind

		#region StyleName

		/// <see cref="ISetStyleAction.StyleName" />
		[DataMember]
		public string StyleName { get; set; }

		#endregion StyleName
	}

    /// <summary>
    /// Represents the action to start some other instrument in this data model
    /// with given keys.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-runtime.example/common/2013/12")]
    public class StartSurveyAction : Action3, IStartSurveyAction
    {
        #region Kind

        /// <see cref="IAction.Kind" />
        public override ActionKind3 Kind { get { return ActionKind3.StartSurvey; } }

        #endregion Kind

        #region IStartSurveyAction Members

        /// <see cref="IStartSurveyAction.InstrumentID" />
        [DataMember]
        public string InstrumentID { get; set; }

        /// <see cref="IStartSurveyAction.KeyValue" />
        [DataMember]
        public string[] KeyValue { get; set; }

        /// <see cref="IStartSurveyAction.RuntimeParameters" />
        [DataMember]
        public Dictionary<string, string> RuntimeParameters { get; set; }

        /// <see cref="IStartSurveyAction.Fields" />
        [DataMember]
        public Dictionary<string, string> Fields { get; set; }

        #endregion
    }

    /// <summary>
    /// Represents the action to start some other instrument in this data model
    /// with given keys.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-runtime.example/common/2014/03")]
    public class StartSurveyAction4 : Action4, IStartSurveyAction
    {
        #region Kind

        /// <see cref="IAction.Kind" />
        public override ActionKind4 Kind { get { return ActionKind4.StartSurvey; } }

        #endregion Kind

        #region IStartSurveyAction Members

        /// <see cref="IStartSurveyAction.InstrumentID" />
        [DataMember]
        public string InstrumentID { get; set; }

        /// <see cref="IStartSurveyAction.KeyValue" />
        [DataMember]
        public string[] KeyValue { get; set; }

        /// <see cref="IStartSurveyAction.RuntimeParameters" />
        [DataMember]
        public Dictionary<string, string> RuntimeParameters { get; set; }

        /// <see cref="IStartSurveyAction.Fields" />
        [DataMember]
        public Dictionary<string, string> Fields { get; set; }

        #endregion
    }

    /// <summary>
    /// CheckName identifies the check whose signal is affected; it is a plain string with no
    /// validation here. Kind is serialized and fixed at SuppressSignal (14) by its empty setter.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-runtime.example/common/2013/03")]
	public class SuppressSignalAction : Action, ISuppressSignalAction
	{
		#region Kind

		/// <see cref="IAction">
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.SuppressSignal; } set { } }

		#endregion Kind

		#region CheckName

		/// <see cref="ISuppressSignalAction.CheckName" />
		[DataMember]
		public string CheckName { get; set; }

		#endregion CheckName
	}

	/// <summary>
	/// Second-family suppress signal action, with CheckName as its only data member in this class.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/09")]
	public class SuppressSignalAction2 : Action2, ISuppressSignalAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind2 Kind { get { return ActionKind2.SuppressSignal; } }

		#endregion Kind

		#region CheckName

		/// <see cref="ISuppressSignalAction.CheckName" />
		[DataMember]
		public string CheckName { get; set; }

		#endregion CheckName
	}

	/// <summary>
	/// Third-family suppress signal action on Action3.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/12")]
	public class SuppressSignalAction3 : Action3, ISuppressSignalAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind3 Kind { get { return ActionKind3.SuppressSignal; } }

		#endregion Kind

		#region CheckName

		/// <see cref="ISuppressSignalAction.CheckName" />
		[DataMember]
		public string CheckName { get; set; }

		#endregion CheckName
	}

	/// <summary>
	/// Fourth-family suppress signal action, readable through ISuppressSignalAction like the
	/// others.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2014/03")]
	public class SuppressSignalAction4 : Action4, ISuppressSignalAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind4 Kind { get { return ActionKind4.SuppressSignal; } }

		#endregion Kind

		#region CheckName

		/// <see cref="ISuppressSignalAction.CheckName" />
		[DataMember]
		public string CheckName { get; set; }

		#endregion CheckName
	}

	#endregion Action

	#region Navigation

	#region Quit

	/// <summary>
	/// Has no payload and implements no action-specific interface, so its only distinguishing data
	/// is Kind, which is serialized and fixed at Quit (7).
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/03")]
	public class QuitAction : Action
	{
		#region Kind

		/// <see cref="IAction">
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.Quit; } set { } }

		#endregion Kind
	}

	/// <summary>
	/// Second-family quit action: no data members are declared in this class, so the type alone
	/// identifies the action.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/09")]
	public class QuitAction2 : Action2
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind2 Kind { get { return ActionKind2.Quit; } }

		#endregion Kind
	}

	/// <summary>
	/// Third-family quit action on Action3.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/12")]
	public class QuitAction3 : Action3
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind3 Kind { get { return ActionKind3.Quit; } }

		#endregion Kind
	}

	/// <summary>
	/// Fourth-family quit action on Action4.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2014/03")]
	public class QuitAction4 : Action4
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind4 Kind { get { return ActionKind4.Quit; } }

		#endregion Kind
	}

	#endregion Quit

	#region CurrentPage

	/// <summary>
	/// Payload-free like QuitAction. Kind is serialized and fixed at CurrentPage (4) by its empty
	/// setter.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/03")]
	public class CurrentPageAction : Action
	{
		#region Kind

		/// <see cref="IAction">
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.CurrentPage; } set { } }

		#endregion Kind
	}

	/// <summary>
	/// Second-family current page action; no data members are declared in this class.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/09")]
	public class CurrentPageAction2 : Action2
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind2 Kind { get { return ActionKind2.CurrentPage; } }

		#endregion Kind
	}

	/// <summary>
	/// Third-family current page action on Action3.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/12")]
	public class CurrentPageAction3 : Action3
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind3 Kind { get { return ActionKind3.CurrentPage; } }

		#endregion Kind
	}

	/// <summary>
	/// Fourth-family current page action on Action4.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2014/03")]
	public class CurrentPageAction4 : Action4
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind4 Kind { get { return ActionKind4.CurrentPage; } }

		#endregion Kind
	}

	#endregion CurrentPage

	#endregion Navigation

	/// <summary>
	/// PageKindName selects which custom page to show, as a plain string that stays null until set.
	/// Kind is serialized and fixed at ShowCustomPage (18).
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/03")]
	public class ShowCustomPageAction : Action, IShowCustomPageAction
	{
		#region Kind

		/// <see cref="IAction.Kind" />
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.ShowCustomPage; } set { } }

		#endregion Kind

		#region PageKindName

		/// <see cref="IShowCustomPageAction.PageKindName" />
		[DataMember]
		public string PageKindName { get; set; }

		#endregion PageKindName
	}

	/// <summary>
	/// Second-family custom page action, with PageKindName as its only data member in this class.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/09")]
	public class ShowCustomPageAction2 : Action2, IShowCustomPageAction
	{
		#region Kind

		/// <see cref="IAction.Kind" />
		public override ActionKind2 Kind { get { return ActionKind2.ShowCustomPage; } }

		#endregion Kind

		#region PageKindName

		/// <see cref="IShowCustomPageAction.PageKindName" />
		[DataMember]
		public string PageKindName { get; set; }

		#endregion PageKindName
	}

	/// <summary>
	/// Third-family custom page action on Action3.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/12")]
	public class ShowCustomPageAction3 : Action3, IShowCustomPageAction
	{
		#region Kind

		/// <see cref="IAction.Kind" />
		public override ActionKind3 Kind { get { return ActionKind3.ShowCustomPage; } }

		#endregion Kind

		#region PageKindName

		/// <see cref="IShowCustomPageAction.PageKindName" />
		[DataMember]
		public string PageKindName { get; set; }

		#endregion PageKindName
	}

	/// <summary>
	/// Fourth-family custom page action, readable through IShowCustomPageAction like the others.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2014/03")]
	public class ShowCustomPageAction4 : Action4, IShowCustomPageAction
	{
		#region Kind

		/// <see cref="IAction.Kind" />
		public override ActionKind4 Kind { get { return ActionKind4.ShowCustomPage; } }

		#endregion Kind

		#region PageKindName

		/// <see cref="IShowCustomPageAction.PageKindName" />
		[DataMember]
		public string PageKindName { get; set; }

		#endregion PageKindName
	}

	/// <summary>
	/// Carries two independent strings, RootID and ControlID, each null until set and not checked
	/// against each other here. Kind is serialized and fixed at ToggleVisibility (19) by its empty
	/// setter.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/03")]
	public class ToggleVisibilityAction : Action, IToggleVisibilityAction
	{
		#region Kind

		/// <see cref="IAction">
		[DataMember]
		public override ActionKind Kind { get { return ActionKind.ToggleVisibility; } set { } }

		#endregion Kind
		
		#region RootID

		/// <see cref="IToggleVisibilityAction.RootID" />
		[DataMember]
		public string RootID { get; set; }

		#endregion RootID

		#region ControlID

		/// <see cref="IToggleVisibilityAction.ControlID" />
		[DataMember]
		public string ControlID { get; set; }

		#endregion ControlID
	}

	/// <summary>
	/// Second-family toggle action, declaring RootID and ControlID as its data members.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/09")]
	public class ToggleVisibilityAction2 : Action2, IToggleVisibilityAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind2 Kind { get { return ActionKind2.ToggleVisibility; } }

		#endregion Kind
		
		#region RootID

		/// <see cref="IToggleVisibilityAction.RootID" />
		[DataMember]
		public string RootID { get; set; }

		#endregion RootID

		#region ControlID

		/// <see cref="IToggleVisibilityAction.ControlID" />
		[DataMember]
		public string ControlID { get; set; }

		#endregion ControlID
	}

	/// <summary>
	/// Third-family toggle action on Action3, with the same two identifiers.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2013/12")]
	public class ToggleVisibilityAction3 : Action3, IToggleVisibilityAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind3 Kind { get { return ActionKind3.ToggleVisibility; } }

		#endregion Kind

		#region RootID

		/// <see cref="IToggleVisibilityAction.RootID" />
		[DataMember]
		public string RootID { get; set; }

		#endregion RootID

		#region ControlID

		/// <see cref="IToggleVisibilityAction.ControlID" />
		[DataMember]
		public string ControlID { get; set; }

		#endregion ControlID
	}

	/// <summary>
	/// Fourth-family toggle action; IToggleVisibilityAction exposes RootID and ControlID alike for
	/// all four classes.
	/// </summary>
	[DataContract(Namespace = "http://www.survey-runtime.example/common/2014/03")]
	public class ToggleVisibilityAction4 : Action4, IToggleVisibilityAction
	{
		#region Kind

		/// <see cref="IAction">
		public override ActionKind4 Kind { get { return ActionKind4.ToggleVisibility; } }

		#endregion Kind

		#region RootID

		/// <see cref="IToggleVisibilityAction.RootID" />
		[DataMember]
		public string RootID { get; set; }

		#endregion RootID

		#region ControlID

		/// <see cref="IToggleVisibilityAction.ControlID" />
		[DataMember]
		public string ControlID { get; set; }

		#endregion ControlID
	}
}
