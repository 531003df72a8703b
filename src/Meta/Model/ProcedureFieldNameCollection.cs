using System;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Contains the Names of the fields to which the RouteNodes
	/// are attached when defining the route.
	/// </summary>
	/// <remarks>Thread Safety: thread-unsafe</remarks>
	/// <objectmodel>Subordinate</objectmodel>
	internal class ProcedureFieldNameCollection
	{
		/// <summary>
		/// Scope to retrieve the definitions from.
		/// </summary>
		private IDefinitionsContext _scope;

		/// <summary>
		/// Hold the names.
		/// </summary>
		private IDictionary<string, int> _procedureFieldNames;

		/// <summary>
		/// Initializes a new instance of the ProcedureFieldNameCollection class
		/// </summary>
		internal ProcedureFieldNameCollection(IDefinitionsContext scope)
		{
			_scope = scope;
			_procedureFieldNames = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Returns a unique name.
		/// </summary>
		public string GetProcedureFieldName(string procedureName)
		{
			// The counter starts at -1 so that the first name for a procedure gets suffix 0.
			int sufix = -1;
			if (_procedureFieldNames.ContainsKey(procedureName))
			{
				sufix = _procedureFieldNames[procedureName];
			}
			string reused;
			string name;
			// The suffix goes up until the name does not match an existing object definition; for
			// example, when P0 is taken and P1 is free, "P" yields P1 and 1 is stored.
			do
			{
				sufix++;
				name = GetProcedureFieldName(procedureName, sufix);
			} while (_scope.GetDefinition(name, DefinitionKind.Object, false, out reused) != null);
			// The last suffix used is kept per procedure name, without regard to case, so the next
			// call starts one higher.
			_procedureFieldNames[procedureName] = sufix;
			return name;
		}

		/// <summary>
		/// Returns the name of the procedural field.
		/// </summary>
		private static string GetProcedureFieldName(string procedureName, int index)
		{
			return procedureName + index;
		}
	}
}
