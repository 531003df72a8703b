/*
 * Exception type derived from BlaiseDataProviderException; its three constructors only forward the
 * message and inner exception to the base, so catch blocks can tell it apart.
 */
using System;

namespace PritaNor.Blaise.Data.Provider
{
  public class BlaiseDataKeyNotFoundException : BlaiseDataProviderException
  {
    public BlaiseDataKeyNotFoundException()
    : base()
    {}

    public BlaiseDataKeyNotFoundException( string message )
      : base( message )
      {}
    
    public BlaiseDataKeyNotFoundException( string message, Exception inner )
      : base( message, inner )
      {}
  }
}
