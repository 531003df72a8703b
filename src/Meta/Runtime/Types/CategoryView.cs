/*
 * Gives read-only access to a Category whose role texts follow the current mode of a datamodel
 * view; code, name and key pass straight through.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types {
  internal class CategoryView: ICategory, IIdentifiableObject {
    private Category _category;
    private PreparedDatamodelView _datamodelView;

    internal CategoryView(Category category, PreparedDatamodelView datamodelView) {
      _category = category;
      _datamodelView = datamodelView;
    }

    #region ICategory

    public int Code {
      get {
        return _category.Code;
      }
    }

    public string Name {
      get {
        return _category.Name;
      }
    }

    public ISimpleTextCollection Texts {
      get {
        return (RoleTexts as SimpleRoleTextsCollection).GetTextCollection();
      }
    }

    /// <summary>
    /// The mode is looked up on every read, so a mode change on the view takes effect at once. When
    /// the category has no texts for that mode name, its plain role texts are returned.
    /// </summary>
    public ISimpleRoleTextsCollection RoleTexts {
      get {
        int modeIndex = _category.ModeRoleTexts.IndexOf(_datamodelView.Mode.Name);
        if (modeIndex >= 0) {
          return _category.ModeRoleTexts[modeIndex].RoleTexts;
        } else { 
          return _category.RoleTexts;
        }
      }
    }

    #endregion

    #region IIdentifiableObject

    public string Key {
      get {
        return Name;
      }
    }

    public void SetKey(string value) {
      throw new NotImplementedException();
    }

    #endregion
  }
}
