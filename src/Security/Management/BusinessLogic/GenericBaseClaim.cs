using System;
using PritaNor.Blaise.Security.DataContract;
using PritaNor.Blaise.Security.DataContract.Management;
using System.Diagnostics;

namespace PritaNor.Blaise.Security.Management.BusinessLogic
{
  /// <summary>
  /// Baseclass for all custome claims stored on the server side by the management dll.
  /// All generic claims are serialized xml by default and deserialized when it needs to be used at runtime.
  /// 
  /// The actual claim is stored in the claim property of this base class. 
  /// This claim contains all properties and methods of used to read of manipulate a specific claim.
  /// To create a client side access of a genential claim, override this class and provide a serialized claim property
  /// unique to that claim.
  /// </summary>
  public abstract class GenericBaseClaim<T>
  {
    //we are using T here to be able to serialize any claim with the proper generic serializer

    #region Privates & protecteds

    private UserSettingsSerializer<T> _serializer;

    #endregion

    #region Constructor

    /// <summary>
    /// The claim is read from genericClaim.Definition here, so a null genericClaim throws before
    /// any claim is set.
    /// </summary>
    public GenericBaseClaim(IGenericClaim genericClaim)
    {
      _serializer = new UserSettingsSerializer<T>();
      // An empty or null definition leaves Claim at default(T), null for reference types, so
      // subclasses must handle a missing claim.
      if (!String.IsNullOrEmpty(genericClaim.Definition))
      {
        Claim = FromXml(genericClaim.Definition);
      }
    }

    #endregion

    #region Abstract & virtual methods

    public virtual string ToXml()
    {
      return _serializer.Serialize(Claim);
    }

    #endregion

    #region Serialize

    /// <summary>
    /// Failures are traced and swallowed, so bad XML yields default(T) rather than an exception.
    /// </summary>
    public T FromXml(string xml)
    {
      try
      {
        return _serializer.Deserialize(xml);
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.Write("Error while deserializing claim:\n" + e.ToString());
      }
      return default(T);
    }

    protected T Claim { get; set; }

    #endregion
  }
}
