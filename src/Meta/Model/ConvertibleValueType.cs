/*
 * Converts between text and values through a wrapped ConvertibleValueType. IsValid parses the text
 * and then applies the base value check. An argument, format or overflow error while parsing gives
 * false instead of an exception.
 */
using System;
using PritaNor.Blaise.API.Meta;
using VT = PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Model
{
	public abstract class ConvertibleValueType<T> : ValueType<T>, VT.IConvertibleValueType<T>
	{
		protected ConvertibleValueType():base(){}

		protected ConvertibleValueType(VT.ConvertibleValueType<T> valueType)
		{
			_valueType=valueType;
		}

		internal VT.ConvertibleValueType<T> ConvertibleType
		{
			// Null when the wrapped value type is not a ConvertibleValueType of the same T.
			get { return _valueType as VT.ConvertibleValueType<T>;}
		}

		public virtual T TextToValue(string value)
		{
			return ConvertibleType.TextToValue(value);
		}

		public virtual string ValueToText(T value)
		{
			return ConvertibleType.ValueToText(value);
		}

		public virtual bool IsValid(string value)
		{
			try
			{
				return base.IsValid(TextToValue(value));
			}
			catch (ArgumentException ){ return false;}
			catch (FormatException ){return false;}
			catch (OverflowException){return false;}
		}
	}
}
