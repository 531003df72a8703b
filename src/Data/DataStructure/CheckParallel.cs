/*
 * Base for all parallels that execute rules and report a validation status. It holds two linked
 * flags: clearing DeterminesRouteStatus also clears IsActive, and setting IsActive also sets
 * DeterminesRouteStatus, so an active parallel always determines route status. Subclasses supply
 * rule execution, the test for whether rules must run, status, kind, and whether the parallel may
 * become active.
 */
using System.Resources;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Data.DataStructure
{
    public abstract class CheckParallel
    {
        private bool _determinesRouteStatus;
        public virtual bool DeterminesRouteStatus
        {
            get { return _determinesRouteStatus; }
            internal set
            {
                _determinesRouteStatus = value;
                // Keeps the rule that IsActive implies DeterminesRouteStatus; CheckSettings relies
                // on this when it clears the old active parallel.
                if (!value)
                {
                    IsActive = false;
                }
            }
        }

        private bool _isActive;
        public virtual bool IsActive
        {
            get { return _isActive; }
            internal set
            {
                _isActive = value;
                // Setting IsActive to false leaves DeterminesRouteStatus unchanged.
                if (value)
                {
                    DeterminesRouteStatus = true;
                }
            }
        }

        protected internal abstract void ExecuteRules(ICheckSettings settings);

        public abstract bool IsExecuteRulesNeeded(ICheckSettings settings);

        public abstract ValidationStatus Status { get; }

        /// <summary>
        /// Can this parallel be an active parallel?
        /// </summary>
        public abstract bool CanBeActive { get; }

        public abstract ParallelKind Kind { get; }
    }
}
