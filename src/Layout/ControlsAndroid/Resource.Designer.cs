#pragma warning disable 1591

namespace PritaNor.Blaise.Layout.ControlsAndroid {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Drawable {
			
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
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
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
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f030000
			public static int ClassificationDialog = 2130903040;
			
			// aapt resource value: 0x7f030001
			public static int ClassificationItem = 2130903041;
			
			// aapt resource value: 0x7f030002
			public static int LookupDialog = 2130903042;
			
			// aapt resource value: 0x7f030003
			public static int LookupIDataRow = 2130903043;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f040001
			public static int ApplicationName = 2130968577;
			
			// aapt resource value: 0x7f040000
			public static int Hello = 2130968576;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
