/*
 * Void-response action that exposes an optional date, so callers must handle a null result.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using System;

    public interface ICreateDaybatchAction : IVoidResponseAction
    {
        DateTime? GetDaybatchDate();
    }
}
