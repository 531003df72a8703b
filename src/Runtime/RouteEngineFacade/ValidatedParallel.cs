/*
 * Read-only view of one block parallel. The name, IsActive and CanBeActive come straight from the
 * wrapped parallel, and the name is the full name of the parallel's field. The fill texts are
 * exposed through a lazily built collection.
 */
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.ModelInfo;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
  internal class ValidatedParallel : IValidatedParallel
  {
    #region Fields

    private IBlockParallel _parallel;
    private VariableTextCollection _variableTexts;

    #endregion

    #region Construction

    internal ValidatedParallel(IBlockParallel parallel)
    {
      this._parallel = parallel;
    }

    #endregion

    #region IValidatedParallel Members

    public string Name
    {
      get
      {
        return this._parallel.Field.FullName;
      }
    }

    public bool IsActive
    {
      get
      {
        return this._parallel.IsActive;
      }
    }

    public bool CanBeActive
    {
      get
      {
        return this._parallel.CanBeActive;
      }
    }

    public IVariableTextCollection VariableTexts
    {
      get
      {
        // The collection is built once on first access and cached. If the field is not an
        // IRouteBlockField, nothing is cached: the property returns null and the cast is retried
        // on every call.
        if (this._variableTexts == null)
        {
          IRouteBlockField blockField = this._parallel.Field as IRouteBlockField;
          if (blockField != null)
          {
            this._variableTexts = new VariableTextCollection(blockField.FillsDictionary);
          }
        }
        return this._variableTexts;
      }
    }

    #endregion
  }
}
