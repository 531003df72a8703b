/*
 * Declares a named, indexable list of languages whose entries are created from a name by Add or
 * Insert.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface ILanguageCollection : INamedList<ILanguage>, System.Collections.Generic.IList<ILanguage>, System.Collections.Generic.ICollection<ILanguage>, System.Collections.Generic.IEnumerable<ILanguage>, IMetaObject
	{
		/// <summary>
		/// LanguageType exposes the languages as an enumeration type.
		/// </summary>
		ILanguage Add (string name);
		/// <summary>
		/// Unlike the list Insert, which takes an existing language, this overload creates the
		/// language from a name and returns it.
		/// </summary>
		ILanguage Insert (int index, string name);
		IEnumerationType LanguageType { get;}
	}
}
