/*
 * Holds role-to-file assignments in two shapes: RoleList with five fixed roles, each holding a
 * Role, and RoleFilesList, whose entries carry a free role name. Each SetUseLowerCase passes the
 * lowercase switch down to the file references it holds and skips null parts.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Administer.Package {
	[Serializable, XmlType()]
	public class Role {
		/// <summary>
		/// Each reference is written as a File element inside a Files wrapper.
		/// </summary>
		[XmlArrayItem("File")]
		public FileRefList Files { get; set; }
		internal void SetUseLowerCase() {
			if (Files != null)
				Files.SetUseLowerCase();
		}
	}
	[Serializable, XmlType()]
	public class RoleFilesList : List<RoleFiles> {
		internal void SetUseLowerCase() {
			foreach (var file in this) {
				file.SetUseLowerCase();
			}
		}
	}
	[Serializable, XmlType()]
	public class RoleFiles {

		/// <summary>
		/// Written as an attribute next to the nested Files list.
		/// </summary>
		[XmlAttribute]
		public string Role { get; set; }
		[XmlArrayItem("File")]
		public FileRefList Files { get; set; }
		internal void SetUseLowerCase() {
			if (Files != null)
				Files.SetUseLowerCase();
		}
	}

	[Serializable, XmlType()]
	public class RoleList {
		public Role Admin { get; set; }
		public Role Data { get; set; }
		public Role DataEntry { get; set; }
		public Role Resource { get; set; }
		public Role Web { get; set; }

		internal void SetUseLowerCase() {
			SetUseLowerCase(this.Admin);
			SetUseLowerCase(this.Data);
			SetUseLowerCase(this.DataEntry);
			SetUseLowerCase(this.Resource);
			SetUseLowerCase(this.Web);
		}
		internal static void SetUseLowerCase(Role role) {
			if (role != null)
				role.SetUseLowerCase();
		}

	}
}
