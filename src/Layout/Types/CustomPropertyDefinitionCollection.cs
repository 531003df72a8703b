/*
 * Holds an ordered list of custom property definitions and raises OnChanged before each add or
 * removal, so a listener can react to the change or veto an add. Add skips null items and drops
 * the item when a handler sets Cancel. CopyTo fills another collection with fresh copies, and
 * ToString joins the definitions' text forms into one braced string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Types {
	public class CustomPropertyDefinitionCollection: ICollection<CustomPropertyDefinition> {
		private List<CustomPropertyDefinition> _list;
		/// <summary>
		/// Opening marker of the ToString form; the closing brace is added after the last entry.
		/// </summary>
		private const string prefix="{CustomProperties ";

		public CustomPropertyDefinitionCollection()  {
			_list=new List<CustomPropertyDefinition>();
		}

		public event EventHandler<CustomPropertyDefinitionCollectionChangedEventArgs> OnChanged;

		#region ICollection<CustomPropertyDefinition> Members

		/// <summary>
		/// Handlers run before the item is in the list, so Count and enumeration still show the old
		/// contents during the event.
		/// </summary>
		public void Add(CustomPropertyDefinition item) {
			if (item!=null) {
				bool ok=true;
				if (OnChanged!=null) {
					CustomPropertyDefinitionCollectionChangedEventArgs args=new CustomPropertyDefinitionCollectionChangedEventArgs(item, CustomPropertyDefinitionCollectionAction.Add);
					OnChanged(this, args);
					ok=!args.Cancel;
				}
				if (ok) {
					_list.Add(item);
				}
			}
		}

		/// <summary>
		/// One Remove notification goes out per item first, while the items are still present; the
		/// list is emptied only afterwards.
		/// </summary>
		public void Clear() {
			if (OnChanged!=null) {
				foreach (CustomPropertyDefinition item in this) {
					OnChanged(this, new CustomPropertyDefinitionCollectionChangedEventArgs(item, CustomPropertyDefinitionCollectionAction.Remove));
				}
			}
			_list.Clear();
		}

		public bool Contains(CustomPropertyDefinition item) {
			return _list.Contains(item);
		}

		public void CopyTo(CustomPropertyDefinition[] array, int arrayIndex) {
			_list.CopyTo(array, arrayIndex);
		}

		public int Count {
			get {
				return _list.Count;
			}
		}

		public bool IsReadOnly {
			get {
				return false;
			}
		}

		/// <summary>
		/// The notification fires before the removal whether or not the item is in the list; the
		/// return value tells which case it was.
		/// </summary>
		public bool Remove(CustomPropertyDefinition item) {
			if (OnChanged!=null) {
				OnChanged(this, new CustomPropertyDefinitionCollectionChangedEventArgs(item, CustomPropertyDefinitionCollectionAction.Remove));
			}
			return _list.Remove(item);
		}

		#endregion

		#region IEnumerable<CustomPropertyDefinition> Members

		public IEnumerator<CustomPropertyDefinition> GetEnumerator() {
			return _list.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator() {
			return _list.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// The target is cleared first, so its handlers see one Remove per old entry and then one
		/// Add per copy. Each copy is a new, unbound definition, and a cancelled add leaves that
		/// copy out.
		/// </summary>
		public void CopyTo(CustomPropertyDefinitionCollection target) {
			target.Clear();
			foreach (CustomPropertyDefinition item in this) {
				CustomPropertyDefinition newitem=new CustomPropertyDefinition();
				item.CopyTo(newitem);
				target.Add(newitem);
			}
		}

		/// <summary>
		/// Two definitions give {CustomProperties (a...);(b...)}, while an empty collection gives
		/// an empty string rather than empty braces.
		/// </summary>
		public override string ToString() {
			if (this.Count>0) {
				StringBuilder builder=new StringBuilder();
				builder.Append(prefix);
				for (int n=0; n<this.Count; n++) {
					if (n>0) {
						builder.Append(';');
					}
					builder.Append(this._list[n].ToString());
				}
				builder.Append("}");
				return builder.ToString();
			}
			return string.Empty;
		}
	}
}
