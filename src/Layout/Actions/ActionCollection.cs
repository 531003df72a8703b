using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions {
    /// <summary>
    /// Lets a string in the text notation be converted into a collection, for example when a
    /// property is set from text.
    /// </summary>
    [TypeConverter(typeof(ActionCollectionConverter))]
    public class ActionCollection : CloneablePropertiesObjectList<Action>
    {

    #region Overridable methods

		/// <summary>
		/// Create an instance of the specific type of the cloneable object list.
		/// </summary>
		/// <returns></returns>
		protected override CloneablePropertiesObjectList<Action> Create()
		{
			return new ActionCollection();
		}
		public ActionCollection()
		{

		}
		public ActionCollection(string value)
		{
			SetValue(value);
		}
		#endregion
		#region Methods

		public override string ToString()
		{
			// Two actions give "{Action A;B}", where A and B are each action's own text. An empty
			// collection gives an empty string.
			if (Count > 0)
			{
				StringBuilder returnValue = new StringBuilder("{Action ");
				for (int i = 0; i < Count; i++)
				{
					if (i > 0)
						returnValue.Append(';');
					returnValue.Append(this[i].ToString());
				}
				returnValue.Append('}');
				return returnValue.ToString();
			}
			return string.Empty;
		}
		#endregion
		#region Static methods
		#endregion

		/// <summary>
		/// True when at least one action would take effect. That means any non-conditional action,
		/// or a conditional whose branch selected by the current condition value is itself
		/// relevant. An empty collection is not relevant.
		/// </summary>
		public bool IsRelevant
		{
			get
			{
				foreach (Action action in this)
				{
					ActionKind kind = action.Kind;
					if (kind == ActionKind.Conditional)
					{
						ConditionalAction conditionalAction = action as ConditionalAction;
						if (conditionalAction.Condition.TypedValue)
						{
							if (!conditionalAction.ThenBranch.TypedValue.IsRelevant)
								continue;
							return true;
						}
						else
						{
							if (!conditionalAction.ElseBranch.TypedValue.IsRelevant)
								continue;
							return true;
						}
					}
					else
					{
						return true;
					}
				}
				return false;
			}
		}

		public void ApplyStyle(Style style)
		{
			foreach (Action action in this)
				action.ApplyStyle(style);
		}
		/// <summary>
		/// Returns the number of references to the specified resource.
		/// </summary>
		/// <param name="resourceKind">The kind of resource.</param>
		/// <param name="resourceName">The name of the resource</param>
		/// <param name="resourceInfo">Additional information for a style references. This could be a LayoutSetGroup and optionally a LayoutSet.</param>
		/// <returns></returns>
		public int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo)
		{
			int result = 0;
			foreach (Action action in this)
			{
				result += action.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
			}
			return result;
		}
		/// <summary>
		/// Returns all the references to the specified resource and add them to the collection specified by resources.
		/// </summary>
		/// <param name="resourceSetName">The name of the layout set or the layout set group on which the references checks were made.</param>
		/// <param name="resourceElementType">The type of element (Page, Field, Block) containing the reference.</param>
		/// <param name="resourceElementSubType">The subtype of element (CustomPage) containing the reference.</param>
		/// <param name="resourceElementName">The name of the page, field or block containing the reference.</param>
		/// <param name="controlName">The name of the control whose property contains the reference.</param>
		/// <param name="propertyName">The name of the property containing the reference.</param>
		/// <param name="eventName">The name of the event containing the reference.</param>
		/// <param name="resourceKind">The kind of resource.</param>
		/// <param name="resourceName">The name of the resource.</param>
		/// <param name="resourceInfo">Additional information for a style references. This could be a LayoutSetGroup and optionally a LayoutSet.</param>
		/// <param name="result">The list of references that will be modified to accommodate the found references.</param>
		public void GetResourceReferences(string resourceSetName,
			ResourceElementType resourceElementType,
			string resourceElementSubType,
			string resourceElementName,
			string controlName,
			string propertyName,
			string eventName,
			ResourceKind resourceKind,
			string resourceName,
			object resourceInfo,
			List<ResourceReference> result)
		{
			// References are appended to result in collection order.
			foreach (Action action in this)
			{
				action.GetResourceReferences(resourceSetName,
					resourceElementType,
					resourceElementSubType,
					resourceElementName,
					controlName,
					propertyName,
					eventName,
					resourceKind,
					resourceName,
					resourceInfo,
					result);
			}
		}
		/// <summary>
		/// Deletes all references to the specifed resource.
		/// </summary>
		/// <param name="resourceKind">The kind of resource.</param>
		/// <param name="resourceName">The name of the resource.</param>
		/// <param name="resourceInfo">Additional information for a style references. This could be a LayoutSetGroup and optionally a LayoutSet.</param>
		public void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
		{
			foreach (Action action in this)
				action.DeleteResource(resourceKind, resourceName, resourceInfo);
		}
		/// <summary>
		/// Renames all references to the specified resource.
		/// </summary>
		/// <param name="resourceKind">The kind of resource.</param>
		/// <param name="oldResourceName">The old name of the resource.</param>
		/// <param name="newResourceName">The new name of the resource.</param>
		/// <param name="resourceInfo">Additional information for a style references. This could be a LayoutSetGroup and optionally a LayoutSet.</param>
		public void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo)
		{
			foreach (Action action in this)
				action.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
		}
		/// <summary>
		/// Indicates if the specified resource is referenced.
		/// </summary>
		/// <param name="resourceKind">The kind of resource.</param>
		/// <param name="resourceName">The name of the resource.</param>
		/// <param name="resourceInfo">Additional information for a style references. This could be a LayoutSetGroup and optionally a LayoutSet.</param>
		/// <returns></returns>
		public bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
		{
			foreach (Action action in this)
			{
				if (action.HasResource(resourceKind, resourceName, resourceInfo))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Matches "{Action " without regard to case and, on a match, moves index past it. At least
		/// one character must follow the prefix.
		/// </summary>
		static bool IsAction(string value, ref int index)
		{
			if ((value.Length > index + "{Action ".Length) && (value.Substring(index, "{Action ".Length).StartsWith("{Action ", System.StringComparison.OrdinalIgnoreCase)))
			{
				index += "{Action ".Length;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Parses "{Action a;b}" from index, appends the actions and leaves index just after the
		/// closing brace. Returns true when the text ends early, an action is unknown (it is not
		/// added) or an unexpected character follows an action. A pair of single quotes stands for
		/// an empty list; it is skipped and adds nothing.
		/// </summary>
		internal bool ProcessActions(string value, ref int index)
		{
			bool compilerErrorFound = false;
			bool errorSituation = false;
			if (IsAction(value, ref index))
			{
				while ((errorSituation == false) && (compilerErrorFound == false))
				{
					Action action = ProcessAction(value, ref index);
					if (action == null)
						return true;
					Add(action);
					// Spaces are skipped only after an action, not after the ';'.
					while ((index < value.Length) && (value[index] == ' '))
						index++;
					if (index < value.Length)
					{
						char ch = value[index];
						if (ch == '}')
						{
							index++;
							// This flag is how the loop ends normally, once the closing brace is
							// read.
							errorSituation = true;
						}
						else if (ch == ';')
						{
							// A ';' must be followed by more text; a trailing ';' is an error.
							if (index < (value.Length - 1))
								index++;
							else
								compilerErrorFound = true;
						}
						else
							compilerErrorFound = true;
					}
					else
						compilerErrorFound = true;
				}
			}
			else if ((index + 1 < value.Length) && (value[index] == '\'') && (value[index + 1] == '\''))
			{
				index += 2;
			}
			return compilerErrorFound;
		}	

		/// <summary>
		/// Reads the name up to '(' and matches it to an ActionKind without regard to case. If the
		/// name is empty, no '(' is found or the name is unknown, it returns null. Otherwise index
		/// is left just past '('.
		/// </summary>
		internal Action ProcessAction(string value, ref int index)
		{
			bool errorSituation = false;
			string identifier = "";
			bool finished = false;
			Action action = null;
			while ((index < value.Length) && (finished == false))
			{
				char ch = value[index];
				if (ch == '(')
					finished = true;
				else
					identifier += ch;
				index++;
			}
			errorSituation = ((identifier == string.Empty) || (finished == false));
			ActionKind actionKind;
			if ((errorSituation == false) && (Enum.TryParse(identifier, true, out actionKind)))
			{
				action = Action.Create(actionKind);
				// Notation: Conditional(condition,{Action ...},{Action ...},flag). Each branch may
				// be '' for empty. If ')' follows the condition directly, there are no branches.
				if (actionKind == ActionKind.Conditional)
				{
					ConditionalAction conditionalAction = action as ConditionalAction;
					bool endOfActionFound;
					string parameter = ProcessParameter(value, ref index, out endOfActionFound, out errorSituation);
					if (!errorSituation)
					{
						conditionalAction.ConditionProperty = parameter;
						if (!endOfActionFound)
						{
							// No spaces are skipped here, so each branch must start right after
							// its comma.
							if (!conditionalAction.ThenBranch.TypedValue.ProcessActions(value, ref index))
							{
								if (index < value.Length)
								{
									char ch = value[index];
									if (ch == ',')
									{
										index++;
										if (!conditionalAction.ElseBranch.TypedValue.ProcessActions(value, ref index))
										{
											if (index < value.Length)
											{
												ch = value[index];
												if (ch == ',')
												{
													index++;
													parameter = ProcessParameter(value, ref index, out endOfActionFound, out errorSituation);
													// Convert.ToBoolean throws FormatException for text
													// other than true or false. A ')' instead of ','
													// ends the action without the flag.
													conditionalAction.IsClientSideCondition = System.Convert.ToBoolean(parameter);
												}
												else if (ch == ')')
													index++;
											}
										}
									}
								}
							}
						}
					}
				}
				else
				{
					List<string> parameters = ProcessParameters(value, ref index);
					action.SetParameters(parameters);
				}
			}
			return action;
		}


		/// <summary>
		/// Collects parameters until the ')' is read or a parameter fails; a failing parameter is
		/// dropped and reading stops. "()" yields one empty parameter, not an empty list.
		/// </summary>
		internal static List<string> ProcessParameters(string value, ref int index)
		{
			List<string> result = new List<string>();
			string parameter = "";
			bool endOfActionFound = false;
			bool errorSituation = false;
			while ((index < value.Length) && (endOfActionFound == false) && (errorSituation == false))
			{
				parameter = ProcessParameter(value, ref index, out endOfActionFound, out errorSituation);
				if (errorSituation == false)
					result.Add(parameter);
			}
			return result;
		}
		/// <summary>
		/// Reads one parameter up to an unquoted ',' or ')' and consumes that character. Quoted
		/// text, backslash pairs and brace tables are copied whole, so their commas and parentheses
		/// do not split the parameter. An empty parameter before ',' is an error, but before ')' it
		/// is allowed. parametersFound reports that ')' ended the list.
		/// </summary>
		static string ProcessParameter(string value, ref int index, out bool parametersFound, out bool errorSituation)
		{
			string result = "";
			char ch;
			bool isQuotedString = false;
			bool isValuesTable = false;
			bool isKeyValueTable = false;
			parametersFound = false;
			errorSituation = false;
			bool finished = false;
			while ((index < value.Length) && (finished == false) && (errorSituation == false))
			{
				ch = value[index];
				if (isQuotedString)
				{
					// The backslash and the character after it are kept as they are; unescaping
					// happens in ParameterIsQuotedCorrectly.
					if (ch == '\\')
					{
						result += ch;
						if (index < value.Length - 1)
						{
							index++;
							ch = value[index];
							result += ch;
						}
					}
					else if (ch == '\'')
					{
						result += ch;
						isQuotedString = false;
					}
					else
						result += ch;
				}
				else if (isKeyValueTable)
				{
					// Braces are not counted, so the first '}' ends a key-value table.
					if (ch == '}')
					{
						result += ch;
						isKeyValueTable = false;
					}
					else
						result += ch;
				}
				else if (ch == '\\')
				{
					result += ch;
					if (index < value.Length - 1)
					{
						index++;
						ch = value[index];
						result += ch;
					}
				}
				else if (ch == ')')
				{
					result = result.Trim();
					if (result != string.Empty)
					{
						if (ParameterIsQuotedCorrectly(ref result))
							finished = true;
						else
							errorSituation = true;
					}
					else
						finished = true;
					parametersFound = true;
				}
				else if ((ch == ',') && (isValuesTable == false))
				{
					result = result.Trim();
					if (result != string.Empty)
					{
						if (ParameterIsQuotedCorrectly(ref result))
							finished = true;
						else
							errorSituation = true;
					}
					else
						errorSituation = true;
				}
				else if (ch == '\'')
				{
					isQuotedString = true;
					result += ch;
				}
				else if (ch == '{')
				{
					// A '{' starts a Values or NamedValues table when the prefix follows, compared
					// without case; otherwise it starts a key-value table. Inside a values table,
					// any '{' starts a nested key-value table. For "{Values 1,2}", "{Values " is
					// copied and index stops on the space, so the loop's increment moves past it.
					bool before = isValuesTable;
					if (!isValuesTable)
					{
						string ValuesTablePrefix = "Values ";
						isValuesTable = ((value.Length - index > ValuesTablePrefix.Length) && System.StringComparer.OrdinalIgnoreCase.Equals(ValuesTablePrefix, value.Substring(index + 1, ValuesTablePrefix.Length)));
						if (isValuesTable)
						{
							result += value.Substring(index, ValuesTablePrefix.Length + 1);
							index += ValuesTablePrefix.Length;
						}
						else
						{
							ValuesTablePrefix = "NamedValues ";
							isValuesTable = ((value.Length - index > ValuesTablePrefix.Length) && System.StringComparer.OrdinalIgnoreCase.Equals(ValuesTablePrefix, value.Substring(index + 1, ValuesTablePrefix.Length)));
							if (isValuesTable)
							{
								result += value.Substring(index, ValuesTablePrefix.Length + 1);
								index += ValuesTablePrefix.Length;
							}
						}
					}
					if ((isValuesTable == false) || (before == true))
					{
						isKeyValueTable = true;
						result += ch;
					}
				}
				else if (isValuesTable)
				{
					// A values table ends at its first '}' outside a nested key-value table.
					if (ch == '}')
						isValuesTable = false;
					result += ch;
				}
				else
					result += ch;
				index++;
			}
			return result;
		}

		/// <summary>
		/// Appends to any existing actions, and parse errors are not reported.
		/// ActionsEventHandler.SetValue clears the list first.
		/// </summary>
		public void SetValue(string value)
		{
			int index = 0;
			ProcessActions(value, ref index);
		}

		/// <summary>
		/// Strips surrounding quotes and unescapes \' and \\; unquoted parameters are unescaped
		/// too. Example: 'it\'s' becomes it's. Returns false when a leading quote has no closing
		/// quote that is not preceded by a backslash.
		/// </summary>
		private static bool ParameterIsQuotedCorrectly(ref string parameter)
		{
			if (parameter.StartsWith("'"))
			{
				if (parameter.EndsWith("'") && !Regex.IsMatch(parameter, @"(?<!\\)(\\\\)*\\'$"))
					parameter = parameter.Substring(1, parameter.Length - 2);
				else
					return false;
			}
			parameter = parameter.Replace("\\'", "'");
			parameter = parameter.Replace("\\\\", "\\");
			return true;
		}
    }
}
