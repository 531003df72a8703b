/*
 * Exception type derived from BlaiseDataProviderException; its three constructors only pass the
 * message and inner exception to the base, so callers can catch it on its own.
 */
using System;

namespace PritaNor.Blaise.Data.Provider
{
  public class BlaiseDataKeyLockedException : BlaiseDataProviderException
  {
    public BlaiseDataKeyLockedException()
    {
    }

    public BlaiseDataKeyLockedException( string message )
      : base( message )
      {}

    public BlaiseDataKeyLockedException( string message, Exception inner )
      : base( message, inner )
       {}
  }
}
