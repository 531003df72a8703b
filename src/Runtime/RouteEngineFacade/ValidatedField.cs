/*
 * Extends field data with the route details the rules engine needs: route status, edit mode and
 * lookup information are read from the underlying route field each time, while the error list,
 * variable texts and category texts are created on first access and then reused.
 */
using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
	internal class ValidatedField : FieldData, IValidatedFieldData
	{
		FieldErrorCollection _errors;
		VariableTextCollection _variableTexts;
		CategoryTextCollection _categoryTexts;

        internal ValidatedField(IRouteDataField field) : base(field)
        {
        }

		/// <summary>
		/// Casts the stored field on every access; the constructor only accepts route fields.
		/// </summary>
		protected internal IRouteDataField Field { get { return GetField() as IRouteDataField; } }

		public PritaNor.Blaise.Data.DataValues.RouteStatus RouteStatus
		{
			get { return Field.DataEntryRouteStatus; }
		}

		public PritaNor.Blaise.Runtime.RulesEngine.IFieldErrorCollection Errors
		{
			get
			{
				if (_errors == null)
					_errors = new FieldErrorCollection(this);
				return _errors;
			}
		}

		public EditMode EditMode
		{
			get { return Field.EditMode; }
		}

		public ILookupInformation LookupInformation
		{
			get { return Field.LookupInformation; }
		}

		public IVariableTextCollection VariableTexts
		{
			get
			{
				// Both text collections are built from the same fills dictionary, each on first
				// use.
				if (_variableTexts == null)
				   _variableTexts = new VariableTextCollection(Field.FillsDictionary);
				return _variableTexts;
			}
		}

		public ICategoryTextCollection CategoryTexts
		{
			get
			{
				if (_categoryTexts == null)
					_categoryTexts = new CategoryTextCollection(Field.FillsDictionary);
				return _categoryTexts;
			}
		}
	}
}
