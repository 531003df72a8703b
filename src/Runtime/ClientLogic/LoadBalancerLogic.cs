/*
 * Turns a server park name into a ServerParkLogicManager through a chain of asynchronous calls
 * whose transport is supplied by subclasses. GetServerParkLogicManagerAsync checks the server
 * version once per process and keeps it in a static field. It then asks for endpoint information
 * with the call that suits that version. The endpoints are adjusted to the static communication
 * address when one is set, wrapped as server definitions and passed to CreateManager. If the
 * manager's data entry version is still unknown, a second version check runs before
 * GetServerParkLogicManagerCompleted is raised, and the caller's state travels inside an object
 * array until then.
 */
namespace PritaNor.Blaise.Runtime.ClientLogic
{
  using System;
  using System.Collections.Generic;

  using PritaNor.Blaise.Administer.DataContract.Deploy;
  
  using PritaNor.Blaise.Security;
  using PritaNor.Blaise.Security.ClientProxy;
  using PritaNor.Blaise.Security.DataContract.Tokens;
  using PritaNor.Blaise.Security.Tokens.ClientProxy;

  using Meta.ValueTypes;

  using PritaNor.Blaise.Runtime.DataContract.Common.State;

  public abstract class LoadBalancerLogic
  {
    /// <summary>
    /// The three client descriptors are mapped by member name onto the deploy contract enums in
    /// GetEndPointInfo, so each name must exist in both enum types or Enum.Parse throws
    /// ArgumentException.
    /// </summary>
    private ClientType _clientType;
    private ClientLocation _location;
    private ClientPreferredBinding _preferedBinding;
    private BlaiseTokens _tokens;
    /// <summary>
    /// Static, so one version check serves every instance in the process; Unknown, the default
    /// zero, means no check has set it yet.
    /// </summary>
    private static ServerVersion _version;

    #region protected methods

    protected abstract void GetVersionResponseAsync(object userState);
    protected abstract void GetNewServerParkLogicManagerAsync(string serverPark, object userState);
    protected abstract void GetAllEndpointInfo3Async(string serverPark, PritaNor.Blaise.Administer.DataContract.Deploy.ClientType clientType, PritaNor.Blaise.Administer.DataContract.Deploy.ClientLocation location, PritaNor.Blaise.Administer.DataContract.Deploy.ClientPreferredBinding preferedBinding, object userState);
    protected abstract void GetNewSurveyInfoAsync(string serverPark, object userState);

    /// <summary>
    /// Subclasses build the manager from the prepared server definitions; returning null skips the
    /// data entry version check and reports a null manager.
    /// </summary>
    protected abstract ServerParkLogicManager CreateManager(IEnumerable<IServerDefinition> serverDefinitions, string serverPark, BlaiseTokens tokens);

    protected LoadBalancerLogic(
      ClientType clientType,
      ClientLocation location,
      ClientPreferredBinding preferedBinding,
      BlaiseTokens tokens = null)
    {
      this._clientType = clientType;
      this._location = location;
      this._preferedBinding = preferedBinding;
      this._tokens = tokens;
    }

    /// <summary>
    /// Subclasses can return false so that Tokens hands back the stored tokens without contacting
    /// the security service.
    /// </summary>
    protected virtual bool UseTokens
    {
      get { return true; }
    }

    protected virtual PritaNor.Blaise.Security.BlaiseTokens Tokens
    {
      get
      {
        if (UseTokens)
        {
          // Tokens are fetched lazily on first access, and again whenever the held set has no
          // access token; InitTokens updates an existing object in place instead of replacing it.
          if (this._tokens == null || !this._tokens.HasAccessToken)
          {
            this._tokens = InitTokens(this._tokens);
          }
        }
        return this._tokens;
      }
    }

    public static PritaNor.Blaise.Security.BlaiseTokens InitTokens(PritaNor.Blaise.Security.BlaiseTokens tokens)
    {
      if (tokens == null || !tokens.HasAccessToken)
      {
        // The token service is reached on the scheme, host and port parsed from
        // CommunicationAddress, so an address that is not a valid URI throws UriFormatException
        // here.
        var url = new Uri(CommunicationAddress);

        // A synchronous call that requests only an anonymous token; Login is the path that gets
        // tokens for a named user.
        TokenResponse tokResp = (new SecurityTokenServiceClientProxy(url.Scheme, url.Host, url.Port)).GetAnonymousToken();

        if (tokens == null)
        {
          tokens = new BlaiseTokens(tokResp.AccessToken, tokResp.RefreshToken);
        }
        else
        {
          tokens.UpdateTokens(tokResp.AccessToken, tokResp.RefreshToken);
        }
      }
      return tokens;
    }

    public static PritaNor.Blaise.Security.BlaiseTokens Login(string userName, string password)
    {
      var url = new Uri(CommunicationAddress);
      // The password is turned into a SecureString before it is passed to the token provider.
      return TokenProvider.GetBlaiseTokens(url.Scheme, url.Host, url.Port, userName, PritaNor.Blaise.Security.Security.ToSecureString(password));
    }
    #endregion

    #region Protected properties
    protected internal const ServerVersion CurrentServerVersion = ServerVersion.December2014;

    /// <summary>
    /// Unknown is zero, so the static field reads as Unknown until a version is set.
    /// </summary>
    protected internal enum ServerVersion : int
    {
      Unknown = 0,
      NotSupported,
      March2013,
      December2014
    }

    protected static bool VersionIsChecked
    {
      get { return _version != ServerVersion.Unknown; }
    }

    protected internal static ServerVersion Version
    {
      get
      {
        return _version;
      }
      internal set
      {
        _version = value;
      }
    }

    protected ClientType ClientType
    {
      get { return this._clientType; }
    }

    protected ClientLocation Location
    {
      get { return this._location; }
    }

    protected ClientPreferredBinding PreferredBinding
    {
      get { return this._preferedBinding; }
    }

    #endregion

    #region String properties
    /// <summary>
    /// Default address, used for token requests and for overwriting endpoint server names and
    /// ports.
    /// </summary>
    private static string _communicationAddress = "http://localhost:8033";
    #endregion

    #region Boolean properties

    /// <summary>
    /// Passed to every ServerDefinition created in NotifyGetServerParkCompleted.
    /// </summary>
    private static bool _useLocalHost = false;

    #endregion

    #region Private methods
    #region GetVersionResponse
    /// <summary>
    /// Subclasses call this when the version request returns. A server that rejects the action with
    /// ActionNotSupportedException is treated as March2013 and the error is cleared, so the flow
    /// goes on to endpoint lookup. Other failures do not set the version, so unless it was already
    /// known the error goes straight to the caller with the caller's own state unwrapped.
    /// </summary>
    protected void NotifyGetVersionResponseCompleted(object sender, Exception exception, bool cancelled, VersionResponse versionResponse, object userState)
    {
      if (exception is System.ServiceModel.ActionNotSupportedException)
      {
        Version = ServerVersion.March2013;
        exception = null;
        cancelled = false;
      }
      else if (!cancelled && exception == null)
      {
        // Can still give Unknown when the response is null, which sends control to the failure
        // branch below.
        Version = ExtractServerVersion(versionResponse);
      }

      ServerParkLogicManager manager = null;
      if (VersionIsChecked)
      {
        // userState must be the array built by CreateUserState; any other object makes the cast in
        // ExtractServerPark throw InvalidCastException.
        string serverPark = ExtractServerPark(userState);
        if (!string.IsNullOrEmpty(serverPark))
        {
          GetEndPointInfo(serverPark, userState);
        }
        else
        {
          // An empty park name is reported through the completed event as an ArgumentException,
          // and no endpoint request is made.
          NotifyGetServerParkCompleted(sender, new ArgumentException("Empty Park name"), false, manager, userState);
        }
      }
      else
      {
        NotifyGetServerParkCompleted(sender, exception, cancelled, manager, ExtractUserState(userState));
      }
    }
    #endregion

    #region Get Server Park
    /// <summary>
    /// Example: a current version of 2015/6 maps to NotSupported, so the minimum is checked next; a
    /// minimum of 2014/12 then gives December2014, so a newer server that still accepts that
    /// version is used as one. A null CurrentVersion gives Unknown without the minimum being read,
    /// and a null response gives Unknown.
    /// </summary>
    private static ServerVersion ExtractServerVersion(
      VersionResponse versionResponse)
    {
      ServerVersion result = ServerVersion.Unknown;
      if (versionResponse != null)
      {
        result = ExtractServerVersion(versionResponse.CurrentVersion);
        if (result == ServerVersion.NotSupported)
        {
          result = ExtractServerVersion(versionResponse.MinimumVersion);
          if (result == ServerVersion.March2013)
          {
            result = ServerVersion.December2014;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Only year 2014 with month 12 is recognised; any other version that is present, older or
    /// newer, is NotSupported, and null is Unknown.
    /// </summary>
    private static ServerVersion ExtractServerVersion(VersionInfo info)
    {
      if (info != null)
      {
        if (info.Year == 2014 && info.Month == 12)
        {
          return ServerVersion.December2014;
        }
        else
        {
          return ServerVersion.NotSupported;
        }
      }
      return ServerVersion.Unknown;
    }
    #endregion
    #endregion

    public static string CommunicationAddress
    {
      get
      {
        return _communicationAddress;
      }
      set
      {
        _communicationAddress = value;
      }
    }

    public static bool UseLocalHost
    {
      get
      {
        return _useLocalHost;
      }
      set
      {
        _useLocalHost = value;
      }
    }

    #region events
    /// <summary>
    /// this event is raised when GetServerParkLogicManagerAsync is completed
    /// </summary>
    public event System.EventHandler<GetServerParkLogicManagerCompletedEventArgs> GetServerParkLogicManagerCompleted;

    /// <summary>
    /// this event is raised when GetSurveyInfoAsync is completed
    /// </summary>
    public event System.EventHandler<GetSurveyInfoCompletedEventArgs> GetSurveyInfoCompleted;
    #endregion

    #region GetServerParkLogicManager implementation
    // retrieve all the enpoints belonging to a server park, and create a ServerParkLogicManager instance
    // containing these endpointss
    // the userState is a reserved word for the client application. it can be used to whatever the client
    // requires
    public virtual void GetServerParkLogicManagerAsync(string serverPark, object userState)
    {
      //In case no server version is available, create a GetServerVersion call
      object parkState = CreateUserState(userState, serverPark);
      // The first call in a process triggers a version request, and its response handler goes on
      // to endpoint lookup, so both paths end in the same completed event.
      if (!VersionIsChecked)
      {
        GetVersionResponseAsync(parkState);
      }
      else
      {
        GetEndPointInfo(serverPark, parkState);
      }
    }

    private void GetEndPointInfo(string serverPark, object parkState)
    {
      // Any version other than December2014, including March2013 and NotSupported, falls back to
      // the older GetNewServerParkLogicManagerAsync call.
      ServerVersion serverVersion = Version;

      if (serverVersion == ServerVersion.December2014)
      {
        // Each local enum value is converted by member name rather than by numeric value.
        GetAllEndpointInfo3Async(
          serverPark,
          (PritaNor.Blaise.Administer.DataContract.Deploy.ClientType)Enum.Parse(typeof(PritaNor.Blaise.Administer.DataContract.Deploy.ClientType), Enum.GetName(typeof(Runtime.ClientLogic.ClientType), _clientType)),
          (PritaNor.Blaise.Administer.DataContract.Deploy.ClientLocation)Enum.Parse(typeof(PritaNor.Blaise.Administer.DataContract.Deploy.ClientLocation), Enum.GetName(typeof(Runtime.ClientLogic.ClientLocation), _location)),
          (PritaNor.Blaise.Administer.DataContract.Deploy.ClientPreferredBinding)Enum.Parse(typeof(PritaNor.Blaise.Administer.DataContract.Deploy.ClientPreferredBinding), Enum.GetName(typeof(Runtime.ClientLogic.ClientPreferredBinding), _preferedBinding)),
          parkState);
      }
      else
      {
        GetNewServerParkLogicManagerAsync(serverPark, parkState);
      }
    }
    #endregion
    #region getSurveyInfo Implementation

    /// <summary>
    /// Passes straight through to the subclass, with no version check and no wrapping of the user
    /// state.
    /// </summary>
    public void GetSurveyInfoAsync(string serverPark, object userState)
    {
      GetNewSurveyInfoAsync(serverPark, userState);
    }

    #endregion
    #region utilities
    /// <summary>
    /// Slot 0 holds the caller's state and slot 1 the park name; ExtractUserState and
    /// ExtractServerPark read them back by these positions.
    /// </summary>
    protected static object[] CreateUserState(object userState, string serverpark)
    {
      return new object[] {  
        userState,
        serverpark
      };
    }

    private static string ExtractServerPark(object userState)
    {
      object[] array = (object[])userState;
      if (array.Length > 1)
      {
        return (string)array[1];
      }
      return string.Empty;
    }

    private static object ExtractUserState(object userState)
    {
      object[] array = (object[])userState;
      if (array.Length > 0)
      {
        return array[0];
      }
      return null;
    }
    /// <summary>
    /// Called by subclasses with the endpoint results. On success each endpoint becomes a
    /// ServerDefinition and the manager is created with the current Tokens. When the data entry
    /// endpoint's version is still unknown, the completed event waits for
    /// logic_VersionResponseCompleted. Failures, or a version that is already known, raise the
    /// event at once with the caller's own state.
    /// </summary>
    protected void NotifyGetServerParkCompleted(object sender, Exception exception, bool cancelled, IEndPointInfo[] endpoints, object userState)
    {
      string serverPark = ExtractServerPark(userState);
      ServerParkLogicManager manager = null;
      bool logicCreated = false;
      object innerState = ExtractUserState(userState);

      if (!cancelled && exception == null)
      {
        List<ServerDefinition> serverDefinitions = new List<ServerDefinition>();
        // endpoints is not null-checked, so a successful call must supply an array; an empty one
        // produces a manager built from no definitions.
        foreach (var ep in endpoints)
        {
          if (!string.IsNullOrEmpty(CommunicationAddress))
          {
            try
            {
              string[] parts = CommunicationAddress.Replace("/", "").Split(':');
              ep.ServerName = parts[1];
              ep.Port = Convert.ToInt32(parts[2]);
            }
            catch
            {
            }
          }
          serverDefinitions.Add(new ServerDefinition(ep, _useLocalHost));
        }
        // Reading Tokens here may call the security service synchronously when no access token is
        // held.
        manager = CreateManager(serverDefinitions, serverPark, Tokens);

        // check server version of DataEntry
        if (manager != null && DataEntryLogic.GetVersionInfo(manager.DataEntryEndPoint) == DataEntryLogic.ServerVersion.Unknown)
        {
          logicCreated = true; // We use the flag to defer NotifyGetServerParkCompleted to the VersionResponseCompleted        
          DataEntryLogic logic = manager.CreateDataEntryLogic();
          logic.VersionResponseCompleted += new System.EventHandler<GetVersionResponseCompletedEventArgs>(logic_VersionResponseCompleted);
          // The manager and the caller's state travel as the version request's user state, so the
          // handler can rebuild the final event.
          logic.GetVersionResponseAsync(new object[] { manager, innerState });
        }
      }

      // if logic is created the NotifyGetServerParkCompleted event is deferred to version response.
      if (!logicCreated)
      {
        NotifyGetServerParkCompleted(sender, exception, cancelled, manager, innerState);
      }
    }

    private void logic_VersionResponseCompleted(object sender, GetVersionResponseCompletedEventArgs e)
    {
      ServerParkLogicManager manager = null;
      object innerState = null;
      // A user state that is not an array of at least two elements leaves manager null, which the
      // call below reports as cancelled.
      if (e.UserState is object[])
      {
        object[] states = (object[])e.UserState;
        if (states.Length > 1)
        {
          manager = (ServerParkLogicManager)states[0];
          innerState = states[1];
        }
      }

      // Errors and cancellation of this check are not passed on: the event carries no exception
      // and is marked cancelled only when the manager could not be recovered. An unsupported
      // version is reported as an ArgumentException with the manager still attached.
      if (e.Cancelled || e.Error != null || DataEntryLogic.IsSupportedServer(e.ServerVersion))
      {
        NotifyGetServerParkCompleted(sender, null, manager == null, manager, innerState);
      }
      else
      {
        NotifyGetServerParkCompleted(sender, new ArgumentException("Unsupported server version"), false, manager, innerState);
      }
    }

    /// <summary>
    /// The event arguments get a one-element results array holding the manager, which is null on
    /// failure.
    /// </summary>
    protected void NotifyGetServerParkCompleted(object sender, Exception exception, bool cancelled, ServerParkLogicManager manager, object userState)
    {
      if (this.GetServerParkLogicManagerCompleted != null)
      {
        this.GetServerParkLogicManagerCompleted(sender, new GetServerParkLogicManagerCompletedEventArgs(new object[] { manager }, exception, cancelled, userState));
      }
    }

    protected void NotifyGetSurveyInfoCompleted(object sender, Exception exception, bool cancelled, SurveyInfo[] surveyInfo, object userState)
    {
      if (this.GetSurveyInfoCompleted != null)
      {
        this.GetSurveyInfoCompleted(sender, new GetSurveyInfoCompletedEventArgs(surveyInfo, exception, cancelled, userState));
      }
    }
    #endregion
  }
}
