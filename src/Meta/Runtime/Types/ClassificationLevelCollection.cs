/*
 * Keeps a classification's levels in order, level 0 first. It can extract the prefix of a code
 * down to a given level by splitting the code level by level.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types {
  internal class ClassificationLevelCollection: IdentifiableSerializableObjectCollection<ClassificationLevel, IClassificationLevel>, IClassificationLevelCollection {
    
    internal ClassificationLevelCollection() : base(false) {
    }

    protected override ClassificationLevel GetNextItem(XmlReader reader) {
      return ClassificationLevel.ClassificationLevelAhead(reader) ? new ClassificationLevel() : null;
    }

    protected override string XmlStartElementName {
      get { 
        return "ClassificationLevelCollection";
      }
    }

    /// <summary>
    /// Each entry is cast to the model IClassificationLevel interface, and the cast throws
    /// InvalidCastException for any other kind.
    /// </summary>
    internal void Init(PritaNor.Blaise.Meta.Model.IClassificationLevelCollection oldLevels) {
      foreach (IBaseClassificationLevel oldBaseLevel in oldLevels) {
        PritaNor.Blaise.Meta.Model.IClassificationLevel oldLevel = (PritaNor.Blaise.Meta.Model.IClassificationLevel)oldBaseLevel;
        ClassificationLevel Level = new ClassificationLevel();
        Level.Init(oldLevel);
        Add(Level);
      }
    }

    /// <summary>
    /// With '.' at every level, "12.3.4" at levelIndex 1 gives "12." from level 0, which keeps its
    /// separator because more levels follow, then "3", so the result is "12.3". "12" at levelIndex
    /// 1 runs out of code and returns null. An index outside the levels throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public string GetSubCode(string value, int levelIndex) {
      if (0 <= levelIndex && levelIndex < Count) {
        bool success = true;
        string result = string.Empty;
        string remainingCode = value;
        string localCode;
        string childCode;
        {
          for (int i = 0; success && i <= levelIndex; i++) {
            success = IdentifiableItems[i].Split(remainingCode, out localCode, out childCode, i < levelIndex);
            if (success) {
              result += localCode;
              remainingCode = childCode;
            }
          }          
        }
        if (success) {
          return result;
        } else {
          return null;
        }
      }
      throw new ArgumentOutOfRangeException("levelIndex");
    } 

    /// <summary>
    /// Levels contribute in storage order.
    /// </summary>
    internal void UpdateChecksum(Checksum checksum) {
      foreach (ClassificationLevel level in this) {
        level.UpdateChecksum(checksum);
      }
    }

    #region IClassificationLevelCollection

    int IClassificationLevelCollection.Count {
      get {
        return Count;
      }
    }

    IClassificationLevel IClassificationLevelCollection.this[int index] {
      get {
        return this[index];
      }
    }

    #endregion

  }
}
