using System;
using PritaNor.Blaise.Meta.Model;
using System.Xml;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime
{
  /// <summary>
  /// Describes a datamodel reference.
  /// </summary>
  public class DatamodelReference : FileReference, IDatamodelReference
  {
    /// <summary>
    /// Name of the xml element that stores a datamodel reference.
    /// </summary>
    private const String xmlElementName = "DatamodelReference";

    /// <summary>
    /// Describes the name of the Xml element where the data checksum is stored in.
    /// </summary>
    private readonly String xmlDataChecksum = "DataChecksum";

		/// <summary>
    /// Used to store the data checksum of the referenced bmi file when this object for serialization.
    /// </summary>
    private String _dataChecksum;

    /// <summary>
    /// Used to store the modes at the time of initializing
    /// </summary>
    private BaseModeCollection _modeDataChecksums;
    #region Construction & Initialization

    /// <summary>
    /// The mode collection is created here so it is never null, even when the datamodel is not
    /// multi-mode.
    /// </summary>
    public DatamodelReference()
    {
      _modeDataChecksums = new BaseModeCollection();
    }

    #endregion Construction&Initialization

   
		protected override string XmlStartElementName
		{
			get { return xmlElementName; }
		}

    /// <summary>
    /// Reads the xml attributes for this object
    /// </summary>
    /// <param name="reader">XmlTextReader</param>
    protected override void ReadXmlAttributes(XmlReader reader)
    {
      base.ReadXmlAttributes(reader);
      // A missing attribute sets DataChecksum to null; UpdateChecksum then falls back to the mode
      // checksums.
      DataChecksum = reader.GetAttribute(xmlDataChecksum);
    }

    /// <summary>
    /// Writes xml-attribute
    /// </summary>
    /// <param name="writer">XmlTextWriter</param>
    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      base.WriteXmlAttributes(writer);
      // Written after the base attributes; ReadXmlAttributes reads them in the same order.
      if (DataChecksum != null)
      {
        writer.WriteAttributeString(xmlDataChecksum, DataChecksum);
      }
    }

    /// <summary>
    /// Writes the xml elements of this instance
    /// </summary>
    /// <param name="writer">XmlTextWriter</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Mode checksums are written as child elements after the base elements, and ReadXmlElements
      // reads them back in the same order.
      _modeDataChecksums.WriteXml(writer);
    }

    /// <summary>
    /// Reads any sub elements of this instance
    /// </summary>
    /// <param name="reader">reader used for parsing Xml.</param>
    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);
      _modeDataChecksums.ReadXml(reader);
    }

    /// <summary>
    /// Gets the external referenced file ahead in reader.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns></returns>
    internal static DatamodelReference DatamodelReferenceAhead(XmlReader reader)
    {
      if (reader.IsStartElement(xmlElementName))
      {
        return new DatamodelReference();
      }
      return null;
    }
    #region IIDCARSDatamodelReferenceObject Members

    /// <summary>
    /// Gets the data checksum.
    /// </summary>
    /// <value>The data checksum.</value>
    public String DataChecksum
    {
      get { return _dataChecksum; }
			protected internal  set { _dataChecksum = value; }
    }

    /// <summary>
    /// Gets the ModeDataChecksums
    /// </summary>
    /// <value>The ModeDataChecksums.</value>
    public IBaseModeCollection ModeDataChecksums
    {
      get { return _modeDataChecksums; }
    }

    /// <summary>
    /// Checks whether this reference has identical DataChecksum as a prepared datamodel
    /// </summary>
    /// <param name="datamodel"></param>
    /// <returns></returns>
    public bool HasIdenticalDataChecksum(IPreparedDatamodel datamodel)
    {
      // When mode checksums were stored, the target must be multi-mode with the same number of
      // modes, and each stored mode must be found by name with an equal checksum. Otherwise only
      // the single data checksums are compared.
      bool equal; 
      IMultiModePreparedDatamodel targetMmInstr = datamodel as IMultiModePreparedDatamodel;
      if (ModeDataChecksums.Count > 0)
      {
        equal = targetMmInstr != null;
        if (equal)
        {
          equal = ModeDataChecksums.Count == targetMmInstr.Modes.Count;
          // Stops at the first mode that is missing or whose checksum differs.
          for (int i = 0; equal && i < ModeDataChecksums.Count; i++)
          {
            IBaseMode baseMode = ModeDataChecksums[i];
            int modeIndex = targetMmInstr.Modes.IndexOf(baseMode.Name);
            equal = modeIndex >= 0;
            if (equal) 
            {
              IMode targetMode = targetMmInstr.Modes[modeIndex];
              equal = baseMode.DataChecksum == targetMode.DataChecksum;
            }
          }
        }
      }
      else if (targetMmInstr == null)
      {
        // Neither side is multi-mode, so the single data checksums are compared.
        equal = DataChecksum == datamodel.DataChecksum;
      }
      else
      {
        // Previous build was not multi-mode; new build is multi-mode
        equal = false;
      }
      return equal;
    }

    #endregion IIDCARSDatamodelReferenceObject Members

    protected internal void Init(IModeCollection modes)
    {
      _modeDataChecksums.Init(modes);
    }

    #region Internal Methods
    /// <summary>
    /// Name comes first, then either the single data checksum or, when there is none, a marker
    /// followed by each mode name and checksum. The marker keeps the two forms apart in the
    /// checksum.
    /// </summary>
    internal void UpdateChecksum(Checksum checksum)
    {
      checksum.Next(Name);
      if (DataChecksum != null)
      {
        checksum.Next(DataChecksum);
      }
      else if (ModeDataChecksums.Count > 0)
      {
        checksum.Next("ModeDataChecksums");
        foreach (IBaseMode mode in ModeDataChecksums)
        {
          checksum.Next(mode.Name);
          checksum.Next(mode.DataChecksum);
        }
      }
    }
    #endregion Internal Methods
  }
}
