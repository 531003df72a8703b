/*
 * Fetches the CATI specification for the main instrument and maps it with AutoMapper into the
 * versioned data-contract shape that matches the concrete response type. It then sets a Success or
 * Failed result on the response. If the specification is missing, the failure message names the
 * instrument id. Mapping exceptions are written to the daybatch events table, and the caller only
 * gets a generic message.
 */
using AutoMapper;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using CatiSpecification = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.CatiSpecification;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using System;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.StreamResponseDoActions
{
    internal class DoGetCatiSpecificationAction : DoCatiSpecificationResponseAction<ICatiSpecificationResponseAction>
    {
        #region Constructors

        internal DoGetCatiSpecificationAction(ICatiSpecificationResponseAction action)
            : base(action)
        {
        }

        internal DoGetCatiSpecificationAction()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This action does not request event logging for its normal runs. The catch block below
        /// still writes an error record itself.
        /// </summary>
        public override bool LogToEvents()
        {
            return false;
        }

        public override void ExecuteAction(ICatiSpecificationResponse response)
        {
            // The as-cast turns a result of any other type into null, which takes the "No CATI
            // specification found" branch below.
            CatiSpecification catiSpec = GetCatiSpecification(MainInstrumentConfiguration) as CatiSpecification;
            if (catiSpec != null)
            {
                try
                {
                    // The mapping configuration is set up before each Map call below, on every
                    // execution.
                    CatiMappingConfig.Config();

                    // The type tests run in this order, and only the first match receives a
                    // specification. A response that is none of these three types gets no
                    // specification, yet still ends as Success at the bottom.
                    if (response is CatiSpecificationResponse201606)
                    {
                        (response as CatiSpecificationResponse201606).Specification =
                            Mapper.Map<CatiSpecification, DataContract.Cati.CatiSpecification201606>(catiSpec);
                    }
                    else if (response is CatiSpecificationResponse201603)
                    {
                        (response as CatiSpecificationResponse201603).Specification =
                            Mapper.Map<CatiSpecification, DataContract.Cati.CatiSpecification201603>(catiSpec);
                    }
                    else if (response is CatiSpecificationResponse)
                    {
                        (response as CatiSpecificationResponse).Specification = 
                            Mapper.Map<CatiSpecification, DataContract.Cati.CatiSpecification>(catiSpec);
                    }
                }
                catch (Exception ex)
                {
                    // The full exception text goes only into the events record. The client sees
                    // the generic ErrorMessage set two lines below.
                    DaybatchFile.AddEventsRecord(EventType.Error, String.Empty, null, null, GetEventsUser(), GetEventsActionName(), false, ex.ToString());
                    response.GetResult().SetResult(ResultCode.Failed);
                    response.GetResult().ErrorMessage = String.Format("Error while retrieving CATI specification. Error details have been logged.");
                    // Returning here keeps the Success result at the end of the try path from
                    // overwriting Failed.
                    return; 
                }
                
                response.GetResult().SetResult(ResultCode.Success);
            }
            else
            {
                response.GetResult().SetResult(ResultCode.Failed);
                // Example: with MainInstrumentId 42, the message reads "No CATI specification
                // found for instrument id '42'."
                response.GetResult().ErrorMessage = String.Format("No CATI specification found for instrument id '{0}'.", Action.MainInstrumentId);
            }
        }
        #endregion
    }
}
