/*
 * Exposes package operations through static methods: building, listing and extracting package
 * files, rewriting addresses and manifests, and editing HTML and config text. Each method forwards
 * its arguments unchanged to one shared IOImplementation instance and returns that instance's
 * result. That instance is created on first use and can be replaced through the internal
 * Implementation property, so every later call goes to the replacement.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PritaNor.Blaise.Administer.Package
{
    public static class IO
    {
        /// <summary>
        /// Backing field for Implementation; stays null until the getter first runs or a value is
        /// set.
        /// </summary>
        private static IOImplementation _implementation;
        internal static IOImplementation Implementation
        {
            // Creates the default instance lazily, so a replacement set before the first call
            // means the default is never built.
            get
            {
                if (_implementation == null)
                {
                    _implementation = new IOImplementation();
                }
                return _implementation;
            }
            // Setting null does not disable the facade: the next read creates a fresh default
            // instance.
            set
            {
                _implementation = value;
            }
        }
        public static void PackageFolder(string packageFile, string sourceFolder)
        {
            Implementation.PackageFolder(packageFile, sourceFolder);
        }

        public static void SaveStreamToDisk(Stream sourceStream, string destinationFile)
        {
            Implementation.SaveStreamToDisk(sourceStream, destinationFile);
        }

        public static IEnumerable<string> ListContents(string packageFile)
        {
            return Implementation.ListContents(packageFile);
        }

        /// <summary>
        /// Both delegates default to null and are passed through as null; how null is handled is
        /// left to the implementation.
        /// </summary>
        public static void ExtractContents(string packageFile, string destinationFolder, Func<string, bool> allowOverwrite = null, Func<string, bool> isFileNeededOnServer = null)
        {
            Implementation.ExtractContents(packageFile, destinationFolder, allowOverwrite, isFileNeededOnServer);
        }

        /// <summary>
        /// This overload takes page, starter and package-address details along with the instrument,
        /// server park and load balancer values.
        /// </summary>
        public static void ChangeAddresses(string packageFile, string startPage, string silverlightStarter, string xapFileName, string xapAddress, string instrumentId, string serverPark, string loadbalancerHost)
        { 
            Implementation.ChangeAddresses(packageFile, startPage, silverlightStarter, xapFileName, xapAddress, instrumentId, serverPark, loadbalancerHost);
        }

        /// <summary>
        /// This overload takes a port number instead of explicit address strings.
        /// </summary>
        public static void ChangeAddresses(string packageFile, string instrumentId, string serverPark, int portNumber, string loadbalancerHost)
        {
            Implementation.ChangeAddresses(packageFile, instrumentId, serverPark, portNumber, loadbalancerHost);
        }

        /// <summary>
        /// Same as the port-based overload, with an added surveyRoot argument passed first after
        /// the package file.
        /// </summary>
        public static void ChangeAddresses(string packageFile, string surveyRoot, string instrumentId, string serverPark, int portNumber, string loadbalancerHost)
        {
            Implementation.ChangeAddresses(packageFile, surveyRoot, instrumentId, serverPark, portNumber, loadbalancerHost);
        }

        public static void UpdateManifest(string packageFile, Manifest newValues)
        {
            Implementation.UpdateManifest(packageFile, newValues);
        }

        /// <summary>
        /// Passing true to Obsolete makes any call to this method a compile error rather than a
        /// warning.
        /// </summary>
        [Obsolete("Use ChangeAddresses for one stop package update", true)]
        public static string ChangeHTMLFile(string htmlContents, string xapAddress, string instrumentId, string serverPark)
        {
            return Implementation.ChangeHTMLFile(htmlContents, xapAddress, instrumentId, serverPark);
        }

        public static string ChangeIndexHTMLFile(string content, string filename, string hostname, string surveyname, bool isDebug)
        {
            // Forwards to ChangeIndexHTMLFiles, whose name differs from this wrapper's.
            return Implementation.ChangeIndexHTMLFiles(content, filename, hostname, surveyname, isDebug);
        }

        public static string ChangeXAPConfigFile(string configContents, string adminRoleAddress)
        {
            return Implementation.ChangeXAPConfigFile(configContents, adminRoleAddress);
        }

        public static string ChangeWebConfigFile(string configContents, string loadbalancerAddress)
        {
            return Implementation.ChangeWebConfigFile(configContents, loadbalancerAddress);
        }

        public static Manifest GetManifest(string packageFile)
        {
            return Implementation.GetManifest(packageFile);
        }

        public static string GetFile(string packageFile, string criteria)
        {
            return Implementation.GetFile(packageFile, criteria);
        }

        public static void ConvertToAppPackage(Manifest manifest, string packageFile)
        {
            Implementation.ConvertToAppPackage(manifest, packageFile);
        }

        public static string CreateAppPackage(Manifest manifest, string packageFile)
        {
            return Implementation.CreateAppPackage(manifest, packageFile);
        }
    }
}
