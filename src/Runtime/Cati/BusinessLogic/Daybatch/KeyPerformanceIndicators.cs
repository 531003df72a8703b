/*
 * Gathers case and appointment counts for one survey, or for a summary row covering all surveys,
 * and publishes them as a display-name-keyed dictionary. GetIndicators reads ready-made counts
 * from a DaybatchFile, while ComputeIndicators derives them from lists of daybatch entries and
 * case info records. Both paths set the backing fields through the properties, then walk
 * CatiSummaryNames.KPI_Indicators and copy each recognised indicator into Values. Because Values
 * is filled with Dictionary.Add, only one of these methods should run, and only once, per
 * instance; a second pass throws on the first key that is already present.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch {
  
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using PritaNor.Blaise.Constants;

using PritaNor.Blaise.Shared.AssemblyConfiguration;
using PritaNor.Blaise.Runtime.Session;
using PritaNor.Blaise.Runtime.Services.Shared;


public  class KeyPerformanceIndicators 
{
  // Guid of instrument
  private Guid _surveyId;
  
  // is it a summary object covering all surveys?
  private bool _isSummary;

  // Indicator values
  private int _totalCases;
  private int _inDaybatch;
  private int _completedCases;
  private int _beingTreatedCases;
  private int _nonResponseCases;
  private int _hardAppointmentsToday;
  private int _mediumAppointmentsToday;
  private int _softAppointmentsToday;
  private int _hardAppointmentsTotal;
  private int _mediumAppointmentsTotal;
  private int _softAppointmentsTotal;
  private List<string> _activePrimaryKeys;
  private List<string> _activeInterviewers;

  // Name of the survey or "<All Surveys>"
  public string SurveyName {get; set;}

  // Dictionary of Key performance Indicators by display name
  public Dictionary<string, object> Values {get; set;}

  /// <summary>
  /// Guid.Parse runs even for a summary object, so instrumentId must always be a valid Guid string;
  /// otherwise construction throws.
  /// </summary>
  public KeyPerformanceIndicators(string instrumentId, string instrumentName, bool isSummary = false)
  {
    _surveyId = Guid.Parse(instrumentId);
    _isSummary = isSummary;
    // Keys ignore case, so "total cases" and "Total Cases" count as the same key.
    Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

    if (_isSummary)
    {
      SurveyName = "<All Surveys>";
    }
    else 
    {
      // A missing name falls back to the raw id, so the survey still has a visible label.
      SurveyName = String.IsNullOrEmpty(instrumentName) ? instrumentId : instrumentName;
    }
  }

  [DisplayName("Active Primary Keys")]
  public string ActivePrimaryKeys
  {
    get
    {
      // A null list (never set) and an empty list both give an empty string; ["12", "15"] gives
      // "12, 15".
      if (_activePrimaryKeys != null && _activePrimaryKeys.Count > 0)
      {
        return String.Join(", ", _activePrimaryKeys);
      }
      else 
      {
        return String.Empty;
      }
    }
  }

  [DisplayName("Active Interviewers")]
  public string ActiveInterviewers
  {
    get
    {
      if (_activeInterviewers != null && _activeInterviewers.Count > 0)
      {
        return String.Join(", ", _activeInterviewers);
      }
      else 
      {
        return String.Empty;
      }
    }
  }
  
  /// <summary>
  /// Maps a property name to the text of its DisplayName attribute, such as "TotalCases" to "Total
  /// Cases"; a name with no matching public property is returned unchanged.
  /// </summary>
  private string GetDisplayName(string propertyName)
  {
    var member = typeof(KeyPerformanceIndicators).GetProperty(propertyName);
    if (member != null)
    {
      // Single throws if the property has no DisplayName attribute, so every property named in
      // AddIndicator must carry one.
      return member.GetCustomAttributes(typeof(DisplayNameAttribute), true).Cast<DisplayNameAttribute>().Single().DisplayName;
    }
    return propertyName;
  }

  public void GetIndicators(IDaybatchFile daybatchFile)
  {
    // Any other IDaybatchFile implementation is ignored, which leaves every counter at its current
    // value and Values empty.
    if (daybatchFile is DaybatchFile)
    {
      var surveyId = _surveyId.ToString();
      var dayFile = daybatchFile as DaybatchFile;
      if (dayFile != null)
      {
        TotalCases = dayFile.GetTotalCases(surveyId);
        CompletedCases = dayFile.GetCompletedCases(surveyId);
        BeingTreatedCases = dayFile.GetBeingTreatedCases(surveyId);
        NonResponseCases = dayFile.GetNonResponseCases(surveyId);   
        InDaybatch = dayFile.GetCasesInDaybatch(surveyId);
        // The tuple is read as hard, medium and soft counts, in that order; the appointment totals
        // are not set on this path, so AppointmentsTotal reads "0/0/0" on a fresh instance.
        var appointments = dayFile.GetAppointmentsToday(surveyId);
        HardAppointmentsToday = appointments.Item1;
        MediumAppointmentsToday = appointments.Item2;
        SoftAppointmentsToday = appointments.Item3;
        // Item1 holds the interviewers and Item2 the primary keys.
        var activeInterviewersAndKeys = dayFile.GetActiveInterviewersAndKeys(surveyId);
        SetActiveInterviewers(activeInterviewersAndKeys.Item1);
        SetActivePrimaryKeys(activeInterviewersAndKeys.Item2);

        foreach (string indicatorName in CatiSummaryNames.KPI_Indicators)
        {
          AddIndicator(indicatorName, Values);
        }  
      }
    }
  }
  
  public void ComputeIndicators(List<DaybatchFileEntry> daybatchEntries, List<CaseInfoRecord> caseInfoRecords) 
  {
    // These two counts are set even when the other list is null or empty.
    TotalCases = caseInfoRecords != null ? caseInfoRecords.Count : 0;
    InDaybatch = daybatchEntries != null ? daybatchEntries.Count : 0;
    
    // The remaining counters are computed only when both lists have items; otherwise they keep
    // their previous values, which are zero on a new instance.
    if (caseInfoRecords != null && caseInfoRecords.Count > 0 && daybatchEntries != null && daybatchEntries.Count > 0)
    {
      // Interviewers are de-duplicated but primary keys are not, so two BeingTreated entries
      // issued to the same interviewer give one name and two keys.
      SetActiveInterviewers(daybatchEntries.Where(x => x.StatusCode == Enums.EntryStatusCode.BeingTreated).Select(x =>  x.IssuedTo).Distinct().ToList());
      SetActivePrimaryKeys(daybatchEntries.Where(x => x.StatusCode == Enums.EntryStatusCode.BeingTreated).Select(x =>  x.PrimaryKey).ToList());
      // ManagementInfo.CaseIsDone decides which case info records count as completed.
      CompletedCases = caseInfoRecords.Where(x => ManagementInfo.CaseIsDone(x)).Count();
      BeingTreatedCases = daybatchEntries.Where(x => x.StatusCode == Enums.EntryStatusCode.BeingTreated).Count();
      // call result 5 is non response
      NonResponseCases = caseInfoRecords.Where(x => x.CallResult == 5).Count();

      HardAppointmentsToday = daybatchEntries.Where(x => x.FutureStatusCode == Enums.EntryStatusCode.HardAppoint).Count();
      MediumAppointmentsToday = daybatchEntries.Where(x => x.FutureStatusCode == Enums.EntryStatusCode.MediumAppoint).Count();
      SoftAppointmentsToday = daybatchEntries.Where(x => x.FutureStatusCode == Enums.EntryStatusCode.SoftAppoint).Count();

      // Totals use the same FutureStatusCode filters as the today counts, so on this path each
      // total equals its today count; three hard-appointment entries give 3 for both.
      HardAppointmentsTotal = daybatchEntries.Where(x => x.FutureStatusCode == Enums.EntryStatusCode.HardAppoint).Count();
      MediumAppointmentsTotal = daybatchEntries.Where(x => x.FutureStatusCode == Enums.EntryStatusCode.MediumAppoint).Count();
      SoftAppointmentsTotal = daybatchEntries.Where(x => x.FutureStatusCode == Enums.EntryStatusCode.SoftAppoint).Count();
    }

    foreach (string indicatorName in CatiSummaryNames.KPI_Indicators)
    {
      AddIndicator(indicatorName, Values);
    }  
  }

  /// <summary>
  /// Indicator names that no case matches are skipped without error. Each added key is the display
  /// name rather than the indicator name.
  /// </summary>
  private void AddIndicator(string indicatorName, Dictionary<string, object> result) 
  {
    switch (indicatorName)
    {
      case "ActiveInterviewers": result.Add(this.GetDisplayName("ActiveInterviewers"), this.ActiveInterviewers); break;
      case "ActivePrimaryKeys": result.Add(this.GetDisplayName("ActivePrimaryKeys"), this.ActivePrimaryKeys); break;
      // The value stored is the formatted "hard/medium/soft" string, not a number.
      case "AppointmentsToday": result.Add(this.GetDisplayName("AppointmentsToday"), this.AppointmentsToday); break;
      case "AppointmentsTotal": result.Add(this.GetDisplayName("AppointmentsTotal"), this.AppointmentsTotal); break;
      case "BeingTreatedCases": result.Add(this.GetDisplayName("BeingTreatedCases"), this.BeingTreatedCases); break;
      case "CompletedCases": result.Add(this.GetDisplayName("CompletedCases"), this.CompletedCases); break;
      case "InDaybatch": result.Add(this.GetDisplayName("InDaybatch"), this.InDaybatch); break;
      case "NonResponseCases": result.Add(this.GetDisplayName("NonResponseCases"), this.NonResponseCases); break;
      case "TotalCases": result.Add(this.GetDisplayName("TotalCases"), this.TotalCases); break;
    }
  }
    
  /// <summary>
  /// The setter assigns only when the value changes, which has the same effect as a plain
  /// assignment because nothing else happens on change.
  /// </summary>
  [DisplayNameAttribute("Total Cases")]
  public int TotalCases
  {
    get
    {
      return this._totalCases;
    }
    set
    {
      if ((value != this._totalCases))
      {
        this._totalCases = value;
      }
    }
  }

  [DisplayNameAttribute("In Daybatch")]
  public int InDaybatch
  {
    get
    {
      return this._inDaybatch;
    }
    set
    {
      if ((value != this._inDaybatch))
      {
        this._inDaybatch = value;
      }
    }
  }

  [DisplayNameAttribute("Completed")]
  public int CompletedCases
  {
    get
    {
      return this._completedCases;
    }
    set
    {
      if ((value != this._completedCases))
      {
        this._completedCases = value;
      }
    }
  }

  [DisplayNameAttribute("Being Treated")]
  public int BeingTreatedCases
  {
    get
    {
      return this._beingTreatedCases;
    }
    set
    {
      if ((value != this._beingTreatedCases))
      {
        this._beingTreatedCases = value;
      }
    }
  }

  [DisplayNameAttribute("Non Response")]
  public int NonResponseCases
  {
    get
    {
      return this._nonResponseCases;
    }
    set
    {
      if ((value != this._nonResponseCases))
      {
        this._nonResponseCases = value;
      }
    }
  }

  [DisplayNameAttribute("App today (Hrd/Med/Sft)")]
  public string AppointmentsToday
  {
    get
    {
      // With hard 2, medium 0 and soft 5 this reads "2/0/5".
      return String.Format("{0}/{1}/{2}", HardAppointmentsToday, MediumAppointmentsToday, SoftAppointmentsToday);
    }
  }

  [DisplayNameAttribute("Hard App")]
  public int HardAppointmentsToday
  {
    get
    {
      return this._hardAppointmentsToday;
    }
    set
    {
      if ((value != this._hardAppointmentsToday))
      {
        this._hardAppointmentsToday = value;
      }
    }
  }

  [DisplayNameAttribute("Medium App")]
  public int MediumAppointmentsToday
  {
    get
    {
      return this._mediumAppointmentsToday;
    }
    set
    {
      if ((value != this._mediumAppointmentsToday))
      {
        this._mediumAppointmentsToday = value;
      }
    }
  }

  [DisplayNameAttribute("Soft App")]
  public int SoftAppointmentsToday
  {
    get
    {
      return this._softAppointmentsToday;
    }
    set
    {
      if ((value != this._softAppointmentsToday))
      {
        this._softAppointmentsToday = value;
      }
    }
  }

  [DisplayNameAttribute("App total (Hrd/Med/Sft)")]
  public string AppointmentsTotal
  {
    get
    {
      return String.Format("{0}/{1}/{2}", HardAppointmentsTotal, MediumAppointmentsTotal, SoftAppointmentsTotal);
    }
  }

  [DisplayNameAttribute("Hard App Total")]
  public int HardAppointmentsTotal
  {
    get
    {
      return this._hardAppointmentsTotal;
    }
    set
    {
      if ((value != this._hardAppointmentsTotal))
      {
        this._hardAppointmentsTotal = value;
      }
    }
  }

  [DisplayNameAttribute("Medium App Total")]
  public int MediumAppointmentsTotal
  {
    get
    {
      return this._mediumAppointmentsTotal;
    }
    set
    {
      if ((value != this._mediumAppointmentsTotal))
      {
        this._mediumAppointmentsTotal = value;
      }
    }
  }

  [DisplayNameAttribute("Soft App Total")]
  public int SoftAppointmentsTotal
  {
    get
    {
      return this._softAppointmentsTotal;
    }
    set
    {
      if ((value != this._softAppointmentsTotal))
      {
        this._softAppointmentsTotal = value;
      }
    }
  }

  /// <summary>
  /// The comparison is by reference, and the caller's list itself is stored, so later changes to
  /// that list show up in ActivePrimaryKeys.
  /// </summary>
  private void SetActivePrimaryKeys(List<string> value)
  {
    if ((value != this._activePrimaryKeys))
    {
      this._activePrimaryKeys = value;
    }
  }

  /// <summary>
  /// Returns the stored list, which is null until a set method has run.
  /// </summary>
  public List<string> GetActivePrimaryKeys()
  {
    return _activePrimaryKeys;  
  }

  /// <summary>
  /// Same reference rule as SetActivePrimaryKeys; passing null clears the interviewers, and the
  /// display property then reads as empty.
  /// </summary>
  public void SetActiveInterviewers(List<string> value)
  {
    if ((value != this._activeInterviewers))
    {
      this._activeInterviewers = value;
    }
  }

  public List<string> GetActiveInterviewers()
  {
    return _activeInterviewers;  
  }
}

}
