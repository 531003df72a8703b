/*
 * Describes a text role by name, description and whether it is System or UserDefined, with
 * copying, value comparison and an XML round trip through a string. GenerateDefaultTextRoles
 * supplies the two System roles. ClipboardResourceTextRole carries only the name and description
 * through the clipboard.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Resource
{
	[Serializable]
	[XmlRoot("TextRole")]
	public class ResourceTextRole
	{
		string _name;
		string _description;
		TextRoleType _textRoleType;

		/// <summary>
		/// XmlSerializer also runs this constructor, so a deserialized role has status Current,
		/// because Status and Tag are not serialized.
		/// </summary>
		public ResourceTextRole()
		{
			_name = "";
			_description = "";
			_textRoleType = TextRoleType.UserDefined;

			Status = ResourceStatus.Current;
		}
		
		[XmlIgnore]
		public ResourceStatus Status { get; set; }

		[XmlIgnore]
		public object Tag { get; set; }

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		public TextRoleType TextRoleType
		{
			get { return _textRoleType; }
			set { _textRoleType = value; }
		}

		public ResourceTextRole Clone()
		{
			return new ResourceTextRole
			       	{
			       		Name = this.Name,
			       		Description = this.Description,
			       		TextRoleType = this.TextRoleType,
			       		Status = ResourceStatus.New
			       	};
		}

		/// <summary>
		/// Status and Tag are left out of the comparison, so a clone, which is marked New, still
		/// equals its source.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is ResourceTextRole)
			{
				ResourceTextRole r = (ResourceTextRole)obj;
				return r.Name == Name
					   && r.Description == Description
					   && r.TextRoleType == TextRoleType;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Builds a new list on each call, so callers may change it freely; both entries are System
		/// roles.
		/// </summary>
		public static List<ResourceTextRole> GenerateDefaultTextRoles()
		{
			List<ResourceTextRole> t = new List<ResourceTextRole>();
			t.Add(new ResourceTextRole { Name = "Question", Description = "Question Text", TextRoleType = TextRoleType.System });
			t.Add(new ResourceTextRole { Name = "Description", Description = "Description Text", TextRoleType = TextRoleType.System });
			return t;
		}

		/// <summary>
		/// Writes the role as indented XML with TextRole as the root element, no XML declaration
		/// and no xmlns attributes; DeserializeFromString reads this format back.
		/// </summary>
		public string SerializeToString()
		{
			XmlSerializer s = new XmlSerializer(typeof(ResourceTextRole));
			
			//Don't serialize any namespaces.
			XmlSerializerNamespaces n = new XmlSerializerNamespaces();
			// Mapping the empty prefix to the empty namespace stops XmlSerializer from adding its
			// default xsi and xsd declarations.
			n.Add("", "");
			
			//Make the file readable.
			XmlWriterSettings t = new XmlWriterSettings();
			t.Encoding = new UnicodeEncoding(false, false);
			t.Indent = true;
			t.OmitXmlDeclaration = true;
			
			using (StringWriter x = new StringWriter())
			{
				using (XmlWriter w = XmlWriter.Create(x, t))
				{
					s.Serialize(w, this, n);
				}

				// Read after the XmlWriter is disposed, so everything it buffered has been flushed
				// into the StringWriter.
				return x.ToString();
			}
		}

		public static ResourceTextRole DeserializeFromString(string s)
		{
			ResourceTextRole t = null;
			XmlSerializer y = new XmlSerializer(typeof(ResourceTextRole));
			using (StringReader r = new StringReader(s))
			{
				using (XmlReader w = XmlReader.Create(r))
				{
					t = (ResourceTextRole)y.Deserialize(w);
				}
			}

			return t;
		}
	}

    [Serializable]
    public class ClipboardResourceTextRole
    {
        string _name;
        string _description;

        public ClipboardResourceTextRole(ResourceTextRole resourceTextRole)
        {
            _name = resourceTextRole.Name;
            _description = resourceTextRole.Description;
        }

        /// <summary>
        /// The role type is not carried, so a pasted role always comes back UserDefined, with
        /// status New.
        /// </summary>
        public ResourceTextRole GetResourceTextRole()
        {
            ResourceTextRole t = new ResourceTextRole();
            t.Name = _name;
            t.Description = _description;
            t.Status = ResourceStatus.New;
            return t;
        }
    }
}
