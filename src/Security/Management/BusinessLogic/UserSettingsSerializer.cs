/*
 * Converts values of T to and from XML text with a DataContractSerializer, encoding as UTF-8
 * through in-memory streams both ways. Deserialize returns default(T) for null or empty input and
 * when ReadObject throws, and only writes the exception to the trace, so callers cannot tell bad
 * XML from no XML.
 */
using System;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Diagnostics;

namespace PritaNor.Blaise.Security.Management.BusinessLogic
{
  /// <summary>
  /// Class provides serialization functionality that will be reused by the GenericBaseClaim class.
  /// </summary>
  public class UserSettingsSerializer<T>
  {
    #region Privates & properties

    private System.Runtime.Serialization.DataContractSerializer _serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(T));

    #endregion

    #region Serializer methods

    public virtual string Serialize(T claim)
    {
      using (var memoryStream = new MemoryStream())
      using (var reader = new StreamReader(memoryStream, Encoding.UTF8))
      {
        _serializer.WriteObject(memoryStream, claim);
        // Rewind after writing, or ReadToEnd would start at the end of the stream and return an
        // empty string.
        memoryStream.Position = 0;
        return reader.ReadToEnd();
      }
    }

    public virtual T Deserialize(string xml)
    {
      if (String.IsNullOrEmpty(xml))
        return default(T);

      using (var stream = new MemoryStream())
      {
        var data = Encoding.UTF8.GetBytes(xml);
        stream.Write(data, 0, data.Length);
        // Rewind so ReadObject starts at the first byte written.
        stream.Position = 0;

        try
        {
          return (T)_serializer.ReadObject(stream);
        }
        catch (Exception e)
        {
          System.Diagnostics.Trace.Write("Error while deserializing claims xml: " + e.ToString());
        }

        return default(T);
      }
    }
    #endregion
  }
}
