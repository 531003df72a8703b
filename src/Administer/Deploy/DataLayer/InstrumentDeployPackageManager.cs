/*
 * Serves instrument package files (Name.bpkg and Name.app.bpkg) stored under a per-server-park
 * root folder. GetRootFolder picks that root from the shared static RootFolder map, then from its
 * "LocalDevelopment" entry, then from the DeployFolder app setting plus "Settings". The lookup
 * methods read an instrument's configuration through ConfigurationLogic, copy it into an
 * InstrumentMeta, and open a read stream on root\SurveyRoot\package. Save copies an uploaded temp
 * file into that same location after a containment check, and Delete removes both package kinds;
 * activation calls only change configuration, not files.
 */
namespace PritaNor.Blaise.Administer.Deploy.DataLayer
{
    using PritaNor.Blaise.Shared.AssemblyConfiguration;
    using System;
    using System.Reflection;
    using System.IO;
	using Administer.DataContract.Deploy;
    using Runtime.Configuration.BusinessLogic;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// InstrumentDeployPackageManager
    /// </summary>
    public class InstrumentDeployPackageManager : IInstrumentDeployPackageManager
    {
        /// <summary>
        /// App setting key holding the base deploy folder, read by the last fallback in
        /// GetRootFolder.
        /// </summary>
        internal const string _deployFolderKey = "DeployFolder";
        /// <summary>
        /// Runs once before any member of the type is used, so RootFolder starts as an empty map
        /// rather than null; code that assigns the public setter to null would make every
        /// GetRootFolder call throw.
        /// </summary>
        static InstrumentDeployPackageManager()
        {
            // Maps an upper-cased server park name to a tuple whose first item is the folder path;
            // the second item is not read here.
            RootFolder = new Dictionary<string, Tuple<string, int>>();
        }

        /// <summary>
        /// To share boilerplate folder location from Administeration components
        /// </summary>
        public static Dictionary<string, Tuple<string, int>> RootFolder { get; set; }

        /// <summary>
        /// Gets or sets the calling assembly.
        /// </summary>
        /// <value>
        /// The calling assembly.
        /// </value>
        public virtual Assembly CallingAssembly
        {
            get
            {
                // Assembly.GetEntryAssembly can return null when the process was started by
                // unmanaged code, and that null is passed on to the configuration reader.
                var platform = (Assembly.GetEntryAssembly());

                return platform;
            }
        }

        /// <summary>
        /// Builds a fresh reader over CallingAssembly on each call; GetRootFolder uses it only when
        /// neither dictionary entry matches.
        /// </summary>
        public virtual IConfigurationFileReader CreateConfigurationFileReader()
        {
            return new ConfigurationFileReader(CallingAssembly);
        }

        /// <summary>
        /// Gets the root folder.
        /// </summary>
        /// <returns>Root folder</returns>
        public virtual string GetRootFolder(string serverPark)
        {
            // The dictionary uses its default case-sensitive comparer, so entries must be stored
            // upper-cased to be found; "Gusty" is looked up as "GUSTY". A null serverPark throws
            // here.
            var key = serverPark.ToUpper();
            if (RootFolder.ContainsKey(key))
            {
                return RootFolder[key].Item1;
            }
            else
            {
                // Second choice: the entry stored under "LOCALDEVELOPMENT" serves every park that
                // has no entry of its own.
                key = "LocalDevelopment".ToUpper();
                if (RootFolder.ContainsKey(key))
                {
                    return RootFolder[key].Item1;
                }
                // Last resort, shared by all parks: a DeployFolder setting of C:\Deploy yields
                // C:\Deploy\Settings.
                return Path.Combine(this.CreateConfigurationFileReader().GetAppSettingsValue(_deployFolderKey), "Settings");
            }
        }


        /// <summary>
        /// Projects every instrument configuration into InstrumentMeta, dropping null entries; no
        /// files are touched.
        /// </summary>
        public List<InstrumentMeta> GetAllInstrumentNames()
        {
            return ((IInstrumentConfigurationLogic)new ConfigurationLogic()).GetAllInstruments()
                .ToList()
                .Where(x => x != null)
                .Select(x => new InstrumentMeta
                {
                    InstrumentId = x.InstrumentId,
                    InstrumentName = x.InstrumentName,
                    ServerPark = x.ServerParkName,
                    Status = x.Status,
                    InstallDate = x.InstallDate
                })
                .ToList();
        }

        /// <summary>
        /// Returns null when no configuration has that name; otherwise File.OpenRead throws if the
        /// package is missing, and the caller owns the returned stream and must dispose it.
        /// </summary>
        public  InstrumentDownloadMessage GetByInstrumentName(string instrumentName)
        {
            var response = new InstrumentDownloadMessage();

            IInstrumentConfigurationLogic config = new ConfigurationLogic();
            var instrument = config.GetInstrumentConfigurationByName(instrumentName);

            if (instrument == null)
            {
                return null;
            }

            response.Meta = new InstrumentMeta()
            {
                InstrumentId = instrument.InstrumentId,
                InstrumentName = instrument.InstrumentName,
                ServerPark = instrument.ServerParkName,
                Status = instrument.Status,
                InstallDate = instrument.InstallDate
            };

            var rootFolder = this.GetRootFolder(instrument.ServerParkName);

            // With root C:\Deploy\Settings, SurveyRoot "Surveys" and name "OPN" this opens
            // C:\Deploy\Settings\Surveys\OPN.bpkg; an absolute SurveyRoot makes Path.Combine
            // discard the root.
            var filePath = Path.Combine(Path.Combine(rootFolder, instrument.SurveyRoot), string.Format("{0}{1}", instrument.InstrumentName, ".bpkg"));

            response.FileByteStream = File.OpenRead(filePath);

            return response;
        }

        /// <summary>
        /// Same as GetByInstrumentName but the configuration is found by id.
        /// </summary>
        public  InstrumentDownloadMessage GetByInstrumentId(string instrumentId)
        {
            var response = new InstrumentDownloadMessage();

            IInstrumentConfigurationLogic config = new ConfigurationLogic();
            var instrument = config.GetInstrumentConfiguration(instrumentId);

            if (instrument == null)
            {
                return null;
            }

            response.Meta = new InstrumentMeta()
            {
                InstrumentId = instrument.InstrumentId,
                InstrumentName = instrument.InstrumentName,
                ServerPark = instrument.ServerParkName,
                Status = instrument.Status,
                InstallDate = instrument.InstallDate
            };

            var rootFolder = this.GetRootFolder(instrument.ServerParkName);

            var filePath = Path.Combine(Path.Combine(rootFolder, instrument.SurveyRoot), string.Format("{0}{1}", instrument.InstrumentName, ".bpkg"));

            response.FileByteStream = File.OpenRead(filePath);

            return response;
        }

        /// <summary>
        /// App-package variant of GetByInstrumentId, opening Name.app.bpkg instead of Name.bpkg.
        /// </summary>
        public  InstrumentDownloadMessage GetAppPackageByInstrumentId(string instrumentId)
        {
            var response = new InstrumentDownloadMessage();
            IInstrumentConfigurationLogic config = new ConfigurationLogic();

            var instrument = config.GetInstrumentConfiguration(instrumentId);

            if (instrument == null)
            {
                return null;
            }

            response.Meta = new InstrumentMeta()
            {
                InstrumentId = instrument.InstrumentId,
                InstrumentName = instrument.InstrumentName,
                ServerPark = instrument.ServerParkName,
                Status = instrument.Status,
                InstallDate = instrument.InstallDate
            };

            var rootFolder = this.GetRootFolder(instrument.ServerParkName);
            var filePath = Path.Combine(Path.Combine(rootFolder, instrument.SurveyRoot), string.Format("{0}{1}", instrument.InstrumentName, ".app.bpkg"));

            response.FileByteStream = File.OpenRead(filePath);

            return response;
        }

        /// <summary>
        /// Writes the package to root\surveyRoot and returns the full destination path. The file
        /// name comes from meta.InstrumentName and the root from meta.ServerPark, so the caller
        /// must fill both; a null meta throws.
        /// </summary>
        public string Save(InstrumentMeta meta, string tempFileName, string surveyRoot, bool isAppPackage = false)
        {

            var instrumentName = meta.InstrumentName;
            var instrumentId = meta.InstrumentId;
            var serverParkName = meta.ServerPark;


            var rootFolder = this.GetRootFolder(serverParkName);
            var path = Path.Combine(rootFolder, surveyRoot);
            string file = null;

            if (isAppPackage)
            {
                // Produces "OPN.app.bpkg", the same name the app-package readers and Delete look
                // for.
                file = Path.Combine(path, string.Format("{0}.app{1}", instrumentName, ".bpkg"));
            }
            else
            {
                file = Path.Combine(path, string.Format("{0}{1}", instrumentName, ".bpkg"));
            }

            // Rejects a surveyRoot or name that resolves outside the root, for example "..\Other"
            // or an absolute path elsewhere, before anything is created or deleted.
            if (!IsInsideFolder(rootFolder, path) || !IsInsideFolder(rootFolder, file))
            {
                throw new ArgumentException("The instrument package location must be inside the server park folder.");
            }

            // File.Delete does not fail when the file is absent, and File.Copy without overwrite
            // throws if the target exists, so the delete must come first. The catch rethrows the
            // original exception unchanged.
            try
            {
                // We need to make sure that we do have the directory to update. Although we recommend to pre create the serving locations.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // Make sure we do have a clean install.
                File.Delete(file);

                // Copy the file to the folder.
                File.Copy(tempFileName, file);
            }
            catch (Exception)
            {
                throw;
            }

            return file;
        }

        /// <summary>
        /// Resolves both paths with GetFullPath (relative ones against the current directory, empty
        /// ones as the current directory) and appends a separator, so the candidate itself counts
        /// as inside the base. The ordinal comparison is case-sensitive, so the same folder spelled
        /// with different letter case is treated as outside.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string candidate)
        {
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                basePath += Path.DirectorySeparatorChar;
            }

            var fullPath = Path.GetFullPath(string.IsNullOrEmpty(candidate) ? "." : candidate);
            if (!fullPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                fullPath += Path.DirectorySeparatorChar;
            }

            // The trailing separator prevents prefix false matches: C:\Root2\ does not start with
            // C:\Root\.
            return fullPath.StartsWith(basePath, StringComparison.Ordinal);
        }

        /// <summary>
        /// Does nothing when the id has no configuration. The root comes from the argument's
        /// ServerPark, while the folder and name come from the stored configuration.
        /// </summary>
        public  void Delete(InstrumentMeta instrument)
        {
            var config = new ConfigurationLogic();
            var instrumentConfig = config.GetInstrumentConfiguration(instrument.InstrumentId);

            if (instrumentConfig != null)
            {
                var path = Path.Combine(this.GetRootFolder(instrument.ServerPark), instrumentConfig.SurveyRoot);
                var file = instrumentConfig.InstrumentName + ".bpkg";
                var fileFullpath = Path.Combine(path, file);

                if (!File.Exists(fileFullpath))
                {
                    // If we don't find the file on the surveyroot we check to see if we have the file 
                    // on the configuration root
                    if (Path.IsPathRooted(instrumentConfig.MetaFileName))
                    {
                        // Falls back to the folder holding the rooted meta file; a relative
                        // MetaFileName leaves the survey-root path in place, and nothing is
                        // deleted if that file is missing too.
                        fileFullpath = Path.Combine(Path.GetDirectoryName(instrumentConfig.MetaFileName), file);
                    }
                }

                if (File.Exists(fileFullpath))
                {
                    File.Delete(fileFullpath);
                }

                // ChangeExtension turns X\OPN.bpkg into X\OPN.app.bpkg, so the app package is
                // removed from whichever folder was chosen above, even when no .bpkg was found.
                var fileAppPackage = Path.ChangeExtension(fileFullpath, "app.bpkg");
                if (File.Exists(fileAppPackage))
                {
                    File.Delete(fileAppPackage);
                }
            }
        }

        /// <summary>
        /// Changes only the instrument's configuration state; package files stay on disk.
        /// </summary>
        public virtual void DeactivateInstrument(string instrumentId)
        {
            (new ConfigurationLogic() as IInstrumentConfigurationLogic).DeactivateInstrument(instrumentId);
        }

        public virtual void ActivateInstrument(string instrumentId)
        {
            (new ConfigurationLogic() as IInstrumentConfigurationLogic).ActivateInstrument(instrumentId);
        }


        /// <summary>
        /// App-package variant of GetByInstrumentName; returns null for an unknown name, and the
        /// stream belongs to the caller.
        /// </summary>
        public  InstrumentDownloadMessage GetAppPackageByInstrumentName(string instrumentName)
        {
            var response = new InstrumentDownloadMessage();
            IInstrumentConfigurationLogic config = new ConfigurationLogic();

            var instrument = config.GetInstrumentConfigurationByName(instrumentName);

            if (instrument == null)
            {
                return null;
            }

            response.Meta = new InstrumentMeta()
            {
                InstrumentId = instrument.InstrumentId,
                InstrumentName = instrument.InstrumentName,
                ServerPark = instrument.ServerParkName,
                Status = instrument.Status,
                InstallDate = instrument.InstallDate
            };

            var rootFolder = this.GetRootFolder(instrument.ServerParkName);
            var filePath = Path.Combine(Path.Combine(rootFolder, instrument.SurveyRoot), string.Format("{0}{1}", instrument.InstrumentName, ".app.bpkg"));

            response.FileByteStream = File.OpenRead(filePath);

            return response;
        }

        /// <summary>
        /// Keeps instruments whose CatiRole matches role ignoring case; instruments with an empty
        /// role are skipped, and a null role matches nothing, giving an empty list.
        /// </summary>
        public  List<InstrumentMeta> GetCatiInstruments(string role)
        {
            return ((IInstrumentConfigurationLogic)new ConfigurationLogic())
                    .GetAllInstruments()
                    .Where(x => !string.IsNullOrEmpty(x.CatiRole) && x.CatiRole.Equals(role, StringComparison.OrdinalIgnoreCase)) // Case insensitive
                    .ToList()
                    .Where(x => x != null)
                    .Select(x => new InstrumentMeta
                    {
                        InstrumentId = x.InstrumentId,
                        InstrumentName = x.InstrumentName,
                        ServerPark = x.ServerParkName,
                        Status = x.Status,
                        InstallDate = x.InstallDate
                    })
                    .ToList();
        }
    }
}
