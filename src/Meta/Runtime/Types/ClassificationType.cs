/*
 * Models a string-valued classification type made of a required depth, a level collection and an
 * item collection, plus an optional dynamic length and a key length. Init fills this state from a
 * model classification, and the item collection's Init supplies the key length. The same state
 * goes to and from XML: attributes first, then the depth, levels and items in a fixed order that
 * reading and writing must share. Validation and item lookup both go through the item collection.
 * The checksum takes either the dynamic length or the items.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Internal;
using PritaNor.Blaise.Meta.ValueTypes;
using XmlConvert = System.Xml.XmlConvert;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class ClassificationType : ValueType<String>, IClassificationType
	{
		#region private fields

		private const String xmlDynamicLength = "DynamicLength";
		private const String xmlKeyLength = "KeyLength";
		private ClassificationDepth _requiredDepth;
		private ClassificationLevelCollection _levels;
		private ClassificationItemCollection _items;
		/// <summary>
		/// Null when the classification is not dynamic or has no dynamic length. In that case the
		/// DynamicLength attribute is left out of the XML.
		/// </summary>
		private Int32? _dynamicLength;
		/// <summary>
		/// Set either by Init, from the item collection's result, or from the KeyLength attribute.
		/// ToKeyValue uses it as the padding width.
		/// </summary>
		private Int32 _keyLength;

		#endregion

		#region Constructor
		internal ClassificationType()
		{
			this._requiredDepth = new ClassificationDepth();
			this._levels = new ClassificationLevelCollection();
			this._items = new ClassificationItemCollection();

			// The new item collection is linked back to this type at once. A collection that
			// replaced it would need the same link.
			this._items.ClassificationType = this; 
		}

		#endregion

		#region Implementation of TypeBase

		/// <summary>
		/// Gets the TypeStructureEnum of this type.
		/// </summary>
		public override TypeStructure TypeStructure
		{
			get
			{
				return TypeStructure.Classification;
			}
		}

		#endregion

		#region Properties

		public IClassificationLevelCollection Levels
		{
			get
			{
				return this._levels;
			}
		}

		public IClassificationItemCollection Items
		{
			get
			{
				return this._items;
			}
		}
		#endregion

		#region Implementation of ReadXmlAttributes

		protected override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);

			String dynamicLength = reader.GetAttribute(xmlDynamicLength);
			// An absent or empty DynamicLength attribute maps to null. This matches
			// WriteXmlAttributes, which writes the attribute only when a value exists.
			if (String.IsNullOrEmpty(dynamicLength))
			{
				this._dynamicLength = null;
			}
			else
			{
				this._dynamicLength = XmlConvert.ToInt32(dynamicLength);
			}

			// KeyLength is read every time. XmlConvert.ToInt32 throws on a missing attribute, so
			// the XML must always carry it, and WriteXmlAttributes always writes it.
			this._keyLength = XmlConvert.ToInt32(reader.GetAttribute(xmlKeyLength));
		}

		#endregion

		#region Implementation of WriteXmlAttributes

		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);

			if (this.DynamicLength.HasValue)
			{
				writer.WriteAttributeString(xmlDynamicLength, XmlConvert.ToString(this.DynamicLength.Value));
			}

			writer.WriteAttributeString(xmlKeyLength, XmlConvert.ToString(this.KeyLength));
		}

		#endregion

		#region Implementation of WriteXmlElements

		/// <summary>
		/// Writes the xml elements to the specified XmlWriter.
		/// </summary>
		/// <param name="writer">The XmlWriter to write to.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// The base elements, depth, levels and items must keep this order, because
			// ReadXmlElements consumes them in the same sequence.
			base.WriteXmlElements(writer);
			this._requiredDepth.WriteXml(writer);
			this._levels.WriteXml(writer);
			this._items.WriteXml(writer);			
		}

		#endregion

		#region Implementation of ReadXmlElements

		protected override void ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			// Reads in the same order WriteXmlElements writes. Changing one side alone breaks
			// reading back a written type.
			this._requiredDepth.ReadXml(reader);
			this._levels.ReadXml(reader);
			this._items.ReadXml(reader);
		}

		#endregion

		internal void Init(PritaNor.Blaise.Meta.Model.IClassificationType classification)
		{
            // A dynamic length is kept only when the model classification is dynamic and also has
            // a length. A length on a non-dynamic classification is dropped.
            if (classification.IsDynamic && classification.DynamicLength.HasValue)
		    {
                this._dynamicLength = classification.DynamicLength.Value;
		    }
		    else
		    {
                this._dynamicLength = null;
            }
		    
			this._requiredDepth.Init(classification.RequiredDepth);
			this._levels.Init(classification.Levels);
			// Levels are initialised before items because the item collection's Init receives the
			// level collection. The value it returns becomes the key length.
			this._keyLength = _items.Init(classification.Items, 0, this._levels, 0);
		}        

        #region Implementation of IValueTypeAction<String>

        public override bool IsValid(string value)
        {
            // A code is valid only when an item with that code exists and the item has the
            // required depth. An unknown code gives null, and so false.
            ClassificationItem item = this._items.GetItem(value);
            return item != null && item.HasRequiredDepth;
        }

        #endregion

        #region Members of IValueType<string>

        public override DataType DataType
        {
            get
            {
                return DataType.Classification;
            }
        }

        /// <summary>
        /// Gets the DynamicLength or null.
        /// </summary>
        public Int32? DynamicLength
        {
            get
            {
                return this._dynamicLength;
            }
        }

        #endregion

        #region Implementation of IClassificationType

        public IClassificationDepth RequiredDepth
        {
            get
            {
                return this._requiredDepth;
            }
        }

        public IClassificationItem GetItem(String code)
        {
            return this._items.GetItem(code);
        }

        #endregion

        #region Internal methods

        internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            base.UpdateChecksum(checksum, kind, isInsideWrappedType, hasSpecialAnswers);

            _requiredDepth.UpdateChecksum(checksum);
            _levels.UpdateChecksum(checksum);
            // With a dynamic length, the checksum takes the length in place of the item list. Item
            // changes then leave the checksum of a dynamic classification unchanged.
            if (DynamicLength.HasValue)
            {
                checksum.Next((UInt32)DynamicLength.Value);
            }
            else
            {
                _items.UpdateChecksum(checksum);
            }
        }
        #endregion

        #region IApiMetaEntity Members

        public int KeyLength
        {
            get
            {
                return this._keyLength;
            }
        }

        public override String ToKeyValue(String value)
        {
            // Pads the code on the left with spaces up to KeyLength, e.g. "12" with KeyLength 4
            // gives "  12". Codes that are already longer come back unchanged.
            return value.PadLeft(this.KeyLength);
        }

        #endregion
    }
}
