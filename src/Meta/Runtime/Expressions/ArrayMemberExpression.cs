/*
 * Models a reference to one element of an array: an inner local name expression for the array plus
 * an index expression. Setting MetaEntity, ObjectScope, LocalObjectScope, ExternalDatamodel or
 * UsedDatamodelName here pushes the value down to the children, and assigning Array or Index
 * copies the current values onto the new child, so children stay in step whichever is set first.
 * RawTypeName resolves the array's type through the meta entity and keeps its member type. XML
 * output wraps the array and the index each in its own named element, array first, and reading
 * expects that same order.
 */
using System.Text;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;
using PritaNor.Blaise.Meta.Runtime.Types;
using IArrayType = PritaNor.Blaise.Meta.Runtime.Types.IArrayType;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	/// <summary>
	/// Represents an array member expression.
	/// </summary>
	public class ArrayMemberExpression : LocalNameExpression, IArrayMemberExpression
	{
		private Expression _index;
		private LocalNameExpression _array;
		/// <summary>
		/// Set only by RawTypeName once a member type is found; while it stays null the lookup is
		/// retried on each read.
		/// </summary>
		private IBaseTypeName _typeName;

		/// <summary>
		/// XML element name
		/// </summary>
		private const string xmlIndex = "Index";

		/// <summary>
		/// XML element name
		/// </summary>
		private const string xmlArray = "Array";

		/// <summary>
		/// IBasePreparedMetaEntityCore
		/// </summary>
		public override BasePreparedMetaEntity MetaEntity
		{
			set
			{
				base.MetaEntity = value;
				if (_array != null)
				{
					_array.MetaEntity = value;
				}
				if (_index != null)
				{
					_index.MetaEntity = value;
				}
			}
			get
			{
				return base.MetaEntity;
			}
		}

		private void SetArrayScope(IObjectScope objectScope)
		{
			if (_array != null)
			{
				_array.ObjectScope = objectScope;
			}
		}

		private void SetIndexScope(IObjectScope objectScope)
		{
			if (_index != null)
			{
				_index.ObjectScope = objectScope;
			}
		}

		/// <summary>
		/// IObjectScope
		/// </summary>
		public override IObjectScope ObjectScope
		{
			get
			{
				return base.ObjectScope;
			}
			set
			{
				// The base value is stored before the children get it, so the children see the
				// same scope as this expression.
				base.ObjectScope = value;
				this.SetArrayScope(value);
				this.SetIndexScope(value);
			}
		}
		override public IPreparedDatamodel ExternalDatamodel
		{
			get
			{
				return base.ExternalDatamodel;
			}
			set
			{
				base.ExternalDatamodel = value;
				if (_array != null)
				{
					_array.ExternalDatamodel = value;
				}
			}
		}
		override public string UsedDatamodelName
		{
			get
			{
				return base.UsedDatamodelName;
			}
			set
			{
				base.UsedDatamodelName = value;
				if (_array != null)
				{
					_array.UsedDatamodelName = value;
				}
			}
		}
		/// <summary>
		/// IFieldExpression.NameStructure
		/// </summary>
		public override NameStructure NameStructure
		{
			get
			{
				return NameStructure.ArrayMember;
			}
		}
		/// <summary>
		/// IArrayMemberExpression
		/// </summary>
		public IExpression Index
		{ 
			get { return _index; }
			internal set 
			{ 
				// The as cast leaves the field null for a value that is not an Expression, and
				// then nothing is propagated.
				_index = value as Expression;
				if (_index != null)
				{
					_index.MetaEntity = MetaEntity;
					_index.ObjectScope = ObjectScope;
				}
			}
		}
		/// <summary>
		/// IArrayMemberExpression
		/// </summary>
		public ILocalNameExpression Array
		{ 
			get { return _array; }
			internal set 
			{ 
				// Unlike the index, the array also receives the local scope and the external
				// datamodel settings, matching the extra setters this class overrides.
				_array = value as LocalNameExpression;
				if (_array != null)
				{
					_array.MetaEntity = MetaEntity;
					_array.ObjectScope = ObjectScope;
					_array.LocalObjectScope = LocalObjectScope;
					_array.ExternalDatamodel = ExternalDatamodel;
					_array.UsedDatamodelName = UsedDatamodelName;
				}
			}
		}

		/// <summary>
		/// IBaseNameExpression
		/// </summary>
		public override ObjectStructure ObjectStructure
		{
			get
			{
				// Needs Array to be set; the array member reports the same object structure as the
				// array it indexes.
				return _array.ObjectStructure;
			}
		}
		/// <summary>
		/// IExpression
		/// </summary>
		public override IBaseTypeName RawTypeName
		{
			get
			{
				if (_typeName == null)
				{
					// With no raw type on the array yet, null is returned and nothing is cached.
					if (Array != null && _array.RawTypeName != null)
					{
						//Determine member type of array.
						IArrayType arrayType = TheMetaEntity.GetType(_array.RawTypeName) as IArrayType;
						// If the array's type is not an array type, the result stays null. If the
						// array's type has Integer members, the element's type is Integer.
						if (arrayType != null)
						{
							_typeName = arrayType.MemberType;
						}
					}
				}
				return _typeName;
			}
		}
		/// <summary>
		/// Constructs a string representation of this expression.
		/// </summary>
		/// <param name="builder">The string buffer to which the string will be added.</param>
		public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
		{
			//<member-reference> ['[' <integer-expression> ']']
			_array.AddString(builder);
			// An array written as Answers with index i produces Answers[i].
			builder.Append('[');
			_index.AddString(builder);
			builder.Append(']');
		}

		/// <summary>
		/// IObjectScope
		/// </summary>
		public override IObjectScope LocalObjectScope
		{
			get
			{
				return base.LocalObjectScope;
			}
			set
			{
				base.LocalObjectScope = value;
				if (_array != null)
				{
					_array.LocalObjectScope = value;
				}
			}
		}
		/// <summary>
		/// Bts2Serializable interface
		/// </summary>
		override protected void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			//Array
			writer.WriteStartElement(xmlArray);
			_array.WriteXml(writer);
			writer.WriteEndElement();
			//Index
			writer.WriteStartElement(xmlIndex);
			_index.WriteXml(writer);
			writer.WriteEndElement();
		}
		/// <summary>
		/// Bts2Serializable interface
		/// </summary>
		override protected void ReadXmlElements(System.Xml.XmlReader reader)
		{
			base.ReadXmlElements(reader);
			//Array
			reader.ReadStartElement(xmlArray);
			// Reads back the two elements in the order WriteXmlElements wrote them; the fields are
			// assigned directly, not through the Array and Index setters.
			_array = Expression.ReadExpression(reader) as LocalNameExpression;
			reader.ReadEndElement();
			//Index
			reader.ReadStartElement(xmlIndex);
			_index = Expression.ReadExpression(reader);
			reader.ReadEndElement();
		}
		public override IObjectInformation GetInformation(int? index)
		{
			// A null index asks the array for position 0; an index n asks for n + 1, so 2 becomes
			// 3.
			if (index != null)
			{
				// Added, because this is also added in LocalNameExpression.GetInformation
				return _array.GetInformation(index.Value + 1);
			}

			return _array.GetInformation(0);
		}

		/// <remarks>
		/// Method requires the override modifier.
		/// </remarks>
		override protected Expression Create()
		{
			return new ArrayMemberExpression();
		}
		/// <remarks>
		/// Method requires the override modifier.
		/// </remarks>
		override internal void CopyTo(Expression target)
		{
			ArrayMemberExpression expression = target as ArrayMemberExpression;
			if (expression != null)
			{
				// Children are assigned through the Array and Index setters, so the target's
				// current MetaEntity and scopes are applied to the clones.
				if (_array != null)
				{
					expression.Array = _array.Clone() as LocalNameExpression;
				}
				if (_index != null)
				{
					expression.Index = _index.Clone();
				}
			}
		}
	}
}
