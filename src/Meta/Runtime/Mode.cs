/*
 * Extends the base mode with a rules checksum and a collection of role texts. A mode is filled in
 * one of two ways: Init copies a design-time mode, or GetModeAhead creates an empty instance that
 * the XML reader then fills. The write and read overrides each call the base first and then handle
 * the extra attribute and element, so reading follows the same order as writing. ComputeChecksums
 * sets both checksums from a prepared datamodel view.
 */
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Shared.Collections;
using RoleTextsOwner = PritaNor.Blaise.Meta.Runtime.Texts.RoleTextsOwner;

namespace PritaNor.Blaise.Meta.Runtime
{
  /// <summary>
  /// Interview mode with its own rules checksum and role texts; the data checksum is kept by the
  /// base mode.
  /// </summary>
  internal class Mode : BaseMode, IMode
  {
    // xml constants
    private const string xmlMode = "Mode";
    private readonly string xmlRulesChecksum = "RulesChecksum";

    // values
    private string _rulesChecksum;
    private SimpleRoleTextsCollection _roleTexts;

    internal Mode() : base() 
    {
      // The role texts are created here, so Init and ReadXmlElements can fill them without a null
      // check.
      _roleTexts = new SimpleRoleTextsCollection(RoleTextsOwner.Mode);
    }

    internal void Init(PritaNor.Blaise.Meta.Model.IMode oldMode)
    {
      Name = oldMode.Name;
      // Init copies only the name and role texts; RulesChecksum stays unset until ComputeChecksums
      // runs or XML is read.
      _roleTexts.Init(oldMode.RoleTextsCollection, false);
    }

    #region SerializableObject

    protected override string XmlStartElementName
    {
      get { return xmlMode; }
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      base.WriteXmlAttributes(writer);
      writer.WriteAttributeString(xmlRulesChecksum, RulesChecksum);
    }

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      base.ReadXmlAttributes(reader);
      // GetAttribute returns null when the attribute is absent, so RulesChecksum becomes null for
      // XML written without it.
      this.RulesChecksum = reader.GetAttribute(xmlRulesChecksum);
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      _roleTexts.WriteXml(writer);
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);
      // Role texts are read after the base elements, which is the order WriteXmlElements writes
      // them in; changing one order without the other breaks reading.
      _roleTexts.ReadXml(reader);
    }

    #endregion

    #region Arrayed Element handling

    internal static Mode GetModeAhead(XmlReader reader)
    {
      // Returns null when the reader is not on a Mode element; otherwise it returns a blank Mode
      // for ReadXml to fill.
      return reader.IsStartElement(xmlMode)
        ? new Mode()
        : null;
    }
    #endregion

    #region IMode

    public string RulesChecksum
    {
      get { return _rulesChecksum; }
      internal set { _rulesChecksum = value; }
    }

    /// <summary>
    /// Both checksums come from the view adapted to this mode, so each mode gets its own values.
    /// </summary>
    internal void ComputeChecksums(PreparedDatamodelView modelView)
    {
      this.DataChecksum = modelView.ComputeChecksum(ChecksumKind.Data);
      this.RulesChecksum = modelView.ComputeChecksum(ChecksumKind.Rules);
    }
    #endregion

    public ISimpleRoleTextsCollection RoleTexts
    {
      get { return _roleTexts; }
    }
  }
}
