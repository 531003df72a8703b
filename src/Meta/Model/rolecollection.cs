/*
 * Holds a data model's roles, creates Role objects by name and reads them back from XML.
 * IsValidRole accepts either a role in this collection or a standard system role name.
 */
using System.Xml;
using System.Xml.Schema;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Runtime;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Contains a collection of roles, see the description of the <code>Role</code>
	/// object for more details
	/// </summary>
	internal class RoleCollection : IdentifiableMetaObjectCollection<Role, IRole>, IRoleCollection


	{
		#region IRoleCollection Members

		public IRole Add(string name)
		{
			// The name is checked before a role is created. The new role has no owner yet, so
			// setting its name stores it directly.
			VerifyKey(name);
			IRole role = new Role();
			role.Name = name;
			Add(role);
			return role;
		}

		public IRole Insert(int index, string name)
		{
			VerifyKey(name);
			IRole role = new Role();
			role.Name = name;
			Insert(index, role);
			return role;
		}

		#endregion

		const string XmlElementName = "RoleCollection";

		protected internal override string XmlStartElementName
		{
			get
			{
				return XmlElementName;
			}
		}

		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			// Existing roles are dropped first. Reading stops at the first element that is not a
			// Role, and the result says whether any role was read.
			Clear();

			while (Role.ReadStartElement(reader))
			{
				Role item = new Role();
				item.ReadXmlContent(reader);
				Add(item);
			}

			return Count > 0;

		}

		public bool IsValidRole(string name)
		{
			if (IndexOf(name)>=0) {
				return true;
			}
			return SystemContext.IsStandardRoleName(name);
		}
	}
}
