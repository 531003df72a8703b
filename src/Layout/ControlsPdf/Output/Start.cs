/*
 * Command-line entry point that turns page-response XML files into one PDF. It collects the input
 * files and takes each file's page-response type from its XML root element name. Each file is
 * added through the generic AddPage<T>(string) by reflection; all pages are then rendered and
 * saved to the first .pdf argument, and load and render times are printed. Files that fail to load
 * are reported and skipped, while pages that fail to render get an exception-details page instead
 * of stopping the run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Layout.ControlsPdf.Output
{
    public static class Start
    {
        [STAThread]
        public static void Main(string[] args)
        {
            // get xml files
            IEnumerable<string> files = null;
            // With exactly two arguments whose first doesn't end in .xml, the first is read as a
            // folder and all its .xml files are used, e.g. "pages out.pdf". Otherwise every
            // argument ending in .xml, compared case-insensitively, is an input.
            if (args.Length == 2 && !args[0].ToLowerInvariant().EndsWith(".xml"))
            {
                if ((File.GetAttributes(args[0]) & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    files = Directory.EnumerateFiles(args[0])
                        .Where(f => f.ToLowerInvariant().EndsWith(".xml")).ToList();
                }
            }
            else
            {
                files = args.Where(arg => arg.ToLowerInvariant().EndsWith(".xml")).ToList();
                if (!files.Any())
                {
                    throw new ArgumentException("No inputfiles specified. Please specify some valid input XML file(s).");
                }
            }

            // The output is the first argument ending in .pdf, compared case-insensitively.
            var resultPath = args.FirstOrDefault(arg => arg.ToLowerInvariant().EndsWith(".pdf"));
            if (resultPath == null)
            {
                throw new ArgumentException("No outputfile specified. Please specify a valid PDF path.");
            }
            var pdfCreator = new PdfCreator
            {
                Settings = new PdfRenderSettings()
                {
                    DisplayWatermarks = true,
                    TargetWidth = 595,
                    TargetHeight = 842,
                    DisplayUserValues = true,
                    DefaultInputCornerRadius = 1,
                    ExceptionBehaviour = RenderExceptionBehaviour.RenderPageWithExceptionDetails,
                }
            };
            
            var loadTime = new Stopwatch();
               
            loadTime.Start();
            var currentPage = 1;
            IList<string> xmlFiles = (files as IList<string>) ?? files.ToList();
            // The only AddPage overload with a single string parameter is the generic
            // AddPage<T>(string); MakeGenericMethod supplies T for each file.
            var miAddPage = typeof(PdfCreator).GetMethod("AddPage", new Type[] { typeof(string) });
            foreach (String xml in xmlFiles.ToList())
            {
                Console.WriteLine("Adding page {0} / {1}: {2}", currentPage, xmlFiles.Count(), xml);
                try
                {
                    System.Type pageType = GetPageType(xml);
                    // A null type, or one not meeting the IPageResponse constraint, makes
                    // MakeGenericMethod throw, and the catch reports the page and continues.
                    // Failures inside AddPage arrive wrapped in TargetInvocationException, so the
                    // printed message is the wrapper's.
                    miAddPage.MakeGenericMethod(pageType).Invoke(pdfCreator, new object[] { xml });
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Could not add page {0}. Exception: {1}", currentPage, ex.Message);
                }
                currentPage++;
            }
            loadTime.Stop();
            Console.WriteLine("Total load time: " + loadTime.Elapsed.TotalSeconds + "seconds");
            loadTime.Reset();

            // render pages
            loadTime.Start();
            pdfCreator.CreateDocument();
            loadTime.Stop();

            // save pdf
            pdfCreator.SaveToFile(resultPath);
            // The average divides by the number of input files, including any that failed to load.
            Console.WriteLine(
                "Total render time: {0} seconds. (Average per page: {1} seconds)", 
                             loadTime.Elapsed.TotalSeconds, loadTime.Elapsed.TotalSeconds/xmlFiles.Count);
        }
        
        /// <summary>
        /// Looks up a type named after the root element in PageResponse7's namespace and assembly,
        /// e.g. a root named PageResponse7 gives PageResponse7; an unknown name gives null.
        /// PageResponse7 is kept when MoveToContent doesn't land on an element.
        /// </summary>
        private static System.Type GetPageType(string xmlPath)
        {
            var type = typeof(PageResponse7);
            var assembly = typeof(PageResponse7).Assembly;
            using (var reader = XmlReader.Create(xmlPath))
            {
                if (reader.MoveToContent() == XmlNodeType.Element)
                {
                    type = assembly.GetType(string.Format("{0}.{1}", type.Namespace, reader.Name));
                }
            }
            return type;
        }
    }
}
