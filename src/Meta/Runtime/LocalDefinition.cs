using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime
{
  /// <summary>
  /// Definition of local.
  /// </summary>
  internal class LocalDefinition : TypedObjectDefinition, ILocalDefinition
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="LocalDefinition"/> class.
    /// </summary>
    public LocalDefinition()
    {
    }

    /// <summary>
    /// Gets ObjectStructure.
    /// </summary>
    public override ObjectStructure ObjectStructure
    {
      get { return ObjectStructure.Local; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this local is generated.
    /// </summary>
    public bool IsGenerated
    {
      get { return _isGenerated; }
      protected internal set { _isGenerated = value; }
    }

    public override TypedObjectInformation GetObjectInformation(int index)
    {
      return new LocalInformation(this, index);
    }

    private const string xmlIsGenerated = "IsGenerated";

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      base.ReadXmlAttributes(reader);

      string xmlIsGeneratedv = reader.GetAttribute(xmlIsGenerated);
      // A missing or empty attribute reads as false; any other text must be a valid XML boolean,
      // or XmlConvert throws.
      if (string.IsNullOrEmpty(xmlIsGeneratedv))
        _isGenerated = false;
      else
        _isGenerated = XmlConvert.ToBoolean(xmlIsGeneratedv);
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      base.WriteXmlAttributes(writer);

      // Written only when true, so an absent attribute means false and matches the read path.
      if (IsGenerated)
        writer.WriteAttributeString(xmlIsGenerated, XmlConvert.ToString(IsGenerated));
    }

    private bool _isGenerated;
  }

  /// <summary>
  /// Information about local.
  /// </summary>
  internal class LocalInformation : TypedObjectInformation, ILocalInformation
  {
    /// <summary>
    /// Initializes a new instance of the LocalInformation class.
    /// </summary>
    internal LocalInformation(LocalDefinition owner, int index)
      : base(index)
    {
      _owner = owner;
    }

    /// <summary>
    /// Shares the owning local definition; IsGenerated is read live from the owner rather than
    /// copied at construction.
    /// </summary>
    protected override TypedObjectDefinition Owner
    {
      get
      {
        return _owner;
      }
    }

    public bool IsGenerated
    {
      get
      {
        return _owner.IsGenerated;
      }
    }

    private LocalDefinition _owner;
  }
}
