/*
 * Abstract base for statements in the meta model. It stores the IsGenerated flag and writes a
 * StatementStructure attribute that ReadXmlStructure reads back, so a reader can tell which
 * statement kind to create. Its route hooks return false by default; subclasses that put fields on
 * the route, such as RouteStatement, override them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
namespace PritaNor.Blaise.Meta.Model
{
	/// Element &lt;Statement&gt;.
	/// 
	/// This element is only used as abstract schema element reference.
	/// It is never written and read explicitly.
	internal abstract class Statement : MetaObject, IStatement {
		
		private bool _isGenerated;
		
		// constants for xml serialization
		internal const string XmlElementName = "Statement";
		internal const string XmlStatementStructureName = "StatementStructure";
		private const string xmlIsGenerated = "IsGenerated";

		protected Statement()
		{
			this.InitChildren();
		}

		public abstract StatementStructure StatementStructure { get; }

		public bool IsGenerated {
			get {return _isGenerated;}
			internal set {_isGenerated = value;}
		}

		#region Overrides
        protected internal override string XmlStartElementName
        {
            get { return Statement.XmlElementName; }
        }
		/// <summary>
		/// Returns whether the reader is on a Statement element. When it is not and the element is
		/// required, XmlReader.ReadStartElement is called so the reader raises its XmlException.
		/// </summary>
		protected internal static bool ReadStartElement(XmlReader reader, bool isOptional) {
			bool retValue = reader.IsStartElement(Statement.XmlElementName);
			if (!retValue && !isOptional) {
				reader.ReadStartElement(Statement.XmlElementName);
			}
			return retValue;
		}
		
		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
            writer.WriteAttributeString(XmlStatementStructureName, XmlMetaConvert.ToString(this.StatementStructure));
			// Written only when true, so a statement without the attribute reads as not generated.
			if (IsGenerated) {
				writer.WriteAttributeString(xmlIsGenerated, XmlConvert.ToString(_isGenerated));
			}
		}


		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);
			string value = reader.GetAttribute(Statement.xmlIsGenerated);
			// A missing or empty attribute means false.
			if (string.IsNullOrEmpty(value)) {
				_isGenerated = false;
			} else {
				_isGenerated = XmlConvert.ToBoolean(value);
			}
		}
		
		protected internal static StatementStructure ReadXmlStructure(XmlReader reader)
		{
			return XmlMetaConvert.ToStatementStructure(XmlMetaConvert.GetAttribute(reader, XmlStatementStructureName));
		}
		
		#endregion Overrides

		#region Route path processing

		///
		/// If the statement is a valid route statement, it is added to the route graph as a route node.
		///		
		internal virtual bool AddToLocalRoutePath(
				IDictionary<string, Int32> localValues,
				RouteGraph graph, 
				RouteNodeCollection startNodes,
				ProcedureFieldNameCollection procedureFieldNames,
				RoutePathMode pathMode,
				string activeMode)
		{
			// By default a statement adds nothing to the route graph and reports no counted node.
			return false;
		}

		internal virtual bool GetDefinesRoute(List<IProcedureDefinition> procedures) {
			return false;
		}

		internal virtual bool GetDefinesChecks(List<IProcedureDefinition> procedures) {
			return false;
		}

		#endregion Route path processing
	}
}
