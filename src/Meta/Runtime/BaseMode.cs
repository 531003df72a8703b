/*
 * Holds named mode tags, each with a data checksum string, and reads and writes them as XML
 * through the SerializableObject hooks. BaseModeCollection gets its items in one of two ways. When
 * reading XML, GetNextItem checks whether the next element is a BaseMode and returns null
 * otherwise. Init instead empties the collection and copies each mode of an IModeCollection. An
 * item's Key is its Name, so keyed lookups use the mode name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime
{
	/// <summary>
	/// Mode tag definition
	/// </summary>
	internal class BaseMode : SerializableObject, IIdentifiableObject, IBaseMode
    {

        private string _name;

        private string _dataChecksum;


		
        internal BaseMode()
        {
            // Name starts empty rather than null, so Key is a usable string before any XML is
            // read; the checksum stays null until it is set.
            _name = string.Empty;
        }

		/// <summary>
		/// Copies the name and checksum from any IBaseMode, so the collection holds its own
		/// BaseMode instances rather than the source objects.
		/// </summary>
		internal BaseMode(IBaseMode other)
		{
			_name = other.Name;
			_dataChecksum = other.DataChecksum;
		}

		#region mode xml serialization

		private const string xmlelementName = "BaseMode";

		private const string xmlName = "Name";
		private readonly string xmlDataChecksum = "DataChecksum";

		protected override string XmlStartElementName
		{
			get { return xmlelementName; }
		}

		protected override void WriteXmlAttributes(XmlWriter writer)
		{
            writer.WriteAttributeString(xmlName, Name);
            writer.WriteAttributeString(xmlDataChecksum, DataChecksum);
		}

		protected override void ReadXmlAttributes(XmlReader reader)
		{
            // GetAttribute returns null for a missing attribute, so a mode read without a Name
            // attribute ends up with a null Name and Key.
            Name = reader.GetAttribute(xmlName);
            DataChecksum = reader.GetAttribute(xmlDataChecksum);
		}

		/// <summary>
		/// Only checks the start element and returns an empty instance whose attributes are set
		/// when it is read; null means the reader is not on a BaseMode element.
		/// </summary>
		internal static BaseMode GetBaseModeAhead(System.Xml.XmlReader reader)
		{
			if (reader.IsStartElement(xmlelementName))
		       return new BaseMode();
			else
				return null;
		}
		#endregion


        public string Name
        {
            get
            {
                return _name;
            }

            internal set
            {
                _name = value;
            }
        }

        public string DataChecksum
        {
            get
            {
                return _dataChecksum;
            }
            internal set 
            {
                _dataChecksum = value;
            }
        }
        #region IIdentifiableObject implementation

        public string Key
        {
            get { return Name; }
        }

        public void SetKey(string value)
        {
			throw new NotImplementedException();
        }

        #endregion
    }

	/// <summary>
	/// Mode tag collection
	/// </summary>
	internal class BaseModeCollection : IdentifiableSerializableObjectCollection<BaseMode, IBaseMode>, IBaseModeCollection
	{

		/// <summary>
		/// constructor (from cache)
		/// </summary>
		internal BaseModeCollection()
			: base(new IdentifiableCollection<BaseMode>(new List<BaseMode>(), false))
		{ }

		#region xml serialization

		protected override BaseMode GetNextItem(XmlReader reader)
		{
			return BaseMode.GetBaseModeAhead(reader);
		}

		protected override string XmlStartElementName
		{
			get { return "BaseModeCollection"; }
		}
		#endregion

		#region initialisation

		/// <summary>
		/// initialisation of the collection from the enum collection
		/// </summary>
		/// <param name="modes"></param>
		internal void Init(IModeCollection modes)
		{
			// Clearing first means a repeated Init replaces the modes instead of appending them.
			Clear();

			// Each mode is cast directly to IBaseMode, so a mode that does not implement it throws
			// InvalidCastException.
			foreach (var mode in modes)
				Add(new BaseMode((IBaseMode)mode));
		}

		#endregion
		#region election wrapper

		int IBaseModeCollection.Count
		{
			get { return Count; }
		}

		IBaseMode IBaseModeCollection.this[int index]
		{
			get { return this[index]; }
		}
		#endregion
	}
}
