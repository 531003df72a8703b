/*
 * Turns a route data record into an XML string holding all its data with no XML declaration, and
 * returns an empty string for a null record.
 */
using System.Text;
using PritaNor.Blaise.Runtime.Routing;
using System.Xml;
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Shared.App
{
    public static class DataRecordLogic
    {
        public static string GetRecordData(IRouteDataRecord dataRecord)
        {
            StringBuilder sb = new StringBuilder();

            if (dataRecord != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;

                // Disposing the writer flushes its output into sb, so sb is read only after this
                // block ends.
                using (XmlWriter xmlWriter = XmlWriter.Create(sb, settings))
                {
                    dataRecord.WriteXml(xmlWriter, XmlRecordWriteMode.AllData);
                }
            }

            return sb.ToString();
        }
    }
}
