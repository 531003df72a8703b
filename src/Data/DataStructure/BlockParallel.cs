/*
 * Wraps a single BlockField as a parallel that runs and reports on that block's data. The
 * constructor links the field back to this parallel. Rule execution is bracketed by the field's
 * init and finalize calls, and route status is read from the field. CanBeActive decides whether
 * this block may become the active parallel: it first requires a filled primary key while the
 * primary-key parallel is active, and then requires the field to be on route.
 */
using System;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.Runtime.Statements;

namespace PritaNor.Blaise.Data.DataStructure
{
    public class BlockParallel : DataBlockParallel, IBlockParallel
    {
        private readonly BlockField _field;

        protected internal BlockParallel(BlockField field)
            : base(field.DataBlock)
        {
            _field = field;
            // Back-link so the field knows which parallel represents it; it is set for every
            // BlockParallel at construction.
            _field.RelatedParallel = this;
        }

        #region IParallel Members

        public IBlockField Field
        {
            get { return _field; }
        }

        protected internal override void ExecuteRules(ICheckSettings settings)
        {
            // The finally makes FinalizeExecuteRules run even when rule execution throws, so every
            // InitExecuteRules call is paired with a finalize.
            try
            {
                _field.InitExecuteRules();
                // Runs the field's rules in Execute mode with RouteStatus.Ask as the starting
                // status.
                _field.ExecuteRules(settings, RouteMethod.Execute, null, RouteStatus.Ask);
            }
            finally
            {
                _field.FinalizeExecuteRules();
            }
        }

        public override ParallelKind Kind
        {
            get { return ParallelKind.Block; }
        }
        #endregion

        internal RouteStatus GetRouteStatus(RouteInformationSource routeSource, bool ignoreActiveParallel)
        {
            return _field.GetRouteStatus(routeSource, ignoreActiveParallel);
        }

        internal IMainDataOwner MainDataOwner
        {
            get { return _field.MainDataOwner; }
        }

        public override bool CanBeActive
        {
            get
            {
                // The key check applies only while the primary-key parallel is the active one; for
                // the Main and Block active kinds, only the route status below decides.
                if (MainDataOwner.CheckSettings.ActiveParallelKind == ParallelKind.PrimaryKey)
                {
                    //check whether key parallel is filled completely
                    DataRecord record = MainDataOwner as DataRecord;
                    // The key can only be inspected on a DataRecord; any other owner makes this
                    // parallel unable to become active.
                    if (record != null)
                    {
                        int index = record.Keys.IndexOf("PRIMARY");
                        // A record without a PRIMARY key (index -1) skips this check; an existing
                        // but empty key value blocks activation.
                        if (index>=0 && String.IsNullOrEmpty(record.Keys[index].KeyValue))
                        { // not filled completely
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                // Route status comes from the reachability source in the check settings, with
                // ignoreActiveParallel true so the currently active parallel does not affect the
                // answer. Ask, Show and Keep count as on route; every other status falls through
                // and returns false.
                switch (_field.GetRouteStatus(MainDataOwner.CheckSettings.ReachabilityRouteInformationSource, true))
                {
                    case RouteStatus.Ask:
                    case RouteStatus.Show:
                    case RouteStatus.Keep:
                        return true;
                    default: 
                        break;
                }
                return false;
            }
        }
    }
}
