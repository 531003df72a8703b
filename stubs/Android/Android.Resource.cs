// Stands in for Android (Xamarin.Android's Android.Resource): the ids of Android's own resources that the app uses,
// with Android's values.
namespace Android
{
    public sealed class Resource
    {
        public sealed class Attribute
        {
            public const int Checked = 16843014;
            public const int Enabled = 16842766;
            public const int StatePressed = 16842919;
        }

        public sealed class Id
        {
            public const int Home = 16908332;
            public const int List = 16908298;
        }

        public sealed class Layout
        {
            public const int PreferenceListContent = 17367194;

            /// <summary>The stand-in's own plain versions of Android's layouts.</summary>
            internal static readonly System.Collections.Generic.Dictionary<int, string> Files = new System.Collections.Generic.Dictionary<int, string>
            {
                {
                    PreferenceListContent,
                    "<LinearLayout xmlns:android=\"http://schemas.android.com/apk/res/android\" android:layout_width=\"match_parent\" android:layout_height=\"match_parent\">" +
                    "<ListView android:id=\"@android:id/list\" android:layout_width=\"match_parent\" android:layout_height=\"match_parent\"/></LinearLayout>"
                },
            };
        }
    }
}
