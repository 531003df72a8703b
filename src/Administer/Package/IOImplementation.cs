/*
 * Zips a folder tree, extracts package entries that resolve inside a target folder, and rewrites
 * HTML, JSON and XML entries of a package, all through the Ionic.Zip library. Rewrites happen on
 * entries held in memory, and one Save per call writes the archive back. Manifest reads extract
 * the first *.manifest entry to a temp file; UpdateManifest replaces that entry in place.
 * ConvertToAppPackage strips web files, regenerates the data interface and database through
 * DataInterfaceFactory, and saves before UpdateManifest reopens the package from disk.
 * CreateAppPackage extracts into a folder named after the package, builds a flat archive from the
 * manifest roles plus fresh data files, then deletes that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.Interface;

namespace PritaNor.Blaise.Administer.Package
{
    using Ionic.Zip;

    using System.IO;
    using System.Xml;

    /// <summary>
    /// The only fields are two constants, so instances share nothing. Each method works only from
    /// its arguments, the archive it opens and the file system, and the public members are virtual
    /// so callers can substitute them.
    /// </summary>
    public class IOImplementation
    {
        /// <summary>
        /// Compared with the last path segment of each entry, ignoring case, so
        /// AlterRuntimeParametersFile rewrites this file in any folder of the package, not just at
        /// the root.
        /// </summary>
        private const string runtimeParametersFileName = "runtimeParameters.json";
        /// <summary>
        /// Matched the same way as runtimeParametersFileName, so AlterIndexHtmlFile gives a base
        /// tag to every index.html in the package, at any depth.
        /// </summary>
        private const string indexHtmlFileName = "index.html";

        /// <summary>
        /// Packages the folder.
        /// </summary>
        /// <param name="packageFile">The package file.</param>
        /// <param name="sourceFolder">The source folder.</param>
        public virtual void PackageFolder(string packageFile, string sourceFolder)
        {
            // An empty string is rejected just like null, and both cases are reported as
            // ArgumentNullException naming the parameter.
            if (string.IsNullOrEmpty(packageFile))
            {
                throw new ArgumentNullException("packageFile");
            }

            if (string.IsNullOrEmpty(sourceFolder))
            {
                throw new ArgumentNullException("sourceFolder");
            }

            // The archive is assembled in memory and is written only when Save runs. Disposing it
            // after the wait below releases the file handles the added entries hold.
            using (var zip = new ZipFile())
            {
                // A value of -1 turns off parallel deflate for this archive, the same setting
                // CreateAppPackage uses before saving.
                zip.ParallelDeflateThreshold = -1;
                // Starting with "\\" places the files of sourceFolder at the archive root; the
                // recursion adds each subfolder below it.
                PackageFolderRecursive(zip, sourceFolder, "\\");

                bool done = false;
                // The closure sets the captured flag when the library reports Saving_Completed;
                // the polling loop after Save reads that flag.
                EventHandler<SaveProgressEventArgs> handler = (sender, e) =>
                    {
                        if ((e != null) && (e.EventType == ZipProgressEventType.Saving_Completed))
                        {
                            done = true;
                        }
                    };

                zip.SaveProgress += handler;

                // Writes the whole archive to packageFile, replacing any existing file of that
                // name.
                zip.Save(packageFile);
                var count = 0;
                // Because count is incremented before the test, the loop sleeps at most 29 times,
                // one second each. If completion was already signalled while Save ran, the body
                // never runs and no time is spent.
                while ((++count < 30) && (!done))
                {
                    System.Threading.Thread.Sleep(1000);
                }

                // The handler is detached before the archive is disposed, so the closure is not
                // left attached to the library's progress event.
                zip.SaveProgress -= handler;
            }
        }

        /// <summary>
        /// Packages the folder recursive.
        /// </summary>
        /// <param name="zip">The zip.</param>
        /// <param name="sourceFolder">The source folder.</param>
        /// <param name="relativeFolder">The relative folder.</param>
        public virtual void PackageFolderRecursive(ZipFile zip, string sourceFolder, string relativeFolder)
        {
            // Each file of this folder is added under the archive directory given by
            // relativeFolder. AddFile keeps only the file name and not the source path, so
            // "C:\src\a.txt" under "\\" is stored as "a.txt".
            foreach (var file in Directory.GetFiles(sourceFolder))
            {
                zip.AddFile(file, relativeFolder);
            }

            foreach (var directory in Directory.GetDirectories(sourceFolder))
            {
                // GetFileName keeps the whole folder name, so a folder "a.b" is stored in the
                // archive as "a.b".
                var nextDirectory = Path.GetFileName(directory);
                // A separator is added only below the root. At the root, "\\" + "a" gives "\\a".
                // One level down, "\\a" + "\\b" gives "\\a\\b". The check keeps the root case from
                // producing a doubled separator.
                if (relativeFolder != "\\")
                {
                    nextDirectory = "\\" + nextDirectory;
                }

                // The walk is depth-first: a folder's own files are added before any of its
                // subfolders are visited.
                PackageFolderRecursive(zip, directory, relativeFolder + nextDirectory);
            }
        }

        /// <summary>
        /// Saves the stream to disk.
        /// </summary>
        /// <param name="sourceStream">The source stream.</param>
        /// <param name="destinationFile">The destination file.</param>
        public virtual void SaveStreamToDisk(Stream sourceStream, string destinationFile)
        {
            // A null stream or a null or empty destination is rejected before any folder or file
            // is created.
            if (sourceStream == null)
            {
                throw new ArgumentNullException("sourceStream");
            }

            if (string.IsNullOrEmpty(destinationFile))
            {
                throw new ArgumentNullException("destinationFile");
            }

            // For a bare file name such as "out.bin" the directory part is empty, so nothing is
            // created and the file is written relative to the current directory. Otherwise any
            // missing parent folders are created first.
            string dir = Path.GetDirectoryName(destinationFile);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            // FileMode.Create truncates an existing file. FileShare.None keeps other handles from
            // opening the file until the copy finishes.
            using (var destinationStream = new FileStream(destinationFile, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                var buffer = new byte[4096];
                int numBytesRead;
                // Copies from the stream's current position, not from its start, in 4096-byte
                // chunks until Read returns 0. A stream that is already at its end produces an
                // empty file.
                while ((numBytesRead = sourceStream.Read(buffer, 0, 4096)) > 0)
                {
                    destinationStream.Write(buffer, 0, numBytesRead);
                }

                destinationStream.Flush();
                destinationStream.Close();
            }
        }

        /// <summary>
        /// Extracts the contents.
        /// </summary>
        /// <param name="packageFile">The package file.</param>
        /// <param name="destinationFolder">The destination folder.</param>
        /// <param name="allowOverwrite">The allow overwrite.</param>
        /// <param name="isFileNeededOnServer">The is file needed on server.</param>
        public virtual void ExtractContents(
            string packageFile,
            string destinationFolder,
            Func<string, bool> allowOverwrite = null,
            Func<string, bool> isFileNeededOnServer = null)
        {
            // Checks run in order: null or empty arguments first, then the package file must
            // exist, and only then is the destination folder created if missing.
            if (string.IsNullOrEmpty(packageFile))
            {
                throw new ArgumentNullException("packageFile");
            }

            if (string.IsNullOrEmpty(destinationFolder))
            {
                throw new ArgumentNullException("destinationFolder");
            }

            if (!System.IO.File.Exists(packageFile))
            {
                throw new ArgumentException(
                    "argument 'packageFile' points to non-existent file: " + packageFile);
            }

            if (!Directory.Exists(destinationFolder))
            {
                Directory.CreateDirectory(destinationFolder);
            }

            // With no overwrite predicate, every extracted entry may replace an existing file.
            if (allowOverwrite == null)
            {
                allowOverwrite = x => true;
            }

            // With no filter predicate, every entry that resolves inside the destination is
            // extracted.
            if (isFileNeededOnServer == null)
            {
                isFileNeededOnServer = x => true;
            }

            var builder = new System.Text.StringBuilder();

            try
            {
                // The StringWriter over builder is given to the ZipFile constructor as its status
                // message writer, so the library's progress messages for this archive collect in
                // builder.
                using (var writer = new StringWriter(builder))
                {
                    using (var zip = new ZipFile(packageFile, writer))
                    {
                        foreach (ZipEntry entry in zip.Entries)
                        {
                            // An entry whose name resolves outside destinationFolder, such as
                            // "../x.txt", is skipped before either predicate is asked about it.
                            if (!IsEntryInsideFolder(destinationFolder, entry.FileName))
                            {
                                continue;
                            }

                            // Both predicates receive the entry's path inside the archive, which
                            // may contain folders and forward slashes, not the destination path on
                            // disk.
                            if (isFileNeededOnServer(entry.FileName))
                            {
                                // By default an existing file on disk is kept and the entry is not
                                // written over it.
                                var extract = ExtractExistingFileAction.DoNotOverwrite;
                                if (allowOverwrite(entry.FileName))
                                {
                                    // When overwriting is allowed, any existing file at the
                                    // combined path is deleted first, and the entry is then
                                    // extracted with OverwriteSilently.
                                    var file = Path.Combine(destinationFolder, entry.FileName);

                                    if (System.IO.File.Exists(file))
                                    {
                                        System.IO.File.Delete(file);
                                    }

                                    extract = ExtractExistingFileAction.OverwriteSilently;
                                }

                                // Extract recreates the entry's folder path under
                                // destinationFolder, so "img/a.png" becomes
                                // destinationFolder\img\a.png.
                                entry.Extract(destinationFolder, extract);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Determines whether the zip entry resolves to a location within the folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="entryName">The entry name.</param>
        /// <returns><c>true</c> if the entry stays within the folder; otherwise, <c>false</c>.</returns>
        private static bool IsEntryInsideFolder(string folder, string entryName)
        {
            // The folder is made absolute and given a trailing separator, so "C:\out" becomes
            // "C:\out\". Without the separator, "C:\outside\f.txt" would pass the prefix test
            // against "C:\out".
            var baseFolder = Path.GetFullPath(folder);
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFolder += Path.DirectorySeparatorChar;
            }

            // GetFullPath collapses ".." segments. With base "C:\out\", entry "sub/a.txt" gives
            // "C:\out\sub\a.txt" and returns true, while "../a.txt" gives "C:\a.txt" and returns
            // false. The prefix comparison is ordinal, so it is case-sensitive.
            var target = Path.GetFullPath(Path.Combine(baseFolder, entryName));
            return target.StartsWith(baseFolder, StringComparison.Ordinal);
        }

        /// <summary>
        /// Extracts all entries of the zip that stay within the folder.
        /// </summary>
        /// <param name="zip">The zip.</param>
        /// <param name="folder">The folder.</param>
        private static void ExtractAllInsideFolder(ZipFile zip, string folder)
        {
            // ToList takes a snapshot of the entry list before extraction. Entries inside the
            // folder are written with OverwriteSilently, replacing files already there; the others
            // are skipped without any error.
            foreach (ZipEntry entry in zip.Entries.ToList())
            {
                if (IsEntryInsideFolder(folder, entry.FileName))
                {
                    entry.Extract(folder, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }

        /// <summary>
        /// Changes the addresses.
        /// </summary>
        /// <param name="packageFile">The package file.</param>
        /// <param name="startPage">The start page.</param>
        /// <param name="silverlightStarter">The silverlight starter.</param>
        /// <param name="xapFileName">The xap file name.</param>
        /// <param name="xapAddress">The xap address.</param>
        /// <param name="instrumentId">The instrument id.</param>
        /// <param name="serverPark">The server park.</param>
        /// <param name="loadbalancerHost">The load balancer host.</param>
        public virtual void ChangeAddresses(string packageFile, string startPage, string silverlightStarter, string xapFileName, string xapAddress, string instrumentId, string serverPark, string loadbalancerHost)
        {
            var instrumentGuid = Guid.Empty;
            Guid.TryParse(instrumentId, out instrumentGuid);

            try
            {
                // The entries are changed in memory, and only the Save at the end writes the
                // package back to packageFile. An exception thrown before Save leaves the file on
                // disk as it was.
                using (var zip = new ZipFile(packageFile))
                {
                    // alter the html file
                    this.AlterHTMLFile(startPage, instrumentId, serverPark, zip);

                    // alter the web.config
                    this.AlterWebConfigFile(loadbalancerHost, zip);

                    // save everything
                    zip.Save();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Changes the addresses.
        /// </summary>
        /// <param name="packageFile">The package file.</param>
        /// <param name="instrumentId">The instrument id.</param>
        /// <param name="serverPark">The server park.</param>
        /// <param name="portNumber">The port number.</param>
        /// <param name="loadbalancerHost">The load balancer host.</param>
        public virtual void ChangeAddresses(string packageFile, string instrumentId, string serverPark, int portNumber, string loadbalancerHost)
        {
            var instrumentGuid = Guid.Empty;
            Guid.TryParse(instrumentId, out instrumentGuid);

            try
            {
                // Same open, rewrite, then single Save sequence as the other overloads. Here the
                // JSON parameters and the web.config port and address are updated.
                using (var zip = new ZipFile(packageFile))
                {
                    // alter the runtimeParameters.json file
                    this.AlterRuntimeParametersFile(instrumentId, serverPark, zip);

                    // alter the web.config
                    this.AlterWebConfigFile(portNumber, loadbalancerHost, zip);

                    // save everything
                    zip.Save();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Changes the addresses.
        /// </summary>
        /// <param name="packageFile">The package file.</param>
        /// <param name="surveyRoot">The survey root.</param>
        /// <param name="instrumentId">The instrument id.</param>
        /// <param name="serverPark">The server park.</param>
        /// <param name="portNumber">The port number.</param>
        /// <param name="loadbalancerHost">The load balancer host.</param>
        public virtual void ChangeAddresses(string packageFile, string surveyRoot, string instrumentId, string serverPark, int portNumber, string loadbalancerHost)
        {
            var instrumentGuid = Guid.Empty;
            Guid.TryParse(instrumentId, out instrumentGuid);

            try
            {
                // Extends the previous overload with base-tag insertion into index.html files. All
                // three edits are committed together by the one Save.
                using (var zip = new ZipFile(packageFile))
                {
                    // alter the runtimeParameters.json file
                    this.AlterRuntimeParametersFile(instrumentId, serverPark, zip);

                    // alter the web.config
                    this.AlterWebConfigFile(portNumber, loadbalancerHost, zip);

                    // alter the index.html
                    this.AlterIndexHtmlFile(zip, surveyRoot);

                    // save everything
                    zip.Save();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Alters the web config file.
        /// </summary>
        /// <param name="loadbalancerHost">The load balancer host.</param>
        /// <param name="zip">The zip.</param>
        private void AlterWebConfigFile(string loadbalancerHost, ZipFile zip)
        {
            // The whole entry path is compared, ignoring case, so "web.config" at the root matches
            // but "sub/web.config" does not. ToList fixes the matches before UpdateEntry changes
            // the entry collection.
            var entries = zip.Entries.Where(x => x.FileName.Equals("web.config", StringComparison.InvariantCultureIgnoreCase)).ToList();
            foreach (var entry in entries)
            {
                string configContents = string.Empty;
                // The entry is extracted into memory and decoded by StreamReader, which defaults
                // to UTF-8 and honours a byte-order mark, then rewound and read fully as text.
                using (Stream memory = new MemoryStream())
                {
                    entry.Extract(memory);
                    memory.Position = 0;
                    using (var reader = new StreamReader(memory))
                    {
                        configContents = reader.ReadToEnd();
                    }
                }

                var newContent = this.ChangeWebConfigFile(configContents, loadbalancerHost);
                // UpdateEntry with a string replaces the entry's content under the same name. The
                // change stays in the in-memory archive until the caller saves.
                zip.UpdateEntry(entry.FileName, newContent);
            }
        }

        /// <summary>
        /// Alters the web config file.
        /// </summary>
        /// <param name="portNumber">The port number.</param>
        /// <param name="loadbalancerHost">The load balancer host.</param>
        /// <param name="zip">The zip.</param>
        private void AlterWebConfigFile(int portNumber, string loadbalancerHost, ZipFile zip)
        {
            // Same root-only, case-insensitive match as the single-value overload.
            var entries = zip.Entries.Where(x => x.FileName.Equals("web.config", StringComparison.InvariantCultureIgnoreCase)).ToList();
            foreach (var entry in entries)
            {
                string configContents = string.Empty;
                using (Stream memory = new MemoryStream())
                {
                    entry.Extract(memory);
                    memory.Position = 0;
                    using (var reader = new StreamReader(memory))
                    {
                        configContents = reader.ReadToEnd();
                    }
                }

                // Both the port and the address settings are rewritten in one pass over the XML.
                var newContent = this.ChangeWebConfigFile(configContents, portNumber, loadbalancerHost);
                zip.UpdateEntry(entry.FileName, newContent);
            }
        }

        /// <summary>
        /// Alters the HTML file.
        /// </summary>
        /// <param name="startPage">The start page.</param>
        /// <param name="instrumentId">The instrument id.</param>
        /// <param name="serverPark">The server park.</param>
        /// <param name="zip">The zip.</param>
        private void AlterHTMLFile(string startPage, string instrumentId, string serverPark, ZipFile zip)
        {
            // This matches on the last path segment, so a start page in any folder is rewritten,
            // unlike web.config, which is matched only at the root.
            var entries = zip.Entries.Where(x => Path.GetFileName(x.FileName).Equals(startPage, StringComparison.InvariantCultureIgnoreCase)).ToList();
            foreach (var entry in entries)
            {
                string htmlContents = string.Empty;
                using (Stream memory = new MemoryStream())
                {
                    entry.Extract(memory);
                    memory.Position = 0;
                    using (var reader = new StreamReader(memory))
                    {
                        htmlContents = reader.ReadToEnd();
                    }
                }

                // An entry with no content makes ChangeHTMLFile throw ArgumentNullException, which
                // aborts the whole ChangeAddresses call before anything is saved.
                var newContent = this.ChangeHTMLFile(htmlContents, instrumentId, serverPark);
                zip.UpdateEntry(entry.FileName, newContent);
            }
        }

        /// <summary>
        /// Alters the runtime parameters file.
        /// </summary>
        /// <param name="instrumentId">The instrument id.</param>
        /// <param name="serverPark">The server park.</param>
        /// <param name="zip">The zip.</param>
        private void AlterRuntimeParametersFile(string instrumentId, string serverPark, ZipFile zip)
        {
            // Matches runtimeParameters.json in any folder, ignoring case.
            var entries = zip.Entries.Where(x => Path.GetFileName(x.FileName).Equals(runtimeParametersFileName, StringComparison.InvariantCultureIgnoreCase)).ToList();

            foreach (var entry in entries)
            {
                string htmlContents = string.Empty;
                using (Stream memory = new MemoryStream())
                {
                    entry.Extract(memory);
                    memory.Position = 0;
                    using (var reader = new StreamReader(memory))
                    {
                        htmlContents = reader.ReadToEnd();
                    }
                }

                // Reuses the HTML token replacer on the JSON text. For example,
                // "\"id\":\"$(InstrumentId)\"" with "42" becomes "\"id\":\"42\"". An empty JSON
                // entry throws as well.
                var newContent = this.ChangeHTMLFile(htmlContents, instrumentId, serverPark);
                zip.UpdateEntry(entry.FileName, newContent);
            }
        }

        /// <summary>
        /// Alters the index HTML file.
        /// </summary>
        /// <param name="zip">The zip.</param>
        /// <param name="surveyRoot">The survey root.</param>
        private void AlterIndexHtmlFile(ZipFile zip, string surveyRoot)
        {
            // Every index.html at any depth is processed, each one independently.
            var entries = zip.Entries.Where(x => Path.GetFileName(x.FileName).Equals(indexHtmlFileName, StringComparison.InvariantCultureIgnoreCase)).ToList();
            foreach (var entry in entries)
            {
                string htmlContents = string.Empty;
                using (var memory = new MemoryStream())
                {
                    entry.Extract(memory);
                    memory.Position = 0;
                    using (var reader = new StreamReader(memory))
                    {
                        htmlContents = reader.ReadToEnd();
                    }
                }

                // The host is empty and the debug flag comes from the entry path. With surveyRoot
                // "census", "index.html" gets <base href ="/census/"> and "Debug/index.html" gets
                // <base href ="/census/debug/">, because the path contains "debug" once
                // lower-cased.
                zip.UpdateEntry(entry.FileName, this.ChangeIndexHTMLFiles(htmlContents, entry.FileName, "", surveyRoot, entry.FileName.ToLowerInvariant().Contains("debug")));
            }
        }

        /// <summary>
        /// Alters the xap file.
        /// </summary>
        /// <param name="xapFileName">The xap file name.</param>
        /// <param name="loadbalancerHost">The load balancer host.</param>
        /// <param name="tempFolder">The temp folder.</param>
        /// <param name="zip">The zip.</param>
        private void AlterXapFile(string xapFileName, string loadbalancerHost, string tempFolder, ZipFile zip)
        {
            // Exact, case-sensitive comparison of the full entry path with xapFileName.
            var entries = zip.Entries.Where(x => x.FileName.Equals(xapFileName)).ToList();
            foreach (var entry in entries)
            {
                // extract the file
                entry.Extract(tempFolder, ExtractExistingFileAction.OverwriteSilently);

                // alter the client config inside the xap
                using (var xapFile = new ZipFile(Path.Combine(tempFolder, entry.FileName)))
                {
                    var xapEntries = xapFile.SelectEntries("ServiceReferences.ClientConfig", string.Empty);
                    foreach (var xapEntry in xapEntries)
                    {
                        string htmlContents = string.Empty;
                        using (Stream memory = new MemoryStream())
                        {
                            xapEntry.Extract(memory);
                            memory.Position = 0;
                            using (var reader = new StreamReader(memory))
                            {
                                htmlContents = reader.ReadToEnd();
                            }
                        }

                        // Each ServiceReferences.ClientConfig inside the xap gets its load
                        // balancer endpoint address rewritten through ChangeXAPConfigFile.
                        var newContent = this.ChangeXAPConfigFile(htmlContents, loadbalancerHost);
                        xapFile.UpdateEntry(xapEntry.FileName, newContent);
                    }

                    // Saving rewrites the extracted xap on disk, so the outer archive takes the
                    // modified copy in the next step.
                    xapFile.Save();
                }

                // replace the file
                zip.UpdateFile(Path.Combine(tempFolder, entry.FileName), string.Empty);
            }
        }

        /// <summary>
        /// Alters the silverlight starter.
        /// </summary>
        /// <param name="silverlightStarter">The silverlight starter.</param>
        /// <param name="xapAddress">The xap address.</param>
        /// <param name="instrumentId">The instrument id.</param>
        /// <param name="serverPark">The server park.</param>
        /// <param name="zip">The zip.</param>
        private void AlterSilverlightStarter(string silverlightStarter, string xapAddress, string instrumentId, string serverPark, ZipFile zip)
        {
            // Exact, case-sensitive match of the full entry path with silverlightStarter.
            var entries = zip.Entries.Where(x => x.FileName.Equals(silverlightStarter)).ToList();
            foreach (var entry in entries)
            {
                string htmlContents = string.Empty;
                using (Stream memory = new MemoryStream())
                {
                    entry.Extract(memory);
                    memory.Position = 0;
                    using (var reader = new StreamReader(memory))
                    {
                        htmlContents = reader.ReadToEnd();
                    }
                }

                // The four-argument overload replaces the source and initParams param elements
                // rather than placeholder tokens.
                var newContent = this.ChangeHTMLFile(htmlContents, xapAddress, instrumentId, serverPark);
                zip.UpdateEntry(entry.FileName, newContent);
            }
        }

        /// <summary>
        /// Changes the HTML file.
        /// </summary>
        /// <param name="htmlContents">The HTML contents.</param>
        /// <param name="instrumentId">The instrument id.</param>
        /// <param name="serverPark">The server park.</param>
        /// <returns>The content of the file html.</returns>
        /// <exception cref="System.ArgumentNullException">htmlContents</exception>
        public virtual string ChangeHTMLFile(string htmlContents, string instrumentId, string serverPark)
        {
            // Both null and empty content are rejected, so an empty entry cannot pass through
            // unchanged.
            if (string.IsNullOrEmpty(htmlContents))
            {
                throw new ArgumentNullException("htmlContents");
            }

            // Plain text substitution, case-sensitive, at every occurrence. For example,
            // "id=$(InstrumentId)&p=$(ServerPark)" with "42" and "P1" becomes "id=42&p=P1".
            var contents = htmlContents.Replace("$(InstrumentId)", instrumentId).Replace("$(ServerPark)", serverPark);

            return contents;
        }

        /// <summary>
        /// Changes the index HTML files.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="filename">The filename.</param>
        /// <param name="hostname">The hostname.</param>
        /// <param name="surveyRoot">The survey root.</param>
        /// <param name="isDebug">The is debug.</param>
        /// <returns>The changed index HTML files.</returns>
        public virtual string ChangeIndexHTMLFiles(string content, string filename, string hostname, string surveyRoot, bool isDebug)
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("<base href =\"");
            builder.Append(hostname);
            builder.Append("/");
            builder.Append(surveyRoot);
            builder.Append(isDebug ? "/debug/" : "/");
            builder.Append("\">");
            // Every "<!-- base:path -->" marker is replaced with the tag. Content without the
            // marker comes back unchanged.
            return content.Replace("<!-- base:path -->", builder.ToString());
        }

        /// <summary>
        /// Changes the HTML file.
        /// </summary>
        /// <param name="htmlContents">The HTML contents.</param>
        /// <param name="xapAddress">The xap address.</param>
        /// <param name="instrumentId">The instrument id.</param>
        /// <param name="serverPark">The server park.</param>
        /// <returns>The changed HTML contents.</returns>
        /// <exception cref="System.ArgumentNullException">htmlContents</exception>
        public virtual string ChangeHTMLFile(string htmlContents, string xapAddress, string instrumentId, string serverPark)
        {
            if (string.IsNullOrEmpty(htmlContents))
            {
                throw new ArgumentNullException("htmlContents");
            }

            var contents = htmlContents;

            // replace the source
            var sourcePosition = contents.IndexOf("<param name=\"source\"");
            // The element is taken to run from <param name="source" to the first "/>" after it. If
            // no "/>" follows, the source element is left as it is.
            if (sourcePosition >= 0)
            {
                var termPosition = contents.IndexOf("/>", sourcePosition);
                if (termPosition >= 0)
                {
                    // The length includes "/>", so the whole element is captured. For example,
                    // <param name="source" value="old.xap" /> becomes <param name="source"
                    // value="{xapAddress}"/>.
                    var start = contents.Substring(sourcePosition, termPosition - sourcePosition + "/>".Length);
                    var end = string.Format(
                        "<param name=\"source\" value=\"{0}\"/>",
                        xapAddress);
                    // Replace swaps every identical copy of that element text in the page, not
                    // just the first one found.
                    contents = contents.Replace(start, end);
                }
            }

            // replace the initParams
            var initPosition = contents.IndexOf("<param name=\"initParams\"");
            if (sourcePosition >= 0 && initPosition >= 0)
            {
                var termPosition = contents.IndexOf("/>", initPosition);
                if (termPosition >= 0)
                {
                    var start = contents.Substring(initPosition, termPosition - initPosition + "/>".Length);
                    // The initParams element is cut out the same way, up to its first "/>", and
                    // rewritten as value="InstrumentId={id},ServerPark={park}". For example, "7"
                    // and "P1" give value="InstrumentId=7,ServerPark=P1".
                    var end = string.Format(
                        "<param name=\"initParams\" value=\"InstrumentId={0},ServerPark={1}\"/>",
                        instrumentId,
                        serverPark);
                    contents = contents.Replace(start, end);
                }
            }

            return contents;
        }

        /// <summary>
        /// Changes the web config file.
        /// </summary>
        /// <param name="configContents">The config contents.</param>
        /// <param name="loadbalancerAddress">The loadbalancer address.</param>
        /// <returns>The changed config contents.</returns>
        /// <exception cref="System.ArgumentNullException">configContents</exception>
        public virtual string ChangeWebConfigFile(string configContents, string loadbalancerAddress)
        {
            // Content is validated before parsing, so an empty config entry fails with
            // ArgumentNullException instead of an XmlException.
            if (string.IsNullOrEmpty(configContents))
            {
                throw new ArgumentNullException("configContents");
            }

            // The XPath is relative to the document node, so the root element has to be
            // configuration. SelectSingleNode takes only the first add element with this key.
            const string ExternalCommunicationAddressXpath = "configuration/appSettings/add[@key=\"ExternalCommunicationAddress\"]";

            // load the document
            var reader = new StringReader(configContents);
            var doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the config are not
            // fetched while loading.
            doc.XmlResolver = null;
            // Malformed XML throws XmlException here. Through the Alter methods, that exception
            // also aborts ChangeAddresses before Save.
            doc.Load(reader);

            var node = doc.SelectSingleNode(ExternalCommunicationAddressXpath);
            // If the setting or its value attribute is absent, nothing is changed. The document is
            // still re-serialized.
            if (node != null && node.Attributes["value"] != null)
            {
                node.Attributes["value"].Value = loadbalancerAddress;
            }

            // OuterXml serializes the loaded document. Whitespace was not preserved on load, so
            // the original indentation and line breaks are dropped from the returned text.
            return doc.OuterXml;
        }

        /// <summary>
        /// Changes the web config file.
        /// </summary>
        /// <param name="configContents">The config contents.</param>
        /// <param name="portNumber">The port number.</param>
        /// <param name="loadbalancerAddress">The loadbalancer address.</param>
        /// <returns>The Changed WebConfigFile.</returns>
        /// <exception cref="System.ArgumentNullException">configContents</exception>
        public virtual string ChangeWebConfigFile(string configContents, int portNumber, string loadbalancerAddress)
        {
            if (string.IsNullOrEmpty(configContents))
            {
                throw new ArgumentNullException("configContents");
            }

            // The port and address are looked up separately, so either setting may be missing
            // without affecting the other.
            const string ExternalCommunicationPortXpath = "configuration/appSettings/add[@key=\"ExternalCommunicationPort\"]";
            const string ExternalCommunicationAddressXpath = "configuration/appSettings/add[@key=\"ExternalCommunicationAddress\"]";

            // load the document
            var reader = new StringReader(configContents);
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(reader);

            var node = doc.SelectSingleNode(ExternalCommunicationPortXpath);
            if (node != null && node.Attributes["value"] != null)
            {
                // The int is written as decimal text, so 8080 becomes "8080".
                node.Attributes["value"].Value = portNumber.ToString();
            }

            // Handled like the single-value overload: only the first matching add element is
            // changed, and only if it already has a value attribute.
            var node2 = doc.SelectSingleNode(ExternalCommunicationAddressXpath);
            if (node2 != null && node2.Attributes["value"] != null)
            {
                node2.Attributes["value"].Value = loadbalancerAddress;
            }

            return doc.OuterXml;
        }

        /// <summary>
        /// Changes the XAP config file.
        /// </summary>
        /// <param name="configContents">The config contents.</param>
        /// <param name="loadbalancerAddress">The loadbalancer address.</param>
        /// <returns>The changed xap configfile.</returns>
        /// <exception cref="System.ArgumentNullException">configContents</exception>
        public virtual string ChangeXAPConfigFile(string configContents, string loadbalancerAddress)
        {
            if (string.IsNullOrEmpty(configContents))
            {
                throw new ArgumentNullException("configContents");
            }

            // Selects the client endpoint named LoadBalancerServiceEndpoint under
            // system.serviceModel; only its address attribute is changed.
            const string LoadBalancerServiceEndpointXpath = "configuration/system.serviceModel/client/endpoint[@name=\"LoadBalancerServiceEndpoint\"]";

            // load the document
            var reader = new StringReader(configContents);
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(reader);

            var node = doc.SelectSingleNode(LoadBalancerServiceEndpointXpath);
            if (node != null && node.Attributes["address"] != null)
            {
                // The service path is appended to the given host. For example, "lb01" becomes
                // "lb01/Blaise/Administer/Services/LoadBalancerService".
                node.Attributes["address"].Value = string.Format("{0}/Blaise/Administer/Services/LoadBalancerService", loadbalancerAddress);
            }

            return doc.OuterXml;
        }

        /// <summary>
        /// Gets the manifest from the package file.
        /// </summary>
        /// <param name="packageFile">The package file.</param>
        /// <returns>The manifest from the package file.</returns>
        public virtual Manifest GetManifest(string packageFile)
        {
            Manifest manifest = null;

            // The criterion "*.manifest" becomes the regex "^.*\.manifest$" in GetFile. The first
            // matching entry, ignoring case and in any folder, is extracted to a temp file.
            var criteria = string.Format("*{0}", ".manifest");
            var manifestFileName = this.GetFile(packageFile, criteria);
            manifest = Manifest.ReadFromFile(manifestFileName);
            // The temp copy is removed once the manifest has been read, so a call leaves no
            // extracted file behind.
            System.IO.File.Delete(manifestFileName);
            return manifest;
        }

        /// <summary>
        /// Gets the file from the package file.
        /// </summary>
        /// <param name="packageFile">The package file.</param>
        /// <param name="criteria">The criteria.</param>
        /// <returns>The file from the package file.</returns>
        public virtual string GetFile(string packageFile, string criteria)
        {
            if (string.IsNullOrEmpty(packageFile))
            {
                throw new ArgumentNullException("packageFile");
            }

            if (!System.IO.File.Exists(packageFile))
            {
                throw new ArgumentException(
                    "argument 'packageFile' points to non-existent file: " + packageFile);
            }

            // GetTempFileName creates an empty file to reserve a unique name. That file is deleted
            // so only the name is kept, and the name later takes the entry's extension.
            string externalTempFolder = Path.GetTempFileName();
            if (System.IO.File.Exists(externalTempFolder))
            {
                System.IO.File.Delete(externalTempFolder);
            }

            using (var zip = new ZipFile(packageFile))
            {
                // Wildcards become regex. Escaping "*.manifest" gives "\*\.manifest", then "\*"
                // becomes ".*", giving "^.*\.manifest$", and "?" would become one "." character.
                // Because of the anchors, "Survey.bdix" matches only an entry whose whole path is
                // that name, not "data/Survey.bdix".
                var pattern = "^"
                    + System.Text.RegularExpressions.Regex.Escape(criteria)
                        .Replace(@"\*", ".*")
                        .Replace(@"\?", ".")
                    + "$";
                var regex = pattern;

                // The first matching entry in archive order is used, and matching ignores case.
                var file = zip.Entries.Where(x => System.Text.RegularExpressions.Regex.IsMatch(x.FileName, regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase)).FirstOrDefault();
                if (file != null)
                {
                    // The temp name keeps its folder and stem but takes the entry's extension. For
                    // example, "tmp1A2B.tmp" becomes "tmp1A2B.manifest".
                    externalTempFolder = Path.ChangeExtension(externalTempFolder, Path.GetExtension(file.FileName));
                    try
                    {
                        // The entry's bytes are written straight into the temp path through the
                        // open stream.
                        using (FileStream fs = System.IO.File.OpenWrite(externalTempFolder))
                        {
                            file.Extract(fs);
                            fs.Close();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // When no entry matches, the returned path names a file that does not exist, so
            // callers test File.Exists before using it.
            return externalTempFolder;
        }

        /// <summary>
        /// Removes the zip entries with the provided file name.
        /// </summary>
        /// <param name="zip">
        /// The zip file.
        /// </param>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        private static void RemoveZipEntries(ZipFile zip, string fileName)
        {
            // Only the archive is checked here; the name is used directly below.
            if (zip == null)
            {
                throw new ArgumentNullException("zip");
            }

            // Backslashes become slashes, and the last segment is compared with each entry's full
            // path, ignoring case. Only root-level entries are removed: "sub\\a.bdbx" removes
            // "a.bdbx" but not "sub/a.bdbx".
            var fn = fileName.Replace("\\", "/");
            var zipEntries = zip.Entries.Where(x => String.Compare(x.FileName, Path.GetFileName(fn), true) == 0);

            // ToList takes a snapshot before removal. The removal stays in memory until the
            // archive is saved.
            zip.RemoveEntries(zipEntries.ToList());
        }

        /// <summary>
        /// Determines whether [is blaise file] [the specified file name].
        /// </summary>
        /// <param name="fileName">
        /// Name of the file.
        /// </param>
        /// <returns>
        /// <c>true</c> if [is blaise file] [the specified file name]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsBlaiseFile(string fileName)
        {
            // For example, "Survey.BDIX" returns true because case is ignored. "page.aspx", a name
            // with no extension, null and empty all return false.
            if (!string.IsNullOrEmpty(fileName))
            {
                var extension = Path.GetExtension(fileName);
                if (!string.IsNullOrEmpty(extension))
                {
                    return String.Compare(extension, ".blrd", true) == 0
                           || String.Compare(extension, ".bmix", true) == 0
                           || String.Compare(extension, ".bdix", true) == 0
                           || String.Compare(extension, ".bdbx", true) == 0
                           || String.Compare(extension, ".blix", true) == 0
                           || String.Compare(extension, ".msux", true) == 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Rewrites packageFile itself: web files are stripped, the data files are regenerated, and
        /// the manifest entry is replaced. A null manifest leaves the package untouched.
        /// </summary>
        public virtual void ConvertToAppPackage(Manifest manifest, string packageFile)
        {
            if (string.IsNullOrEmpty(packageFile))
            {
                throw new ArgumentNullException("packageFile");
            }

            if (!System.IO.File.Exists(packageFile))
            {
                throw new ArgumentException(
                    "argument 'packageFile' points to non-existent file: " + packageFile);
            }

            if (manifest != null)
            {
                using (var zip = new ZipFile(packageFile))
                {
                    // remove files from the package file
                    foreach (var file in manifest.Roles.Web.Files)
                    {
                        if (!string.IsNullOrEmpty(file.Name) && !this.IsBlaiseFile(file.Name))
                        {
                            RemoveZipEntries(zip, file.Name);
                            var fi = manifest.Files.Find(x => String.Compare(x.Name, file.Name, true) == 0);
                            if (fi != null)
                            {
                                manifest.Files.Remove(fi);
                            }
                        }
                    }

                    // The web role list is then emptied entirely, including the Blaise files the
                    // loop kept.
                    manifest.Roles.Web.Files.Clear();

                    // remove references to files
                    manifest.RuntimeConfiguration.AspStartPageFile.Name = null;

                    // The working folder is the package's own folder. The generate step saves the
                    // open archive to disk before UpdateManifest reopens the package by path, so
                    // the manifest entry is replaced in an archive that already holds the removals
                    // and the new data files.
                    var workingFolder = Path.GetDirectoryName(packageFile);

                    // generate and load data interface and database files
                    this.GenerateDataInterfaceAndDatabaseFiles(manifest, zip, workingFolder);

                    // name of the manifest file
                    var externalManifestFile = manifest.Name + ".manifest";

                    // save the manifest
                    this.UpdateManifest(packageFile, manifest);

                    // remove the files generated in the working folder
                    System.IO.File.Delete(Path.Combine(workingFolder, externalManifestFile));
                }
            }
        }

        /// <summary>
        /// Builds a new package in a temp file from the manifest's roles and returns its path;
        /// packageFile itself is not modified. Returns null when manifest is null.
        /// </summary>
        public virtual string CreateAppPackage(Manifest manifest, string packageFile)
        {
            if (string.IsNullOrEmpty(packageFile))
            {
                throw new ArgumentNullException("packageFile");
            }

            if (!System.IO.File.Exists(packageFile))
            {
                throw new ArgumentException(
                    "argument 'packageFile' points to non-existent file: " + packageFile);
            }

            string tmpPackageFile = null;
            if (manifest != null)
            {
                // The meta and resource file names are carried into the rebuilt manifest through
                // WithMetaFile and WithResourceFile.
                var injectionForm = manifest.RuntimeConfiguration.MetaFile.Name;
                var resourceFile = manifest.RuntimeConfiguration.ResourceFile.Name;

                List<string> appFiles = new List<string>();
                List<string> dataEntryFiles = new List<string>();

                // appFiles holds each name once across the data entry, resource and data roles, in
                // that order. Each role list keeps its own entries, duplicates included.
                foreach (var fileRef in manifest.Roles.DataEntry.Files)
                {
                    if (!appFiles.Contains(fileRef.Name))
                    {
                        appFiles.Add(fileRef.Name);
                    }

                    dataEntryFiles.Add(fileRef.Name);
                }

                var resourceFiles = new List<string>();
                foreach (var fileRef in manifest.Roles.Resource.Files)
                {
                    if (!appFiles.Contains(fileRef.Name))
                    {
                        appFiles.Add(fileRef.Name);
                    }

                    resourceFiles.Add(fileRef.Name);
                }

                var dataFiles = new List<string>();
                foreach (var fileRef in manifest.Roles.Data.Files)
                {
                    if (!appFiles.Contains(fileRef.Name))
                    {
                        appFiles.Add(fileRef.Name);
                    }

                    dataFiles.Add(fileRef.Name);
                }

                var dataInterfaceFile = manifest.RuntimeConfiguration.DataFile.Name;
                // The rebuilt manifest receives the name, id, file lists, data entry settings,
                // layout sets and the meta, resource and data file names through chained builder
                // calls.
                var manifestFromBlaise = Manifest.Construct(manifest.Name, manifest.Id).WithFiles(appFiles).WithDataRoleFiles(dataFiles)
                    .WithDataEntryRoleFiles(dataEntryFiles).WithResourceRoleFiles(resourceFiles).WithDataEntrySettings(manifest.DataEntrySettings).WithLayoutSets(manifest.LayoutSets).WithMetaFile(injectionForm).WithResourceFile(resourceFile).WithDataFile(dataInterfaceFile);
                manifestFromBlaise.WithoutPages = manifest.WithoutPages;
                manifestFromBlaise.Configuration = manifest.Configuration;
                // Empty alien proxy names are skipped, and WithAlienProxyFiles is called only when
                // at least one name remains.
                var alienProxyFiles = new List<string>();
                if (manifest.AlienProxyFiles != null)
                {
                    foreach (var file in manifest.AlienProxyFiles)
                    {
                        if (!string.IsNullOrEmpty(file.Name))
                        {
                            alienProxyFiles.Add(file.Name);
                        }
                    }
                }

                if (alienProxyFiles.Count > 0)
                {
                    manifestFromBlaise.WithAlienProxyFiles(alienProxyFiles);
                }

                // The initial data entry settings, layout set group, layout set and survey root
                // are copied one property at a time.
                manifestFromBlaise.RuntimeConfiguration.InitialDataEntrySettingsName = manifest.RuntimeConfiguration.InitialDataEntrySettingsName;
                manifestFromBlaise.RuntimeConfiguration.InitialLayoutSetGroupName = manifest.RuntimeConfiguration.InitialLayoutSetGroupName;
                manifestFromBlaise.RuntimeConfiguration.InitialLayoutSetName = manifest.RuntimeConfiguration.InitialLayoutSetName;
                manifestFromBlaise.RuntimeConfiguration.SurveyRoot = manifest.RuntimeConfiguration.SurveyRoot;
                try
                {
                    // Each mode is copied as a new Mode carrying only its name and data checksum.
                    manifestFromBlaise.DataCheckSum = manifest.DataCheckSum;
                    manifestFromBlaise.Modes = new ModeList();
                    foreach (Mode mode in manifest.Modes)
                    {
                        Mode tmp = new Mode
                        {
                            Name = mode.Name,
                            DataChecksum = mode.DataChecksum
                        };
                        manifestFromBlaise.Modes.Add(tmp);
                    }                   
                }
                catch (Exception)
                {
                }

                // get a working folder             
                var workingFolder = Path.Combine(Path.GetDirectoryName(packageFile), Path.GetFileNameWithoutExtension(packageFile));
                // GetTempFileName returns a rooted path, and Path.Combine returns its second
                // argument when that argument is rooted. The result therefore lies in the temp
                // folder, outside workingFolder, and survives the later deletion of that folder.
                tmpPackageFile = Path.Combine(workingFolder, Path.GetTempFileName());
                using (var zip = new ZipFile(packageFile))
                {
                    // For "C:\pkgs\Survey.zip" the working folder is "C:\pkgs\Survey". Every entry
                    // that resolves inside it is extracted there, keeping its folders.
                    ExtractAllInsideFolder(zip, workingFolder);
                }

                // alter the manifest
                var externalManifestFile = Path.Combine(workingFolder, manifest.Name + ".manifest");
                // The rebuilt manifest is written into the working folder, replacing an extracted
                // manifest of the same name.
                this.SaveManifest(manifestFromBlaise, externalManifestFile);

                // add all files and the manifest to the package file
                var extractedFiles = Directory.EnumerateFiles(workingFolder, "*.*", SearchOption.AllDirectories).ToArray();

                Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var extractedFile in extractedFiles)
                {
                    // Keys keep the folder but lower-case the file name. Keys are compared
                    // ignoring case, so lookups below by the manifest name as given still match.
                    files.Add(
                        Path.Combine(Path.GetDirectoryName(extractedFile), Path.GetFileName(extractedFile).ToLower()),
                        extractedFile);
                }

                // The new archive is assembled in memory, and it is saved only at the end, to
                // tmpPackageFile.
                using (var zip = new ZipFile())
                {
                    // The buffer size is in bytes, about ten million.
                    zip.BufferSize = 10000000; // Whoehaaaa

                    zip.ParallelDeflateThreshold = -1;        // don't use parallel compression. ArithmeticException is generated
                    // 1. app roles
                    foreach (var file in manifest.Roles.DataEntry.Files)
                    {
                        // Role files are added flat at the archive root. ZipHasFile skips names
                        // already present, so a file listed in several roles is added once. A
                        // listed file missing from the working folder makes the dictionary lookup
                        // throw KeyNotFoundException.
                        if (!string.IsNullOrEmpty(file.Name) && !ZipHasFile(file.Name, zip))
                        {
                            zip.AddFile(files[Path.Combine(workingFolder, file.Name)], string.Empty);
                        }
                    }

                    foreach (var file in manifest.Roles.Resource.Files)
                    {
                        if (!string.IsNullOrEmpty(file.Name) && !ZipHasFile(file.Name, zip))
                        {
                            zip.AddFile(files[Path.Combine(workingFolder, file.Name)], string.Empty);
                        }
                    }

                    foreach (var file in manifest.Roles.Data.Files)
                    {
                        if (!string.IsNullOrEmpty(file.Name) && !ZipHasFile(file.Name, zip))
                        {
                            zip.AddFile(files[Path.Combine(workingFolder, file.Name)], string.Empty);
                        }
                    }

                    // Generates a data interface and database in the working folder. Any copies of
                    // those names added from the roles are replaced in the archive.
                    this.AddDataInterfaceAndDatabaseFiles(manifestFromBlaise, zip, workingFolder);

                    // and the manifest file
                    zip.AddFile(externalManifestFile, string.Empty);

                    //   finally save the data
                    try
                    {
                        // The archive name is set to the target path before saving.
                        zip.Name = tmpPackageFile;
                        bool done = false;
                        EventHandler<SaveProgressEventArgs> handler = (sender, e) =>
                        {
                            if ((e != null) && (e.EventType == ZipProgressEventType.Saving_Completed))
                            {
                                done = true;
                            }
                        };

                        zip.SaveProgress += handler;

                        // Uses the same save-and-wait sequence as PackageFolder: at most 29
                        // one-second polls for Saving_Completed.
                        zip.Save(tmpPackageFile);
                        var count = 0;
                        while ((++count < 30) && (!done))
                        {
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    finally
                    {
                        // The working folder, with its extracted and generated files, is removed
                        // whether Save succeeds or throws.
                        Directory.Delete(workingFolder, true);
                    }
                }
            }

            // Null when no manifest was given; otherwise the temp path that Save wrote to.
            return tmpPackageFile;
        }

        /// <summary>
        /// True when some entry's full path ends with fileFullName, compared case-sensitively, or
        /// equals its last segment ignoring case. For "a.bdix", the entries "a.bdix", "sub/a.bdix"
        /// and "A.BDIX" all count. For a disk path such as "C:\w\a.bdix", only the second test can
        /// match, and only against root entries.
        /// </summary>
        public static bool ZipHasFile(string fileFullName, ZipFile archive)
        {
            return archive.Any(entry => entry.FileName.EndsWith(fileFullName) || String.Compare(Path.GetFileName(fileFullName), entry.FileName, true) == 0);
        }

        /// <summary>
        /// Saves the manifest.
        /// </summary>
        /// <param name="manifest">
        /// The manifest.
        /// </param>
        /// <param name="fileName">
        /// Name of the file.
        /// </param>
        private void SaveManifest(Manifest manifest, string fileName)
        {
            // The manifest is turned into an XML document, which is then written through an
            // XmlWriter. File.Create replaces any existing file at fileName.
            var xml = manifest.GenerateXml();

            // save the xml
            using (var fs = System.IO.File.Create(fileName))
            {
                using (var writer = XmlWriter.Create(fs))
                {
                    xml.WriteTo(writer);
                }
            }
        }

        /// <summary>
        /// Generates the data interface and database files.
        /// </summary>
        /// <param name="manifest">
        /// The manifest.
        /// </param>
        /// <param name="zip">
        /// The zip.
        /// </param>
        /// <param name="workingFolder">
        /// The working folder.
        /// </param>
        private void GenerateDataInterfaceAndDatabaseFiles(
            Manifest manifest,
            ZipFile zip,
            string workingFolder)
        {
            // Regenerates the data interface and database from the package's meta file and
            // replaces the old copies in the open archive. The archive is then saved to its own
            // file.
            try
            {
                // create file names
                var metaFile = Path.Combine(workingFolder, manifest.RuntimeConfiguration.MetaFile.Name);
                // For DataFile.Name "Survey.bdix", this gives "{wf}\Survey.bdix". The database
                // defaults to "{wf}\Survey.bdbx" unless the packaged data interface names another
                // one.
                var dataInterfaceFile = Path.Combine(
                    workingFolder,
                    manifest.RuntimeConfiguration.DataFile.Name);
                var databaseFileName = Path.ChangeExtension(dataInterfaceFile, ".bdbx");

                // extract the data file so we can get the data location
                var externalTempFile = this.GetFile(zip.Name, manifest.RuntimeConfiguration.DataFile.Name);
                // GetFile reads the package at zip.Name from disk, not from the in-memory archive.
                // It returns a path with no file behind it when nothing matches, hence the
                // existence check.
                if (System.IO.File.Exists(externalTempFile))
                {
                    var dataInterfaceInDataFile = DataInterfaceFactory.LoadFromFile(
                        externalTempFile,
                        null,
                        false);
                    // Only a file-based Blaise data interface supplies its own database name. That
                    // name replaces the default, and the matching root entry is dropped from the
                    // archive.
                    if (dataInterfaceInDataFile != null && dataInterfaceInDataFile.ConnectionInfo.IsFileBased)
                    {
                        if (dataInterfaceInDataFile.ConnectionInfo.DataSource == DataSourceTypeEnum.Blaise)
                        {
                            var dbFn = dataInterfaceInDataFile.ConnectionInfo.GetDatabaseFileName();
                            if (!string.IsNullOrEmpty(dbFn))
                            {
                                databaseFileName = dbFn;
                                RemoveZipEntries(zip, databaseFileName);
                            }
                        }
                    }

                    // The temp copy of the data interface is deleted once its connection details
                    // have been read.
                    System.IO.File.Delete(externalTempFile);
                }

                // remove the Blaise files generated in the working folder
                if (System.IO.File.Exists(dataInterfaceFile))
                {
                    // Leftover files with these names in the working folder are cleared before new
                    // ones are generated.
                    System.IO.File.Delete(dataInterfaceFile);
                }

                if (System.IO.File.Exists(databaseFileName))
                {
                    System.IO.File.Delete(databaseFileName);
                }

                // remove the zip entry for the database
                RemoveZipEntries(zip, manifest.RuntimeConfiguration.DataFile.Name);

                // remove the database with the full path
                databaseFileName = Path.GetFileName(databaseFileName);

                // add the database file reference to the manifest
                if (
                    !
                        manifest.Roles.Data.Files.Exists(
                            x => String.Compare(x.Name, databaseFileName, true) == 0))
                {
                    // The database name is added to the data role once, with names compared
                    // ignoring case.
                    manifest.Roles.Data.Files.Add(new FileRef { Name = databaseFileName });
                }

                // Extraction uses its own scratch folder below the working folder, which the
                // finally block deletes.
                var extractTo = Path.Combine(workingFolder, "extract");
                try
                {
                    // extract all files
                    ExtractAllInsideFolder(zip, extractTo);
                    // The old data interface and database entries were removed above, so they are
                    // not extracted. A new data interface is then created here from the extracted
                    // meta file.
                    var dataFileToUse = Path.Combine(extractTo, Path.GetFileName(dataInterfaceFile));

                    // create new database and data interface using files extracted from data role
                    DataInterfaceFactory.CreateBlaiseDatabase(
                        DataInterfaceFactory.CreateBlaiseDataInterface(
                            Path.Combine(extractTo, Path.GetFileName(metaFile)),
                            Path.GetFileName(databaseFileName),
                            dataFileToUse));

                    // The generated data interface and database are copied into the working
                    // folder, overwriting any existing copies, so they can be added from there.
                    System.IO.File.Copy(dataFileToUse, dataInterfaceFile, true);
                    System.IO.File.Copy(
                        Path.Combine(extractTo, Path.GetFileName(databaseFileName)),
                        Path.Combine(workingFolder, Path.GetFileName(databaseFileName)),
                        true);
                    
                    // Both files go to the archive root. The entries they replace were removed
                    // above, so the names do not clash.
                    zip.AddFile(dataInterfaceFile, string.Empty);
                    zip.AddFile(Path.Combine(workingFolder, Path.GetFileName(databaseFileName)), string.Empty);

                    // Save writes the archive back to zip.Name, committing the removals and the
                    // new files in one step.
                    zip.Save();
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    // Removes the scratch folder and both copies. After a successful Save, the
                    // archive file holds its own copies of them.
                    Directory.Delete(extractTo, true);
                    System.IO.File.Delete(dataInterfaceFile);
                    System.IO.File.Delete(Path.Combine(workingFolder, Path.GetFileName(databaseFileName)));
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Generates a data interface and database in the working folder from the meta file and
        /// swaps them into the archive being built. Unlike the generate step, it does not save the
        /// archive.
        /// </summary>
        private void AddDataInterfaceAndDatabaseFiles(Manifest manifest, ZipFile zip, string workingFolder)
        {
            // create file names
            var metaFile = Path.Combine(workingFolder, manifest.RuntimeConfiguration.MetaFile.Name);
            var dataInterfaceFile = Path.Combine(workingFolder, manifest.RuntimeConfiguration.DataFile.Name);
            // For DataFile.Name "Survey.bdix", the files are "{wf}\Survey.bdix" and
            // "{wf}\Survey.bdbx".
            var databaseFileName = Path.ChangeExtension(dataInterfaceFile, ".bdbx");

            try
            {

                // remove the Blaise files generated in the working folder
                if (System.IO.File.Exists(dataInterfaceFile))
                {
                    System.IO.File.Delete(dataInterfaceFile);
                }

                if (System.IO.File.Exists(databaseFileName))
                {
                    System.IO.File.Delete(databaseFileName);
                }

                // remove the database with the full path
                databaseFileName = Path.GetFileName(databaseFileName);

                // add the database file reference to the manifest
                if (!manifest.Roles.Data.Files.Exists(x => String.Compare(x.Name, databaseFileName, true) == 0))
                {
                    // The database is listed in the data role once, with names compared ignoring
                    // case.
                    manifest.Roles.Data.Files.Add(new FileRef { Name = databaseFileName });
                }

                // Existing entries are removed before adding, because AddFile does not accept a
                // second entry with the same name.
                if (ZipHasFile(databaseFileName, zip))
                {
                    RemoveZipEntries(zip, databaseFileName);
                }

                if (ZipHasFile(Path.GetFileName(dataInterfaceFile), zip))
                {
                    RemoveZipEntries(zip, Path.GetFileName(dataInterfaceFile));
                }

                DataInterfaceFactory.CreateBlaiseDatabase(
                    DataInterfaceFactory.CreateBlaiseDataInterface(
                        metaFile,
                        databaseFileName, /*name of database to create*/
                        dataInterfaceFile));

                // The database path is restored to the full working-folder path for AddFile, for
                // example "{wf}\Survey.bdbx".
                databaseFileName = Path.ChangeExtension(dataInterfaceFile, ".bdbx");
                // With a full path, ZipHasFile matches through its file-name test, and
                // RemoveZipEntries reduces the path to its last segment, so root entries named
                // like the new files are cleared.
                if (ZipHasFile(dataInterfaceFile, zip))
                {
                    RemoveZipEntries(zip, dataInterfaceFile);
                }

                // Added at the archive root. The archive is saved later, by CreateAppPackage.
                zip.AddFile(dataInterfaceFile, string.Empty);

                if (ZipHasFile(databaseFileName, zip))
                {
                    RemoveZipEntries(zip, databaseFileName);
                }

                // The database is added beside the data interface at the root, under its file
                // name.
                zip.AddFile(databaseFileName, string.Empty);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Updates the manifest.
        /// </summary>
        /// <param name="packageFile">
        /// The package file.
        /// </param>
        /// <param name="newValues">
        /// The new values.
        /// </param>
        public virtual void UpdateManifest(string packageFile, Manifest newValues)
        {
            try
            {
                using (var zip = new ZipFile(packageFile))
                {
                    // Uses the first entry whose path ends with ".manifest", compared
                    // case-sensitively. If there is none, First throws InvalidOperationException.
                    var manifestEntry = zip.Entries.Where(x => x.FileName.EndsWith(".manifest")).First();
                    // The entry is replaced with the XML text of the new manifest and written back
                    // to packageFile by the Save that follows.
                    zip.UpdateEntry(manifestEntry.FileName, newValues.GenerateXml().InnerXml);
                    zip.Save();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Lists the contents.
        /// </summary>
        /// <param name="packageFile">The package file.</param>
        /// <returns>The file names sorted contents.</returns>
        public virtual IEnumerable<string> ListContents(string packageFile)
        {
            try
            {
                using (ZipFile zip = new ZipFile(packageFile))
                {
                    // Returns the entry paths in the order of the library's sorted entry list.
                    return zip.EntriesSorted.Select(x => x.FileName);
                }
            }
            catch (Exception)
            {
            }

            // Null is returned when opening the package throws, for example for a missing or
            // non-zip file.
            return null;
        }
    }
}
