#pragma warning disable 1591

[assembly: global::Android.Runtime.ResourceDesignerAttribute ("PritaNor.Blaise.Runtime.AndroidConversion.Resource", IsApplication=false)]

namespace PritaNor.Blaise.Runtime.AndroidConversion
{
	
	
	/// <summary>
	///  Fake resource class
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		
		/// <summary>
		/// Runs once, before the first use of a static member of Resource itself. Touching a nested
		/// class such as Id does not run this one, which is why every nested class repeats the
		/// call.
		/// </summary>
		static Resource ()
		{
			// The fields are static int rather than const so this call can overwrite them at
			// runtime. A const would be copied into calling code at compile time and keep the
			// library value.
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		/// <summary>
		/// Holds no state; every id is static, so instances carry nothing.
		/// </summary>
		public Resource ()
		{
		}
		
		/// <summary>
		///  Resource annotation for styleable
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class Attribute
		{
			
			/// <summary>
			/// Has no fields, yet still runs the update on first access.
			/// </summary>
			static Attribute ()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private so the type serves only as a holder of static ids.
			/// </summary>
			private Attribute ()
			{
			}
		}
		
		/// <summary>
		///  Drawable resource type definition. 
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public static int CheckBox = 2130837504;
			
			// aapt resource value: 0x7f020001
			public static int CheckBoxChecked = 2130837505;
			
			// aapt resource value: 0x7f020002
			public static int CollapseAllLarge = 2130837506;
			
			// aapt resource value: 0x7f020003
			public static int Expand = 2130837507;
			
			// aapt resource value: 0x7f020004
			public static int ExpandDisabled = 2130837508;
			
			// aapt resource value: 0x7f020005
			public static int LanguageSelectorLarge = 2130837509;
			
			// aapt resource value: 0x7f020006
			public static int RadioButton = 2130837510;
			
			// aapt resource value: 0x7f020007
			public static int RadioButtonChecked = 2130837511;
			
			/// <summary>
			/// Each decimal value must equal the aapt hex above it, e.g. 0x7f020000 is 2130837504.
			/// </summary>
			static Drawable ()
			{
				// Runs before the first read of any field in this class, so callers see the
				// adjusted values.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable ()
			{
			}
		}
		
		/// <summary>
		///  Resource type definition.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class Id
		{
			
			// aapt resource value: 0x7f050001
			public static int BreadCrumb = 2131034113;
			
			// aapt resource value: 0x7f050006
			public static int ClassificationItemCode = 2131034118;
			
			// aapt resource value: 0x7f050005
			public static int ClassificationItemExpand = 2131034117;
			
			// aapt resource value: 0x7f050007
			public static int ClassificationItemHeader = 2131034119;
			
			// aapt resource value: 0x7f05000d
			public static int Main = 2131034125;
			
			// aapt resource value: 0x7f050002
			public static int MainListView = 2131034114;
			
			// aapt resource value: 0x7f05000c
			public static int Next = 2131034124;
			
			// aapt resource value: 0x7f05000b
			public static int Previous = 2131034123;
			
			// aapt resource value: 0x7f05000a
			public static int SearchButton = 2131034122;
			
			// aapt resource value: 0x7f050009
			public static int SearchEditText = 2131034121;
			
			// aapt resource value: 0x7f050008
			public static int SearchTextView = 2131034120;
			
			// aapt resource value: 0x7f050000
			public static int UpButton = 2131034112;
			
			// aapt resource value: 0x7f050004
			public static int cancelButton = 2131034116;
			
			// aapt resource value: 0x7f050003
			public static int selectButton = 2131034115;
			
			/// <summary>
			/// Fields are sorted by name, not by value: UpButton has the lowest id yet comes after
			/// the other upper-case names, and the lower-case names sort last.
			/// </summary>
			static Id ()
			{
				// Values read before this update would be the build-time literals; the static
				// constructor guarantees it runs first.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id ()
			{
			}
		}
		
		/// <summary>
		///  Resource type definition.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class Layout
		{
			
			// aapt resource value: 0x7f030000
			public static int ClassificationDialog = 2130903040;
			
			// aapt resource value: 0x7f030001
			public static int ClassificationItem = 2130903041;
			
			// aapt resource value: 0x7f030002
			public static int LookupDialog = 2130903042;
			
			// aapt resource value: 0x7f030003
			public static int LookupIDataRow = 2130903043;
			
			/// <summary>
			/// Values follow declaration order here, 0x7f030000 through 0x7f030003.
			/// </summary>
			static Layout ()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout ()
			{
			}
		}
		
		/// <summary>
		///  Resource type definition.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class String
		{
			
			// aapt resource value: 0x7f040019
			public static int Administration = 2130968601;
			
			// aapt resource value: 0x7f040035
			public static int Administration_title = 2130968629;
			
			// aapt resource value: 0x7f040001
			public static int ApplicationName = 2130968577;
			
			// aapt resource value: 0x7f040062
			public static int AuthFailure = 2130968674;
			
			// aapt resource value: 0x7f04003d
			public static int Cancel = 2130968637;
			
			// aapt resource value: 0x7f040027
			public static int Classificationcode_0_set_to_1 = 2130968615;
			
			// aapt resource value: 0x7f04005e
			public static int Closing = 2130968670;
			
			// aapt resource value: 0x7f040031
			public static int Connectingto_0_port_1 = 2130968625;
			
			// aapt resource value: 0x7f040044
			public static int Continue = 2130968644;
			
			// aapt resource value: 0x7f04003b
			public static int ContinueInstall = 2130968635;
			
			// aapt resource value: 0x7f040060
			public static int Credentials = 2130968672;
			
			// aapt resource value: 0x7f040061
			public static int DNSFailure = 2130968673;
			
			// aapt resource value: 0x7f04001e
			public static int DetailsSurvey = 2130968606;
			
			// aapt resource value: 0x7f04002b
			public static int Details_Title = 2130968619;
			
			// aapt resource value: 0x7f040040
			public static int DownloadFailed = 2130968640;
			
			// aapt resource value: 0x7f040036
			public static int DownloadableSurveys = 2130968630;
			
			// aapt resource value: 0x7f04002c
			public static int Error_Title = 2130968620;
			
			// aapt resource value: 0x7f040000
			public static int Hello = 2130968576;
			
			// aapt resource value: 0x7f040032
			public static int Hostnotreachable = 2130968626;
			
			// aapt resource value: 0x7f040042
			public static int InstallCancelled = 2130968642;
			
			// aapt resource value: 0x7f040058
			public static int InstallDate = 2130968664;
			
			// aapt resource value: 0x7f04001b
			public static int InstallSurvey = 2130968603;
			
			// aapt resource value: 0x7f04003e
			public static int Installing_starting = 2130968638;
			
			// aapt resource value: 0x7f04003f
			public static int InstallionFailed = 2130968639;
			
			// aapt resource value: 0x7f04005c
			public static int LoadingAdmin = 2130968668;
			
			// aapt resource value: 0x7f040037
			public static int LocallyInstalledSurveys = 2130968631;
			
			// aapt resource value: 0x7f040028
			public static int Lookupvalue_0_set_to_1 = 2130968616;
			
			// aapt resource value: 0x7f04005d
			public static int More = 2130968669;
			
			// aapt resource value: 0x7f040022
			public static int NoNameofSurveyspecified = 2130968610;
			
			// aapt resource value: 0x7f040024
			public static int NoSupportSpeech2Text = 2130968612;
			
			// aapt resource value: 0x7f040033
			public static int NoSurveys_available = 2130968627;
			
			// aapt resource value: 0x7f040023
			public static int NoSurveyspecified = 2130968611;
			
			// aapt resource value: 0x7f040030
			public static int NoUploadData_No_connection = 2130968624;
			
			// aapt resource value: 0x7f04002f
			public static int NoWifiavailable = 2130968623;
			
			// aapt resource value: 0x7f04002e
			public static int NoWifiAvailableContinue = 2130968622;
			
			// aapt resource value: 0x7f040029
			public static int NotAbleStartURI = 2130968617;
			
			// aapt resource value: 0x7f04003c
			public static int Ok = 2130968636;
			
			// aapt resource value: 0x7f040020
			public static int Overwrite = 2130968608;
			
			// aapt resource value: 0x7f04001f
			public static int OverwriteSurvey = 2130968607;
			
			// aapt resource value: 0x7f040025
			public static int PleaseclickBACKagaintoexit = 2130968613;
			
			// aapt resource value: 0x7f040021
			public static int Refresh = 2130968609;
			
			// aapt resource value: 0x7f04001c
			public static int ReinstallSurvey = 2130968604;
			
			// aapt resource value: 0x7f040046
			public static int RemovalOfSurvey = 2130968646;
			
			// aapt resource value: 0x7f040045
			public static int Remove = 2130968645;
			
			// aapt resource value: 0x7f040049
			public static int RemoveSurvey = 2130968649;
			
			// aapt resource value: 0x7f04004a
			public static int RemoveSurveyLocally = 2130968650;
			
			// aapt resource value: 0x7f040048
			public static int RemovedSurvey = 2130968648;
			
			// aapt resource value: 0x7f040047
			public static int RemovingSurvey = 2130968647;
			
			// aapt resource value: 0x7f04004c
			public static int RunMode = 2130968652;
			
			// aapt resource value: 0x7f04004b
			public static int RunMode_Disconnected = 2130968651;
			
			// aapt resource value: 0x7f04004d
			public static int RunMode_ThickClient = 2130968653;
			
			// aapt resource value: 0x7f04004e
			public static int RunMode_ThickClientWithFallback = 2130968654;
			
			// aapt resource value: 0x7f04004f
			public static int RunMode_ThinClient = 2130968655;
			
			// aapt resource value: 0x7f040059
			public static int ServerInstallDate = 2130968665;
			
			// aapt resource value: 0x7f04005b
			public static int ServerPark = 2130968667;
			
			// aapt resource value: 0x7f040018
			public static int Settings = 2130968600;
			
			// aapt resource value: 0x7f04001a
			public static int StartSurvey = 2130968602;
			
			// aapt resource value: 0x7f04003a
			public static int StartSurveyMessage = 2130968634;
			
			// aapt resource value: 0x7f04002d
			public static int StartSurveyfailed = 2130968621;
			
			// aapt resource value: 0x7f04005a
			public static int State = 2130968666;
			
			// aapt resource value: 0x7f040034
			public static int StillTrying2Connect = 2130968628;
			
			// aapt resource value: 0x7f040052
			public static int Survey = 2130968658;
			
			// aapt resource value: 0x7f040057
			public static int SurveyCount = 2130968663;
			
			// aapt resource value: 0x7f040055
			public static int SurveyDataExists = 2130968661;
			
			// aapt resource value: 0x7f040051
			public static int SurveyState_InstalledOnClient = 2130968657;
			
			// aapt resource value: 0x7f040050
			public static int SurveyState_InstalledOnServer = 2130968656;
			
			// aapt resource value: 0x7f040054
			public static int SurveyState_Unknown = 2130968660;
			
			// aapt resource value: 0x7f040041
			public static int Survey_0_installed = 2130968641;
			
			// aapt resource value: 0x7f040053
			public static int Surveys = 2130968659;
			
			// aapt resource value: 0x7f040064
			public static int TimeoutFailure = 2130968676;
			
			// aapt resource value: 0x7f040063
			public static int TrustFailure = 2130968675;
			
			// aapt resource value: 0x7f040038
			public static int UnexpectedError = 2130968632;
			
			// aapt resource value: 0x7f04001d
			public static int UploadSurveyData = 2130968605;
			
			// aapt resource value: 0x7f040056
			public static int Upload_0_completed = 2130968662;
			
			// aapt resource value: 0x7f040039
			public static int Uploading_survey_0_data = 2130968633;
			
			// aapt resource value: 0x7f04005f
			public static int Wait = 2130968671;
			
			// aapt resource value: 0x7f040026
			public static int Working_PleaseWait = 2130968614;
			
			// aapt resource value: 0x7f040043
			public static int cancelled = 2130968643;
			
			// aapt resource value: 0x7f04002a
			public static int main_title = 2130968618;
			
			// aapt resource value: 0x7f040008
			public static int pref_adminport_name = 2130968584;
			
			// aapt resource value: 0x7f040009
			public static int pref_adminport_summary = 2130968585;
			
			// aapt resource value: 0x7f040010
			public static int pref_autologin_name = 2130968592;
			
			// aapt resource value: 0x7f040011
			public static int pref_autologin_summary = 2130968593;
			
			// aapt resource value: 0x7f040016
			public static int pref_clienttype_name = 2130968598;
			
			// aapt resource value: 0x7f040017
			public static int pref_clienttype_summary = 2130968599;
			
			// aapt resource value: 0x7f040002
			public static int pref_connection_profile = 2130968578;
			
			// aapt resource value: 0x7f040003
			public static int pref_general_profile = 2130968579;
			
			// aapt resource value: 0x7f040004
			public static int pref_hostname_name = 2130968580;
			
			// aapt resource value: 0x7f040005
			public static int pref_hostname_summary = 2130968581;
			
			// aapt resource value: 0x7f04000e
			public static int pref_password_name = 2130968590;
			
			// aapt resource value: 0x7f04000f
			public static int pref_password_summary = 2130968591;
			
			// aapt resource value: 0x7f040006
			public static int pref_port_name = 2130968582;
			
			// aapt resource value: 0x7f040007
			public static int pref_port_summary = 2130968583;
			
			// aapt resource value: 0x7f04000a
			public static int pref_serverparkname_name = 2130968586;
			
			// aapt resource value: 0x7f04000b
			public static int pref_serverparkname_summary = 2130968587;
			
			// aapt resource value: 0x7f040014
			public static int pref_speech2text_name = 2130968596;
			
			// aapt resource value: 0x7f040015
			public static int pref_speech2text_summary = 2130968597;
			
			// aapt resource value: 0x7f04000c
			public static int pref_username_name = 2130968588;
			
			// aapt resource value: 0x7f04000d
			public static int pref_username_summary = 2130968589;
			
			// aapt resource value: 0x7f040012
			public static int pref_vibration_name = 2130968594;
			
			// aapt resource value: 0x7f040013
			public static int pref_vibration_summary = 2130968595;
			
			/// <summary>
			/// Sorted by name, so values jump around: Administration at 0x7f040019 precedes
			/// ApplicationName at 0x7f040001. Do not infer an id from its position.
			/// </summary>
			static String ()
			{
				// Same update as the other classes; reading any string id triggers it once.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String ()
			{
			}
		}
	}
}
#pragma warning restore 1591
