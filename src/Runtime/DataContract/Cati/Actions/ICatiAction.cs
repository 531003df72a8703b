/*
 * Root CATI action contract, carrying a read-write main instrument Guid.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using System;

    public interface ICatiAction
    {
        Guid MainInstrumentId { get; set; }
    }
}
