/*
 * Defines functions whose result depends on check settings. A collection registers the language,
 * Cadi, Capi, Cati and Cawi functions and two random-number functions, keyed by identifier.
 */
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime.StandardFunctions;
using PritaNor.Blaise.Instrument.Settings;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	public abstract class CheckSettingsFunction : ComputableFunction
	{
		public abstract IExpressionValue Evaluate(ICheckSettings checkSettings, IExpressionValueCollection arguments);
	}

	internal class CheckSettingsFunctionCollection : ComputableFunctionCollection
	{
		internal CheckSettingsFunctionCollection()
		{
			// Hashtable.Add throws on a duplicate key, so each function registered here needs a
			// distinct ID.
			this.Add(new ActiveLanguageFunction());
			this.Add(new CadiFunction());
			this.Add(new CapiFunction());
			this.Add(new CatiFunction());
			this.Add(new CawiFunction());
			this.Add(new RandomIntFunction());
			this.Add(new RandomRealFunction());
		}

		public CheckSettingsFunction this[FunctionIdentifier id]
		{
			get
			{
				// Returns null for an unregistered identifier.
				return GetItem(id) as CheckSettingsFunction;
			}
		}
	}
}
