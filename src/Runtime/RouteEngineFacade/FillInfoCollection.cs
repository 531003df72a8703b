/*
 * Wraps a computed-fill collection as rules-engine fill info, choosing a wrapper for each fill by
 * its fill type. The source collection is kept for index lookups and for subclasses.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    internal class FillInfoCollection : InterfaceCollection<FillInfo, IFillInfo>, IFillInfoCollection
    {
        private IComputedFillCollection _computedFills;

        protected internal IComputedFillCollection ComputedFills
        {
            get { return _computedFills; }
        }

        #region Constructor
        internal FillInfoCollection(IComputedFillCollection computedFills)
            : base(new List<FillInfo>())
        {
            _computedFills = computedFills;

            if (computedFills != null)
            {
                // Variable fills become VariableFillInfo and enumeration fills become
                // EnumerationFillInfo. Fills of any other type are not added, so this collection
                // can hold fewer items than the source.
                foreach (IComputedFill item in computedFills)
                {
                    switch (item.FillType)
                    {
                        case FillType.Variable:
                            Add(new VariableFillInfo(item));
                            break;
                        case FillType.Enumeration:
                            Add(new EnumerationFillInfo(item as IComputedEnumerationFill));
                            break;
                    }
                }
            }
        }
        #endregion Constructor

        #region IComputedFillCollection Members

        public Int32 IndexOf(String variableName)
        {
            // Answered by the source collection, so the index counts every source fill, including
            // any that were not wrapped here.
            return _computedFills.IndexOf(variableName);
        }

        #endregion
    }
}
