/*
 * An indexed, enumerable set of simple role texts, where IndexOf finds the position of the entry
 * for a given role.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface ISimpleRoleTextsCollection : IEnumerable<ISimpleRoleTexts>
    {
        int             Count   { get; }
        ISimpleRoleTexts      this[int index]     { get; }
        int             IndexOf(string role);
    }
}
