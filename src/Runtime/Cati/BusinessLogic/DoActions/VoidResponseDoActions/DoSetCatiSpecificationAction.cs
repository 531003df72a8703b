/*
 * Replaces an instrument's CATI specification with one carried by the action and keeps the
 * differences for the end-of-action event message. ExecuteAction maps the data-contract
 * specification to the business-logic type with AutoMapper. When the action gives no change list
 * of its own, it compares the mapped specification with the current one. It then stores the mapped
 * specification on the main instrument configuration. The differences stay in _variances, which
 * GetEventsMessage reads later, so the message reflects changes only after ExecuteAction has run.
 * GetVariancesDescription is static so the appointment-parameters action can format its own
 * variances the same way.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.VoidResponseDoActions
{
    using System;
    using System.Collections.Generic;

    using AutoMapper;

    using DataContract.Cati.Actions;

    using Enums;

    using Specification;
    using Specification.IO;

    using IO = Specification.IO;

    /// <summary>
    ///     The <see cref="DoSetCatiSpecificationAction"/> class.
    /// </summary>
    internal class DoSetCatiSpecificationAction : DoVoidResponseAction<ISetCatiSpecificationAction>
    {
        /// <summary>
        /// Assigned only when ExecuteAction runs the comparison; otherwise it stays null and the
        /// end message is empty.
        /// </summary>
        private List<IO.SpecificationComparer.Variance> _variances;

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DoSetCatiSpecificationAction"/> class.
        /// </summary>
        /// <param name="action">
        /// The action.
        /// </param>
        internal DoSetCatiSpecificationAction(ISetCatiSpecificationAction action)
            : base(action)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DoSetCatiSpecificationAction"/> class.
        /// </summary>
        internal DoSetCatiSpecificationAction()
        {
        }

        #endregion
    
        #region Public Methods and Operators

        /// <summary>
        /// The execute action.
        /// </summary>
        /// <param name="response">
        /// The response.
        /// </param>
        public override void ExecuteAction(DataContract.Cati.VoidResponse response)
        {
            if (this.Action.GetSpecification() != null)
            {
                string changedProperties = string.Empty;
                // An action implementing IHasGetChanges supplies its own change summary; a
                // non-empty summary causes the comparison below to be skipped.
                if (this.Action is IHasGetChanges)
                {
                    changedProperties = (this.Action as IHasGetChanges).GetChanges();
                }

                BusinessLogic.Specification.CatiSpecification catiSpecification = null;
                try
                {
                    // The mapping configuration is set up right before the mapping it serves,
                    // inside the try so a setup failure is also reported.
                    CatiMappingConfig.Config();
                    // If the mapping yields null, nothing is compared or stored and the action
                    // still ends with Success.
                    catiSpecification = Mapper.Map<DataContract.Cati.ICatiSpecification, Specification.CatiSpecification>(this.Action.GetSpecification());
                    if (catiSpecification != null)
                    {
                        var specificationComparer = new IO.SpecificationComparer();
                        if (string.IsNullOrEmpty(changedProperties))
                        {
                            // The current specification is passed first and the mapped one second,
                            // before SetCatiSpecification stores the new one.
                            this._variances = specificationComparer.Compare(this.CatiSpecification, catiSpecification);
                        }

                        this.SetCatiSpecification(this.MainInstrumentConfiguration, catiSpecification);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from mapping, comparing or storing is written to the trace and
                    // reported only as a generic failure message.
                    System.Diagnostics.Trace.TraceError(ex.ToString());
                    response.Result = new DataContract.Common.ActionResult.ActionResult { Result = DataContract.Common.ActionResult.ResultCode.Failure, ErrorMessage = "Could not set CATI specification." };
                    return;
                }
            }
            else
            {
                // GetSpecification returned null, so there is nothing to map or store.
                response.Result = new DataContract.Common.ActionResult.ActionResult
                                      {
                                          Result = DataContract.Common.ActionResult.ResultCode.Failure,
                                          ErrorMessage = "Could not set CATI specification because a new specification was not provided."
                                      };
                return;
            }
            // Reached whenever no exception occurred, including the case where mapping produced
            // null.
            response.Result = new DataContract.Common.ActionResult.ActionResult { Result = DataContract.Common.ActionResult.ResultCode.Success, ErrorMessage = string.Empty };
        }

        /// <summary>
        /// The get events message.
        /// </summary>
        /// <param name="eventType">
        /// The event type.
        /// </param>
        /// <returns>
        /// The events message.
        /// </returns>
        public override string GetEventsMessage(EventType eventType)
        {
            string message = string.Empty;
            if (eventType == EventType.ActionEnd)
            {
                // The description is empty when no comparison ran or it found no differences.
                message += GetVariancesDescription(this._variances, MainInstrumentConfiguration.InstrumentName);
            }

            return message;
        }

        /// <summary>
        /// The get events action name.
        /// </summary>
        /// <returns>
        /// The action name.
        /// </returns>
        public override string GetEventsActionName()
        {
            return "Set CATI specification";
        }

        /// <summary>
        /// The get variances description.
        /// </summary>
        /// <param name="variances">
        /// The variances.
        /// </param>
        /// <param name="instrumentName">
        /// The instrumentName.
        /// </param>
        /// <returns>
        /// The variances description.
        /// </returns>
        public static string GetVariancesDescription(IList<IO.SpecificationComparer.Variance> variances, string instrumentName)
        {
            string message = string.Empty;

            // Example: two variances for instrument X give the header "Specification of instrument
            // X changed:" plus newline, then a newline and the first variance, then a newline and
            // the second. This leaves a blank line after the header.
            if (variances != null && variances.Count > 0)
            {
                message = string.Format("Specification of instrument {0} changed:\n", instrumentName);
                foreach (IO.SpecificationComparer.Variance variance in variances)
                {
                    // The header is set before the loop, so message is never empty here and every
                    // variance is preceded by a newline; each variance's text comes from its
                    // ToString.
                    message += (!string.IsNullOrEmpty(message) ? "\n" : string.Empty) + variance;
                }
            }

            return message;
        }

        #endregion
    }
}
