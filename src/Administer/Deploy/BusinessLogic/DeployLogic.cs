/*
 * Handles the server side of instrument deployment. An uploaded package is written to a temp file
 * and its manifest is read. The package is then checked for data compatibility and for an existing
 * registration in another park or survey root. It is registered in the instrument configuration
 * with an Installing status and stored through the package manager; for parks with a run mode it
 * is also stored as an app package. Connected administer clients are then notified. Removal
 * deletes from the package store and then notifies; activation and deactivation only notify. The
 * factory methods are virtual so subclasses can swap the storage and configuration back ends, and
 * each call creates a new instance, so no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using File = System.IO.File;
using System.ServiceModel;
using System.Diagnostics;

using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.DataLayer;
using PritaNor.Blaise.Administer.Package;

using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Administer.Deploy.IServiceContract;
using PritaNor.Blaise.Administer.Deploy.Shared;
using PritaNor.Blaise.Administer.Notify.IServiceContract;
using PritaNor.Blaise.Administer.Notify.ClientProxy;
using PritaNor.Blaise.Security.ClientProxy;


namespace PritaNor.Blaise.Administer.Deploy.BusinessLogic
{
	public class DeployLogic : IDeployLogic
	{
		/// <summary>
		/// Selects which notify service call NotifyClient makes.
		/// </summary>
		protected enum NotifyOperation
		{
			Deployed,
			Removed,
			Activated,
			Deactivated
		}

		public DeployLogic()
		{
		}

		/// <summary>
		/// When overwriting this method you should supply your own sub class
		/// </summary>
		public virtual IInstrumentDeployPackageManager CreateDeployPackageManager()
		{
			return new InstrumentDeployPackageManager();
		}

		/// <summary>
		/// The base implementation accepts every meta. When an override returns false,
		/// DeployInstrument returns MetaIsInvalid and the download methods return an empty message.
		/// </summary>
		public virtual bool IsValid(InstrumentMeta meta)
		{
			return true;
		}

		/// <summary>
		/// ServerPark is checked before any proxy is built, because the server park proxy uses it
		/// to find the machines to notify. Any notify failure is logged and rethrown, so the
		/// calling operation fails even though its storage work has already been done.
		/// </summary>
		protected virtual void NotifyClient(NotifyOperation operation, InstrumentMeta meta)
		{
            if (string.IsNullOrEmpty(meta.ServerPark))
                throw new ArgumentException("Incomplete InstrumentMeta recieved", "ServerPark");

			try
			{
                INotifyService proxy = new NotifyServiceServerParkClientProxy();
	            switch (operation)
				{
					case NotifyOperation.Deployed:
	                    proxy.NotifyInstrumentDeployed(meta);
						break;
					case NotifyOperation.Removed:
						proxy.NotifyInstrumentRemoved(meta);
						break;
					case NotifyOperation.Activated:
						proxy.NotifyInstrumentActivated(meta);
						break;
					case NotifyOperation.Deactivated:
						proxy.NotifyInstrumentDeactivated(meta);
						break;
					default:
						throw new NotImplementedException(operation.ToString());
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError("Notify exception: {0}", ex.Message);
				throw;
			}
		}

		/// <summary>
		/// Returns early with NotInSamePark or NotInSameSurveyRoot when the instrument id is
		/// already registered elsewhere, DataIsInCompatible when the data check fails, and OK
		/// otherwise. A failure in notification is thrown rather than returned.
		/// </summary>
		public virtual EDeployResult DeployInstrument(InstrumentUploadMessage package)
		{
            if (IsValid(package.Meta))
			{
                // The park definition is only used further down to decide whether an app package
                // with pages must also be built.
                IServerParkDefinition parkDefinition = new PritaNor.Blaise.Administer.Deploy.BusinessLogic.ServerParkDefinitionLogic().ReadServerParkDefinition(package.Meta.ServerPark);

				// Save to disk
				string targetFile = Path.GetTempFileName();
				IO.SaveStreamToDisk(package.FileByteStream, targetFile);

                // Make/Retrieve Manifest
                Manifest manifest = IO.GetManifest(targetFile);

                // Example: a manifest with an empty SurveyRoot for instrument "ABC" gets the
                // survey root "ABC".
                string surveyRoot = manifest.RuntimeConfiguration.SurveyRoot;
                if (string.IsNullOrEmpty(surveyRoot))
                    surveyRoot = package.Meta.InstrumentName;

                EDeployResult result = EDeployResult.OK;

                // The Always and IncompatibleData overwrite modes skip the compatibility check
                // entirely. Any other mode deploys only when IsCompatible returns true.
                if ((manifest.DeploymentConfiguration.OverwriteDataFile == DataOverwriteMode.Always) ||
                    (manifest.DeploymentConfiguration.OverwriteDataFile == DataOverwriteMode.IncompatibleData) ||
                    IsCompatible(manifest))
                {
                    #region Check if instrument exists in other park or surveyroot
                    PritaNor.Blaise.Runtime.Configuration.BusinessLogic.InstrumentConfiguration config = null;

                    IInstrumentConfigurationLogic configurationLogic = CreateConfigurationLogic();

                    try
                    {
                        // A failing lookup is treated the same as an instrument that is not
                        // configured yet, so a first deployment passes the checks below.
                        config = configurationLogic.GetInstrumentConfiguration(manifest.Id) as PritaNor.Blaise.Runtime.Configuration.BusinessLogic.InstrumentConfiguration;
                    }
                    catch
                    {
                        config = null;
                    }

                    if (config != null)
                    {
                        // Comparisons are case-insensitive, so "Park1" and "PARK1" count as the
                        // same park. The temp file is removed before each early return.
                        if (string.Compare(config.ServerParkName, package.Meta.ServerPark, true) != 0)
                        {
                            File.Delete(targetFile);
                            return EDeployResult.NotInSamePark;
                        }

                        if (string.Compare(surveyRoot, config.SurveyRoot, true) != 0)
                        {
                            File.Delete(targetFile);
                            return EDeployResult.NotInSameSurveyRoot;
                        }
                    }
                    #endregion

                    // The configuration is written with status Installing before the package is
                    // stored.
                    ConfigureInstrument(package.Meta, surveyRoot);

					// The last argument is false for the plain package and true for the app
					// package saved further down.
					this.CreateDeployPackageManager().Save(package.Meta, targetFile, surveyRoot, false);

                    // Tabletstation, Portalstation, PortableSatellite, NativeSilverlightTest
                    string packageFileWithPages = null;
                    // App packages are only built for park definitions implementing IHasRunMode
                    // and for manifests not flagged WithoutPages.
                    if ((parkDefinition is IHasRunMode) && (manifest.WithoutPages == false))
                    {
                        // A failure while building or saving the app package is swallowed, so the
                        // plain package saved above still stands and deployment continues to
                        // notification.
                        try
                        {
                            packageFileWithPages = CreateAppPackage(manifest, targetFile);
                            this.CreateDeployPackageManager().Save(package.Meta, packageFileWithPages, surveyRoot, true);
                        }
                        catch (Exception)
                        {
                            // Ok, a valid instrument, but not created for App deploy. 
                            // Be silent and dont show any errors
                        }
                        finally
                        {
                            // File.Delete does not throw for a missing file, so the later delete
                            // of the same temp file does not fail.
                            File.Delete(targetFile);
                            if ((string.IsNullOrEmpty(packageFileWithPages) == false) && File.Exists(packageFileWithPages))
                            {
                                File.Delete(packageFileWithPages);
                            }
                        }
                    }

					// Notify clients (administers) connected
					NotifyClient(NotifyOperation.Deployed, package.Meta);
                }
                else
                {
                    result = EDeployResult.DataIsInCompatible;
                }
                File.Delete(targetFile);
                return result;
			}

			return EDeployResult.MetaIsInvalid;
		}

        /// <summary>
        /// Creates the app package for the given manifest.
        /// </summary>
        /// <param name="manifest"></param>
        /// <param name="packageFile"></param>
        /// <returns></returns>
        private string CreateAppPackage(Manifest manifest, string packageFile)
        {
            // Returns null for a null manifest, otherwise the path of the app package file
            // produced by IO.
            string appPackage = null;

            if (manifest != null)
            {
                appPackage = IO.CreateAppPackage(manifest, packageFile);
                return appPackage;
            }
            return appPackage;
        }

		/// <summary>
		/// Sends a deployed notification to one given server rather than to a whole park, after
		/// confirming the instrument exists in the package store by name. It uses a service token
		/// from the token provider. Errors are logged with the full exception text and rethrown.
		/// </summary>
		public virtual void DeployInstrument(InstrumentMeta meta, IServerDefinition target)
		{
			InstrumentDownloadMessage package = CreateDeployPackageManager().GetByInstrumentName(meta.InstrumentName);
			if (package == null)
				throw new ArgumentOutOfRangeException("meta", "unable to locate instrument to deploy");

			try
			{
                INotifyService proxy = new PritaNor.Blaise.Administer.Notify.ClientProxy.
                    NotifyServiceClientSuperProxy(target.Name, target.Port,
                    PritaNor.Blaise.Security.ClientProxy.TokenProvider.GetServiceToken());
                proxy.NotifyInstrumentDeployed(meta);
			}
			catch (Exception e)
			{
				Trace.TraceError("DeployInstrument for {0} failed with {1}{2}{3}", 
					target.Name, e.Message, Environment.NewLine, e.ToString());
				throw;
			}
		}

		public virtual InstrumentConfiguration CreateInstrumentConfiguration()
		{
			return new InstrumentConfiguration();
		}

		public virtual IInstrumentConfigurationLogic CreateConfigurationLogic()
		{
			return new ConfigurationLogic();
		}

		/// <summary>
		/// Reuses an existing configuration found by InstrumentId and only resets its status. An
		/// existing entry keeps its survey root, file names and park. A new entry gets the
		/// placeholder text "INSTALLATION IN PROGRESS" for every file and setting name until
		/// installation fills them in.
		/// </summary>
		public virtual void ConfigureInstrument(InstrumentMeta meta, string surveyRoot)
		{
            InstrumentConfiguration configuration = null;

			IInstrumentConfigurationLogic configurationLogic = CreateConfigurationLogic(); 

			try
			{
				// Lookup errors are treated as "no configuration yet", so a new one is created
				// rather than the deployment failing.
				configuration = configurationLogic.GetInstrumentConfiguration(meta.InstrumentId) as InstrumentConfiguration;
			}
			catch
			{
				configuration = null;
			}

			if (configuration == null)
			{
				configuration = CreateInstrumentConfiguration();

				configuration.InstrumentName = meta.InstrumentName;
				configuration.InstrumentId = meta.InstrumentId;
				configuration.InstallDate = meta.InstallDate;
				configuration.SurveyRoot = surveyRoot;

				configuration.MetaFileName = "INSTALLATION IN PROGRESS";
				configuration.DataFileName = "INSTALLATION IN PROGRESS";
				configuration.OldMetaFileName = "INSTALLATION IN PROGRESS";
				configuration.ResourceFileName = "INSTALLATION IN PROGRESS";
				configuration.InitialLayoutSetGroupName = "INSTALLATION IN PROGRESS";
				configuration.InitialDataEntrySettingsName = "INSTALLATION IN PROGRESS";
				configuration.StartPageFileName = "INSTALLATION IN PROGRESS";
				configuration.SilverlightApplicationFileName = "INSTALLATION IN PROGRESS";

                configuration.ServerParkName = meta.ServerPark;
			}

			// Always set the status to installing.
			configuration.Status = "Installing";

			try
			{
				// Save to config
				configurationLogic.SetInstrumentConfiguration(configuration);
			}
			catch (Exception e)
			{
				Trace.TraceError("Configurationlogic exception: {0}", e.Message);
				throw;
			}
		}

        /// <summary>
        /// Unlike the lookups in DeployInstrument and ConfigureInstrument, a failing lookup here is
        /// rethrown rather than treated as absent. An instrument with no stored configuration is
        /// always compatible. Otherwise, each existing mode must be present in the incoming
        /// manifest with a matching checksum.
        /// </summary>
        public virtual bool IsCompatible(Manifest manifest)
        {
            IInstrumentConfigurationLogic configurationLogic = CreateConfigurationLogic();
            IInstrumentConfiguration configuration = null;
            try
            {
                configuration = configurationLogic.GetInstrumentConfiguration(manifest.Id);
            }
            catch (Exception e)
            {
                Trace.TraceError("Configurationlogic exception: {0}", e.Message);
                throw;
            }

            // Not existing, then it is compatbile
            if (configuration == null)
            {
                return true;
            }

            // Mode check
            if ((manifest.Modes != null) && (manifest.Modes.Count > 0))
            {
                // Incoming has modes
                if (configuration.Modes.Count > manifest.Modes.Count)
                {
                    // existing has more - bad!
                    return false;
                }
                else if (configuration.Modes.Count == 0)
                {
                    // Check fallback - existing update does not have modes, 
                    // so compare first incoming mode with the existing (== default)
                    return IsSameChecksum(configuration.DataChecksum, manifest.Modes[0].DataChecksum);
                }
                else
                {
                    // Both incoming and existing have modes
                    foreach (Runtime.Configuration.BusinessLogic.Mode mode in configuration.Modes)
                    {
                        // Names match case-insensitively. An existing mode missing from the
                        // manifest, or one with a differing checksum, makes the whole check fail.
                        var newManifestMode = manifest.Modes.Find(m => m.Name.Equals(mode.Name, StringComparison.OrdinalIgnoreCase));
                        if ((newManifestMode == null) || (IsSameChecksum(newManifestMode.DataChecksum, mode.DataChecksum) == false))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            else
            {
                // Incoming does not have modes - first check existing
                if (configuration.Modes.Count > 0)
                {
                    // Existing has modes - bad!
                    return false;
                }
                else
                {
                    // Incoming and existing do not have modes - check DataChecksum
                    return IsSameChecksum(configuration.DataChecksum, manifest.DataCheckSum);
                }
            }
        }

        private static bool IsSameChecksum(string first, string second)
        {
            // A null or empty checksum on either side counts as a match; for example, "" against
            // "X" returns true. Only two non-empty strings are compared, and that comparison is
            // ordinal and case-sensitive.
            return (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(second) || first.Equals(second));
        }

		public virtual void RemoveInstrument(InstrumentMeta instrument)
		{
			// The package is deleted before notification, so a notify failure surfaces after the
			// removal has already happened.
			CreateDeployPackageManager().Delete(instrument);

			// Notify clients (administers) connected
			NotifyClient(NotifyOperation.Removed, instrument);
		}

		public virtual List<InstrumentMeta> GetListOfInstruments()
		{
			return CreateDeployPackageManager().GetAllInstrumentNames();
		}

        /// <summary>
        /// Looks up by InstrumentId first when one is given, then falls back to InstrumentName. The
        /// result can be null when neither lookup finds anything, while an invalid meta yields an
        /// empty message instead.
        /// </summary>
        public virtual InstrumentDownloadMessage GetInstrumentAppPackage(InstrumentDownloadRequestMessage request)
        {
            if (IsValid(request.Meta))
            {
                InstrumentDownloadMessage message = null;

                if (string.IsNullOrEmpty(request.Meta.InstrumentId) == false)
                {
                    message = this.CreateDeployPackageManager().GetAppPackageByInstrumentId(request.Meta.InstrumentId);
                }
                if (message == null)
                {
                    message = this.CreateDeployPackageManager().GetAppPackageByInstrumentName(request.Meta.InstrumentName);
                }
                return message;
            }

            return new InstrumentDownloadMessage();
        }

		public virtual InstrumentDownloadMessage GetInstrument(InstrumentDownloadRequestMessage request)
		{
			if (IsValid(request.Meta))
			{
				InstrumentDownloadMessage message = null;

				if (string.IsNullOrEmpty(request.Meta.InstrumentId) == false)
				{
					message = this.CreateDeployPackageManager().GetByInstrumentId(request.Meta.InstrumentId);
				}
				if (message == null)
				{
					message = this.CreateDeployPackageManager().GetByInstrumentName(request.Meta.InstrumentName);
				}
				return message;
			}

			return new InstrumentDownloadMessage();
		}

		public virtual void DeactivateInstrument(InstrumentMeta instrument)
		{
			NotifyClient(NotifyOperation.Deactivated, instrument);
		}

		public virtual void ActivateInstrument(InstrumentMeta instrument)
		{
			NotifyClient(NotifyOperation.Activated, instrument);
		}

        /// <summary>
        /// RootFolder is keyed by upper-case park names, and Item1 of the entry is the path
        /// returned. An unknown park falls back to the LOCALDEVELOPMENT entry, and to an empty
        /// string when that entry is absent too.
        /// </summary>
        public virtual string GetSurveyPath(string serverparkname)
        {
            string networkPath = serverparkname.ToUpper();
            if (InstrumentDeployPackageManager.RootFolder.ContainsKey(networkPath))
                return InstrumentDeployPackageManager.RootFolder[networkPath].Item1;

            // Else - fallback to local development (if serverpark is wrong)
            networkPath = "LocalDevelopment".ToUpper();
            if (InstrumentDeployPackageManager.RootFolder.ContainsKey(networkPath))
                return InstrumentDeployPackageManager.RootFolder[networkPath].Item1;

            return string.Empty;
        }

        /// <summary>
        /// Passes the role straight to the package manager. Unlike the other members this method is
        /// not virtual.
        /// </summary>
        public List<InstrumentMeta> GetCatiInstruments(string role)
        {
            return CreateDeployPackageManager().GetCatiInstruments(role);
        }

    }
}
