/*
 * Maps the names of built-in procedures to their ProcedureIdentifier values. The table is filled
 * in the constructor and is only read afterwards. Lookups ignore case, so "check", "Check" and
 * "CHECK" all give ProcedureIdentifier.Check.
 */
using System;
using System.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
  internal class ProcedureInformationCollection
  {
    private Hashtable _directProcedures;

    #region Statics
    internal ProcedureInformationCollection()
    {
      // OrdinalIgnoreCase compares character codes without culture rules, so a match does not
      // depend on the current culture.
      _directProcedures = new Hashtable(StringComparer.OrdinalIgnoreCase);
      Add("CHECK", ProcedureIdentifier.Check);
      Add("SIGNAL", ProcedureIdentifier.Signal);
      Add("SETLANGUAGE", ProcedureIdentifier.SetLanguage);
      Add("EXCHANGE", ProcedureIdentifier.Exchange);
      Add("INSERT", ProcedureIdentifier.Insert);
      Add("DELETE", ProcedureIdentifier.Delete);
      Add("OPEN", ProcedureIdentifier.Open);
      Add("READ", ProcedureIdentifier.Read);
      Add("WRITE", ProcedureIdentifier.Write);
      Add("READNEXT", ProcedureIdentifier.ReadNext);
      Add("MESSAGE", ProcedureIdentifier.Message);
      Add("DAYFILE", ProcedureIdentifier.DayFile);
      Add("EXITFOR", ProcedureIdentifier.ExitFor);
      Add("EXITWHILE", ProcedureIdentifier.ExitWhile);
      Add("EXITREPEAT", ProcedureIdentifier.ExitRepeat);
      Add("CHECKRULES", ProcedureIdentifier.CheckRules);
      Add("INITRECORD", ProcedureIdentifier.InitRecord);
      Add("DISPLAY", ProcedureIdentifier.Display);
      Add("HALT", ProcedureIdentifier.Halt);
      Add("READY", ProcedureIdentifier.Ready);
      Add("PAUSE", ProcedureIdentifier.Pause);
      Add("DELAY", ProcedureIdentifier.Delay);
      Add("CLEARDISPLAY", ProcedureIdentifier.ClearDisplay);
      Add("SETDATAENTRYSETTINGS", ProcedureIdentifier.SetDataEntrySettings);
      Add("SETREADKEY", ProcedureIdentifier.SetReadKey);
      Add("RESET", ProcedureIdentifier.Reset);
      Add("READKEY", ProcedureIdentifier.ReadKey);
      Add("RECORDCOUNT", ProcedureIdentifier.RecordCount);
      Add("FILENAME", ProcedureIdentifier.FileName);
      Add("READPREV", ProcedureIdentifier.ReadPrev);
      Add("GETVALUE", ProcedureIdentifier.GetValue);
      Add("PUTVALUE", ProcedureIdentifier.PutValue);
      Add("GET", ProcedureIdentifier.Get);
      Add("ERASE", ProcedureIdentifier.Erase);
      Add("COPY", ProcedureIdentifier.Copy);
      Add("RELEASE", ProcedureIdentifier.Release);
      Add("CLOSE", ProcedureIdentifier.Close);
      Add("GETEX", ProcedureIdentifier.GetEx);
      Add("SETRANDOMSEED", ProcedureIdentifier.SetRandomSeed);
      Add("GETFORM", ProcedureIdentifier.GetForm);
  }

    private void Add(string procName, ProcedureIdentifier identifier)
    {
      // Hashtable.Add throws ArgumentException for a key already present, so the names added in
      // the constructor must all differ, even when case is ignored.
      _directProcedures.Add(procName, identifier);
    }
    #endregion

    public bool IsMapped(string procName)
    {
      // A null name makes Hashtable.ContainsKey throw ArgumentNullException.
      return _directProcedures.ContainsKey(procName);
    }

    public ProcedureIdentifier GetIdentifier(string procName)
    {
      // The Hashtable indexer returns null for a missing name, and unboxing null to the enum
      // throws NullReferenceException, so only names for which IsMapped is true give a result.
      return (ProcedureIdentifier) _directProcedures[procName];
    }
  }
}
