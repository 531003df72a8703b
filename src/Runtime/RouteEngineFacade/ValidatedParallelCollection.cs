/*
 * Flattens a record's defined parallels into one list of validated parallel wrappers when the
 * collection is constructed.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.ModelInfo;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
  internal class ValidatedParallelCollection : InterfaceCollection<ValidatedParallel, IValidatedParallel>
  {
    #region Construction

    internal ValidatedParallelCollection(IDefinedParallelCollection definedParallels)
      : base(new List<ValidatedParallel>())
    {
      // A block parallel adds one entry. An array parallel adds one entry per index from MinIndex
      // to MaxIndex inclusive, so MinIndex 1 and MaxIndex 3 give three entries. It adds none when
      // MaxIndex has no value.
      foreach (IDefinedParallel definedParallel in definedParallels)
      {
        IDefinedBlockParallel definedBlockParallel = definedParallel as IDefinedBlockParallel;
        if (definedBlockParallel != null)
        {
          Add(definedBlockParallel);
          continue;
        }
        IDefinedArrayParallel definedArrayParallel = definedParallel as IDefinedArrayParallel;
        if (definedArrayParallel.MaxIndex != null)
        {
          for (int i = definedArrayParallel.MinIndex; i <= definedArrayParallel.MaxIndex.Value; i++)
          {
            Add(definedArrayParallel[i]);
          }
        }
      }
    }

    /// <summary>
    /// Wraps the raw parallel, so both branches share one add path.
    /// </summary>
    private void Add(IBlockParallel blockItem)
    {
      this.Add(new ValidatedParallel(blockItem));
    }

    #endregion
  }
}
