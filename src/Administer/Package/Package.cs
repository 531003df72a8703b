/*
 * Opens a deployment package that is either a single manifest file or a zip archive with the
 * .mbpkg extension holding several manifest files. For archives, Items extracts each entry to the
 * temp folder, passes its path to IO.GetManifest, deletes the copy and records which entry each
 * result came from, so ExtractFile can pull that entry out again later. Manifest and ExtractFile
 * rely on state that only Items fills, so Items must be read first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;

namespace PritaNor.Blaise.Administer.Package {
	public class Package {

		/// <summary>
		/// Maps each manifest read from an archive to its entry name; keys compare by reference.
		/// </summary>
		Dictionary<Manifest, string> _items;
		Manifest _singleManifest;

		/// <summary>
		/// FileName
		/// </summary>
		public string FileName { get; private set; }
		/// <summary>
		/// True if file is package with multiple manifests
		/// </summary>
		public bool IsMultiPackage { get; private set; }
		/// <summary>
		/// Manifest contained in the file. For a multi package the first manifest read.
		/// </summary>
		public Manifest Manifest {
			get {
				if (IsMultiPackage) {
					if (_items != null)
						return _items.Keys.FirstOrDefault();
					else
						return null;
				}
				return _singleManifest;
			}
		}

		/// <summary>
		/// manifest array of contained data
		/// </summary>
		public Manifest[] Items {
			get {
				if (IsMultiPackage) {
					if (_items == null) {
						_items = new Dictionary<Manifest, string>();

						// A missing archive leaves the map empty, and each entry that cannot be
						// read is skipped instead of failing the whole read.
						if (System.IO.File.Exists(FileName)) {
							try {
								using (var zip = ZipFile.Read(FileName)) {
									foreach (var entry in zip.Entries) {
										try {
											// The path is checked before extracting, so an entry
											// whose name leads outside the temp folder throws and
											// is skipped by the catch below.
											var file = GetExtractPath(Path.GetTempPath(), entry.FileName);
											entry.Extract(Path.GetTempPath(), ExtractExistingFileAction.OverwriteSilently);
											var mfst = IO.GetManifest(file);
											System.IO.File.Delete(file);
											_items.Add(mfst, entry.FileName);
										}
										catch {
											//can't read the manifest
										}
									}
								}
							}
							catch {
								//can't read the archive
							}
						}
					}
					return _items.Keys.ToArray();
				}
				else if (_singleManifest == null) {
					_singleManifest = IO.GetManifest(FileName);
				}

				return new Manifest[] { _singleManifest };
			}
		}

		/// <summary>
		/// Extracts for current one of multiple manifests from zip package
		/// </summary>
		/// <param name="manifest"></param>
		/// <returns>Full filename of extracted file</returns>
		public string ExtractFile(Manifest manifest) {
			if (IsMultiPackage) {
				var fileName = (string)null;
				using (var zip = ZipFile.Read(FileName)) {
					// Looks up the entry recorded for this manifest, matching names
					// case-insensitively; the manifest must be one of the objects returned by
					// Items.
					var itm = zip.Entries.Where(e => string.Compare(e.FileName, _items[manifest], ignoreCase: true) == 0).FirstOrDefault();
					fileName = GetExtractPath(Path.GetTempPath(), itm.FileName);
					itm.Extract(Path.GetTempPath(), ExtractExistingFileAction.OverwriteSilently);
				}
				return fileName;

			}
			return this.FileName;
		}

		private static string GetExtractPath(string baseDirectory, string entryName) {
			// The trailing separator keeps a sibling such as /tmpx from counting as inside /tmp.
			// For example, base /tmp with entry a/m.xml gives /tmp/a/m.xml, while ../m.xml
			// resolves to /m.xml and throws.
			var basePath = Path.GetFullPath(baseDirectory);
			if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
				basePath += Path.DirectorySeparatorChar;
			var fullPath = Path.GetFullPath(Path.Combine(basePath, entryName));
			if (!fullPath.StartsWith(basePath, StringComparison.Ordinal))
				throw new InvalidDataException("Archive entry is outside the extraction folder: " + entryName);
			return fullPath;
		}

		public static Package Open(string fileName) {
			// Only the extension decides the kind, case-insensitively: a.MBPKG is an archive and
			// a.xml is not; the file itself is not read here.
			return new Package() { FileName = fileName, IsMultiPackage = String.Compare(Path.GetExtension(fileName), ".mbpkg", ignoreCase: true) == 0 };
		}

		public static Package Create(string fileName, params string[] packageFiles) {
			// The extension is forced, so out.zip becomes out.mbpkg, and an existing file of that
			// name is deleted first. Each file is stored at the archive root under its bare file
			// name.
			var fn = Path.ChangeExtension(fileName, ".mbpkg");
			if (System.IO.File.Exists(fn))
				System.IO.File.Delete(fn);
			using (var package = new ZipFile(fn)) {
				foreach (var pfile in packageFiles) {
					package.AddFile(pfile, Path.GetFileName(pfile));
				}
				package.Save();
			}
			return Open(fn);
		}

	}
}
