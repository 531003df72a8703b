/*
 * Common base exception for the provider, derived from System.Data.DataException; the two
 * exception types derived from it can be caught together through this type.
 */
using System;

namespace PritaNor.Blaise.Data.Provider
{
  public class BlaiseDataProviderException : System.Data.DataException
  {
  public BlaiseDataProviderException()
      : base() 
      {}

    public BlaiseDataProviderException( string message )
      : base( message )
    {}
   
    public BlaiseDataProviderException( string message, System.Exception inner )
      : base( message, inner )
     {}
  }
}
