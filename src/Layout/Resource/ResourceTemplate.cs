/*
 * Holds one named layout template in several variants, each a TemplateWrapper under a string key,
 * along with a description, preview image, target kind and ordering index. Clone makes an
 * independent copy marked New, and the two Equals methods compare templates by content rather than
 * by reference. ClipboardResourceTemplate moves a template through the clipboard as plain strings.
 * Its constructor asks each wrapper for its template string, and GetResourceTemplate rebuilds the
 * wrappers from those strings with TemplateWrapper.DeserializeTemplate.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Layout;
using PritaNor.Blaise.Layout.Controls;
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
	/// <summary>
	/// Keys compare with OrdinalIgnoreCase, so "EN" and "en" name the same entry; Id, Index, Status
	/// and Tag take no part in equality.
	/// </summary>
	public class ResourceTemplate : Dictionary<string, TemplateWrapper>
	{
		private string _name;
		private string _description;
		private byte[] _image;
		private TemplateTarget _templateTarget;
		private Guid _id;
		private int _index;

		/// <summary>
		/// Every new instance gets a fresh Guid, an empty image array rather than null, MasterPage
		/// as target and Current as status.
		/// </summary>
		public ResourceTemplate() : base(StringComparer.OrdinalIgnoreCase)
		{
			_name = "";
			_description = "";
			_image = new byte[] { };
			_id = Guid.NewGuid();
			_templateTarget = TemplateTarget.MasterPage;
			_index = 0;
			Status = ResourceStatus.Current;
		}

		/// <summary>
		/// Wraps a bare Template so callers need not build the TemplateWrapper; a duplicate key
		/// throws as with any Dictionary.Add.
		/// </summary>
		public void Add(string key, PritaNor.Blaise.Layout.Controls.Template template)
		{
			Add(key, new TemplateWrapper(template));
		}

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

		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		public byte[] Image
		{
			get { return _image; }
			set { _image = value; }
		}

		public TemplateTarget TemplateTarget
		{
			get { return _templateTarget; }
			set { _templateTarget = value; }
		}

		public Guid Id
		{
			get { return _id; }
			set { _id = value; }
		}

		public int Index
		{
			get { return _index; }
			set { _index = value; }
		}

		/// <summary>
		/// XmlSerializer skips Status and Tag, so a deserialized template comes back with the
		/// constructor's Current status.
		/// </summary>
		[XmlIgnore]
		public ResourceStatus Status { get; set; }

		[XmlIgnore]
		public object Tag { get; set; }

		/// <summary>
		/// The copy keeps the name, description, target and index, but the constructor gives it its
		/// own new Id, and its status is set to New. The image bytes and each wrapper are copied
		/// through Clone(true), so editing the copy leaves this template unchanged.
		/// </summary>
		public ResourceTemplate Clone()
		{
			ResourceTemplate clone = new ResourceTemplate();	

			clone.Name = _name;
			clone.Description = _description;

			// A null image stays null instead of becoming the constructor's empty array.
			if (_image != null)
			{
				clone.Image = (byte[])_image.Clone();
			}
			else
			{
				clone.Image = null;
			}
			
			clone.TemplateTarget = _templateTarget;
	
			foreach (string key in this.Keys)
			{
				TemplateWrapper value = this[key].Clone(true);
				clone.Add(key, value);
			}

			clone.Index = _index;
			clone.Status = ResourceStatus.New;
			return clone;
		}

		/// <summary>
		/// Two templates are equal when name, description, target, variant count, image bytes and
		/// every variant's template string all match; two null images count as equal, one null
		/// image does not.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is ResourceTemplate)
			{
				ResourceTemplate t = obj as ResourceTemplate;
				bool equals = t.Name == Name
							  && t.Description == Description
							  && t.TemplateTarget == TemplateTarget
							  && t.Keys.Count == Keys.Count;

				if (equals)
				{
					if (t.Image != null && Image != null)
					{
						byte[] t1 = t.Image;
						byte[] t2 = Image;

						equals = t1.Length == t2.Length;

						if (equals)
						{
							for (int i = 0; i < t1.Length; i++)
							{
								if (t1[i] != t2[i])
								{
									return false;
								}
							}
						}
					}
					else
					{
						equals = (t.Image == null) && (Image == null);
					}
				}

				// Equal counts plus every key of t being present here means both hold the same key
				// set, so checking one direction suffices.
				if (equals)
				{
					foreach (String key in t.Keys)
					{
						if (!this.ContainsKey(key))
						{
							return false;
						}

						TemplateWrapper tw1 = t[key];
						TemplateWrapper tw2 = this[key];
						// Variants are compared by their text from GetTemplateString(false,
						// false), not by object reference.
						if (tw1.GetTemplateString(false, false) != tw2.GetTemplateString(false, false))
						{
							return false;
						}
					}
				}

				return equals;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Compares two templates whose default languages may differ. Everything except the
		/// variants is checked as in Equals; then only the defaultLanguage1 variant of the first is
		/// compared with the defaultLanguage2 variant of the second, and other languages are
		/// ignored. A missing default key throws KeyNotFoundException.
		/// </summary>
		public static bool Equals(ResourceTemplate resourceTemplate1, ResourceTemplate resourceTemplate2, string defaultLanguage1, string defaultLanguage2)
		{
			bool equals = resourceTemplate2.Name == resourceTemplate1.Name
						  && resourceTemplate2.Description == resourceTemplate1.Description
						  && resourceTemplate2.TemplateTarget == resourceTemplate1.TemplateTarget
						  && resourceTemplate2.Keys.Count == resourceTemplate1.Keys.Count;

			if (equals)
			{
				if (resourceTemplate2.Image != null && resourceTemplate1.Image != null)
				{
					byte[] t1 = resourceTemplate2.Image;
					byte[] t2 = resourceTemplate1.Image;

					equals = t1.Length == t2.Length;

					if (equals)
					{
						for (int i = 0; i < t1.Length; i++)
						{
							if (t1[i] != t2[i])
							{
								return false;
							}
						}
					}
				}
				else
				{
					equals = (resourceTemplate2.Image == null) && (resourceTemplate1.Image == null);
				}
			}

			if (equals)
			{
				TemplateWrapper tw1 = resourceTemplate2[defaultLanguage2];
				TemplateWrapper tw2 = resourceTemplate1[defaultLanguage1];
				equals = tw1.GetTemplateString(false, false) == tw2.GetTemplateString(false, false);
			}

			return equals;
		}
	}

	[Serializable]
	public class ClipboardResourceTemplate
	{
		string _name;
		string _description;
		byte[] _image;
		TemplateTarget _templateTarget;
		int _index;
		SerializableDictionary<string, string> _templates;

		public ClipboardResourceTemplate(ResourceTemplate resourceTemplate)
		{
			_name = resourceTemplate.Name;
			_description = resourceTemplate.Description;
			// The image array is shared with the source template, not copied.
			_image = resourceTemplate.Image;
			_templateTarget = resourceTemplate.TemplateTarget;
			_index = resourceTemplate.Index;
			_templates = new SerializableDictionary<string, string>();
			foreach (KeyValuePair<string, TemplateWrapper> kvp in resourceTemplate)
			{
				TemplateWrapper value = kvp.Value;
				// Each variant is stored as its template string, so the clipboard object holds
				// only strings.
				_templates.Add(kvp.Key, value.GetTemplateString(false, false));
			}
		}

		public ResourceTemplate GetResourceTemplate()
		{
			ResourceTemplate template = new ResourceTemplate();
			template.Name = _name;
			template.Description = _description;
			template.Image = _image;
			template.TemplateTarget = _templateTarget;
			template.Index = _index;
			foreach (KeyValuePair<string, string> kvp in _templates)
			{
				// Rebuilds each variant from its string, passing the stored target and name; the
				// result is a new template with a fresh Id and status New.
				template.Add(kvp.Key, TemplateWrapper.DeserializeTemplate(_templateTarget, _name, kvp.Value, null));
			}

			template.Status = ResourceStatus.New;
			return template;
		}
	}
}
