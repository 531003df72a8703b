using System.Collections.Generic;
using Android.Content;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    /// <summary>
    /// The runtime parameters a survey is started with (KeyValue, Language, LayoutSet ...): the query
    /// parameters of the uri that started the app, or the string extras of an intent. FillIntent passes
    /// them on to the activity that runs the interview.
    /// </summary>
    public class RuntimeParameterDictionary : Dictionary<string, string>
    {
        public RuntimeParameterDictionary()
        {
        }

        public RuntimeParameterDictionary(Android.Net.Uri uri)
        {
            foreach (string name in uri.QueryParameterNames)
            {
                this[name] = uri.GetQueryParameter(name);
            }
        }

        public RuntimeParameterDictionary(Intent intent)
        {
            if (intent.Extras == null)
            {
                return;
            }
            foreach (string name in intent.Extras.KeySet())
            {
                string value = intent.GetStringExtra(name);
                if (value != null)
                {
                    this[name] = value;
                }
            }
        }

        public void FillIntent(Intent intent)
        {
            foreach (KeyValuePair<string, string> parameter in this)
            {
                intent.PutExtra(parameter.Key, parameter.Value);
            }
        }
    }
}
