/*
 * Event handler whose body is a list of actions, written as text of the form "{Action a;b}".
 * SetValue and the string constructor replace the list by parsing that text, and ToString writes
 * it back in the same form. Resource queries, renames and deletes run on the base handler first
 * and then on each action. SetQuotes and RemoveQuotes convert between raw strings and the
 * single-quoted, backslash-escaped form used for action parameters.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Actions
{
	public class ActionsEventHandler : EventHandler
	{
		private ActionCollection _actions;

		public ActionsEventHandler()
		{
			_actions = new ActionCollection();
		}
		public ActionsEventHandler(string value) : this()
		{
			SetValue(value);
		}

		public override EventHandlerType EventHandlerType
		{
			get
			{
				return EventHandlerType.ActionsEventHandler;
			}
		}

		/// <summary>
		/// Each listed subclass is written as an array item named after its type, while the base
		/// Action entry uses the element name UnknownAction.
		/// </summary>
		[XmlArrayItem(typeof(FirstPageAction))]
		[XmlArrayItem("UnknownAction", typeof(Action))]
		[XmlArrayItem(typeof(DialNumberAction))]
		[XmlArrayItem(typeof(SuppressSignalAction))]
		[XmlArrayItem(typeof(SetDeviceFeaturesAction))]
		[XmlArrayItem(typeof(AssignFieldAction))]
		[XmlArrayItem(typeof(SetParallelAction))]
		[XmlArrayItem(typeof(SetStyleAction))]
		[XmlArrayItem(typeof(SetLanguageAction))]
		[XmlArrayItem(typeof(SetDataEntrySettingsAction))]
		[XmlArrayItem(typeof(SaveAction))]
		[XmlArrayItem(typeof(QuitAction))]
		[XmlArrayItem(typeof(PreviousPageAction))]
		[XmlArrayItem(typeof(NextPageAction))]
		[XmlArrayItem(typeof(LastPageAction))]
		[XmlArrayItem(typeof(GotoFieldAction))]
		[XmlArrayItem(typeof(SetLayoutSetAction))]
		[XmlArrayItem(typeof(SetLayoutSetGroupAction))]
		public ActionCollection Actions
		{
			get
			{
				return _actions;
			}
			set
			{
				_actions = value;
			}
		}

		public bool HasActions
		{
			get
			{
				// False both for a null list, which the setter allows, and for an empty one.
				return (Actions != null) && (Actions.Count > 0);
			}
		}

		/// <summary>
		/// clone (copy) this object to the specified target object.
		/// </summary>
		/// <param name="target"></param>
		public override void CopyTo(EventHandler target)
		{
			base.CopyTo(target);
			ActionsEventHandler eventHandler = target as ActionsEventHandler;
			if (eventHandler != null)
			{
				if (Actions != null)
				{
					// The target gets a clone rather than this list instance, so adding or
					// removing actions on one handler does not change the other. When this list is
					// null, the target keeps its own.
					eventHandler.Actions = Actions.Clone() as ActionCollection;
				}
			}
		}
		public override string ToString()
		{
			// Yields an empty string when there are no actions. Otherwise it yields "{Action "
			// plus the actions joined by ';' and a closing brace.
			return Actions.ToString();
		}
		#region Static methods

		public static string SetQuotes(string value)
		{
			// Backslashes are doubled before quotes are escaped, so the escaping backslash is not
			// doubled again: a'b becomes 'a\'b' and c\d becomes 'c\\d'.
			return string.Concat("'", value.Replace("\\", "\\\\").Replace("'", "\\'"), "'");
		}

		/// <summary>
		/// Returns the specified value with removed quotes, assuming the value is quoted.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string RemoveQuotes(string value)
		{
			string result = value;
			// The pattern matches a final quote preceded by an odd run of backslashes, meaning an
			// escaped quote, so 'a\' is left unchanged. By contrast, 'a\\' ends in an escaped
			// backslash and unquotes to a\.
			if (!string.IsNullOrEmpty(value) && value.StartsWith("'") && value.EndsWith("'") && !Regex.IsMatch(value, @"(?<!\\)(\\\\)*\\'$"))
			{
				result = value.Substring(1, value.Length - 2);
				result = result.Replace("\\'", "'");
				result = result.Replace("\\\\", "\\");
			}
			return result;
		}
		#endregion
		public void SetValue(string value)
		{
			// Clears first so parsing replaces the actions instead of appending to them. Actions
			// parsed before the point where parsing stops remain in the list.
			this.Actions.Clear();
			this.Actions.SetValue(value);
		}
		public override bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
		{
			if (base.HasResource(resourceKind, resourceName, resourceInfo))
				return true;
			return _actions.HasResource(resourceKind, resourceName, resourceInfo);
		}
		public override int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo)
		{
			return base.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo) + _actions.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
		}
		public override void GetResourceReferences(string resourceSetName,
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
			base.GetResourceReferences(resourceSetName,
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
			_actions.GetResourceReferences(resourceSetName,
				resourceElementType,
				resourceElementSubType,
				resourceElementName,
				controlName,
				propertyName,
				eventName,
				resourceKind, resourceName,
				resourceInfo,
				result);
		}
		public override void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo)
		{
			base.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
			_actions.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
		}
		public override void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
		{
			base.DeleteResource(resourceKind, resourceName, resourceInfo);
			_actions.DeleteResource(resourceKind, resourceName, resourceInfo);
		}
		public override void ApplyStyle(Style style)
		{
			// Only the actions receive the style; the base implementation is not called.
			_actions.ApplyStyle(style);
		}
		public override object Clone()
		{
			ActionsEventHandler target = new ActionsEventHandler();
			CopyTo(target);
			return target;
		}
	}
}
