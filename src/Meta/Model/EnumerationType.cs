/*
 * Defines an enumeration type as a convertible value type over int whose categories live in an
 * EnumCategoryCollection owned by this type. The collection passes each category on to the wrapped
 * value-type enumeration. Category codes are determined lazily: AsValueType, IsValid and
 * IsCompatible all call DetermineCodes first, which runs the collection's code determination at
 * most once per instance. XML reading and writing, context setting, validation and checksums go to
 * the base type first and then to the categories.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Meta.Model
{

	/// <summary>
	/// An enumeration type defines a finite list of strings with a code. 
	/// </summary>
	public class EnumerationType : ConvertibleValueType<int>, IEnumerationType
	{
		private EnumCategoryCollection _categories;
		/// <summary>
		/// Guards DetermineCodes so the collection computes codes only on the first call.
		/// </summary>
		private bool _codesAreDetermined;
		private bool _isSystemType;

		public EnumerationType(bool isSystemType) : base(new ValueTypes.EnumerationType())
		{
			_categories = new EnumCategoryCollection();
			// The collection reaches the value-type enumeration through its owner, so the owner
			// must be set before any category is added.
			_categories.SetOwner(this);
			_isSystemType = isSystemType;
		}

		public EnumerationType() : this(false)
		{
		}

		public override PritaNor.Blaise.Meta.ValueTypes.ValueType GetValueType()
		{
			return AsValueType;
		}

		internal ValueTypes.EnumerationType GetEnumerationValueType()
		{
			return _valueType as ValueTypes.EnumerationType;
		}

		public bool IsSystemType { get { return _isSystemType; } }

        public ValueTypes.EnumerationType AsValueType
        {
            get
            {
                DetermineCodes();
                return GetEnumerationValueType();
            }
        }

        #region IMetaObject methods
		public override IChildren Children
		{
			// A new single-child wrapper around the categories is built on every read.
			get { return new SingleChild(_categories); }
		}

		public override IMetaObject FirstChild
		{
			get { return Categories; }
		}

        protected internal override bool ReadXmlElements(XmlReader reader)
		{
			bool result = base.ReadXmlElements(reader);
			_categories.ReadXml(reader, true);
            return result;
		}

		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements(writer, settings);
			_categories.WriteXml(writer, settings, true);
		}
		#endregion

		#region BlaiseType Members
		public override TypeStructure TypeStructure
		{
			get { return TypeStructure.Enumeration; }
		}
		#endregion

		#region IBlaiseType Members
		public ICategoryCollection<IBaseCategory> Categories
		{
			get { return _categories; }
		}
		#endregion

		#region Internal methods
		internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind)
		{
		    base.UpdateChecksum(checksum, kind);
			// Category codes contribute to the checksum only for the strict data-storage kind;
			// other kinds hash just the base type.
			if (kind == ChecksumKind.StrictDataStorage)
			{
				_categories.UpdateChecksum(checksum);
			}
		}

		internal override void Validate(bool skipTexts)
		{
			base.Validate(skipTexts);
			// System types skip text validation of their categories even when the caller asks for
			// texts to be checked.
			_categories.Validate(skipTexts || _isSystemType);
			CheckChildIsValid(_categories, "Categories", 0);
		}
		#endregion

		public override bool IsEnumerationType
		{
			get { return true; }
		}

		public override void SetDataModelContext(IMainContext value, bool isMemberOfEntity)
		{
			base.SetDataModelContext(value, isMemberOfEntity);
			_categories.SetDataModelContext(value, isMemberOfEntity);
		}

        public override void SetDefinitionsContext(IDefinitionsContext value)
		{
			base.SetDefinitionsContext(value);
			_categories.SetDefinitionsContext(value);
		}

		internal void DetermineCodes()
		{
			if (!_codesAreDetermined)
			{
				_categories.DetermineCodes(false);
				_codesAreDetermined = true;
			}
		}

		public override bool IsValid(int value)
		{
			DetermineCodes();
			return base.IsValid(value);
		}

		public bool IsCompatible(IEnumerationType other, out IValidationError error)
		{
			error = null;
			DetermineCodes();
			bool result = other != null;
			if (result)
			{
				if (Categories.Count > 0)
					other.IsValid(_categories[0].Code);
				// The verdict comes from the category comparison alone; a null other returns false
				// with no error set.
				result = _categories.IsCompatible(other.Categories, out error);
			}
			return result;
		}
	}
}
