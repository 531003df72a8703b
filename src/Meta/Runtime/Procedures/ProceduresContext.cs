/*
 * Resolves built-in procedure names to identifiers through one shared table, built when the class
 * is first used.
 */
using System;

namespace PritaNor.Blaise.Meta.Runtime.Procedures
{

  internal static class ProceduresContext
  {
    private static readonly ProcedureInformationCollection _procedureInformationCollection = new ProcedureInformationCollection();

    public static ProcedureIdentifier GetProcedureIdentifier(string name)
    {
      if (_procedureInformationCollection.IsMapped(name))
        return _procedureInformationCollection.GetIdentifier(name);
      // An unknown name raises ArgumentException carrying the name rather than returning a default
      // identifier.
      throw new System.ArgumentException("Could not find procedure identifier for " + name);
    }
  }
}
