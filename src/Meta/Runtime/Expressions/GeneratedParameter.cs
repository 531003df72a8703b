/*
 * Keeps the parameters generated for converted expressions. Each ConvertedExpression key maps to
 * one GeneratedParameter, named gp plus a number, and a matching ParameterDefinition is registered
 * in the parent's parameter collection. GetParameter is the entry point: it adds a parameter the
 * first time a key is seen and otherwise widens the stored usage. It raises ParameterAdded or
 * ParameterChanged so that listeners can follow along.
 */
using System;
using System.Collections.Generic;

using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	/// <summary>
	/// Pairs a converted expression with its generated name and current usage; its identity is the
	/// expression's key, which SetKey refuses to change.
	/// </summary>
	internal class GeneratedParameter: IIdentifiableObject
	{
		#region private members
		private ConvertedExpression _expression;
		private string _name;
		private ParameterUsage _usage;
		#endregion private members

		#region constructors
		internal GeneratedParameter(ConvertedExpression expression, string name)
		{
			_expression = expression;
			_name = name;
			_usage = expression.Usage;
		}
		#endregion constructors

		#region properties
		internal ConvertedExpression Expression
		{
			get { return _expression; }
		}

		internal string Name
		{
			get { return _name; }
		}

		internal ParameterUsage Usage
		{
			get { return _usage; }
		}
		#endregion properties

		#region public methods
		/// <summary>
		/// A differing usage turns the parameter into Transit, which then absorbs every later
		/// value; true is returned only on the call that changed it.
		/// </summary>
		internal bool UpdateUsage(ParameterUsage value)
		{
			if ((value != Usage) && (Usage != ParameterUsage.Transit))
			{
				_usage = ParameterUsage.Transit;
				return true;
			}
			return false;
		}
		#endregion public methods
		#region IIdentifiableObject Members


		public string Key
		{
			get { return _expression.Key; }
		}

		public void SetKey(string value)
		{
			throw new NotSupportedException();
		}
		#endregion
	}


	/// <summary>
	/// Items are looked up by expression key, while their ParameterDefinitions live in the parent's
	/// Parameter collection, which is fetched lazily and created if needed.
	/// </summary>
	internal class GeneratedParameterCollection: IEnumerable<GeneratedParameter>
	{
		#region private members
		private IdentifiableCollection<GeneratedParameter> _items;
		private ObjectCollection _parent;
		private IdentifiableObjectCollection _parameters;
		#endregion private members

		#region events
		internal event EventHandler<ParameterEventArgs> ParameterAdded;
		internal event EventHandler<ParameterEventArgs> ParameterChanged;
		#endregion events

		#region constructor
		internal GeneratedParameterCollection(ObjectCollection parent)
		{
			_items = new IdentifiableCollection<GeneratedParameter>();
			_parent = parent;
		}
		#endregion constructor

		#region private methods
		private static string GetParameterName(int index)
		{
			return "gp" + index;
		}

		private string GetParameterName()
		{
			// The search starts at the item count and steps up past names already in Parameters:
			// with two items and gp2 already taken, the result is gp3.
			int index = _items.Count;
			string result;
			do
			{
				result = GetParameterName(index);
				index++;
			} while (this.Parameters.IndexOf(result) >= 0);
			return result;
		}

		private IdentifiableObjectCollection Parameters
		{
			get{
					if (_parameters == null)
					{
						_parameters = _parent.GetCollection(ObjectStructure.Parameter, true) as IdentifiableObjectCollection;
					}
					return _parameters;
				}
		}

		private Types.IBaseTypeName GetParameterTypeName(ConvertedExpression expression)
		{
			// Starting from the defined expression's type, each extracted part wraps it in order.
			// A block child name adds a block child type, and an extracted index adds an array
			// member type of the given depth. Other kinds change nothing, and a null type is
			// returned as is.
			Types.IBaseTypeName result = expression.DefinedExpression.TypeName;
			if ((result != null) && expression.HasExtractedPartNames)
			{
				foreach (ParameterExtractNamePart part in expression.ExtractedParts)
				{
					switch (part.Kind)
					{
						case ParameterNamePartKind.BlockChildName:
							result = _parent.GetTypes().AddExtractBlockChildType(result, (part as ParameterBlockChildName).Name);
							break;
						case ParameterNamePartKind.ExtractedIndex:
							result = _parent.GetTypes().AddExtractArrayMemberType(result, (part as ParameterExtractedIndex).Depth);
							break;
					}
				}
			}
			return result;
		}

		private GeneratedParameter Add(ConvertedExpression expression)
		{
			GeneratedParameter result = new GeneratedParameter(expression, GetParameterName());
			// get parameterinformation of expression
			ParameterDefinition parameterInfo = new ParameterDefinition{
				Name = result.Name,
				Usage = expression.Usage,
				TypeName = GetParameterTypeName(expression),
				IsGenerated = true
			};
			// Without a type, a name that refers to an External or a File still passes on its
			// datamodel name.
			if (parameterInfo.TypeName == null)
			{
				NameExpression nameExp = expression.DefinedExpression as NameExpression;
				if ((nameExp != null) && nameExp.ObjectStructure == ObjectStructure.External)
				{
					IExternalInformation ex = nameExp.Information as IExternalInformation;
					parameterInfo.UsedDatamodelName = ex.DatamodelName;
				}
				else if ((nameExp != null) && nameExp.ObjectStructure == ObjectStructure.File)
				{
					IFileInformation file = nameExp.Information as IFileInformation;
					parameterInfo.UsedDatamodelName = file.DatamodelName;
				}
			}
			// The definition is registered before the item is stored and before ParameterAdded is
			// raised, so handlers find both in place.
			this.Parameters.Add(parameterInfo);
			_items.Add(result);
			NotifyParameterAdded(result);
			return result;
		}

		private void NotifyParameterAdded(GeneratedParameter parameter)
		{
			if (ParameterAdded != null)
			{
				ParameterAdded(this, new ParameterEventArgs { Parameter = parameter });
			}
		}

		private void NotifyParameterChanged(GeneratedParameter parameter)
		{
			if (ParameterChanged != null)
			{
				ParameterChanged(this, new ParameterEventArgs { Parameter = parameter });
			}
		}

		#endregion private methods

		#region public methods

		internal GeneratedParameter GetParameter(ConvertedExpression expression)
		{
			// An expression without a defined expression or an ancestor root scope is rejected
			// here, whereas ParameterExists just answers false.
			if ((expression == null) || (expression.DefinedExpression == null) || (expression.AncestorRootScope == null))
			{
				throw new ArgumentException("Invalid converted expression");
			}
			int pos = _items.IndexOf(expression.Key);
			GeneratedParameter result;
			if (pos < 0)
			{
				result = Add(expression);
			}
			else
			{
				result = _items[pos];
				if (result.UpdateUsage(expression.Usage))
				{
					// _parameters is read directly: an existing item was stored by Add, whose call
					// to Parameters has already filled this field.
					int posPar = _parameters.IndexOf(result.Name);
					if (posPar >= 0)
					{
						(_parameters[posPar] as ParameterDefinition).Usage = result.Usage;
					}
					NotifyParameterChanged(result);
				}
			}
			return result;
		}

		internal bool ParameterExists(ConvertedExpression expression)
		{
			if ((expression == null) || (expression.DefinedExpression == null) || (expression.AncestorRootScope == null))
			{
				return false;
			}
			return _items.IndexOf(expression.Key) >= 0;
		}

		internal void ModifyParameterUsage(GeneratedParameter parameter)
		{
			// The parameter must already be in the collection, found by its key.
			int pos = _items.IndexOf(parameter.Key);
			if (_items[pos].UpdateUsage(parameter.Usage))
			{
				NotifyParameterChanged(_items[pos]);
			}
		}

		#endregion public methods

		#region IEnumerable<GeneratedParameter> Members

		public IEnumerator<GeneratedParameter> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.IEnumerable)_items).GetEnumerator();
		}
		#endregion

		public int Count
		{
			get { return _items.Count; }
		}
		
	}
}
