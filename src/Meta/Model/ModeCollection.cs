/*
 * Keyed collection of Mode objects that can create new modes by name and rebuild itself from XML.
 * Add and Insert run VerifyKey on the name before a mode is created, so a rejected name leaves the
 * collection untouched.
 */
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Summary description for ModeCollection.
	/// </summary>
	internal class ModeCollection : IdentifiableMetaObjectCollection<Mode, IMode>, IModeCollection
	{
		#region Construction

		internal ModeCollection()
			: base()
		{
		}

		#endregion

		#region Overrides

		protected internal override string XmlStartElementName
		{
			get { return "ModeCollection"; }
		}

		#endregion

		#region Operations

		public IMode Add(string name)
		{
			VerifyKey(name);
			IMode result = new Mode();
			result.Name = name;
			Add(result);
			return result;
		}

		public IMode Insert(int index, string name)
		{
			VerifyKey(name);
			IMode result = new Mode();
			result.Name = name;
			Insert(index, result);
			return result;
		}


		#endregion

		#region XML Reading

		/// <summary>
		/// Existing modes are discarded first, then consecutive Mode elements are read; the result
		/// is true only when at least one mode was read, so an empty element yields an empty
		/// collection and false.
		/// </summary>
		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			Clear();

			while (Mode.ReadStartElement(reader))
			{
				Mode item = new Mode();
				item.ReadXmlContent(reader);

				Add(item);
			}

			return Count > 0;
		}


		#endregion

	}
}
