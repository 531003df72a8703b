/*
 * Converts layout actions and action event handlers into data contract objects for several
 * contract versions, and converts a contract action back into a layout action. Each public static
 * method forwards to one shared ActionDataContractConvertStaticImplementation instance reached
 * through Implementation, so the actual mapping happens there. That instance is created on first
 * use unless code in the assembly has assigned one first, and replacing it redirects every later
 * call. Overloads taking the base Layout.Actions.EventHandler cast it to ActionsEventHandler
 * before forwarding, and only they default rootID and rootPrefix to null.
 */
namespace PritaNor.Blaise.Runtime.DataConversion
{
	using System.Collections.Generic;
	using DataContract.Common.EventHandling;

	/// <summary>
	/// Converts action and events of the business layer domain to the Data Contract domain.
	/// </summary>
	public static class ActionDataContractConvert
	{
		/// <summary>
		/// Backing store for Implementation; it stays null until the first read or an assignment.
		/// </summary>
		private static ActionDataContractConvertStaticImplementation _implementation;

		/// <summary>
		/// Internal so code in this assembly can swap in another implementation. Every static
		/// method below reads this property on each call, so a new value takes effect for all later
		/// conversions.
		/// </summary>
		internal static ActionDataContractConvertStaticImplementation Implementation
		{
			get
			{
				// The first read builds a default instance, and after null is assigned the next
				// read builds a fresh one.
				if (_implementation == null)
				{
					_implementation = new ActionDataContractConvertStaticImplementation();
				}

				return _implementation;
			}
			// The value is stored without checks; a null set is undone by the lazy getter on the
			// next read.
			set
			{
				_implementation = value;
			}
		}

		/// <summary>
		/// Single-action overloads, one per contract version from 201606 down to the unversioned
		/// Action; rootID and rootPrefix are passed through unchanged.
		/// </summary>
		static public Action201606 Convert201606(Layout.Actions.Action action, string rootID, string rootPrefix)
		{
			return Implementation.Convert201606(action, rootID, rootPrefix);
		}

		static public Action201603 Convert201603(Layout.Actions.Action action, string rootID, string rootPrefix)
		{
			return Implementation.Convert201603(action, rootID, rootPrefix);
		}

		static public Action201511 Convert201511(Layout.Actions.Action action, string rootID, string rootPrefix)
		{
			return Implementation.Convert201511(action, rootID, rootPrefix);
		}

		static public Action6 Convert6(Layout.Actions.Action action, string rootID, string rootPrefix)
		{
			return Implementation.Convert6(action, rootID, rootPrefix);
		}

		static public Action5 Convert5(Layout.Actions.Action action, string rootID, string rootPrefix)
		{
			return Implementation.Convert5(action, rootID, rootPrefix);
		}

		static public Action4 Convert4(Layout.Actions.Action action, string rootID, string rootPrefix)
		{
			return Implementation.Convert4(action, rootID, rootPrefix);
		}

		static public Action3 Convert3(Layout.Actions.Action action, string rootID, string rootPrefix)
		{
			return Implementation.Convert3(action, rootID, rootPrefix);
		}

		static public Action2 Convert2(Layout.Actions.Action action, string rootID, string rootPrefix)
		{
			return Implementation.Convert2(action, rootID, rootPrefix);
		}

		static public Action Convert(Layout.Actions.Action action, string rootID, string rootPrefix)
		{
			return Implementation.Convert(action, rootID, rootPrefix);
		}

		/// <summary>
		/// Sequence overloads mirror the single-action ones and return a List of the matching
		/// contract version.
		/// </summary>
		static public List<Action201606> Convert201606(IEnumerable<Layout.Actions.Action> actions, string rootID, string rootPrefix)
		{
			return Implementation.Convert201606(actions, rootID, rootPrefix);
		}

		static public List<Action201603> Convert201603(IEnumerable<Layout.Actions.Action> actions, string rootID, string rootPrefix)
		{
			return Implementation.Convert201603(actions, rootID, rootPrefix);
		}

		static public List<Action201511> Convert201511(IEnumerable<Layout.Actions.Action> actions, string rootID, string rootPrefix)
		{
			return Implementation.Convert201511(actions, rootID, rootPrefix);
		}

		static public List<Action6> Convert6(IEnumerable<Layout.Actions.Action> actions, string rootID, string rootPrefix)
		{
			return Implementation.Convert6(actions, rootID, rootPrefix);
		}

		static public List<Action5> Convert5(IEnumerable<Layout.Actions.Action> actions, string rootID, string rootPrefix)
		{
			return Implementation.Convert5(actions, rootID, rootPrefix);
		}

		static public List<Action4> Convert4(IEnumerable<Layout.Actions.Action> actions, string rootID, string rootPrefix)
		{
			return Implementation.Convert4(actions, rootID, rootPrefix);
		}

		static public List<Action3> Convert3(IEnumerable<Layout.Actions.Action> actions, string rootID, string rootPrefix)
		{
			return Implementation.Convert3(actions, rootID, rootPrefix);
		}

		static public List<Action2> Convert2(IEnumerable<Layout.Actions.Action> actions, string rootID, string rootPrefix)
		{
			return Implementation.Convert2(actions, rootID, rootPrefix);
		}

	    /// <summary>
	    /// Works in the reverse direction, turning a data contract IAction back into a layout
	    /// action.
	    /// </summary>
	    static public Layout.Actions.Action Convert(IAction action)
	    {
	        return Implementation.Convert(action);
	    }

	    /// <summary>
	    /// Event handler overloads take the concrete ActionsEventHandler, require both root
	    /// arguments, and exist once per contract version.
	    /// </summary>
	    static public ActionsEventHandler201606 Convert201606(Layout.Actions.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
		{
			return Implementation.Convert201606(actionsEvent, rootID, rootPrefix);
		}

		/// <summary>
		/// Accepts the base handler type. The as cast yields null for any handler that is not an
		/// ActionsEventHandler, and that null is forwarded, so such handlers reach the
		/// implementation as null instead of raising a cast exception.
		/// </summary>
		static public ActionsEventHandler201606 Convert201606(Layout.Actions.EventHandler eventHandler, string rootID = null, string rootPrefix = null)
		{
			return Implementation.Convert201606(eventHandler as Layout.Actions.ActionsEventHandler, rootID, rootPrefix);
		}

        /// <summary>
        /// Returns the action's kind as a value of the 201606 contract enumeration.
        /// </summary>
        static public ActionKind201606 GetActionKind(IAction action)
        {
            return Implementation.GetActionKind(action);
        }

        static public ActionsEventHandler201603 Convert201603(Layout.Actions.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
        {
            return Implementation.Convert201603(actionsEvent, rootID, rootPrefix);
        }

        static public ActionsEventHandler201511 Convert201511(Layout.Actions.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
        {
            return Implementation.Convert201511(actionsEvent, rootID, rootPrefix);
        }

        static public ActionsEventHandler6 Convert6(Layout.Actions.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
        {
            return Implementation.Convert6(actionsEvent, rootID, rootPrefix);
        }

        static public ActionsEventHandler5 Convert5(Layout.Actions.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
        {
            return Implementation.Convert5(actionsEvent, rootID, rootPrefix);
        }

        static public ActionsEventHandler4 Convert4(Layout.Actions.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
        {
            return Implementation.Convert4(actionsEvent, rootID, rootPrefix);
        }

        /// <summary>
        /// Marked with this, so it can also be called as an extension method, for example
        /// handler.Convert3(id, prefix); no other overload here is.
        /// </summary>
        static public ActionsEventHandler3 Convert3(this Layout.Actions.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
        {
            return Implementation.Convert3(actionsEvent, rootID, rootPrefix);
        }

        static public ActionsEventHandler2 Convert2(Layout.Actions.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
        {
            return Implementation.Convert2(actionsEvent, rootID, rootPrefix);
        }

		/// <summary>
		/// With a concrete ActionsEventHandler argument the compiler picks this overload over the
		/// one below, because its parameter type is more specific.
		/// </summary>
		static public DataContract.Common.EventHandling.EventHandler Convert(Layout.Actions.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
		{
			return Implementation.Convert(actionsEvent, rootID, rootPrefix);
		}

		/// <summary>
		/// The cast result is typed ActionsEventHandler, so this call binds to the overload above
		/// rather than recursing into itself. Unlike its siblings, it goes through that overload
		/// instead of calling Implementation directly.
		/// </summary>
		static public DataContract.Common.EventHandling.EventHandler Convert(Layout.Actions.EventHandler actionsEvent, string rootID = null, string rootPrefix = null)
		{
			return Convert(actionsEvent as Layout.Actions.ActionsEventHandler, rootID, rootPrefix);
		}

		/// <summary>
		/// Same cast-and-forward pattern as the 201606 overload, passing null root arguments when
		/// they are omitted.
		/// </summary>
		static public ActionsEventHandler201603 Convert201603(Layout.Actions.EventHandler eventHandler, string rootID = null, string rootPrefix = null)
        {
            return Implementation.Convert201603(eventHandler as Layout.Actions.ActionsEventHandler, rootID, rootPrefix);
        }

		static public ActionsEventHandler201511 Convert201511(Layout.Actions.EventHandler eventHandler, string rootID = null, string rootPrefix = null)
        {
            return Implementation.Convert201511(eventHandler as Layout.Actions.ActionsEventHandler, rootID, rootPrefix);
        }

		static public ActionsEventHandler6 Convert6(Layout.Actions.EventHandler eventHandler, string rootID = null, string rootPrefix = null)
        {
			return Implementation.Convert6(eventHandler as Layout.Actions.ActionsEventHandler, rootID, rootPrefix);
        }

		static public ActionsEventHandler5 Convert5(Layout.Actions.EventHandler eventHandler, string rootID = null, string rootPrefix = null)
        {
			return Implementation.Convert5(eventHandler as Layout.Actions.ActionsEventHandler, rootID, rootPrefix);
        }

		static public ActionsEventHandler4 Convert4(Layout.Actions.EventHandler actionsEvent, string rootID = null, string rootPrefix = null)
        {
			return Implementation.Convert4(actionsEvent as Layout.Actions.ActionsEventHandler, rootID, rootPrefix);
        }

		static public ActionsEventHandler3 Convert3(Layout.Actions.EventHandler actionsEvent, string rootID = null, string rootPrefix = null)
        {
			return Implementation.Convert3(actionsEvent as Layout.Actions.ActionsEventHandler, rootID, rootPrefix);
        }

		/// <summary>
		/// Last of the base-type overloads; a handler of any other EventHandler subtype again
		/// arrives at the implementation as null.
		/// </summary>
		static public ActionsEventHandler2 Convert2(Layout.Actions.EventHandler actionsEvent, string rootID = null, string rootPrefix = null)
        {
			return Implementation.Convert2(actionsEvent as Layout.Actions.ActionsEventHandler, rootID, rootPrefix);
        }
	}
}
