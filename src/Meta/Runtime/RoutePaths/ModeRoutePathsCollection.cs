/*
 * Holds a keyed collection of ModeRoutePaths, one entry per mode. Init builds an entry for each
 * model mode, giving each the collection's context before filling it. GetNextItem supplies empty
 * items while reading XML.
 */
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.RoutePaths
{
  /// <summary>
  /// Represents a collection of IModeRoutePaths.
  /// </summary>
  internal class ModeRoutePathsCollection : IdentifiableSerializableMetaEntityScopeCollection<ModeRoutePaths, IModeRoutePaths>, IModeRoutePathsCollection
  {
    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    internal ModeRoutePathsCollection()
    {
    }

    internal void Init(IModeAtomicRoutePathsCollection oldModePaths)
    {
      if (oldModePaths != null)
      {
        foreach (IModeAtomicRoutePaths modePath in oldModePaths)
        {
          // The "as" cast gives the new item a null MetaEntity when the collection's entity is not
          // a PreparedMetaEntity.
          ModeRoutePaths newModePath = new ModeRoutePaths()
          {
            MetaEntity = this.MetaEntity as PreparedMetaEntity,
            ObjectScope = this.ObjectScope
          };
          newModePath.Init(modePath);
          this.Add(newModePath);
        }
      }
    }

    #region ShortPath collection

    protected override ModeRoutePaths GetNextItem(XmlReader reader)
    {
      // Only a ModeRoutePaths start element produces a new, empty item for the reader to fill; any
      // other element gives null.
      if(ModeRoutePaths.GetModeRoutePathsAhead(reader))
      {
        return new ModeRoutePaths();
      }
      return null;
    }

    #endregion

    protected override string XmlStartElementName
    {
      get { return "ModeRoutePathsCollection"; }
    }

    #region IModeRoutePathsCollection Members

    int IModeRoutePathsCollection.Count
    {
      get { return base.Count; }
    }

    IModeRoutePaths IModeRoutePathsCollection.this[int index]
    {
      get { return base[index]; }
    }

    #endregion
  }
}
