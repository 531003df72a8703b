/*
 * Builds a classification value type: a tree of items in child slot 0 and a list of levels in slot
 * 1. It also keeps a separator, a dynamic flag with an optional length, and a required depth that
 * wraps the pseudo value type's depth. A text value is checked by turning it into a code path with
 * TextToCodes and walking the item tree. The constructor hands this type to the tree, so depth
 * checks in the tree read this RequiredDepth. The XML holds the separator and dynamic attributes
 * first, then the required depth, the levels and the items, in that fixed order.
 */
using System;
using PritaNor.Blaise.API.Meta;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using VT = PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Model
{
	public class ClassificationType : ValueType<string>, IClassificationType
	{
		public ClassificationType()
			:base(new VT.ClassificationPseudoType())
		{
			InitChildren();
			_separator = ".";
			// The wrapper forwards Kind and Value to the pseudo type's RequiredDepth.
			_requiredDepth = new ClassificationDepth(this.AsValueType.RequiredDepth);
			items = new ClassificationItemCollection();
			// Depth checks in ClassificationItemCollection dereference the classification type, so
			// the tree needs it before any IsValid call.
			items.SetClassificationType(this);
			levels = new ClassificationLevelCollection();
		}

		public PritaNor.Blaise.Meta.ValueTypes.ClassificationPseudoType AsValueType
		{
			get
			{

				return _valueType as PritaNor.Blaise.Meta.ValueTypes.ClassificationPseudoType;
			}
		}

		public override TypeStructure TypeStructure
		{
			get { return TypeStructure.Classification; }
		}

		private ClassificationItemCollection items
		{
			get { return this._children.GetItem (0) as ClassificationItemCollection;}
			set { this._children.SetItem (0, value);}
		}

		private ClassificationLevelCollection levels
		{
			get { return this._children.GetItem (1) as ClassificationLevelCollection;}
			set { this._children.SetItem (1, value);}
		}

		private const string XmlSeparatorName = "Separator";
		private const string XmlIsDynamicName = "IsDynamic";
		private const string XmlDynamicLengthName = "DynamicLength";

		private string _separator;

		private bool _isDynamic;
		private int? _dynamicLength;

        private ClassificationDepth _requiredDepth;

		internal ClassificationDepth requiredDepth { get { return _requiredDepth; } }

		public PritaNor.Blaise.Meta.ValueTypes.IClassificationDepth RequiredDepth { get { return _requiredDepth;} }

		public IClassificationItemCollection  Items { get{ return items;}}

		public IClassificationLevelCollection Levels { get{ return levels;}}

		public bool IsDynamic {
			get { return _isDynamic; }
			set { this._isDynamic = value; }
		}

		/// <summary>
		/// null clears the length. Values below 1 are ignored and the old value is kept.
		/// </summary>
		public int? DynamicLength {
			get { return _dynamicLength; }
			
			set 
			{ 
				if (!value.HasValue || value.Value >=1)
					_dynamicLength = value; 
			}
		}
	
		/// <summary>
		/// Returns the item at the end of the path, or null if any code is unknown. The validity
		/// result is discarded, so an item comes back even when the required depth is not met.
		/// </summary>
		public IBaseClassificationItem FindItem(int[] value)
		{
			IBaseClassificationItem result = null;
			items.IsValid(value,0, out result);
			return result;
		}

		/// <summary>
		/// Blank text and text that fails to convert with a format, argument or overflow error give
		/// null instead of an exception.
		/// </summary>
		public IBaseClassificationItem FindItem(string code)
		{
			if (String.IsNullOrWhiteSpace(code))
			    return null;
			IBaseClassificationItem result = null;
			try
			{
				int[] intCode = VT.ClassificationPseudoType.TextToCodes(code);
				items.IsValid(intCode, 0, out result);
			}
			catch (FormatException){}
			catch (ArgumentException){}
			catch (OverflowException){}
			return result;
		}

		/// <summary>
		/// A value must pass the base check and then map to a valid path. Any exception during
		/// conversion or lookup counts as invalid.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public override bool IsValid(string value)
		{
			IBaseClassificationItem temp;
			bool B = base.IsValid(value);
			if (B)
			{
				try 
				{ 
					int[] icode = VT.ClassificationPseudoType.TextToCodes(value); 
					B = items.IsValid(icode,0,out temp); 
				}
				catch {B=false;}
			}
			return B;
		}

		
		/// <summary>
		/// Adds an error when the top level holds no items, on top of any errors from the items and
		/// levels.
		/// </summary>
		internal override void  Validate(bool skipTexts)
		{
			base.Validate(skipTexts);
            ValidateItems(skipTexts);
			ValidateChild (levels, "Levels", 1);
			if (items.Count == 0)
			{
				ValidationError er = new ValidationError("No categories defined.","msgNoCategories");
				ValidationErrors.Add(er);
			}
		}

        /// <summary>
        /// Works like the item-level check, but reports the "Items" error at child index 0.
        /// </summary>
        internal bool ValidateItems(bool skipTexts)
		{
			int count = _validationErrors.Count;
			items.Validate(skipTexts);
			if ((items.ValidationErrors.Count > 0) )
			{
				ValidationError err = new ValidationError("Child not well defined.", 0, "msgChildNotWellDefined", "Items");
				ValidationErrors.Add(err);
			}
			return _validationErrors.Count == count;
		}

		/// <summary>
		/// A missing IsDynamic attribute means false. DynamicLength is read only for dynamic types
		/// and goes straight into the field, skipping the setter's check that it is at least 1.
		/// </summary>
		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes (reader);
			_separator = XmlMetaConvert.GetAttribute(reader, XmlSeparatorName);
			string dvalue;
			if (XmlMetaConvert.GetAttributeEx(reader,XmlIsDynamicName, out dvalue))
				_isDynamic = XmlConvert.ToBoolean(dvalue);
			else
				_isDynamic = false;
			if (IsDynamic)
			{
				if (XmlMetaConvert.GetAttributeEx(reader, XmlDynamicLengthName, out dvalue))
					_dynamicLength = XmlConvert.ToInt32(dvalue);
			}
		}

		/// <summary>
		/// The separator is always written. DynamicLength is written only when the type is dynamic
		/// and a length is set.
		/// </summary>
		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
			writer.WriteAttributeString(XmlSeparatorName,_separator);
			writer.WriteAttributeString(XmlIsDynamicName,XmlConvert.ToString(IsDynamic));
			if (IsDynamic)
			{
				if (DynamicLength.HasValue)
				{
					writer.WriteAttributeString(XmlDynamicLengthName, XmlConvert.ToString(DynamicLength.Value));
				}
			}
		}

		/// <summary>
		/// Must read in the same order WriteXmlElements writes: required depth, then levels, then
		/// items. Always returns true.
		/// </summary>
		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			_requiredDepth.ReadXml(reader);
			levels.ReadXml(reader, true);
			items.ReadXml(reader);
			return true;
		}

		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements(writer, settings);
			requiredDepth.WriteXml(writer);
			levels.WriteXml(writer, settings, true);			
			items.WriteXml(writer, settings);
		}

#region IChecksum Members

		/// <summary>
		/// Adds data only for StrictDataStorage. A dynamic type adds its flag and its length if
		/// set; a static one adds its flag and then every item recursively.
		/// </summary>
		internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind)
		{									 
			base.UpdateChecksum (checksum, kind);
			if (kind == ChecksumKind.StrictDataStorage)
			{
				checksum.Next(IsDynamic);
				if (IsDynamic)
				{
					if (DynamicLength.HasValue)
						checksum.Next((uint)DynamicLength.Value);
				}
				else
					items.UpdateChecksum(checksum);
			}
		}
		#endregion 

        public override void SetDefinitionsContext(IDefinitionsContext value)
		{
			base.SetDefinitionsContext(value);
            items.SetDefinitionsContext(value);
            levels.SetDefinitionsContext(value);
		}

		public override Meta.ValueTypes.ValueType GetValueType()
		{
			return AsValueType;
		}
    }
}
