/*
 * Supplies an expression type context built from a sequence of field reference names and a
 * sequence of function declarations. The two sequences are kept by reference, not copied.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Controls.Functions;

namespace PritaNor.Blaise.Layout.Controls
{
	public class TemplateStateContextProvider : IProvideTypeContext
	{
		private IEnumerable<String> _fieldReferences;
		private IEnumerable<IFunctionDeclaration> _functionDeclarations;
		private ReferencesTypeContext _typecontext;

		public TemplateStateContextProvider(IEnumerable<String> fieldReferences, IEnumerable<IFunctionDeclaration> functionDeclarations)
			: base()
		{
			_fieldReferences = fieldReferences;
			_functionDeclarations = functionDeclarations;
		}

		#region IProvideTypeContext
		public ITypeContext GetTypeContext()
		{
			// The context is built on the first call, and every later call returns that same
			// instance.
			if (_typecontext == null)
			{
				_typecontext = new ReferencesTypeContext(_fieldReferences, _functionDeclarations);
			}
			return _typecontext;
		}
		#endregion
	}
}
