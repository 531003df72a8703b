/*
 * Describes a named reference with a description and a DataType. A clone is marked New, comparison
 * is by value, and the XML round trip goes through a string with TypeReference as the root
 * element. ClipboardResourceTypeReference carries the name, description and data type through the
 * clipboard. ResourceTypeReferenceCollection is a list that can also be enumerated as names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.Resource
{
	[Serializable]
	[XmlRoot("TypeReference")]
	public class ResourceTypeReference
	{
		string _name;
		string _description;
		DataType _dataType;

		/// <summary>
		/// New references default to DataType.Text and status Current; XmlSerializer also runs this
		/// constructor when deserializing.
		/// </summary>
		public ResourceTypeReference()
		{
			_name = "";
			_description = "";
			_dataType = DataType.Text;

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

		public DataType DataType
		{
			get { return _dataType; }
			set { _dataType = value; }
		}

		/// <summary>
		/// This property is read-only, so XmlSerializer leaves it out. It gives the enum member
		/// name of DataType, for example "Text" for the default.
		/// </summary>
		public string DataTypeName
		{
			get { return _dataType.ToString(); }
		}

		public ResourceTypeReference Clone()
		{
			return new ResourceTypeReference
			       	{
			       		Name = this.Name,
			       		Description = this.Description,
			       		DataType = this.DataType,
			       		Status = ResourceStatus.New
			       	};
		}

		/// <summary>
		/// Compares name, description and data type only; Status and Tag are ignored, so a clone
		/// equals its source.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is ResourceTypeReference)
			{
				ResourceTypeReference r = (ResourceTypeReference)obj;
				return r.Name == Name
					   && r.Description == Description
					   && r.DataType == DataType;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Produces indented XML with no declaration and no namespace attributes. The StringWriter
		/// is read only after the XmlWriter is disposed, so its output has been flushed.
		/// </summary>
		public string SerializeToString()
		{
			XmlSerializer s = new XmlSerializer(typeof(ResourceTypeReference));
			
			//Don't serialize any namespaces.
			XmlSerializerNamespaces n = new XmlSerializerNamespaces();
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

				return x.ToString();
			}
		}

		/// <summary>
		/// Expects the format that SerializeToString writes, with TypeReference as the root; Status
		/// comes from the constructor, not from the XML.
		/// </summary>
		public static ResourceTypeReference DeserializeFromString(string s)
		{
			ResourceTypeReference t = null;
			XmlSerializer y = new XmlSerializer(typeof(ResourceTypeReference));
			using (StringReader r = new StringReader(s))
			{
				using (XmlReader w = XmlReader.Create(r))
				{
					t = (ResourceTypeReference)y.Deserialize(w);
				}
			}

			return t;
		}
	}

    [Serializable]
    public class ClipboardResourceTypeReference
    {
        string _name;
        string _description;
        DataType _dataType;

        public ClipboardResourceTypeReference(ResourceTypeReference resourceTypeReference)
        {
            _name = resourceTypeReference.Name;
            _description = resourceTypeReference.Description;
            _dataType = resourceTypeReference.DataType;
        }

        public ResourceTypeReference GetResourceTypeReference()
        {
            ResourceTypeReference t = new ResourceTypeReference();
            t.Name = _name;
            t.Description = _description;
            t.DataType = _dataType;
            t.Status = ResourceStatus.New;
            return t;
        }
    }


	/// <summary>
	/// A plain foreach over the list yields ResourceTypeReference items through List's public
	/// enumerator; only code that uses the collection as IEnumerable&lt;string&gt; sees the names.
	/// </summary>
	public class ResourceTypeReferenceCollection : List<ResourceTypeReference>, IEnumerable<string>
	{
		#region IEnumerable<String> Members

		IEnumerator<string> IEnumerable<string>.GetEnumerator()
		{
			// Wraps the list's own enumerator with a delegate that picks each item's Name.
			return new ExplicitEnumeratorConvertor<ResourceTypeReference, string>(delegate(ResourceTypeReference rf) { return rf.Name; }, base.GetEnumerator());
		}

		#endregion
	}
}
