/*
 * Android resource id tables for the assembly. The missing-XML-comment warning is turned off
 * around the code, and the assembly version is set at the top. Each class's static constructor
 * asks the Android runtime's ResourceIdManager to update id values before any member of that class
 * is used.
 */
#pragma warning disable 1591

[assembly: global::System.Reflection.AssemblyVersionAttribute("1.0.0.0")]
namespace PritaNor.Blaise.Runtime.DataContract.Cati {
	
	
	// Aliases for Java Types
	#pragma warning disable 1591
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		/// <summary>
		/// Runs once, before the first use of Resource, so that id fields read later carry updated
		/// values.
		/// </summary>
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		/// <summary>
		/// Public and empty, unlike the private constructors of the nested classes.
		/// </summary>
		public Resource() {
		}
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class Attribute {
			
			/// <summary>
			/// Same id refresh as the outer class, for the Attribute table.
			/// </summary>
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private, so the class cannot be created. Only its static members are reachable.
			/// </summary>
			private Attribute() {
			}
		}
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class String {
			
			// aapt resource value: 0x7f020001
			public static int ApplicationName = 2130837505;
			
			// aapt resource value: 0x7f020000
			public static int Hello = 2130837504;
			
			/// <summary>
			/// Refreshes ids before the first use of ApplicationName or Hello.
			/// </summary>
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private, so this class is only a holder of static ids.
			/// </summary>
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
