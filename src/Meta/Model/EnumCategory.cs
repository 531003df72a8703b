/*
 * Models an enumeration category with its role texts and per-mode role texts, and the collection
 * that holds such categories for an enumeration type. EnumCategory keeps its two text collections
 * in child slots 0 and 1. It forwards XML reading, writing, context setting and validation to them
 * after the base category. EnumCategoryCollection's add, remove and clear overrides mirror each
 * change into the category list of the owning type's value-type enumeration, so both lists keep
 * the same order. The collection also compares itself with another collection by category name and
 * code.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Represents a category (code) in an enumeration type. 
	/// </summary>
 	internal class EnumCategory : Category, IEnumCategory
	{
		public EnumCategory() : base()
		{
			// Assigning through the properties stores the collections in child slots 0 and 1, the
			// same indices ValidateTexts reports for them.
			roleTexts = new RoleTextsCollection(RoleTextsOwner.Category);
			modeRoleTexts = new ModeRoleTextsCollection(RoleTextsOwner.Category);
		}

		private RoleTextsCollection roleTexts { get { return _children.GetItem(0) as RoleTextsCollection; } set { _children.SetItem(0, value); } }
		private ModeRoleTextsCollection modeRoleTexts { get { return _children.GetItem(1) as ModeRoleTextsCollection; } set { _children.SetItem(1, value); } }

		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			// The non-short-circuit | makes all three readers run in this fixed order even when an
			// earlier one returns false, as the reader moves through the elements in sequence; the
			// result is true if any of them returned true.
			return base.ReadXmlElements(reader) |
				roleTexts.ReadXml(reader, true, true) |
				modeRoleTexts.ReadXml(reader, true);
		}

		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements(writer, settings);
			roleTexts.WriteXml(writer, settings, true);
			modeRoleTexts.WriteXml(writer, settings, true);
		}

		public override void SetDefinitionsContext(IDefinitionsContext value)
		{
			base.SetDefinitionsContext(value);
			roleTexts.SetDefinitionsContext(value);
			modeRoleTexts.SetDefinitionsContext(value);
		}

		public override ITextCollection Texts
		{
			// The category's plain texts are the default entry of the role texts, not a separate
			// collection.
			get { return roleTexts.GetDefaultTexts(); }
		}

		internal override void ValidateTexts()
		{
			ValidateChild(roleTexts, "RoleTexts", 0);
			ValidateChild(modeRoleTexts, "ModeRoleTexts", 1);
		}

		public IRoleTextsCollection RoleTexts 
		{
			get { return roleTexts; }
		}

		public IModeRoleTextsCollection ModeRoleTextsCollection
		{
			get { return modeRoleTexts; }
		}
	}

	/// <summary>
	///  Represents a list of enumeration type.
	/// </summary>
	internal class EnumCategoryCollection : CategoryCollection<EnumCategory, IBaseCategory>
	{
		internal EnumCategoryCollection()
		{
		}

		internal EnumerationType EnumerationType
		{
			get { return Owner as EnumerationType; }
		}

		public IList<ValueTypes.Category> AsCategories
		{
			// Uses GetEnumerationValueType rather than AsValueType, so mirroring categories does
			// not trigger code determination; the owner must be an EnumerationType, as set by its
			// constructor.
			get { return EnumerationType.GetEnumerationValueType().Categories; }
		}

		public override void Add(IBaseCategory item)
		{
			base.Add(item);
			// The item must be an EnumCategory; its value-type category is appended at the same
			// position, which keeps RemoveAt indices aligned across both lists.
			AsCategories.Add((item as EnumCategory).AsCategory);
		}

		public override bool Remove(IBaseCategory item)
		{
			EnumCategory removedCategory = item as EnumCategory;
			bool removed = base.Remove(item); 
			if (removed && removedCategory != null)
			{
				AsCategories.Remove(removedCategory.AsCategory);
			}
			return removed;
		}

		public override void RemoveAt(int index)
		{
			base.RemoveAt(index);
			// Relies on both lists having the same order, so the same index removes the matching
			// value-type category.
			AsCategories.RemoveAt(index);
		}

		public override void Clear()
		{
			base.Clear();
			AsCategories.Clear();
		}

		internal void UpdateChecksum(Checksum checksum)
		{
		    foreach (IBaseCategory item in this)
		    {
				((Category)item).UpdateChecksum(checksum);
		    }
		}

		internal bool IsCompatible(ICategoryCollection<IBaseCategory> other, out IValidationError error)
		{
			error = null;
			// Equal counts plus every name being found in the other collection means the
			// categories match by name regardless of position. Example: {A, B} against {B, C}
			// passes the count check but stops at A with msgCategoryMissing.
			bool result = (other != null) && (other.Count == Count);
			if (result)
			{
				foreach (var cat in Items)
				{
			    	int i = other.IndexOf(cat.Name);
			    	if (i >= 0)
			    	{
				    	// Stops at the first category that fails the compatibility check against
				    	// its same-named counterpart, and reports that category's name.
				    	result = result && cat.IsCompatible(other[i]);
				    	if (!result)
						{
							error = new ValidationError("Category has different code.", "msgCategoryCodeMismatch", cat.Name);
							break;
						}
			    	}
			    	else
			    	{
						error = new ValidationError("Catergory not possible", "msgCategoryMissing", cat.Name);
						result = false;
						break;
					}
				}
			}
			else
			{
				error = new ValidationError("Number of categories do not match", "msgCategoryCountMismatch");
			}
			return result;
		}
	}
}
