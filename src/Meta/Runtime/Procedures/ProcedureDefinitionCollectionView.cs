/*
 * Presents a ProcedureDefinitionCollection as views that are all bound to one prepared datamodel
 * view.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
  internal class ProcedureDefinitionCollectionView : InterfaceCollection<ProcedureDefinitionView, IProcedureDefinition>, IProcedureDefinitionCollection
  {
    private ProcedureDefinitionCollection _definition;

    internal ProcedureDefinitionCollectionView(ProcedureDefinitionCollection definition, PreparedDatamodelView datamodelView)
      : base(new List<ProcedureDefinitionView>())
    {
      _definition = definition;
      // Views are created once here in the source's enumeration order, so the list does not follow
      // later changes to the source.
      foreach (ProcedureDefinition def in definition)
        Add(new ProcedureDefinitionView(def, datamodelView));
    }

    public IProcedureDefinition this[string name]
    {
      get
      {
        // The source's index is reused for this list, which holds only while both keep the same
        // order.
        int i = _definition.IndexOf(name);
        if (i >= 0)
          return this[i];
        return null;
      }
    }
  }
}
