/*
 * Represents a function name that is stored in XML as a single attribute. System functions are
 * written as "ID", holding the FunctionIdentifier member name, and all others as "FunctionName".
 * ReadXml reverses this by checking which of the two attributes is present.
 */
using System;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
  internal abstract class FunctionName : IFunctionName
  {
    #region Public members

    #region Cloning

    internal abstract FunctionName Clone();

    #endregion

    #endregion

    #region IFunctionName

    public abstract FunctionNameStructure FunctionNameStructure { get; }

    #endregion

    #region Private members

    #region Reading and writing

    protected abstract string GetXmlValue();

    /// <summary>
    /// The ID attribute is checked first. Enum.Parse throws ArgumentException if its text is not a
    /// member name. If ID is absent, any value of FunctionName, or null, goes to
    /// DatamodelFunctionName.
    /// </summary>
    internal static FunctionName ReadXml(XmlReader reader)
    {
      var id = reader.GetAttribute(xmlID);
      if (id != null) return new SystemFunctionName((FunctionIdentifier) Enum.Parse(typeof (FunctionIdentifier), id));

      return new DatamodelFunctionName(reader.GetAttribute(xmlDatamodelFunctionName));
    }

    internal void WriteXml(XmlWriter writer)
    {
      writer.WriteAttributeString(GetAttributeName(), GetXmlValue());
    }

    /// <summary>
    /// Only System maps to "ID"; every other structure writes "FunctionName", which keeps it
    /// consistent with what ReadXml expects.
    /// </summary>
    private string GetAttributeName()
    {
      switch (FunctionNameStructure)
      {
        case FunctionNameStructure.System:
          return xmlID;

        default:
          return xmlDatamodelFunctionName;
      }
    }

    #endregion

    #region XML names

    private const string xmlID = "ID";
    private const string xmlDatamodelFunctionName = "FunctionName";

    #endregion

    #endregion
  }
}
