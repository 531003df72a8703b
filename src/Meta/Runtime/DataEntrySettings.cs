using System;
using System.Xml;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime
{
  /// <summary>
  /// Data-entry settings copied from the instrument settings; each setting is stored as an XML
  /// attribute on the element named by xmlElementName.
  /// </summary>
  internal class DataEntrySettings : SerializableObject, IDataEntrySettings, IIdentifiableObject
  {
    /// <summary>
    /// Element name in xml.
    /// </summary>
    internal const string xmlElementName = "DataEntrySettings";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlName = "Name";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlStartParallelName = "StartParallelName";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlStartFieldAction = "StartFieldAction";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlInitialLanguageName = "InitialLanguageName";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlExpressionRouteInformationSource = "ExpressionRouteInformationSource";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlExpressionEvaluationBehaviour = "ExpressionEvaluationBehaviour";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlReachabilityRouteInformationSource = "ReachabilityRouteInformationSource";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlRouteFilter = "RouteFilter";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlErrorsReachabilityInfluence = "ErrorsReachabilityInfluence";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlFormAccessMode = "FormAccessMode";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlTracePath = "TracePath";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlPageRefreshMode = "PageRefreshMode";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlHideSpecialAnswerFirstTime = "HideSpecialAnswerFirstTime";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlHideSpecialAnswerWhenResponse = "HideSpecialAnswerWhenResponse";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlAuditTrailLevel = "AuditTrailLevel";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlApplyRecordLocking = "ApplyRecordLocking";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlCultureSource = "CultureSource";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlCompareEvaluationBehaviour = "CompareEvalationBehaviour";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlSessionTimeout = "SessionTimeout";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlSaveOnTimeout = "SaveOnTimeout";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlDeleteSessionOnTimeout = "DeleteSessionOnTimeout";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlSaveOnQuit = "SaveOnQuit";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlDeleteSessionOnQuit = "DeleteSessionOnQuit";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlLoginRequired = "LoginRequired";

    /// <summary>
    /// Xml attribute name.
    /// </summary>
    private const string xmlUseCati = "UseCati";

    private string _startParallelName;

    private string _name;

    private RouteInformationSource _expressionRouteInformationSource;

    private ExpressionEvaluationBehaviour _expressionEvaluationBehaviour;

    private RouteInformationSource _reachabilityRouteInformationSource;

    private ErrorsReachabilityInfluence _errorsReachabilityInfluence;

    private RouteFilter _routeFilter;

    private FormAccessMode _formAccessMode;

    private StartFieldAction _startFieldAction;

    private string _tracePath;

    private PageRefreshMode _pageResfeshMode;

    private Boolean _hideSpecialAnswerFirstTime;

    private Boolean _hideSpecialAnswerWhenResponse;

    private AuditTrailLevel _auditTrailLevel;

    private Boolean _applyRecordLocking;

    private CultureSource _cultureSource;

    private CompareEvaluationBehaviour _compareEvaluationBehaviour;

    private Int32 _sessionTimeout;

    private Boolean _saveOnTimeout;

    private Boolean _deleteSessionOnTimeout;

    private Boolean _saveOnQuit;

    private Boolean _deleteSessionOnQuit;

    private Boolean _loginRequired;

    private Boolean _useCati;

    /// <summary>
    /// Initializes a new instance of the <see cref="DataEntrySettings"/> class. 
    /// </summary>
    internal DataEntrySettings()
    {}

    /// <summary>
    /// Copies every setting from the instrument settings; settings must not be null.
    /// </summary>
    internal void Init(Instrument.Settings.DataEntrySettings settings)
    {
      _name = settings.Name;
      _startParallelName = settings.StartParallelName;
      _startFieldAction = settings.StartFieldAction;
      _expressionEvaluationBehaviour = settings.ExpressionEvaluationBehaviour;
      _expressionRouteInformationSource = settings.ExpressionRouteInformationSource;
      _reachabilityRouteInformationSource = settings.ReachabilityRouteInformationSource;
      _errorsReachabilityInfluence = settings.ErrorsReachabilityInfluence;
      _routeFilter = settings.RouteFilter;
      _formAccessMode = settings.FormAccessMode;
      _tracePath = settings.TracePath;
      _pageResfeshMode = settings.PageRefreshMode;
      _hideSpecialAnswerFirstTime = settings.HideSpecialAnswerFirstTime;
      _hideSpecialAnswerWhenResponse = settings.HideSpecialAnswerWhenResponse;
      _auditTrailLevel = settings.AuditTrailLevel;
      _applyRecordLocking = settings.ApplyRecordLocking;
      _cultureSource = settings.CultureSource;
      _compareEvaluationBehaviour = settings.CompareEvaluationBehaviour;
      _sessionTimeout = settings.SessionTimeout;
      _saveOnQuit = settings.SaveOnQuit;
      _saveOnTimeout = settings.SaveOnTimeout;
      _deleteSessionOnQuit = settings.DeleteSessionOnQuit;
      _deleteSessionOnTimeout = settings.DeleteSessionOnTimeout;
      _loginRequired = settings.LoginRequired;
      _useCati = settings.UseCati;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>The name.</value>
    public String Name
    {
      get { return _name; }
    }

    /// <summary>
    /// Gets the name of the start parallel.
    /// </summary>
    /// <value>The name of the start parallel.</value>
    public string StartParallelName
    {
      get { return _startParallelName; }
    }

    public StartFieldAction StartFieldAction
    {
      get { return _startFieldAction; }
    }

    public RouteInformationSource ExpressionRouteInformationSource
    {
      get { return _expressionRouteInformationSource; }
    }

    public ExpressionEvaluationBehaviour ExpressionEvaluationBehaviour
    {
      get { return _expressionEvaluationBehaviour; }
    }

    public RouteInformationSource ReachabilityRouteInformationSource
    {
      get { return _reachabilityRouteInformationSource; }
    }

    public RouteFilter RouteFilter
    {
      get { return _routeFilter; }
    }

    public ErrorsReachabilityInfluence ErrorsReachabilityInfluence
    {
      get { return _errorsReachabilityInfluence; }
    }

    public FormAccessMode FormAccessMode
    {
      get { return _formAccessMode; }
    }

    public PageRefreshMode PageRefreshMode
    {
      get { return _pageResfeshMode; }
    }

    /// <summary>
    /// Gets a value indicating whether [hide special answer first time].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [hide special answer first time]; otherwise, <c>false</c>.
    /// </value>
    public Boolean HideSpecialAnswerFirstTime
    {
      get { return _hideSpecialAnswerFirstTime; }
    }

    public Boolean HideSpecialAnswerWhenResponse
    {
      get { return _hideSpecialAnswerWhenResponse; }
    }

    /// <summary>
    /// Gets the trace path.
    /// </summary>
    /// <value>The trace path.</value>
    public String TracePath
    {
      get { return _tracePath; }
    }

    /// <summary>
    /// Gets the apply record locking.
    /// </summary>
    /// <value>The apply record locking.</value>
    public Boolean ApplyRecordLocking
    {
      get { return _applyRecordLocking; }
    }

    public CultureSource CultureSource
    {
      get { return _cultureSource; }
    }

    public CompareEvaluationBehaviour CompareEvaluationBehaviour
    {
      get { return _compareEvaluationBehaviour; }
    }

    /// <summary>
    /// Gets the session timeout.
    /// </summary>
    /// <value>The session timeout.</value>
    public Int32 SessionTimeout
    {
      get { return _sessionTimeout; }
    }

    /// <summary>
    /// Gets a value indicating whether [save on timeout].
    /// </summary>
    /// <value><c>true</c> if [save on timeout]; otherwise, <c>false</c>.</value>
    public Boolean SaveOnTimeout
    {
      get { return _saveOnTimeout; }
    }

    /// <summary>
    /// Gets a value indicating whether [save on quit].
    /// </summary>
    /// <value><c>true</c> if [save on quit]; otherwise, <c>false</c>.</value>
    public Boolean SaveOnQuit
    {
      get { return _saveOnQuit; }
    }

    /// <summary>
    /// Gets a value indicating whether [delete session on timeout].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [delete session on timeout]; otherwise, <c>false</c>.
    /// </value>
    public Boolean DeleteSessionOnTimeout
    {
      get { return _deleteSessionOnTimeout; }
    }

    /// <summary>
    /// Gets a value indicating whether [delete session on quit].
    /// </summary>
    /// <value><c>true</c> if [delete session on quit]; otherwise, <c>false</c>.</value>
    public Boolean DeleteSessionOnQuit
    {
      get { return _deleteSessionOnQuit; }
    }

    /// <summary>
    /// Gets a value indicating whether [login required].
    /// </summary>
    /// <value><c>true</c> if [login required]; otherwise, <c>false</c>.</value>
    public Boolean LoginRequired
    {
      get { return _loginRequired; }
    }

    /// <summary>
    /// Gets a value indicating whether [use cati].
    /// </summary>
    /// <value><c>true</c> if [use cati]; otherwise, <c>false</c>.</value>
    public Boolean UseCati
    {
      get { return _useCati; }
    }

    /// <summary>
    /// Enums are written by name, except RouteFilter, which is written as its integer value;
    /// booleans and the timeout use XmlConvert formatting.
    /// </summary>
    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      writer.WriteAttributeString(xmlName, Name);
      writer.WriteAttributeString(xmlStartParallelName, StartParallelName);
      writer.WriteAttributeString(xmlStartFieldAction, Enum.GetName(typeof (StartFieldAction), StartFieldAction));
      writer.WriteAttributeString(xmlExpressionRouteInformationSource,
                                  Enum.GetName(typeof (RouteInformationSource), ExpressionRouteInformationSource));
      writer.WriteAttributeString(xmlExpressionEvaluationBehaviour,
                                  Enum.GetName(typeof (ExpressionEvaluationBehaviour), ExpressionEvaluationBehaviour));
      writer.WriteAttributeString(xmlReachabilityRouteInformationSource,
                                  Enum.GetName(typeof (RouteInformationSource), ReachabilityRouteInformationSource));
      // Written as a number rather than a name, so combined or undefined values also survive the
      // round trip; ReadXmlAttributes converts it back the same way.
      writer.WriteAttributeString(xmlRouteFilter, XmlConvert.ToString((Int32) RouteFilter));
      writer.WriteAttributeString(xmlErrorsReachabilityInfluence,
                                  Enum.GetName(typeof (ErrorsReachabilityInfluence), ErrorsReachabilityInfluence));
      writer.WriteAttributeString(xmlFormAccessMode, Enum.GetName(typeof (FormAccessMode), FormAccessMode));
      // TracePath is omitted when null or empty, so after reading it back an empty path comes back
      // as null.
      if (!String.IsNullOrEmpty(TracePath))
      {
        writer.WriteAttributeString(xmlTracePath, TracePath);
      }
      writer.WriteAttributeString(xmlPageRefreshMode, Enum.GetName(typeof (PageRefreshMode), PageRefreshMode));
      writer.WriteAttributeString(xmlHideSpecialAnswerFirstTime, XmlConvert.ToString(HideSpecialAnswerFirstTime));
      writer.WriteAttributeString(xmlHideSpecialAnswerWhenResponse, XmlConvert.ToString(HideSpecialAnswerWhenResponse));
      writer.WriteAttributeString(xmlAuditTrailLevel, Enum.GetName(typeof (AuditTrailLevel), AuditTrailLevel));
      writer.WriteAttributeString(xmlApplyRecordLocking, XmlConvert.ToString(ApplyRecordLocking));
      writer.WriteAttributeString(xmlCultureSource, Enum.GetName(typeof (CultureSource), CultureSource));
      writer.WriteAttributeString(xmlCompareEvaluationBehaviour,
                                  Enum.GetName(typeof (CompareEvaluationBehaviour), CompareEvaluationBehaviour));
      writer.WriteAttributeString(xmlSessionTimeout, XmlConvert.ToString(SessionTimeout));
      writer.WriteAttributeString(xmlSaveOnQuit, XmlConvert.ToString(SaveOnQuit));
      writer.WriteAttributeString(xmlSaveOnTimeout, XmlConvert.ToString(SaveOnTimeout));
      writer.WriteAttributeString(xmlDeleteSessionOnQuit, XmlConvert.ToString(DeleteSessionOnQuit));
      writer.WriteAttributeString(xmlDeleteSessionOnTimeout, XmlConvert.ToString(DeleteSessionOnTimeout));
      writer.WriteAttributeString(xmlLoginRequired, XmlConvert.ToString(LoginRequired));
      writer.WriteAttributeString(xmlUseCati, XmlConvert.ToString(UseCati));
    }

    /// <summary>
    /// The attributes up to TracePath are required: a missing enum attribute makes Enum.Parse
    /// throw. Each attribute from PageRefreshMode on is optional and keeps the field default when
    /// absent.
    /// </summary>
    protected override void ReadXmlAttributes(XmlReader reader)
    {
      _name = reader.GetAttribute(xmlName);
      _startParallelName = reader.GetAttribute(xmlStartParallelName);
      _startFieldAction =
        (StartFieldAction) Enum.Parse(typeof (StartFieldAction), reader.GetAttribute(xmlStartFieldAction));
      _expressionRouteInformationSource =
        (RouteInformationSource)
        Enum.Parse(typeof (RouteInformationSource), reader.GetAttribute(xmlExpressionRouteInformationSource));
      _expressionEvaluationBehaviour =
        (ExpressionEvaluationBehaviour)
        Enum.Parse(typeof (ExpressionEvaluationBehaviour), reader.GetAttribute(xmlExpressionEvaluationBehaviour));
      _reachabilityRouteInformationSource =
        (RouteInformationSource)
        Enum.Parse(typeof (RouteInformationSource), reader.GetAttribute(xmlReachabilityRouteInformationSource));
      // XmlConvert.ToInt32 throws when the attribute is missing or not a valid integer.
      _routeFilter = (RouteFilter) XmlConvert.ToInt32(reader.GetAttribute(xmlRouteFilter));
      _errorsReachabilityInfluence =
        (ErrorsReachabilityInfluence)
        Enum.Parse(typeof (ErrorsReachabilityInfluence), reader.GetAttribute(xmlErrorsReachabilityInfluence));
      _formAccessMode = (FormAccessMode) Enum.Parse(typeof (FormAccessMode), reader.GetAttribute(xmlFormAccessMode));
      _tracePath = reader.GetAttribute(xmlTracePath);

      // This null check lets XML that lacks this attribute and the ones after it still load; a
      // field whose attribute is absent keeps its default value.
      string s = reader.GetAttribute(xmlPageRefreshMode);
      if (s != null)
      {
        _pageResfeshMode = (PageRefreshMode) Enum.Parse(typeof (PageRefreshMode), s);
      }

      s = reader.GetAttribute(xmlHideSpecialAnswerFirstTime);
      if (s != null)
      {
        _hideSpecialAnswerFirstTime = XmlConvert.ToBoolean(s);
      }

      s = reader.GetAttribute(xmlHideSpecialAnswerWhenResponse);
      if (s != null)
      {
        _hideSpecialAnswerWhenResponse = XmlConvert.ToBoolean(s);
      }

      s = reader.GetAttribute(xmlAuditTrailLevel);
      if (s != null)
      {
        _auditTrailLevel = (AuditTrailLevel) Enum.Parse(typeof (AuditTrailLevel), s);
      }

      s = reader.GetAttribute(xmlApplyRecordLocking);
      if (s != null)
      {
        _applyRecordLocking = XmlConvert.ToBoolean(s);
      }

      s = reader.GetAttribute(xmlCultureSource);
      if (s != null)
      {
        _cultureSource = (CultureSource) Enum.Parse(typeof (CultureSource), s);
      }

      s = reader.GetAttribute(xmlCompareEvaluationBehaviour);
      if (s != null)
      {
        _compareEvaluationBehaviour = (CompareEvaluationBehaviour) Enum.Parse(typeof (CompareEvaluationBehaviour), s);
      }

      s = reader.GetAttribute(xmlSessionTimeout);
      if (s != null)
      {
        _sessionTimeout = XmlConvert.ToInt32(s);
      }

      s = reader.GetAttribute(xmlSaveOnTimeout);
      if (s != null)
      {
        _saveOnTimeout = XmlConvert.ToBoolean(s);
      }

      s = reader.GetAttribute(xmlSaveOnQuit);
      if (s != null)
      {
        _saveOnQuit = XmlConvert.ToBoolean(s);
      }

      s = reader.GetAttribute(xmlDeleteSessionOnTimeout);
      if (s != null)
      {
        _deleteSessionOnTimeout = XmlConvert.ToBoolean(s);
      }

      s = reader.GetAttribute(xmlDeleteSessionOnQuit);
      if (s != null)
      {
        _deleteSessionOnQuit = XmlConvert.ToBoolean(s);
      }

      s = reader.GetAttribute(xmlLoginRequired);
      if (s != null)
      {
        _loginRequired = XmlConvert.ToBoolean(s);
      }

      s = reader.GetAttribute(xmlUseCati);
      if (s != null)
      {
        _useCati = XmlConvert.ToBoolean(s);
      }
    }

    /// <summary>
    /// Gets the key.
    /// </summary>
    /// <value>The key.</value>
    public String Key
    {
      // Settings are identified in the collection by their name.
      get { return Name; }
    }

    /// <summary>
    /// Setting the key is not supported.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetKey(string value)
    {
      // The key follows from Name, which is only set by Init or when reading XML.
      throw new NotSupportedException();
    }

    protected override string XmlStartElementName
    {
      get { return xmlElementName; }
    }

    public AuditTrailLevel AuditTrailLevel
    {
      get { return _auditTrailLevel; }
    }
  }
}
