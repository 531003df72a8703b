/*
 * Ordered list of statements that can be read from XML, added to through the factory, and asked
 * whether any statement defines a route or checks. GetLocalRoutePath builds a fresh route graph by
 * letting every statement add to it in order. It then walks that graph from the final start nodes
 * to emit each node once as an atomic route path. GetModeLocalRoutePaths repeats this once per
 * mode.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Shared.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
	/// Element &lt;StatementCollection&gt;.
	internal class StatementCollection : TypedIMetaObjectCollection<Statement, IStatement>, IStatementCollection {
		
		internal const string XmlElementName = "StatementCollection";

		protected internal override string XmlStartElementName
		{
			get { return StatementCollection.XmlElementName; }
		}
		
		internal static bool ReadStartElement(XmlReader reader)
		{
			return reader.IsStartElement(StatementCollection.XmlElementName);
		}

		public IStatement Add(StatementStructure statementStructure) {
			IStatement newStatement = MetaFactory.CreateStatement(statementStructure);
			this.Add(newStatement);
			return newStatement;
		}

		public IStatement Insert(int index, StatementStructure statementStructure) {
			IStatement newStatement = MetaFactory.CreateStatement (statementStructure);
			this.Insert(index, newStatement);
			return newStatement;
		}
		
		protected internal override bool ReadXmlElements(System.Xml.XmlReader reader)
		{
			Statement statement;
			do {
				// Keeps reading optional statements until the factory returns null; the result is
				// true if the collection holds any statement, including ones already present.
				statement = MetaFactory.ReadStatement(reader, true);
				if (statement != null) {
					this.Add(statement);
				}
			} while (statement != null);
			return Count > 0;
		}
		
		internal bool GetDefinesRoute(List<IProcedureDefinition> procedures){
			bool definesRoute = false;
			// Stops at the first statement that defines a route.
			foreach (IStatement statement in this){
				if (((Statement)statement).GetDefinesRoute(procedures)){
					definesRoute = true;
					break;
				}
			}
			return definesRoute;
		}

		internal bool GetDefinesChecks(List<IProcedureDefinition> procedures) {
			bool definesChecks = false;
			foreach (IStatement statement in this){
				if (((Statement)statement).GetDefinesChecks(procedures)){
					definesChecks = true;
					break;
				}
			}
			return definesChecks;
		}

		#region Route path processing
		internal AtomicRoutePathCollection GetLocalRoutePath(string blockTypeName, RoutePathMode pathMode, out bool isModeSpecific, string activeMode = "")
		{
			// Local value names match case-insensitively.
			IDictionary<string, Int32> localValues = new Dictionary<string, Int32>(StringComparer.OrdinalIgnoreCase);
			ProcedureFieldNameCollection procedureFieldNames = new ProcedureFieldNameCollection(this.DefinitionsContext);
			RouteGraph graph = new RouteGraph();

			RouteNodeCollection startNodes = new RouteNodeCollection();
			// The countNodes result of the statements becomes isModeSpecific.
			isModeSpecific = this.AddToLocalRoutePath(localValues, graph, startNodes, procedureFieldNames, pathMode, activeMode);
			
			AtomicRoutePathCollection atomicRoutePaths = this.CopyFromRouteGraph(startNodes, blockTypeName);

			return atomicRoutePaths;
		}

		internal ModeAtomicRoutePathsCollection GetModeLocalRoutePaths(string blockTypeName, IModeCollection modes)
		{
			bool isModeSpecific;
			ModeAtomicRoutePathsCollection modeRoutePaths = new ModeAtomicRoutePathsCollection();

			foreach (IMode mode in modes)
			{
				// Each mode gets its own graph build with ModeSpecific and the mode's name.
				modeRoutePaths.Add(new ModeAtomicRoutePaths(mode.Name, this.GetLocalRoutePath(blockTypeName, RoutePathMode.ModeSpecific, out isModeSpecific, mode.Name)));
			}

			return modeRoutePaths;
		}

		/// <summary>
		/// Splits an indexed node name, e.g. "Age[12]" has its last '[' at 3, so it returns 12 with
		/// arrayName "Age". A name without a closing bracket, such as "Age", returns -1 with a null
		/// name.
		/// </summary>
		private static int GetArrayIndex(RouteNode node, out string arrayName) {
			int arrayIndex = -1;
			arrayName = null;
			if (node.Name.EndsWith("]")) {
				int bracketIndex = node.Name.LastIndexOf('[');
				if (bracketIndex > 0 && int.TryParse(node.Name.Substring(bracketIndex + 1, node.Name.Length - bracketIndex - 2), out arrayIndex)) {
					arrayName = node.Name.Substring(0, bracketIndex);
				}
			}
			return arrayIndex;
		}

		private AtomicRoutePathCollection CopyFromRouteGraph(RouteNodeCollection currentNodes, string blockTypeName)
		{
			AtomicRoutePathCollection routePaths = new AtomicRoutePathCollection(blockTypeName);
			this.CopyFromRouteGraphNonRec(currentNodes, routePaths);
			return routePaths;
		}

		private void CopyFromRouteGraphNonRec(RouteNode node, AtomicRoutePathCollection paths) {
			// Starts at the earliest unused ancestor of node and walks forward. Each node is
			// marked used as it is emitted, so no node appears twice even across several start
			// nodes.
			for (RouteNode current = this.GetFirstUnused(node); current != null; current = this.GetNextNode(current)) {
				paths.Add(new AtomicRoutePath(current));
				current.IsUsed = true;
			}
		}

		private void CopyFromRouteGraphNonRec(RouteNodeCollection currentNodes, AtomicRoutePathCollection paths)
		{
			foreach (RouteNode node in currentNodes) {
				this.CopyFromRouteGraphNonRec(node, paths);
			}
		}

		/// <summary>
		/// A null or used node gives null; otherwise it follows the first unused predecessor back
		/// until none is left, e.g. chain A to B to C from C gives A.
		/// </summary>
		private RouteNode GetFirstUnused(RouteNode node) {
			RouteNode result = node;
			if (result == null || result.IsUsed) {
				return null;
			}

			RouteNode unusedPredecesor = GetFirstUnused(result.Predecessors);
			while (unusedPredecesor != null) {
				result = unusedPredecesor;
				unusedPredecesor = GetFirstUnused(result.Predecessors);
			}
			return result;
		}

		private RouteNode GetFirstUnused(RouteNodeCollection nodes)
		{
			foreach (RouteNode node in nodes) {
				if (!node.IsUsed) {
					return node;
				}
			}
			return null;
		}

		private RouteNode GetNextNode(RouteNode current) {
			// Takes the first unused successor and then rewinds to its earliest unused
			// predecessor, so other unused branches feeding that successor are emitted before it.
			return this.GetFirstUnused(this.GetFirstUnused(current.Successors));
		}

		internal bool AddToLocalRoutePath(
				IDictionary<string,Int32> localValues,
				RouteGraph graph, 
				RouteNodeCollection startNodes,
				ProcedureFieldNameCollection procedureFieldNames,
				RoutePathMode pathMode = RoutePathMode.Default,
				string activeMode = "")
		{
			bool countNodes = false;
			for (Int32 i = 0; i < Count; i++) {
				Statement statement = GetItem(i);
				// Every statement runs even after an earlier one counts a node; the results are
				// OR-ed.
				countNodes |= 
					statement.AddToLocalRoutePath(localValues, graph, startNodes, procedureFieldNames, pathMode, activeMode);

				// A statement that records errors while adding is marked as child i not valid.
				if (statement.ValidationErrors.Count > 0) {
					AddChildNotValidError(i);
				}
			}
			return countNodes;
		}

		#endregion Route path processing
	}
}
