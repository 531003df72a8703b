/*
 * Holds runtime copies of data entry settings, filled either from an instrument settings
 * collection or from XML. Init wraps each source entry in a new DataEntrySettings, copying its
 * values, and adds it. When reading XML, GetNextItem returns an empty DataEntrySettings whenever
 * the reader sits on a DataEntrySettings element, and the attributes are filled in afterwards.
 */
using System.Xml;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime
{
  /// <summary>
  /// Describes a collection used to store DataEntrySettings
  /// </summary>
  internal class DataEntrySettingsCollection : IdentifiableSerializableObjectCollection<DataEntrySettings, IDataEntrySettings>, IDataEntrySettingsCollection
	{

    internal DataEntrySettingsCollection()
      : base(false)
    { }

    /// <summary>
    /// Initialize the settings
    /// </summary>
    /// <param name="settings"></param>
    internal void Init(Instrument.Settings.DataEntrySettingsCollection settings)
    {
      // A null source leaves the collection unchanged instead of throwing.
      if (null != settings)
      {
        foreach (Instrument.Settings.DataEntrySettings currentSettings in settings)
        {
          DataEntrySettings des = new DataEntrySettings();
          des.Init(currentSettings);
          Add(des);
        }
        
      }
    }

    protected override DataEntrySettings GetNextItem(XmlReader reader)
    {
      if (reader.IsStartElement(DataEntrySettings.xmlElementName))
      {
        return new DataEntrySettings();
      }
      // Any other element yields null, so no item is created for it.
      return null;
    }

    protected override string XmlStartElementName
    {
      get { return "DataEntrySettingsCollection"; }
    }   

    int IDataEntrySettingsCollection.Count
    {
      get
      {
        return base.Count;
      }
    }

    /// <summary>
    /// Returns the same items as the base indexer, typed as IDataEntrySettings.
    /// </summary>
    IDataEntrySettings IDataEntrySettingsCollection.this[int index]
    {
      get
      {
        return base[index];
      }
    }
  }
}
