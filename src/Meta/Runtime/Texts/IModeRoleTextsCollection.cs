/*
 * An indexed, enumerable set of role texts per mode, where IndexOf maps a mode name to the index
 * used by the indexer.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface IModeRoleTextsCollection : IEnumerable<IModeRoleTexts>
    {
        int                 Count   { get; }
        IModeRoleTexts      this[int index]     { get; }
        int                 IndexOf(string mode);
    }
}
