/*
 * Collection of modes backed by an IdentifiableCollection over a new list, constructed with false.
 * It is filled either from a model mode collection through Init or from XML under a ModeCollection
 * element, with items recognised by Mode.GetModeAhead.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Meta.Runtime
{
  internal class ModeCollection : IdentifiableSerializableObjectCollection<Mode, IMode>, IModeCollection
  {
    internal ModeCollection()
      : base(new IdentifiableCollection<Mode>(new List<Mode>(), false)) { }

    /// <summary>
    /// Model modes are converted and appended in model order; nothing is cleared first.
    /// </summary>
    internal void Init(PritaNor.Blaise.Meta.Model.IModeCollection oldModes)
    {
      foreach (PritaNor.Blaise.Meta.Model.IMode oldMode in oldModes)
      {
        Mode mode = new Mode();
        mode.Init(oldMode);
        base.Add(mode);
      }
    }

    #region SerializableObject Members

    protected override Mode GetNextItem(System.Xml.XmlReader reader)
    {
      return Mode.GetModeAhead(reader);
    }

    protected override string XmlStartElementName
    {
      get { return "ModeCollection"; }
    }
    #endregion

    #region IModeCollection Members

    /// <summary>
    /// The explicit interface members expose the base count and indexer through the model
    /// interface.
    /// </summary>
    int IModeCollection.Count
    {
      get { return base.Count; }
    }

    IMode IModeCollection.this[int index]
    {
      get { return base[index]; }
    }
    #endregion
  }
}
