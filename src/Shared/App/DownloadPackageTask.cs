using System;
using System.IO;
using System.Net;
using PritaNor.Blaise.Constants;

namespace PritaNor.Blaise.Shared.App
{
    public partial class DownloadPackageTask
    {
        /// <summary>
        /// Gets the survey's package from the package service of the server the caller pointed the
        /// survey at (Binding, RemoteHost and Port) and saves it to a temporary file. Returns the file
        /// name, which is also kept in the survey's PackageFileName. The package service hands out one
        /// package per survey name, so getAppPackage selects no other file there.
        /// </summary>
        private static string DoDownloadPackage(SurveyInfo surveyInfo, bool getAppPackage, out Exception exception)
        {
            exception = null;
            string communicationAddress = string.Format("{0}://{1}:{2}", surveyInfo.Binding, surveyInfo.RemoteHost, surveyInfo.Port);
            string url = string.Format(ServiceNames.PackageAddress, communicationAddress) + "/DownloadPackage/" + Uri.EscapeDataString(surveyInfo.Name);
            string packageFileName = Path.GetTempFileName();

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (FileStream file = File.Create(packageFileName))
            {
                stream.CopyTo(file);
            }

            surveyInfo.PackageFileName = packageFileName;
            return packageFileName;
        }
    }

    public partial class DownloadPackageAsyncTask
    {
        /// <summary>
        /// The download itself is the one of the synchronous task.
        /// </summary>
        private static string DownloadPackage(SurveyInfo surveyInfo, bool getAppPackage, out Exception exception)
        {
            return DownloadPackageTask.DownloadPackage(surveyInfo, getAppPackage, out exception);
        }
    }
}
