#pragma warning disable 1591
// The app's resource ids, in the form Xamarin.Android generates for an application: one const int per
// resource in Resources/. The drawables, ids, layouts and strings that Layout.ControlsAndroid and AndroidConversion
// already list keep their numbers, so their Resource classes and this one name the same resources.

[assembly: global::Android.Runtime.ResourceDesignerAttribute("PritaNor.Blaise.Runtime.DepAndroid2.Resource", IsApplication=true)]

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public partial class Attribute
		{
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public partial class Array
		{
			
			// aapt resource value: 0x7F090000
			public const int binding_entries = 2131296256;
			
			static Array()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Array()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7F020008
			public const int arrow_down = 2130837512;
			
			// aapt resource value: 0x7F020009
			public const int arrow_up = 2130837513;
			
			// aapt resource value: 0x7F02000A
			public const int blaiseblue = 2130837514;
			
			// aapt resource value: 0x7F02000B
			public const int blaisekey = 2130837515;
			
			// aapt resource value: 0x7F020000
			public const int CheckBox = 2130837504;
			
			// aapt resource value: 0x7F020001
			public const int CheckBoxChecked = 2130837505;
			
			// aapt resource value: 0x7F020002
			public const int CollapseAllLarge = 2130837506;
			
			// aapt resource value: 0x7F02000C
			public const int error = 2130837516;
			
			// aapt resource value: 0x7F020003
			public const int Expand = 2130837507;
			
			// aapt resource value: 0x7F020004
			public const int ExpandDisabled = 2130837508;
			
			// aapt resource value: 0x7F02000D
			public const int ic_alerts_and_states_warning = 2130837517;
			
			// aapt resource value: 0x7F02000E
			public const int ic_announcement_24dp = 2130837518;
			
			// aapt resource value: 0x7F02000F
			public const int ic_open_in_browser_24dp = 2130837519;
			
			// aapt resource value: 0x7F020010
			public const int ic_survey_installed = 2130837520;
			
			// aapt resource value: 0x7F020011
			public const int ic_survey_installed_downloadable = 2130837521;
			
			// aapt resource value: 0x7F020012
			public const int ic_survey_installed_remote = 2130837522;
			
			// aapt resource value: 0x7F020013
			public const int ic_warning_24dp = 2130837523;
			
			// aapt resource value: 0x7F020014
			public const int icon = 2130837524;
			
			// aapt resource value: 0x7F020005
			public const int LanguageSelectorLarge = 2130837509;
			
			// aapt resource value: 0x7F020015
			public const int notFromServer = 2130837525;
			
			// aapt resource value: 0x7F020006
			public const int RadioButton = 2130837510;
			
			// aapt resource value: 0x7F020007
			public const int RadioButtonChecked = 2130837511;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7F05000E
			public const int _editSelectServer = 2131034126;
			
			// aapt resource value: 0x7F05000F
			public const int action_bar = 2131034127;
			
			// aapt resource value: 0x7F050010
			public const int action_delete = 2131034128;
			
			// aapt resource value: 0x7F050011
			public const int action_dep = 2131034129;
			
			// aapt resource value: 0x7F050012
			public const int action_upload = 2131034130;
			
			// aapt resource value: 0x7F050001
			public const int BreadCrumb = 2131034113;
			
			// aapt resource value: 0x7F050013
			public const int btnCancel = 2131034131;
			
			// aapt resource value: 0x7F050014
			public const int btnOK = 2131034132;
			
			// aapt resource value: 0x7F050004
			public const int cancelButton = 2131034116;
			
			// aapt resource value: 0x7F050015
			public const int caseContextToolbar = 2131034133;
			
			// aapt resource value: 0x7F050016
			public const int checkBox = 2131034134;
			
			// aapt resource value: 0x7F050006
			public const int ClassificationItemCode = 2131034118;
			
			// aapt resource value: 0x7F050005
			public const int ClassificationItemExpand = 2131034117;
			
			// aapt resource value: 0x7F050007
			public const int ClassificationItemHeader = 2131034119;
			
			// aapt resource value: 0x7F050017
			public const int content = 2131034135;
			
			// aapt resource value: 0x7F050018
			public const int content_frame = 2131034136;
			
			// aapt resource value: 0x7F050019
			public const int edit_host = 2131034137;
			
			// aapt resource value: 0x7F05001A
			public const int edit_password = 2131034138;
			
			// aapt resource value: 0x7F05001B
			public const int edit_server_address = 2131034139;
			
			// aapt resource value: 0x7F05001C
			public const int edit_username = 2131034140;
			
			// aapt resource value: 0x7F05001D
			public const int edittext = 2131034141;
			
			// aapt resource value: 0x7F05001E
			public const int errorMessageTextView = 2131034142;
			
			// aapt resource value: 0x7F05001F
			public const int header_layout = 2131034143;
			
			// aapt resource value: 0x7F050020
			public const int header_title = 2131034144;
			
			// aapt resource value: 0x7F050021
			public const int Home = 2131034145;
			
			// aapt resource value: 0x7F050022
			public const int item_list_details = 2131034146;
			
			// aapt resource value: 0x7F050023
			public const int item_list_icon = 2131034147;
			
			// aapt resource value: 0x7F050024
			public const int item_list_name = 2131034148;
			
			// aapt resource value: 0x7F050025
			public const int lblInstallDate = 2131034149;
			
			// aapt resource value: 0x7F050026
			public const int lblInstallDateTitle = 2131034150;
			
			// aapt resource value: 0x7F050027
			public const int lblRecordCount = 2131034151;
			
			// aapt resource value: 0x7F050028
			public const int lblRecordCountTitle = 2131034152;
			
			// aapt resource value: 0x7F050029
			public const int lblServerInstallDate = 2131034153;
			
			// aapt resource value: 0x7F05002A
			public const int lblServerInstallDateTitle = 2131034154;
			
			// aapt resource value: 0x7F05002B
			public const int lblServerPark = 2131034155;
			
			// aapt resource value: 0x7F05002C
			public const int lblServerParkTitle = 2131034156;
			
			// aapt resource value: 0x7F05002D
			public const int lblSurveyState = 2131034157;
			
			// aapt resource value: 0x7F05002E
			public const int lblSurveyStateTitle = 2131034158;
			
			// aapt resource value: 0x7F05002F
			public const int lblSurveyType = 2131034159;
			
			// aapt resource value: 0x7F050030
			public const int lblSurveyTypeTitle = 2131034160;
			
			// aapt resource value: 0x7F050031
			public const int lblUrl = 2131034161;
			
			// aapt resource value: 0x7F050032
			public const int lblUrlTitle = 2131034162;
			
			// aapt resource value: 0x7F050033
			public const int listDetailCatalogId = 2131034163;
			
			// aapt resource value: 0x7F050034
			public const int listDetailCatalogTitle = 2131034164;
			
			// aapt resource value: 0x7F050035
			public const int listDetailName = 2131034165;
			
			// aapt resource value: 0x7F05000D
			public const int Main = 2131034125;
			
			// aapt resource value: 0x7F050002
			public const int MainListView = 2131034114;
			
			// aapt resource value: 0x7F050036
			public const int menu_browse_instrument = 2131034166;
			
			// aapt resource value: 0x7F050037
			public const int menu_DeleteSurveyData = 2131034167;
			
			// aapt resource value: 0x7F050038
			public const int menu_DownloadData = 2131034168;
			
			// aapt resource value: 0x7F050039
			public const int menu_InstallSurvey = 2131034169;
			
			// aapt resource value: 0x7F05003A
			public const int menu_refresh = 2131034170;
			
			// aapt resource value: 0x7F05003B
			public const int menu_RemoveSurvey = 2131034171;
			
			// aapt resource value: 0x7F05003C
			public const int menu_settings = 2131034172;
			
			// aapt resource value: 0x7F05003D
			public const int menu_StartSurvey = 2131034173;
			
			// aapt resource value: 0x7F05003E
			public const int menu_SurveyDetails = 2131034174;
			
			// aapt resource value: 0x7F05003F
			public const int menu_UploadSurvey = 2131034175;
			
			// aapt resource value: 0x7F050040
			public const int moreBtn = 2131034176;
			
			// aapt resource value: 0x7F050041
			public const int MoreTextView = 2131034177;
			
			// aapt resource value: 0x7F050042
			public const int mylistview = 2131034178;
			
			// aapt resource value: 0x7F05000C
			public const int Next = 2131034124;
			
			// aapt resource value: 0x7F050043
			public const int okButton = 2131034179;
			
			// aapt resource value: 0x7F05000B
			public const int Previous = 2131034123;
			
			// aapt resource value: 0x7F050044
			public const int progressBar = 2131034180;
			
			// aapt resource value: 0x7F05000A
			public const int SearchButton = 2131034122;
			
			// aapt resource value: 0x7F050009
			public const int SearchEditText = 2131034121;
			
			// aapt resource value: 0x7F050008
			public const int SearchTextView = 2131034120;
			
			// aapt resource value: 0x7F050003
			public const int selectButton = 2131034115;
			
			// aapt resource value: 0x7F050045
			public const int toobar_surveyInContext = 2131034181;
			
			// aapt resource value: 0x7F050046
			public const int toolbar = 2131034182;
			
			// aapt resource value: 0x7F050047
			public const int txtLoading = 2131034183;
			
			// aapt resource value: 0x7F050048
			public const int txtPassword = 2131034184;
			
			// aapt resource value: 0x7F050049
			public const int txtUsername = 2131034185;
			
			// aapt resource value: 0x7F050000
			public const int UpButton = 2131034112;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7F030004
			public const int activity_errorlayout = 2130903044;
			
			// aapt resource value: 0x7F030005
			public const int activity_survey_details = 2130903045;
			
			// aapt resource value: 0x7F030006
			public const int AndroidActionBar = 2130903046;
			
			// aapt resource value: 0x7F030007
			public const int Browser = 2130903047;
			
			// aapt resource value: 0x7F030000
			public const int ClassificationDialog = 2130903040;
			
			// aapt resource value: 0x7F030001
			public const int ClassificationItem = 2130903041;
			
			// aapt resource value: 0x7F030008
			public const int DownLoadCasesDialog = 2130903048;
			
			// aapt resource value: 0x7F030009
			public const int LegacyActionBar = 2130903049;
			
			// aapt resource value: 0x7F03000A
			public const int login = 2130903050;
			
			// aapt resource value: 0x7F03000B
			public const int loginform = 2130903051;
			
			// aapt resource value: 0x7F030002
			public const int LookupDialog = 2130903042;
			
			// aapt resource value: 0x7F030003
			public const int LookupIDataRow = 2130903043;
			
			// aapt resource value: 0x7F03000C
			public const int main = 2130903052;
			
			// aapt resource value: 0x7F03000D
			public const int prompts = 2130903053;
			
			// aapt resource value: 0x7F03000E
			public const int starts = 2130903054;
			
			// aapt resource value: 0x7F03000F
			public const int survey_details = 2130903055;
			
			// aapt resource value: 0x7F030010
			public const int survey_layout = 2130903056;
			
			// aapt resource value: 0x7F030011
			public const int SurveyActivity = 2130903057;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class Menu
		{
			
			// aapt resource value: 0x7F060000
			public const int browser = 2131099648;
			
			// aapt resource value: 0x7F060001
			public const int context_menu = 2131099649;
			
			// aapt resource value: 0x7F060002
			public const int menu = 2131099650;
			
			// aapt resource value: 0x7F060003
			public const int menu_back = 2131099651;
			
			static Menu()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu()
			{
			}
		}
		
		public partial class String
		{
			
			// aapt resource value: 0x7F040065
			public const int actionDelete = 2130968677;
			
			// aapt resource value: 0x7F040066
			public const int actionEdit = 2130968678;
			
			// aapt resource value: 0x7F040067
			public const int actionUpload = 2130968679;
			
			// aapt resource value: 0x7F040068
			public const int activeInterviewMessage = 2130968680;
			
			// aapt resource value: 0x7F040019
			public const int Administration = 2130968601;
			
			// aapt resource value: 0x7F040035
			public const int Administration_title = 2130968629;
			
			// aapt resource value: 0x7F040069
			public const int allreadyRefreshing = 2130968681;
			
			// aapt resource value: 0x7F04006A
			public const int app_title = 2130968682;
			
			// aapt resource value: 0x7F040001
			public const int ApplicationName = 2130968577;
			
			// aapt resource value: 0x7F040062
			public const int AuthFailure = 2130968674;
			
			// aapt resource value: 0x7F04006B
			public const int Browser_Title = 2130968683;
			
			// aapt resource value: 0x7F04006C
			public const int btnNegative = 2130968684;
			
			// aapt resource value: 0x7F04006D
			public const int btnPositive = 2130968685;
			
			// aapt resource value: 0x7F04003D
			public const int Cancel = 2130968637;
			
			// aapt resource value: 0x7F04006E
			public const int cancel = 2130968686;
			
			// aapt resource value: 0x7F04006F
			public const int cancelDeleteSurveyDataTxtContext = 2130968687;
			
			// aapt resource value: 0x7F040070
			public const int cancelDeleteSurveyTxt = 2130968688;
			
			// aapt resource value: 0x7F040071
			public const int cancelDeleteSurveyTxtContext = 2130968689;
			
			// aapt resource value: 0x7F040043
			public const int cancelled = 2130968643;
			
			// aapt resource value: 0x7F040072
			public const int cancelReInstall = 2130968690;
			
			// aapt resource value: 0x7F040073
			public const int cannotDeleteSurveyData = 2130968691;
			
			// aapt resource value: 0x7F040027
			public const int Classificationcode_0_set_to_1 = 2130968615;
			
			// aapt resource value: 0x7F04005E
			public const int Closing = 2130968670;
			
			// aapt resource value: 0x7F040074
			public const int ConfirmQuitSurvey = 2130968692;
			
			// aapt resource value: 0x7F040075
			public const int confirmRunningWithoutWifi = 2130968693;
			
			// aapt resource value: 0x7F040076
			public const int connectedToServerManager = 2130968694;
			
			// aapt resource value: 0x7F040031
			public const int Connectingto_0_port_1 = 2130968625;
			
			// aapt resource value: 0x7F040044
			public const int Continue = 2130968644;
			
			// aapt resource value: 0x7F04003B
			public const int ContinueInstall = 2130968635;
			
			// aapt resource value: 0x7F040060
			public const int Credentials = 2130968672;
			
			// aapt resource value: 0x7F040077
			public const int deleteButton = 2130968695;
			
			// aapt resource value: 0x7F040078
			public const int DeleteLocalDataCancel = 2130968696;
			
			// aapt resource value: 0x7F040079
			public const int DeleteLocalDataDialogMessage = 2130968697;
			
			// aapt resource value: 0x7F04007A
			public const int DeleteLocalDataDialogTitle = 2130968698;
			
			// aapt resource value: 0x7F04007B
			public const int DeleteLocalDataSucces = 2130968699;
			
			// aapt resource value: 0x7F04007C
			public const int deleteSurveyConfirm = 2130968700;
			
			// aapt resource value: 0x7F04007D
			public const int deleteSurveyContext = 2130968701;
			
			// aapt resource value: 0x7F04007E
			public const int deleteSurveyDataConfirm = 2130968702;
			
			// aapt resource value: 0x7F04007F
			public const int deleteSurveyDataConfirmOk = 2130968703;
			
			// aapt resource value: 0x7F040080
			public const int deleteSurveyDataContext = 2130968704;
			
			// aapt resource value: 0x7F040081
			public const int deleteSurveyTxt = 2130968705;
			
			// aapt resource value: 0x7F040082
			public const int deleteSurveyTxtCompleted = 2130968706;
			
			// aapt resource value: 0x7F04002B
			public const int Details_Title = 2130968619;
			
			// aapt resource value: 0x7F04001E
			public const int DetailsSurvey = 2130968606;
			
			// aapt resource value: 0x7F040083
			public const int dlgMsgCanInstallQuestion = 2130968707;
			
			// aapt resource value: 0x7F040084
			public const int dlgMsgInstallSurveyQuestion = 2130968708;
			
			// aapt resource value: 0x7F040085
			public const int dlgTitleInstallReplaceSurvey = 2130968709;
			
			// aapt resource value: 0x7F040086
			public const int dlgTitleInstallSurvey = 2130968710;
			
			// aapt resource value: 0x7F040087
			public const int DLoginTitle = 2130968711;
			
			// aapt resource value: 0x7F040061
			public const int DNSFailure = 2130968673;
			
			// aapt resource value: 0x7F040036
			public const int DownloadableSurveys = 2130968630;
			
			// aapt resource value: 0x7F040040
			public const int DownloadFailed = 2130968640;
			
			// aapt resource value: 0x7F040088
			public const int downloadFilterStatement = 2130968712;
			
			// aapt resource value: 0x7F040089
			public const int downloadNotPossibleOffline = 2130968713;
			
			// aapt resource value: 0x7F04008A
			public const int downloadProgress = 2130968714;
			
			// aapt resource value: 0x7F04008B
			public const int downloadResult = 2130968715;
			
			// aapt resource value: 0x7F04008C
			public const int enter_password = 2130968716;
			
			// aapt resource value: 0x7F04008D
			public const int Err_NoInstrumentID = 2130968717;
			
			// aapt resource value: 0x7F04002C
			public const int Error_Title = 2130968620;
			
			// aapt resource value: 0x7F04008E
			public const int errorCabNotAvailable = 2130968718;
			
			// aapt resource value: 0x7F04008F
			public const int exceptionCannotReachServerManager = 2130968719;
			
			// aapt resource value: 0x7F040090
			public const int exceptionLoginFailed = 2130968720;
			
			// aapt resource value: 0x7F040091
			public const int ExecutingAction = 2130968721;
			
			// aapt resource value: 0x7F040092
			public const int finishedInterviews = 2130968722;
			
			// aapt resource value: 0x7F040000
			public const int Hello = 2130968576;
			
			// aapt resource value: 0x7F040032
			public const int Hostnotreachable = 2130968626;
			
			// aapt resource value: 0x7F040042
			public const int InstallCancelled = 2130968642;
			
			// aapt resource value: 0x7F040058
			public const int InstallDate = 2130968664;
			
			// aapt resource value: 0x7F04003E
			public const int Installing_starting = 2130968638;
			
			// aapt resource value: 0x7F04003F
			public const int InstallionFailed = 2130968639;
			
			// aapt resource value: 0x7F04001B
			public const int InstallSurvey = 2130968603;
			
			// aapt resource value: 0x7F040093
			public const int installSurveyComplete = 2130968723;
			
			// aapt resource value: 0x7F040094
			public const int interview = 2130968724;
			
			// aapt resource value: 0x7F040095
			public const int intNterviews = 2130968725;
			
			// aapt resource value: 0x7F040096
			public const int labelNo = 2130968726;
			
			// aapt resource value: 0x7F040097
			public const int labelOk = 2130968727;
			
			// aapt resource value: 0x7F040098
			public const int labelYES = 2130968728;
			
			// aapt resource value: 0x7F040099
			public const int lblCatalogId = 2130968729;
			
			// aapt resource value: 0x7F04009A
			public const int lblCatalogTitle = 2130968730;
			
			// aapt resource value: 0x7F04009B
			public const int lblCatiSurvey = 2130968731;
			
			// aapt resource value: 0x7F04009C
			public const int lblDownloadableText = 2130968732;
			
			// aapt resource value: 0x7F04009D
			public const int lblHost = 2130968733;
			
			// aapt resource value: 0x7F04009E
			public const int lblInstallDate = 2130968734;
			
			// aapt resource value: 0x7F04009F
			public const int lblName = 2130968735;
			
			// aapt resource value: 0x7F0400A0
			public const int lblPassword = 2130968736;
			
			// aapt resource value: 0x7F0400A1
			public const int lblRecordCount = 2130968737;
			
			// aapt resource value: 0x7F0400A2
			public const int lblRunOffline = 2130968738;
			
			// aapt resource value: 0x7F0400A3
			public const int lblServerInstallDate = 2130968739;
			
			// aapt resource value: 0x7F0400A4
			public const int lblServerParkTitle = 2130968740;
			
			// aapt resource value: 0x7F0400A5
			public const int lblSurveyDetailsTitle = 2130968741;
			
			// aapt resource value: 0x7F0400A6
			public const int lblSurveyState = 2130968742;
			
			// aapt resource value: 0x7F0400A7
			public const int lblSurveyType = 2130968743;
			
			// aapt resource value: 0x7F0400A8
			public const int lblUrlTitle = 2130968744;
			
			// aapt resource value: 0x7F0400A9
			public const int lblUserName = 2130968745;
			
			// aapt resource value: 0x7F04005C
			public const int LoadingAdmin = 2130968668;
			
			// aapt resource value: 0x7F040037
			public const int LocallyInstalledSurveys = 2130968631;
			
			// aapt resource value: 0x7F0400AA
			public const int loginServerManager = 2130968746;
			
			// aapt resource value: 0x7F0400AB
			public const int logonServerManagerCaption = 2130968747;
			
			// aapt resource value: 0x7F040028
			public const int Lookupvalue_0_set_to_1 = 2130968616;
			
			// aapt resource value: 0x7F04002A
			public const int main_title = 2130968618;
			
			// aapt resource value: 0x7F0400AC
			public const int menuBack = 2130968748;
			
			// aapt resource value: 0x7F0400AD
			public const int menuBrowseInstrument = 2130968749;
			
			// aapt resource value: 0x7F0400AE
			public const int menuDeleteSurveyData = 2130968750;
			
			// aapt resource value: 0x7F0400AF
			public const int menuDownloadData = 2130968751;
			
			// aapt resource value: 0x7F0400B0
			public const int menuInstallSurvey = 2130968752;
			
			// aapt resource value: 0x7F0400B1
			public const int menuRefresh = 2130968753;
			
			// aapt resource value: 0x7F0400B2
			public const int menuRemoveSurvey = 2130968754;
			
			// aapt resource value: 0x7F0400B3
			public const int menuSettings = 2130968755;
			
			// aapt resource value: 0x7F0400B4
			public const int menuStartSurvey = 2130968756;
			
			// aapt resource value: 0x7F0400B5
			public const int menuSurveyDetails = 2130968757;
			
			// aapt resource value: 0x7F0400B6
			public const int menuUploadSurvey = 2130968758;
			
			// aapt resource value: 0x7F0400B7
			public const int messageParkFailed = 2130968759;
			
			// aapt resource value: 0x7F04005D
			public const int More = 2130968669;
			
			// aapt resource value: 0x7F0400B8
			public const int more = 2130968760;
			
			// aapt resource value: 0x7F0400B9
			public const int msgActionCancelled = 2130968761;
			
			// aapt resource value: 0x7F0400BA
			public const int msgAvailable = 2130968762;
			
			// aapt resource value: 0x7F0400BB
			public const int msgDownload = 2130968763;
			
			// aapt resource value: 0x7F0400BC
			public const int msgInstalled = 2130968764;
			
			// aapt resource value: 0x7F0400BD
			public const int msgInstalledSurvey = 2130968765;
			
			// aapt resource value: 0x7F0400BE
			public const int msgLocalFormat = 2130968766;
			
			// aapt resource value: 0x7F0400BF
			public const int msgMasterFormat = 2130968767;
			
			// aapt resource value: 0x7F0400C0
			public const int msgRemoteFormat = 2130968768;
			
			// aapt resource value: 0x7F0400C1
			public const int msgTrainingFormat = 2130968769;
			
			// aapt resource value: 0x7F0400C2
			public const int msgUnableInstallSurvey = 2130968770;
			
			// aapt resource value: 0x7F0400C3
			public const int msgUpdate = 2130968771;
			
			// aapt resource value: 0x7F0400C4
			public const int No = 2130968772;
			
			// aapt resource value: 0x7F040022
			public const int NoNameofSurveyspecified = 2130968610;
			
			// aapt resource value: 0x7F040024
			public const int NoSupportSpeech2Text = 2130968612;
			
			// aapt resource value: 0x7F040033
			public const int NoSurveys_available = 2130968627;
			
			// aapt resource value: 0x7F040023
			public const int NoSurveyspecified = 2130968611;
			
			// aapt resource value: 0x7F040029
			public const int NotAbleStartURI = 2130968617;
			
			// aapt resource value: 0x7F040030
			public const int NoUploadData_No_connection = 2130968624;
			
			// aapt resource value: 0x7F04002F
			public const int NoWifiavailable = 2130968623;
			
			// aapt resource value: 0x7F04002E
			public const int NoWifiAvailableContinue = 2130968622;
			
			// aapt resource value: 0x7F04003C
			public const int Ok = 2130968636;
			
			// aapt resource value: 0x7F0400C5
			public const int ok = 2130968773;
			
			// aapt resource value: 0x7F0400C6
			public const int operationCanceled = 2130968774;
			
			// aapt resource value: 0x7F040020
			public const int Overwrite = 2130968608;
			
			// aapt resource value: 0x7F04001F
			public const int OverwriteSurvey = 2130968607;
			
			// aapt resource value: 0x7F040025
			public const int PleaseclickBACKagaintoexit = 2130968613;
			
			// aapt resource value: 0x7F0400C7
			public const int pleaseWaitLoadingSurvey = 2130968775;
			
			// aapt resource value: 0x7F040008
			public const int pref_adminport_name = 2130968584;
			
			// aapt resource value: 0x7F040009
			public const int pref_adminport_summary = 2130968585;
			
			// aapt resource value: 0x7F040010
			public const int pref_autologin_name = 2130968592;
			
			// aapt resource value: 0x7F040011
			public const int pref_autologin_summary = 2130968593;
			
			// aapt resource value: 0x7F0400C8
			public const int pref_binding_name = 2130968776;
			
			// aapt resource value: 0x7F0400C9
			public const int pref_binding_summary = 2130968777;
			
			// aapt resource value: 0x7F040016
			public const int pref_clienttype_name = 2130968598;
			
			// aapt resource value: 0x7F040017
			public const int pref_clienttype_summary = 2130968599;
			
			// aapt resource value: 0x7F040002
			public const int pref_connection_profile = 2130968578;
			
			// aapt resource value: 0x7F0400CA
			public const int pref_connectiontimeout_name = 2130968778;
			
			// aapt resource value: 0x7F0400CB
			public const int pref_connectiontimeout_summary = 2130968779;
			
			// aapt resource value: 0x7F040003
			public const int pref_general_profile = 2130968579;
			
			// aapt resource value: 0x7F040004
			public const int pref_hostname_name = 2130968580;
			
			// aapt resource value: 0x7F040005
			public const int pref_hostname_summary = 2130968581;
			
			// aapt resource value: 0x7F04000E
			public const int pref_password_name = 2130968590;
			
			// aapt resource value: 0x7F04000F
			public const int pref_password_summary = 2130968591;
			
			// aapt resource value: 0x7F040006
			public const int pref_port_name = 2130968582;
			
			// aapt resource value: 0x7F040007
			public const int pref_port_summary = 2130968583;
			
			// aapt resource value: 0x7F0400CC
			public const int pref_runoffline_name = 2130968780;
			
			// aapt resource value: 0x7F0400CD
			public const int pref_runoffline_summary = 2130968781;
			
			// aapt resource value: 0x7F04000A
			public const int pref_serverparkname_name = 2130968586;
			
			// aapt resource value: 0x7F04000B
			public const int pref_serverparkname_summary = 2130968587;
			
			// aapt resource value: 0x7F040014
			public const int pref_speech2text_name = 2130968596;
			
			// aapt resource value: 0x7F040015
			public const int pref_speech2text_summary = 2130968597;
			
			// aapt resource value: 0x7F04000C
			public const int pref_username_name = 2130968588;
			
			// aapt resource value: 0x7F04000D
			public const int pref_username_summary = 2130968589;
			
			// aapt resource value: 0x7F040012
			public const int pref_vibration_name = 2130968594;
			
			// aapt resource value: 0x7F040013
			public const int pref_vibration_summary = 2130968595;
			
			// aapt resource value: 0x7F0400CE
			public const int quitSurvey = 2130968782;
			
			// aapt resource value: 0x7F0400CF
			public const int QuitSurveyTitle = 2130968783;
			
			// aapt resource value: 0x7F040021
			public const int Refresh = 2130968609;
			
			// aapt resource value: 0x7F04001C
			public const int ReinstallSurvey = 2130968604;
			
			// aapt resource value: 0x7F0400D0
			public const int reInstallSurvey = 2130968784;
			
			// aapt resource value: 0x7F0400D1
			public const int reInstallSurveyContext = 2130968785;
			
			// aapt resource value: 0x7F040046
			public const int RemovalOfSurvey = 2130968646;
			
			// aapt resource value: 0x7F040045
			public const int Remove = 2130968645;
			
			// aapt resource value: 0x7F040048
			public const int RemovedSurvey = 2130968648;
			
			// aapt resource value: 0x7F040049
			public const int RemoveSurvey = 2130968649;
			
			// aapt resource value: 0x7F04004A
			public const int RemoveSurveyLocally = 2130968650;
			
			// aapt resource value: 0x7F040047
			public const int RemovingSurvey = 2130968647;
			
			// aapt resource value: 0x7F04004C
			public const int RunMode = 2130968652;
			
			// aapt resource value: 0x7F04004B
			public const int RunMode_Disconnected = 2130968651;
			
			// aapt resource value: 0x7F04004D
			public const int RunMode_ThickClient = 2130968653;
			
			// aapt resource value: 0x7F04004E
			public const int RunMode_ThickClientWithFallback = 2130968654;
			
			// aapt resource value: 0x7F04004F
			public const int RunMode_ThinClient = 2130968655;
			
			// aapt resource value: 0x7F0400D2
			public const int runModeDisconnectedDesc = 2130968786;
			
			// aapt resource value: 0x7F0400D3
			public const int runModeThickClientDesc = 2130968787;
			
			// aapt resource value: 0x7F0400D4
			public const int runModeThickClientFallbackDesc = 2130968788;
			
			// aapt resource value: 0x7F0400D5
			public const int runModeThinClientDesc = 2130968789;
			
			// aapt resource value: 0x7F040059
			public const int ServerInstallDate = 2130968665;
			
			// aapt resource value: 0x7F04005B
			public const int ServerPark = 2130968667;
			
			// aapt resource value: 0x7F0400D6
			public const int serverWarning = 2130968790;
			
			// aapt resource value: 0x7F0400D7
			public const int setServerAddressCaption = 2130968791;
			
			// aapt resource value: 0x7F040018
			public const int Settings = 2130968600;
			
			// aapt resource value: 0x7F04001A
			public const int StartSurvey = 2130968602;
			
			// aapt resource value: 0x7F0400D8
			public const int startSurveyContext = 2130968792;
			
			// aapt resource value: 0x7F04002D
			public const int StartSurveyfailed = 2130968621;
			
			// aapt resource value: 0x7F04003A
			public const int StartSurveyMessage = 2130968634;
			
			// aapt resource value: 0x7F0400D9
			public const int startSurveyOk = 2130968793;
			
			// aapt resource value: 0x7F04005A
			public const int State = 2130968666;
			
			// aapt resource value: 0x7F040034
			public const int StillTrying2Connect = 2130968628;
			
			// aapt resource value: 0x7F0400DA
			public const int successDeleteSurveyData = 2130968794;
			
			// aapt resource value: 0x7F040052
			public const int Survey = 2130968658;
			
			// aapt resource value: 0x7F040041
			public const int Survey_0_installed = 2130968641;
			
			// aapt resource value: 0x7F040057
			public const int SurveyCount = 2130968663;
			
			// aapt resource value: 0x7F040055
			public const int SurveyDataExists = 2130968661;
			
			// aapt resource value: 0x7F040053
			public const int Surveys = 2130968659;
			
			// aapt resource value: 0x7F040051
			public const int SurveyState_InstalledOnClient = 2130968657;
			
			// aapt resource value: 0x7F040050
			public const int SurveyState_InstalledOnServer = 2130968656;
			
			// aapt resource value: 0x7F040054
			public const int SurveyState_Unknown = 2130968660;
			
			// aapt resource value: 0x7F0400DB
			public const int suspendedNotOnWifi = 2130968795;
			
			// aapt resource value: 0x7F0400DC
			public const int SynchroniseStarting = 2130968796;
			
			// aapt resource value: 0x7F040064
			public const int TimeoutFailure = 2130968676;
			
			// aapt resource value: 0x7F0400DD
			public const int titleErrorActivity = 2130968797;
			
			// aapt resource value: 0x7F040063
			public const int TrustFailure = 2130968675;
			
			// aapt resource value: 0x7F040038
			public const int UnexpectedError = 2130968632;
			
			// aapt resource value: 0x7F040056
			public const int Upload_0_completed = 2130968662;
			
			// aapt resource value: 0x7F040039
			public const int Uploading_survey_0_data = 2130968633;
			
			// aapt resource value: 0x7F0400DE
			public const int uploadProgress = 2130968798;
			
			// aapt resource value: 0x7F0400DF
			public const int uploadResult = 2130968799;
			
			// aapt resource value: 0x7F04001D
			public const int UploadSurveyData = 2130968605;
			
			// aapt resource value: 0x7F0400E0
			public const int VoiceRecognitionIntentIsNotInstalled = 2130968800;
			
			// aapt resource value: 0x7F0400E1
			public const int VoiceRecognitionLanguageIsNotInstalled = 2130968801;
			
			// aapt resource value: 0x7F04005F
			public const int Wait = 2130968671;
			
			// aapt resource value: 0x7F040026
			public const int Working_PleaseWait = 2130968614;
			
			// aapt resource value: 0x7F0400E2
			public const int WriteBlaiseCasesDownload = 2130968802;
			
			// aapt resource value: 0x7F0400E3
			public const int Yes = 2130968803;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
		
		public partial class Style
		{
			
			// aapt resource value: 0x7F080000
			public const int AppCompatAlertDialogStyle = 2131230720;
			
			// aapt resource value: 0x7F080001
			public const int AppTheme = 2131230721;
			
			// aapt resource value: 0x7F080002
			public const int AppTheme_Settings = 2131230722;
			
			// aapt resource value: 0x7F080003
			public const int Dialog = 2131230723;
			
			// aapt resource value: 0x7F080004
			public const int MyAlertDialogStyle = 2131230724;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
		
		public partial class Xml
		{
			
			// aapt resource value: 0x7F070000
			public const int prefs = 2131165184;
			
			static Xml()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml()
			{
			}
		}
	}
}
#pragma warning restore 1591
