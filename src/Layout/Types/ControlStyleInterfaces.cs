/*
 * Contracts for control styles: a style is a counted, enumerable set of property styles that
 * exposes property names, and a context checks for and fetches styles by name.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Types {
    public interface IControlStyle
        : IHasPropertyNames, IEnumerable<PropertyStyle> {
        int Count { get; }
    }

    public interface IControlStyleContext {
        bool Exists(string controlStyleName);

        ControlStyle this[string controlStyleName] { get; }
    }

    public interface IProvideControlStyleContext {
        IControlStyleContext GetControlStyleContext();
    }
}
