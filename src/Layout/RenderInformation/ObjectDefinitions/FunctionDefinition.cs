/*
 * Describes a callable function for XML serialization: its name, its Address, ContractName,
 * MethodName and NameSpace, its return type, and the data types of its arguments in order. The
 * argument list exists from construction and is filled through its getter.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
	public class FunctionDefinition
	{
		#region Private Fields
		private List<DataType> _argumentTypes;
		#endregion
		public FunctionDefinition()
		{
			this._argumentTypes = new List<DataType>();

		}
		[XmlAttribute()]
		public string Name { get; set; }
		[XmlAttribute()]
		public string Address { get; set; }
		[XmlAttribute()]
		public string ContractName { get; set; }
		[XmlAttribute()]
		public string MethodName { get; set; }
		[XmlAttribute()]
		public string NameSpace { get; set; }
		[XmlAttribute()]
		public DataType ReturnType { get; set; }
		public List<DataType> ArgumentTypes
		{
			get { return this._argumentTypes; }
		}
	}
}
