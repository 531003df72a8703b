/*
 * Holds the options consulted when the model is written to XML: whether node ids, derived
 * information and route path information are emitted, whether the output is indented, and which
 * text encoding is used. A new instance has every flag switched off and UTF-8 as its encoding, so
 * by default the output is compact and carries none of the optional data.
 */
using System.Text;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Settings used when converting the model to xml
	/// </summary>
	public class DocumentSettings : IDocumentSettings
    {
		#region Fields

		private bool _includeNodeId;
		private bool _includeDerivedInfo;
		private bool _indent;
		private Encoding _encoding;
		private bool _includeRoutePathInfo;
		#endregion

		#region Construction

		public DocumentSettings()
		{
			_includeNodeId = false;
			_includeDerivedInfo = false;
			_indent = false;
			_encoding = Encoding.UTF8;
			_includeRoutePathInfo = false;
		}

		#endregion

		#region IDocumentSettings members

		public bool IncludeNodeId
		{
			get { return _includeNodeId; }
			set { _includeNodeId = value; }
		}

		public bool IncludeDerivedInfo
		{
			get { return _includeDerivedInfo; }
			set { _includeDerivedInfo = value; }
		}

		public bool Indent
		{
			get { return _indent; }
			set { _indent = value; }
		}

		public Encoding Encoding
		{
			get { return _encoding; }
			set { _encoding = value; }
		}

		public bool IncludeRoutePathInfo
		{
			get { return _includeRoutePathInfo; }
			set { _includeRoutePathInfo = value; }
		}

		#endregion
	}
}
