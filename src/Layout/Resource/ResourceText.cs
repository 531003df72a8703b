/*
 * Keeps one named text in several languages as a case-insensitive dictionary from language key to
 * string, with a TextType and an Id. Clone and the two Equals methods copy and compare by content.
 * ClipboardResourceText copies the entries into a SerializableDictionary so the text can pass
 * through the clipboard and come back as a new resource.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Layout;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Resource.DataLayer;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.Resource
{
	[Serializable]
	public class ResourceText : Dictionary<string, string>
	{
		string _name;
		TextType _textType;
		Guid _id;

		/// <summary>
		/// A new text starts as UserDefined and Current, with its own Guid.
		/// </summary>
		public ResourceText() : base(StringComparer.OrdinalIgnoreCase)
		{
			_name = "";
			_id = Guid.NewGuid();
            _textType = TextType.UserDefined;
			Status = ResourceStatus.Current;
		}

		[XmlIgnore]
		public ResourceStatus Status { get; set; }

		[XmlIgnore]
		public object Tag { get; set; }

		public string Name
		{
			get { return _name; }
			set 
			{
				if (_name != value)
				{
					_name = value;
				}
			}
		}

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

		public TextType TextType
		{
			get { return _textType; }
			set { _textType = value; }
		}

		/// <summary>
		/// The copy gets a new Id, status New and the same language entries; strings are immutable,
		/// so sharing them is enough.
		/// </summary>
		public ResourceText Clone()
		{
			ResourceText clone = new ResourceText();
			clone.Name = this.Name;
			clone.TextType = this.TextType;
			foreach (string key in this.Keys)
			{
				clone.Add(key, this[key]);
			}

			clone.Status = ResourceStatus.New;
			return clone;
		}

		/// <summary>
		/// Equal means the same name, type and entry count, and for each language of r an entry
		/// here with an identical string. As in ResourceTemplate, equal counts make the one-way key
		/// check cover both sets.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is ResourceText)
			{
				ResourceText r = (ResourceText)obj;
				bool t = r.Name == Name
						 && r.TextType == TextType
						 && r.Keys.Count == Keys.Count;

				if (t)
				{
					foreach (String key in r.Keys)
					{
						if (!this.ContainsKey(key))
						{
							return false;
						}

						if (!r[key].Equals(this[key]))
						{
							return false;
						}
					}
				}

				return t;
			}
			else
			{
				return false;
			}
		}

        /// <summary>
        /// Matches texts whose default-language keys differ. The defaultLanguage1 entry of the
        /// first must equal the defaultLanguage2 entry of the second, then every other key of the
        /// second must exist in the first with the same string. A missing default key throws
        /// KeyNotFoundException.
        /// </summary>
        public static bool Equals(ResourceText resourceText1, ResourceText resourceText2, string defaultLanguage1, string defaultLanguage2)
        {
            bool t = resourceText2.Name == resourceText1.Name
                     && resourceText2.TextType == resourceText1.TextType
                     && resourceText2.Keys.Count == resourceText1.Keys.Count;

            if (t)
            {
				// Default.
				t = resourceText1[defaultLanguage1].Equals(resourceText2[defaultLanguage2]);

				// Rest.
				if (t)
				{
					foreach (String key in resourceText2.Keys)
					{
						if (key != defaultLanguage2)
						{
							if (!resourceText1.ContainsKey(key))
							{
								return false;
							}

							if (!resourceText2[key].Equals(resourceText1[key]))
							{
								return false;
							}
						}
					}
				}
            }

            return t;
        }
	}

	[Serializable]
	public class ClipboardResourceText
	{
		string _name;
		TextType _textType;
		SerializableDictionary<string, string> _texts;

		public ClipboardResourceText(ResourceText resourceText)
		{
			_name = resourceText.Name;
			_textType = resourceText.TextType;
			_texts = new SerializableDictionary<string, string>();
			foreach (KeyValuePair<string, string> kvp in resourceText)
			{
				_texts.Add(kvp.Key, kvp.Value);
			}
		}

		/// <summary>
		/// With userDefined true, the pasted text becomes UserDefined whatever type it was copied
		/// with; otherwise the copied type is kept. The result has a fresh Id and status New.
		/// </summary>
		public ResourceText GetResourceText(bool userDefined)
		{
			ResourceText t = new ResourceText();
			t.Name = _name;
			if (userDefined)
			{
				t.TextType = TextType.UserDefined;
			}
			else
			{
				t.TextType = _textType;
			}
				foreach (KeyValuePair<string, string> kvp in _texts)
			{
				t.Add(kvp.Key, kvp.Value);
			}

			t.Status = ResourceStatus.New;
			return t;
		}
	}
}
