/*
 * Editable set of checks: it can be cleared, checks are added by name alone or with a kind and
 * value, and ContainsData reports a flag.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.Shared
{
	public interface IUpdateCheckCollection: IEnumerable<ICheckData>
	{	
		void Clear();
		ICheckData Add(string name);
		ICheckData Add(string name, CheckKind kind, bool value);
        bool ContainsData { get;  }
	}
}
