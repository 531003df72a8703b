/*
 * Carries the server version reported by a data entry version check, along with the usual error,
 * cancellation and user state of an asynchronous completion.
 */
namespace PritaNor.Blaise.Runtime.ClientLogic
{
  using System;
  using System.ComponentModel;

  using PritaNor.Blaise.Runtime.DataContract.Common.State;

  internal class GetVersionResponseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    /// <summary>
    /// Held as an enum value, so the getter never returns null; Error and Cancelled tell whether
    /// the value came from a real response.
    /// </summary>
    private DataEntryLogic.ServerVersion _serverVersion;

    internal GetVersionResponseCompletedEventArgs(DataEntryLogic.ServerVersion serverVersion, System.Exception exception, bool cancelled, object userState)
      : base(exception, cancelled, userState)
    {
      this._serverVersion = serverVersion;
    }

    internal DataEntryLogic.ServerVersion ServerVersion
    {
      get
      {
        return this._serverVersion;
      }
    }
  }

}
