/*
 * Downloads a survey package and installs it locally, reporting progress through the
 * OnDisplayProgressMessage event. ExecuteWithCheck asks the user first and then calls
 * ExecuteAsync. Execute and ExecuteAsync fill the survey's connection details from
 * ConfigurationManager and start a download task. That task calls HandlePackageDownloadComplete,
 * which does its work on the UI thread. The handler validates the downloaded file, reads its
 * manifest, and either installs at once or asks before replacing a copy already installed on the
 * client. If the server reports an invalid access token, the tokens are refreshed and the download
 * is retried. Install-kind messages mark a start with Progress 1 when they carry text, and an end
 * with Progress 100 when they do not.
 */
using System;
using System.IO;
using System.Net;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V7.App;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Package;
using PritaNor.Blaise.Shared.App;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.DataContract.Tokens;
using PritaNor.Blaise.Security.Tokens.ClientProxy;
using SurveyInfo = PritaNor.Blaise.Shared.App.SurveyInfo;
using File = System.IO.File;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    public class InstallSurveyTask
    {
        private Activity _activity;
        private SurveyInfo _surveyInfo;
        /// <summary>
        /// Set by the download callback and read by InstallSurveyLocal, including a later run from
        /// the replace dialog. InstallSurveyLocal resets it to null after every install attempt,
        /// whether it succeeds or fails.
        /// </summary>
        private string _packageTempFilename;

        /// <summary>
        /// Raised only through DisplayMessage, on the UI thread. Nothing is raised while there are
        /// no subscribers.
        /// </summary>
        public event EventHandler<ProgressMessageEventArgs> OnDisplayProgressMessage;
        
        public InstallSurveyTask(Activity activity, SurveyInfo surveyInfo)
        {
            _activity = activity;
            _surveyInfo = surveyInfo;
        }

        /// <summary>
        /// The positive button starts ExecuteAsync. The negative button reports the cancellation as
        /// a Success-kind message. The dialog is cancelable, so dismissing it with Back runs
        /// neither delegate.
        /// </summary>
        public void ExecuteWithCheck()
        {
            var dialog = new Android.Support.V7.App.AlertDialog.Builder(_activity, Resource.Style.AppCompatAlertDialogStyle);
            dialog.SetTitle($"{_activity.GetString(Resource.String.dlgTitleInstallSurvey)} {_surveyInfo.Name}");
            dialog.SetMessage(_activity.GetString(Resource.String.dlgMsgInstallSurveyQuestion));
            dialog.SetPositiveButton(_activity.GetString(Resource.String.btnPositive), delegate
            {
                ExecuteAsync();
            });
            dialog.SetNegativeButton(_activity.GetString(Resource.String.btnNegative), delegate
            {
                DisplayMessage(_activity.GetString(Resource.String.msgActionCancelled), MessageDisplayKind.Success);
            });
            dialog.SetCancelable(true);
            dialog.SetIcon(Resource.Drawable.ic_alerts_and_states_warning);
            dialog.Show();
            
        }       
        
        /// <summary>
        /// The synchronous variant uses DownloadPackageTask and passes true for all three flags.
        /// ExecuteAsync passes true, false, false and the survey instead.
        /// </summary>
        public void Execute()
        {
            try
            {
                // The interpolation only wraps the resource string. string.Format then fills any
                // {0} placeholder in it with the survey name.
                DisplayMessage(
                        string.Format($"{_activity.GetString(Resource.String.WriteBlaiseCasesDownload)}",
                        _surveyInfo.Name), MessageDisplayKind.Success);
                
                DisplayMessage("Installing survey", MessageDisplayKind.Install);

                // These assignments overwrite whatever host, port and binding the survey already
                // had with the configured values.
                _surveyInfo.RemoteHost = ConfigurationManager.HostAddress;
                _surveyInfo.Port = ConfigurationManager.ManagementCommunicationPort;
                _surveyInfo.Binding = ConfigurationManager.ExternalBinding;
                var task = new DownloadPackageTask(_surveyInfo);
                task.Execute(HandlePackageDownloadComplete, true, true, true);
                
            }
            catch (Exception ex)
            {
                // The install progress is ended with a null message before the error is shown, so
                // the progress indicator does not stay open. The error text is the formatted
                // resource, a carriage return, and the exception message.
                DisplayMessage(null, MessageDisplayKind.Install);
                DisplayMessage($"{string.Format(_activity.GetString(Resource.String.msgUnableInstallSurvey), _surveyInfo.Name)}\r{ex.Message}",
                    MessageDisplayKind.Error);
            }
        }

        public void ExecuteAsync()
        {
            try
            {
                DisplayMessage(
                        string.Format($"{_activity.GetString(Resource.String.WriteBlaiseCasesDownload)}",
                        _surveyInfo.Name), MessageDisplayKind.Success);
                
                DisplayMessage("Installing survey", MessageDisplayKind.Install);

                _surveyInfo.RemoteHost = ConfigurationManager.HostAddress;
                _surveyInfo.Port = ConfigurationManager.ManagementCommunicationPort;
                var t = ConfigurationManager.ExternalBinding;
                _surveyInfo.Binding = t;
                var task = new DownloadPackageAsyncTask(_surveyInfo);
                // The retry in the download callback passes its overwriteExisting and
                // calledFromOutside values in the same positions as the two false arguments here.
                task.ExecuteAsync(HandlePackageDownloadComplete, true, false, false, _surveyInfo);

            }
            catch (Exception ex)
            {
                DisplayMessage(null, MessageDisplayKind.Install);
                DisplayMessage($"{string.Format(_activity.GetString(Resource.String.msgUnableInstallSurvey), _surveyInfo.Name)}\r{ex.Message}",
                    MessageDisplayKind.Error);
            }
        }
         
        /// <summary>
        /// Success is judged by whether filename names an existing, non-empty file. All work runs
        /// inside RunOnUiThread, and any exception thrown there ends the progress and shows the
        /// unable-to-install message.
        /// </summary>
        private void HandlePackageDownloadComplete(bool result, bool overwriteExisting, bool calledFromOutside, string filename, bool getAppPackage, Exception exception, SurveyInfo surveyInfo)
        {
            // Overwrite existing - install survey irrespective of availablility of existing survey
            // Not overwrite exiting - we do not install again if surveystate is already Downlaodable

            _packageTempFilename = filename;

            _activity.RunOnUiThread(() =>
            {
                try
                {
                    if ((_packageTempFilename != null) && File.Exists(_packageTempFilename)) {
                        var fi = new FileInfo(_packageTempFilename);
                        // A zero-length package throws here, which lands in the catch at the
                        // bottom of the lambda.
                        if (fi.Length==0)
                        {
                            throw new ApplicationException("File " + _packageTempFilename + " empty");
                        }
                        // The manifest is used only for its Name, in the replace-survey dialog.
                        var manifest = AdminLogic.ReadManifest(_packageTempFilename);

                        // If the download left RemoteHost empty, it is filled again from the
                        // configured host address.
                        if (string.IsNullOrEmpty(_surveyInfo.RemoteHost))
                        {
                            _surveyInfo.RemoteHost = ConfigurationManager.HostAddress;
                        }

                        if (overwriteExisting)
                        {
                            InstallSurveyLocal();
                        }
                        else
                        {
                            // Check if Installed survey exists
                            // If it does exist, it was already downloaded to local phone
                            var x = AdminLogic.Instance.Surveys.FindAll(ss => (ss.SurveyState == SurveyState.InstalledOnClient) && (ss.Id == _surveyInfo.Id));
                            if ((x != null) && x.Count > 0)
                            {
                                CanInstallSurveyDialog(manifest);
                            }
                            else
                            {
                                InstallSurveyLocal();
                            }
                        }

                    } else
                    {
                        // The progress is ended here, before the failure is examined. This also
                        // holds for the token-refresh retry below, which starts without a new
                        // start message.
                        DisplayMessage(null, MessageDisplayKind.Install);
                        if (exception is WebException)
                        {
                            var _exception = exception as WebException;
                            // The error body is read only when the WebException carries a
                            // response. Otherwise the text stays empty and the generic error path
                            // is taken.
                            var readToEnd = _exception.Response != null
                                ? new StreamReader(_exception.Response.GetResponseStream()).ReadToEnd()
                                : string.Empty;
                            if (readToEnd.Contains("access_token_invalid"))
                            {
                                // The token refresh uses the binding, host and port of the
                                // surveyInfo passed to this callback. The retry then downloads
                                // again with the same callback, so a second failure is handled by
                                // this same code.
                                var refreshResponse = new SecurityTokenServiceClientProxy(surveyInfo.Binding, surveyInfo.RemoteHost, surveyInfo.Port)
                                    .RefreshToken(new RefreshTokenRequest { RefreshToken = BlaiseTokens.Current.RefreshToken });
                                BlaiseTokens.Current.UpdateTokens(refreshResponse.AccessToken, refreshResponse.RefreshToken);
                                var task = new DownloadPackageAsyncTask(_surveyInfo);
                                task.ExecuteAsync(HandlePackageDownloadComplete, true, overwriteExisting, calledFromOutside, _surveyInfo);
                            }
                            else
                            {
                                // If the exception has no message, or there is no exception at
                                // all, a generic unable-to-install text with the survey name is
                                // shown instead.
                                if (exception!=null && !string.IsNullOrEmpty(exception.Message))
                                {
                                    DisplayMessage(exception.Message, MessageDisplayKind.Error);
                                }
                                else
                                {
                                    DisplayMessage(string.Format(_activity.GetString(Resource.String.msgUnableInstallSurvey), _surveyInfo.Name),
                                        MessageDisplayKind.Error);
                                }
                            }
                        }
                        else
                        {
                            if (exception != null && !string.IsNullOrEmpty(exception.Message))
                            {
                                DisplayMessage(exception.Message, MessageDisplayKind.Error);
                            }
                            else
                            {
                                DisplayMessage(string.Format(_activity.GetString(Resource.String.msgUnableInstallSurvey), _surveyInfo.Name),
                                    MessageDisplayKind.Error);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    DisplayMessage(null, MessageDisplayKind.Install);
                    DisplayMessage($"{string.Format(_activity.GetString(Resource.String.msgUnableInstallSurvey), _surveyInfo.Name)}\r{ex.Message}",
                        MessageDisplayKind.Error);
                } 
            });
        }

        /// <summary>
        /// The dialog cannot be cancelled, so the user must choose. Yes installs from the stored
        /// temporary file. No removes the install notification, ends the progress and reports the
        /// cancellation with the manifest's name as an Error-kind message.
        /// </summary>
        private void CanInstallSurveyDialog(Manifest manifest)
        {
            var dialog = new Android.App.AlertDialog.Builder(_activity, Resource.Style.AppCompatAlertDialogStyle);
            dialog.SetTitle($"{_activity.GetString(Resource.String.dlgTitleInstallReplaceSurvey)} {manifest.Name}");
            dialog.SetMessage(_activity.GetString(Resource.String.dlgMsgCanInstallQuestion));
            dialog.SetPositiveButton(_activity.GetString(Resource.String.btnPositive), delegate
            {
                InstallSurveyLocal();
            });
            dialog.SetNegativeButton(_activity.GetString(Resource.String.btnNegative), delegate
            {
                // Declining removes the install-survey notification.
                Notifications.CancelNotification(_activity, Constants.NOTIFICATION_INSTALLSURVEY_ID);
                DisplayMessage(null, MessageDisplayKind.Install);
                DisplayMessage($"{_activity.GetString(Resource.String.msgActionCancelled)} {manifest.Name}",
                    MessageDisplayKind.Error);
            });
            dialog.SetCancelable(false);
            dialog.SetIcon(Resource.Drawable.ic_alerts_and_states_warning);
            dialog.Show();
        }

        /// <summary>
        /// Shows a new Install start message and then installs from _packageTempFilename.
        /// </summary>
        private void InstallSurveyLocal()
        {
            try
            {
                
                DisplayMessage("Installing survey", MessageDisplayKind.Install);

                var res = AdminLogic.Instance.InstallSurvey(_surveyInfo, _packageTempFilename);

                // Only a null result from InstallSurvey is handled as success. On success the host
                // is cleared and the state is set to InstalledOnClient, which makes GetIconResId
                // return the downloadable icon.
                if (res == null)
                {
                    _surveyInfo.Host = string.Empty;
                    _surveyInfo.SurveyState = SurveyState.InstalledOnClient;

                    var pendingIntent = _surveyInfo.CreateIntent(_activity);

                    DisplayMessage(null, MessageDisplayKind.Install);
                    DisplayMessage(
                        string.Format(_activity.GetString(Resource.String.msgInstalledSurvey), _surveyInfo.Name),
                        MessageDisplayKind.Success);
                }
                
            }
            catch (Exception ex)
            {
                // On failure, all of this activity's notifications are cancelled before the error
                // is shown.
                Notifications.CancelAll(_activity);
                DisplayMessage(null, MessageDisplayKind.Install);
                DisplayMessage($"{string.Format(_activity.GetString(Resource.String.msgUnableInstallSurvey), _surveyInfo.Name)}\r{ex.Message}",
                    MessageDisplayKind.Error);
            }
            _packageTempFilename = null;
        }

        /// <summary>
        /// The handler is copied to a local before the null check, so it cannot change between the
        /// check and the invoke. Success, Error and Information messages are passed on unchanged.
        /// An Install message with text reports Progress 1, and a null or empty one reports
        /// Progress 100 with no message. Any other kind raises nothing.
        /// </summary>
        private void DisplayMessage(string message, MessageDisplayKind displayKind = MessageDisplayKind.Install)
        {
            var progressMessageHandler = OnDisplayProgressMessage;
            if (progressMessageHandler != null)
            {
                _activity.RunOnUiThread(
                    delegate
                    {
                        switch (displayKind)
                        {
                            case MessageDisplayKind.Success:
                            case MessageDisplayKind.Error:
                            case MessageDisplayKind.Information:
                                progressMessageHandler.Invoke(this,
                                    new ProgressMessageEventArgs { Message = message, DisplayKind = displayKind });
                                break;
                            case MessageDisplayKind.Install:
                                if (!string.IsNullOrEmpty(message))
                                {
                                    //Register that a task has started
                                    progressMessageHandler.Invoke(this,
                                        new ProgressMessageEventArgs
                                        {
                                            Message = message,
                                            Progress = 1,
                                            DisplayKind = displayKind
                                        });
                                }
                                else
                                {
                                    //Register that a task has ended. The progress message is used
                                    //to indicate the task has ended.
                                    progressMessageHandler.Invoke(this,
                                        new ProgressMessageEventArgs
                                        {
                                            Progress = 100,
                                            DisplayKind = displayKind
                                        });
                                }
                                break;
                        }
                    });
            }
        }
    }
}
