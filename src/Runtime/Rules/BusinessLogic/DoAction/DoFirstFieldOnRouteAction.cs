/*
 * Answers a first-field-on-route request. It obtains a route engine and writes the action's
 * compressed data, suppressed checks, fields, raw fields and form status into it. It then may
 * switch the parallel and reports the first field on the route through FillRouteResult.
 */
namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
    using PritaNor.Blaise.Runtime.DataContract.Rules;
    using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;

    /// <summary>
    /// Do Action IFirstFieldOnRouteAction
    /// </summary>
    public class DoFirstFieldOnRouteAction : DoFieldNameResponseAction<IFirstFieldOnRouteAction>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoFirstFieldOnRouteAction"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        internal DoFirstFieldOnRouteAction(IFirstFieldOnRouteAction action)
            : base(action)
        {
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="response">The response.</param>
        public override void ExecuteAction(IFieldNameResponse response)
        {
            Blaise.Runtime.RulesEngine.IRouteEngine dataValidator;
            string errorMessage;

            // The flag is set when the request brings data to write: typed fields with data
            // outside the system parallel, or any raw fields, or compressed data. For example, a
            // system-parallel request with only typed fields gives false, so the last argument
            // below is true.
            bool createActiveParallelDataValidator = (!this.IsSystemParallel &&
                this.Action.Fields != null && this.Action.Fields.ContainsData) ||
                 this.Action.RawFields != null || this.Action.CompressedData != null;

            int result = this.TryCreateDataDataValidator(out dataValidator, out errorMessage, true, true, !createActiveParallelDataValidator);
            
            if (IsSucceeded(result))
            {
                // Locking the engine's LockObject keeps the fill, the parallel switch and the
                // route query together, so other code locking the same object cannot interleave
                // with them.
                lock (dataValidator.LockObject)
                {
                    FillUpdateRecord(dataValidator, this.Action.Fields, this.Action.SuppressedChecks, this.Action.RawFields, this.Action.FormStatus, this.Action.CompressedData);

                    if (createActiveParallelDataValidator)
                    {
                        // The parallel is switched only after the data is written, and only when
                        // the flag above is set.
                        dataValidator.ParallelName = this.Action.State.ParallelName;
                    }

                    this.FillRouteResult(response, dataValidator, dataValidator.FirstFieldOnRoute());
                }
            }
            else
            {
                // On failure the creation code and message are copied into the response's result,
                // and no data is written.
                response.GetResult().SetResult(result);
                response.GetResult().ErrorMessage = errorMessage;
            }
        }
    }
}
