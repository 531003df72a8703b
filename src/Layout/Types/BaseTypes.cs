/*
 * Declares contracts through which layout objects report, rename and delete references to named
 * media, and hand out type, expression and style-element contexts; every context provider here
 * extends IProvideTypeContext, so each also supplies a type context.
 */
using System;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Types {
	public interface IContainsMedium {
		bool ContainsMedium(MediumType mediumType, string mediumName);

		void RenameMedium(MediumType mediumType, string oldMediumName, string newMediumName);

		void DeleteMedium(MediumType mediumType, string mediumName);
	}

	public interface IProvideTypeContext {
		ITypeContext GetTypeContext();
	}

	public interface IProvideContext
		: IProvideTypeContext {
		IContext GetContext();
	}

	public interface IStyleElementContext {
		/// <summary>
		/// Looks up the element type for a style element name.
		/// </summary>
		Type GetElementType(string styleElementName);
	}

	public interface IProvideStyleElementContext
		: IProvideTypeContext {
		IStyleElementContext GetStyleElementContext();
	}
}
