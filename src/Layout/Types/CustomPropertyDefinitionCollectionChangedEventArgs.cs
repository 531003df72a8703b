/*
 * Carries the definition being added or removed, and the kind of change, to OnChanged handlers.
 * Only the internal constructor creates it, and in the collection shown only Add reads Cancel
 * back.
 */
using System;

namespace PritaNor.Blaise.Layout.Types {
	public class CustomPropertyDefinitionCollectionChangedEventArgs: EventArgs {
		private CustomPropertyDefinition _item;
		private CustomPropertyDefinitionCollectionAction _action;

		internal CustomPropertyDefinitionCollectionChangedEventArgs(CustomPropertyDefinition item, CustomPropertyDefinitionCollectionAction action) {
			_item=item;
			_action=action;
		}

		public CustomPropertyDefinitionCollectionAction Action {
			get {
				return _action;
			}
		}

		public CustomPropertyDefinition Item {
			get {
				return _item;
			}
		}

		/// <summary>
		/// Set to true from OnChanged event to cancel the change.
		/// </summary>
		public bool Cancel { get; set; }
	}
}
