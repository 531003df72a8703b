/*
 * Builds one node of a classification tree: child slot 0 holds its texts, and slot 1 holds a
 * nested collection of sub-items. Reading, writing, validation, checksums and the definitions
 * context all recurse into the sub-items. FullCode joins this item's code onto its ancestors' full
 * codes with dots and caches the result until Validate clears it. SetClassificationType pushes the
 * classification type down through the subtree.
 */
using System.Xml;
using PritaNor.Blaise.API.Meta;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace PritaNor.Blaise.Meta.Model
{
	internal class ClassificationItem : Category, IClassificationItem, IBaseClassificationItem
	{
		internal const string XmlSpecificElementName = "ClassificationItem";

		private IClassificationType _classificationType;

		private TextCollection texts
		{
			get { return this._children.GetItem (0) as TextCollection;}
			set { this._children.SetItem (0, value);}
		}

		private ClassificationItemCollection items
		{
			get { return this._children.GetItem (1) as ClassificationItemCollection;}
			set { this._children.SetItem (1, value);}
		}

		public ClassificationItem()
			: base()
		{
			texts = new TextCollection();
			items = new ClassificationItemCollection();
			_fullCode = string.Empty;
		}

		#region IClassificationItem Members
		/// <summary>
		/// Propagates only when the reference changes, so setting the same type again does not walk
		/// the subtree.
		/// </summary>
		internal void SetClassificationType(IClassificationType classificationType)
		{
			if (!object.ReferenceEquals(classificationType,_classificationType))
			{
				_classificationType = classificationType;
				items.SetClassificationType(classificationType);
			}
		}
		#endregion 

		/// <summary>
		/// Texts are read before items, the same order WriteXmlElements writes them. Returns true
		/// whatever was found.
		/// </summary>
		protected internal override bool ReadXmlElements(System.Xml.XmlReader reader)
		{
			base.ReadXmlElements(reader);
			texts.ReadXml(reader, true);
            items.ReadXml(reader, true);
			return true;
		}
		protected internal override void WriteXmlElements(System.Xml.XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements(writer, settings);
			texts.WriteXml(writer, settings, true);
			items.WriteXml(writer, settings, true);
		}
		internal override void Validate(bool skipTexts)
		{
			base.Validate(skipTexts);
			// Clears the cached full code so the next FullCode read rebuilds it from the current
			// codes.
			_fullCode = string.Empty;
			_fullCodeDetermined = false;
			ValidateItems(skipTexts);
		}

		/// <summary>
		/// Returns true when this call added no errors to this item. Errors inside the sub-items
		/// are summed up here as a single "Items" error at child index 1.
		/// </summary>
		internal bool ValidateItems(bool skipTexts)
		{
			int count = _validationErrors.Count;
			items.Validate(skipTexts);
			if ((items.ValidationErrors.Count > 0))
			{
				ValidationError err = new ValidationError("Child not well defined.", 1, "msgChildNotWellDefined", "Items");
				ValidationErrors.Add(err);
			}
			return _validationErrors.Count == count;
		}

		internal override void UpdateChecksum(Checksum checksum)
		{
			base.UpdateChecksum(checksum);
			items.UpdateChecksum(checksum);
		}

		internal ClassificationItemCollection GetItems()
		{
			return items;
		}

		internal override void ValidateTexts()
		{
			ValidateChild(texts, "Texts", 0);
		}

		public override ITextCollection Texts
		{
			get { return texts;}
		}

		public IClassificationItemCollection Items { 
			get	{ return items;}
		}

		private bool _fullCodeDetermined;
		private string _fullCode;

		/// <summary>
		/// Finds the parent item through the collection that owns this item. Returns null when that
		/// collection's owner is not a classification item.
		/// </summary>
		internal IClassificationItem ItemOwner
		{
			get
			{
				ClassificationItemCollection ci = Owner as ClassificationItemCollection;
				return ci == null ? null: ci.ItemsOwner;
			}
		}

		private string LocalCode
		{
			get
			{
				// A negative code gives an empty string, which in turn makes FullCode empty.
				return Code < 0 ? string.Empty:Code.ToString(CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Example: code 3 under a parent whose full code is "1.2" gives "1.2.3". An empty parent
		/// full code empties this one too, so one missing code blanks every full code below it.
		/// </summary>
		public string FullCode
		{
			get
			{
				if (!this._fullCodeDetermined)
				{
                    _fullCode = LocalCode;
					if (_fullCode.Length >0 && ItemOwner != null)
					{
                        string parentFullCode = ItemOwner.FullCode;
						if (parentFullCode.Length > 0)
                            _fullCode = parentFullCode + "." + _fullCode;
						else
                            _fullCode = string.Empty;
					}
					_fullCodeDetermined = true;
				}

				return _fullCode;
			}
		}

		#region XML file stuff

		protected internal override string XmlStartElementName
		{
			get { return XmlSpecificElementName; }
		}

        public override void SetDefinitionsContext(IDefinitionsContext value)
		{
			base.SetDefinitionsContext(value);
            texts.SetDefinitionsContext(value);
            items.SetDefinitionsContext(value);
		}
		#endregion
	}
}
