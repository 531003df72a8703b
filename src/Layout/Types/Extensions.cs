/*
 * Small capability interfaces for objects exposing custom property definitions or property names.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Types {
	public interface IHasCustomProperties {
		CustomPropertyDefinitionCollection CustomProperties { get; }
	}

	public interface IHasPropertyNames {
		IEnumerable<string> PropertyNames { get; }
	}
}
