/*
 * An indexed, enumerable set of simple role texts per mode, where IndexOf finds an entry's
 * position from a string key.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface ISimpleModeRoleTextsCollection : IEnumerable<ISimpleModeRoleTexts>
    {
        int                 Count   { get; }
        ISimpleModeRoleTexts     this[int index]     { get; }
        int                 IndexOf(string role);
    }
}
