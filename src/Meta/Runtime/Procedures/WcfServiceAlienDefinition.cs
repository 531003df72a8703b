/*
 * Alien definition for a WCF service call, holding its address, contract, method and optional
 * namespace. The values come either from a model alien through Init or from XML attributes through
 * ReadXmlAttributes.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
  [Serializable]
  internal class WcfServiceAlienDefinition : AlienDefinition, IWcfServiceAlienDefinition
  {
    private string _address;
    private string _contractName;
    private string _methodName;
    private string _nameSpace;

    private const string XmlAddress = "Address";
    private const string XmlContractName = "Contract";
    private const string XmlMethodName = "Method";
    private const string XmlNameSpace = "NameSpace";

    public string Address
    {
      get { return _address; }
    }

    public string ContractName
    {
      get { return _contractName; }
    }

    public string MethodName
    {
      get { return _methodName; }
    }

    public string NameSpace
    {
      get { return _nameSpace; }
    }

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      _address = reader.GetAttribute(XmlAddress);
      _contractName = reader.GetAttribute(XmlContractName);
      _methodName = reader.GetAttribute(XmlMethodName);
      _nameSpace = reader.GetAttribute(XmlNameSpace);
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      // The base call writes the Kind attribute first, which AlienDefinitionAhead reads to choose
      // this class when reading back.
      base.WriteXmlAttributes(writer);
      
      writer.WriteAttributeString(XmlAddress, Address);
      writer.WriteAttributeString(XmlContractName, ContractName);
      writer.WriteAttributeString(XmlMethodName, MethodName);

      // An empty namespace is not written; since GetAttribute returns null for a missing
      // attribute, it reads back as null rather than as an empty string.
      if (!string.IsNullOrEmpty(NameSpace))
        writer.WriteAttributeString(XmlNameSpace, NameSpace);
    }

    public override AlienKind Kind { get { return AlienKind.WcfService; } }

    internal override void Init(IAlien alien)
    {
      // A null alien, or one of another kind, leaves all four fields unchanged.
      if (alien != null && alien.Kind == Meta.Model.AlienKind.WcfService)
      {
        IWcfServiceAlien origWcfServiceAlien = alien as IWcfServiceAlien;
        _address = origWcfServiceAlien.Address;
        _contractName = origWcfServiceAlien.ContractName;
        _methodName = origWcfServiceAlien.MethodName;
        _nameSpace = origWcfServiceAlien.NameSpace;
      }
    }
  }
}
