/*
 * An indexed, enumerable set of role texts, where IndexOf finds the position of the entry for a
 * given role.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface IRoleTextsCollection : IEnumerable<IRoleTexts>
    {
        int             Count   { get; }
        IRoleTexts      this[int index]     { get; }
        int             IndexOf(string role);
    }
}
