/*
 * Defines a special answer option for a field, and the collection that holds a field's special
 * answers. Adding an answer through the collection sets its Parent to the owning field. Because
 * the Parent setter is internal, code outside this assembly cannot assign Parent directly.
 */
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
  /// <summary>
  /// Defines an always-allowed literal answer.
  /// </summary>
  public class SpecialAnswerDefinition : ClosedAnswerOptionDefinition
  {
    public SpecialAnswerDefinition()
    {}

    /// <summary>
    /// With initText, the answer gets a text holding one constant element built from the name, so
    /// the name "DK" gives "&lt;text key=txtDK /&gt;". Without initText, Text is left unset.
    /// </summary>
    public SpecialAnswerDefinition(string name, bool initText)
    {
      Name = name;
      if (initText)
      {
        TextDefinition td = new TextDefinition();
        td.Elements.Add(new ConstantTextDefinition() { Text = string.Format("<text key=txt{0} />", name) });
        Text = td;
      }
    }

    [PritaNor.Blaise.Layout.Shared.DisallowInExpressionAttribute()]
    public override ObjectDefinitionKind Kind
    { get { return ObjectDefinitionKind.SpecialAnswer; } }

    FieldDefinition _parent;
    [System.Xml.Serialization.XmlIgnore()]
    public override FieldDefinition Parent
    {
      get
      {
        return _parent;
      }
      internal set
      {
        _parent = value;
      }
    }

    string _name;
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public override string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    protected override string DefaultRole
    {
      get { return "SpecialAnswer"; }
    }
  }

  public class SpecialAnswerDefinitionCollection : PritaNor.Blaise.Shared.Collections.IdentifiableCollection<SpecialAnswerDefinition>
  {
    FieldDefinition _parent;

    public SpecialAnswerDefinitionCollection(FieldDefinition parent)
    {
      _parent = parent;
    }

    /// <summary>
    /// Parent is set before the item is stored, so an answer added here points to the field that
    /// owns this collection and loses any earlier parent.
    /// </summary>
    public override void Add(SpecialAnswerDefinition item)
    {
      item.Parent = _parent;
      base.Add(item);
    }
  }
}
