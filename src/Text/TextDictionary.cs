/*
 * Holds key-to-text pairs read from and written to XAML ResourceDictionary files whose entries are
 * system:String elements keyed by x:Key. Loading clears the dictionary first and reports success
 * or failure as a bool. LoadLanguage and Save(CultureInfo) build the file name from the executing
 * assembly's path. Save writes the entries sorted by key in the same element layout that LoadFile2
 * reads back.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Globalization;


namespace PritaNor.Blaise.Text
{
    public class TextDictionary : Dictionary<string, string>
    {
        const string xmlns = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        const string nsx = "http://schemas.microsoft.com/winfx/2006/xaml";
        const string nssystem = "clr-namespace:System;assembly=mscorlib";

        public TextDictionary()
        {
        }

        /// <summary>
        /// Returns false for a null or empty name or for any exception, instead of throwing.
        /// </summary>
        public bool LoadFile(string filename)
        {
            try
            {
                if (string.IsNullOrEmpty(filename))
                    return false;

                return LoadFile2(filename);
            }
            catch( Exception )
            {
                return false;
            }
        }

        public bool Contains(string key)
        {
            return base.ContainsKey(key);
        }

        public bool LoadFile2(string filename)
        {
            try
            {
                if (string.IsNullOrEmpty(filename))
                    return false;
                // Clearing first means a failed load leaves only the entries read before the
                // error.
                this.Clear();

                using (XmlReader reader = XmlReader.Create(filename ))
                {
                    reader.ReadStartElement("ResourceDictionary", xmlns);
                    reader.ReadAttributeValue();
                    reader.ReadAttributeValue();
                    // MoveToContent skips whitespace; each child must be a system:String element.
                    // A missing x:Key gives a null key and a repeated key makes Add throw, and
                    // either ends the load with false.
                    while (reader.MoveToContent() != XmlNodeType.EndElement)
                    {
                        string key = reader.GetAttribute("Key", nsx);
                        reader.ReadStartElement("String", nssystem);
                        string text = reader.ReadString();
                        Add(key, text);

                        reader.ReadEndElement();

                    }
                    reader.ReadEndElement();
                    reader.Close();
                }
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }


        public bool LoadLanguage( CultureInfo culture )
        {
            this.Clear();
            
            string filename = null;
            try
            {
                try
                {
                    // Path.ChangeExtension with "" keeps the dot, so for C:\bin\App.dll and German
                    // the file is C:\bin\App.Texts.de.xaml.
                    filename = string.Format("{0}Texts.{1}.xaml", Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, ""), culture.TwoLetterISOLanguageName);
                    Trace.WriteLine("Message: Language file " + filename + " loaded from disk");
                    return LoadFile2(filename);
                }
                catch
                {
                }
                return true;

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the entries into a list ordered by key, so Save writes them in a stable order.
        /// </summary>
        public SortedList<string, object> GetSortedList()
        {
            SortedList<string, object> lst = new SortedList<string, object>();
            foreach (string key in this.Keys)
            {
                lst.Add(key, this[key]);
            }
            return lst;
        }

        public void Save(CultureInfo culture)
        {
            string filename = string.Format("{0}Texts.{1}.xaml", Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, ""), culture.TwoLetterISOLanguageName);
            this.Save(filename );
        }

        public void Save(string filename)
        {
            try
            {
                SortedList<string, object> lst = GetSortedList();
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                settings.OmitXmlDeclaration = true;
                settings.Indent = true;
                using (XmlWriter writer = XmlWriter.Create(filename, settings))
                {
                    writer.WriteStartElement("ResourceDictionary", xmlns);
                    // Declares the x and system prefixes on the root so each entry's element and
                    // key attribute use the namespaces that LoadFile2 expects.
                    writer.WriteAttributeString("xmlns", "x", null, nsx);
                    writer.WriteAttributeString("xmlns", "system", null, nssystem);
                    for (int i = 0; i < lst.Count; i++)
                    {
                        string value = (string)lst.Values[i];
                        // An entry with an empty text is written with its key as the text, so the
                        // file never holds an empty string.
                        if (string.IsNullOrEmpty(value))
                            value = lst.Keys[i];

                        writer.WriteStartElement("String", nssystem);
                        writer.WriteAttributeString("Key", nsx, lst.Keys[i]);
                        writer.WriteString(value);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.Close();
                }

            }
            catch (Exception e)
            {
                // Any failure is rethrown as an IOException carrying the file name and the inner
                // message.
                throw new IOException("File " + filename + "not saved.\n" + e.Message);
            }

        }


    }
}
