/*
 * Holds one layout property's simple value along with the mode that decides where it comes from:
 * an explicit value, a named style element, the control's style, or the current value.
 * SetValue(string) reads the {Style key}, {Current} and {ControlStyle} markers or converts text to
 * ValueType, and AddString writes the same text back so it round-trips. The Set* methods switch
 * the mode flags as a group, and ApplyStyle and ApplyPropertyStyle later fill the value from a
 * resolved style. The resource methods find, count, list, rename or reset resource names held in
 * the value or style key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Types
{
	/// <summary>
	/// Derived classes supply the typed Value storage and the conversion in SetValue(object, bool);
	/// this base keeps the mode flags and the validity cache that decide how that value is used and
	/// written out.
	/// </summary>
	public abstract class SimplePropertyValue : PropertyValue
	{
		/// <summary>
		/// Starts empty rather than null, so the case-insensitive Equals calls on StyleKey in the
		/// resource methods can run on a value that never had a style.
		/// </summary>
		private string _styleKey = String.Empty;
		/// <summary>
		/// Raw text that failed to parse or convert, exposed through IncorrectValue; reset to null
		/// at the start of each SetValue(string).
		/// </summary>
		private string _incorrectValue;
		/// <summary>
		/// Validity cache: null means not yet computed, and IsValid fills it from IsValidValue on
		/// first read.
		/// </summary>
		private bool? _isValid;
		private bool _useStyle;
		private bool _useCurrent;
		/// <summary>
		/// Explicit is the starting mode, so a new value with no marker is treated as a plain
		/// value.
		/// </summary>
		private bool _useExplicit = true;
		private bool _useControlStyle;

		/// <summary>
		/// The setter is used directly by rename, delete and copy, which changes the stored value
		/// without touching any mode flag.
		/// </summary>
		public abstract object Value { get; internal set; }

		/// <summary>
		/// Converts and stores the value in the derived type and may throw when it does not fit;
		/// ApplyStyle, ApplyPropertyStyle and the string parsers here catch that and mark the value
		/// invalid or drop it.
		/// </summary>
		protected internal abstract void SetValue(object value, bool IsInitialValue);

		protected SimplePropertyValue(Property parent)
			: base(parent)
		{
		}

		/// <summary>
		/// Parses the text through SetValue(string), so markers such as {Current} set the mode.
		/// Because this runs in the base constructor, derived overrides reached from here run
		/// before the derived constructor body.
		/// </summary>
		protected SimplePropertyValue(Property parent, string value)
			: base(parent)
		{
			SetValue(value);
		}

		protected internal SimplePropertyValue(Property parent, SerializedValue value)
			: base(parent)
		{
			// The cast to object forces a reference null check, bypassing any == operator
			// SerializedValue may define.
			if ((object)value == null)
			{
				throw new ArgumentNullException("value");
			}

			SetValue(value.ValueAsString);
		}

		/// <summary>
		/// Takes an already typed value and makes it the explicit value, clearing any style key.
		/// </summary>
		protected internal SimplePropertyValue(Property parent, object value)
			: base(parent)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			SetExplicit(value);
		}

		/// <summary>
		/// Copying is delegated to the source's CopyTo, so an override in the source's type decides
		/// what is copied into this new instance.
		/// </summary>
		internal SimplePropertyValue(Property parent, SimplePropertyValue other)
			: base(parent)
		{
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}
			
			other.CopyTo(this);
		}

		/// <summary>
		/// Name of the style element used in style mode; set together with UseStyle by SetStyle and
		/// emptied by the current, control-style and explicit setters.
		/// </summary>
		public string StyleKey
		{
			get
			{
				return _styleKey;
			}
			internal set
			{
				_styleKey = value;
			}
		}
		/// <summary>
		/// The Set* methods switch these flags together; setting one directly through its internal
		/// setter changes nothing else.
		/// </summary>
		public bool UseStyle
		{
			get
			{
				return _useStyle;
			}
			internal set
			{
				_useStyle = value;
			}
		}
		public bool UseCurrent
		{
			get
			{
				return _useCurrent;
			}
			internal set
			{
				_useCurrent = value;
			}
		}
		public bool UseExplicit
		{
			get
			{
				return _useExplicit;
			}
			internal set
			{
				_useExplicit = value;
			}
		}
		public bool UseControlStyle
		{
			get
			{
				return _useControlStyle;
			}
			internal set
			{
				_useControlStyle = value;
			}
		}

		/// <summary>
		/// Leaves style mode only if it is active, falling back to current or explicit mode through
		/// SetNonStyle. The stored Value is not changed, so explicit mode exposes whatever value
		/// was last set.
		/// </summary>
		public void ClearStyle (bool setCurrent = false)
		{
			if (UseStyle)
			{
				StyleKey = String.Empty;
				UseStyle = false;
				SetNonStyle(setCurrent);
			}
		}

		/// <summary>
		/// Same fallback as ClearStyle for control-style mode; StyleKey is left as it is.
		/// </summary>
		public void ClearControlStyle(bool setCurrent = false)
		{
			if (UseControlStyle)
			{
				UseControlStyle = false;
				SetNonStyle(setCurrent);
			}
		}

		/// <summary>
		/// Resolves a control style into this value only while in control-style mode. A Value kind
		/// stores the style's value and marks it explicit; a StyleElement kind stores the key and
		/// turns on style mode when the parent accepts it. Unless clearPropertyStyle is true,
		/// UseControlStyle stays set, so a later call can apply a different control style again.
		/// </summary>
		internal void ApplyPropertyStyle(PropertyStyle propertyStyle, bool clearPropertyStyle = false)
		{
			if (UseControlStyle && propertyStyle != null)
			{
				switch (propertyStyle.Kind)
				{
					case PropertyStyleKind.Value:
						{
							// A value the derived SetValue rejects is dropped silently, and
							// UseExplicit is then left as it was.
							try
							{
								SetValue(propertyStyle.Value, false);
								UseExplicit = true;
							}
							catch
							{ // Control style is not valid for this UseProperty
							}
						}
						break;
					case PropertyStyleKind.StyleElement:
						// Neither UseControlStyle nor UseExplicit is cleared here, so several mode
						// flags can be true together after this branch.
						if (IsStyleable && _parent.IsValidStyleElement(propertyStyle.StyleElementKey))
						{
							StyleKey = propertyStyle.StyleElementKey;
							UseStyle = true;
						}
						break;
				}
				if (clearPropertyStyle)
				{
					UseControlStyle = false;
				}
			}
		}

		/// <summary>
		/// Chooses the mode after leaving a style mode: current when asked for and the property
		/// supports it, otherwise explicit. Example: setCurrent true on a property whose
		/// IsCurrentable is false still ends in explicit mode.
		/// </summary>
		private void SetNonStyle(bool setCurrent = false)
		{
			if (setCurrent && IsCurrentable)
			{
				UseCurrent = true;
				UseExplicit = false;

			}
			else
			{
				UseCurrent = false;
				UseExplicit = true;
			}
		}

		/// <summary>
		/// Computed from the current Value on first read and then cached; this getter does not
		/// recheck later until the cache is reset.
		/// </summary>
		public override bool IsValid
		{
			get
			{
				if (!_isValid.HasValue)
				{
					_isValid = IsValidValue(Value);
				}
				return _isValid.Value;
			}
			// Lets callers record a known result, such as ApplyStyle marking a style value that
			// did not fit.
			internal set
			{
				_isValid = value;            
			}
		}

		/// <summary>
		/// Forces IsValid to recompute from Value on its next read.
		/// </summary>
		internal void ClearIsValid()
		{
			_isValid = null;
		}

		public string IncorrectValue
		{
			get
			{
				return _incorrectValue;
			}
			internal set
			{
				_incorrectValue = value;
			}
		}

		/// <summary>
		/// Fills the value from the style's entry for StyleKey when in style mode and the key
		/// exists; a missing key leaves the value as it was. clearUseStyle is false, so UseStyle
		/// and StyleKey stay set and AddString still writes {Style key}, while UseExplicit becomes
		/// true and UseCurrent and UseControlStyle are cleared.
		/// </summary>
		public override void ApplyStyle (Style style)
		{
			if (IsStyleable && UseStyle && !String.IsNullOrEmpty(StyleKey) && style.Items.ContainsKey(StyleKey))
			{
				try
				{
					InternalSetExplicit(style.Items[StyleKey], false, false);
				}
				catch
				{ // Style is not valid for this UseProperty
					// The value keeps style mode, but IsValid reports false until the cache is
					// reset.
					IsValid = false;
				}
			}
		}

		/// <summary>
		/// Tells whether this value names the given resource. Strings match case-insensitively only
		/// when the parent's editor is the dropdown for that kind, except EmbeddedFont, which
		/// matches any explicit string. Style elements match through StyleKey in style mode, and
		/// field references also through variables of an expression value. Example: a
		/// LanguageDropDown value "EN" matches resourceName "en".
		/// </summary>
		public override bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
		{
			// A value with no stored Value can still refer to a style element through StyleKey.
			if (Value != null || UseStyle)
			{
				switch (resourceKind)
				{
					case ResourceKind.Language:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.LanguageDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals (resourceName, StringComparison.OrdinalIgnoreCase))
						{
							return true;
						}
						break;
					case ResourceKind.TextRole:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.TextRoleDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals (resourceName, StringComparison.OrdinalIgnoreCase))
						{
							return true;
						}
						break;
					case ResourceKind.FieldReference:
						if (UseExplicit)
						{
							if (_parent.PropertyEditor == PropertyEditor.FieldReferenceDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals (resourceName, StringComparison.OrdinalIgnoreCase))
							{
								return true;
							}
							else
							{
								// When the editor is not the field dropdown, a field can still be
								// referenced by a variable inside an expression value.
								var expression = Value as Expression;
								if (expression != null)
								{
									return expression.HasVariable(resourceName);
								}
							}
						}
						break;
					case ResourceKind.StyleElement:
						if (UseStyle && StyleKey.Equals (resourceName, StringComparison.OrdinalIgnoreCase))
						{
							return true;
						}
						break;
					case ResourceKind.Style:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.StyleDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals (resourceName, StringComparison.OrdinalIgnoreCase))
						{
							return true;
						}
						break;
					case ResourceKind.EmbeddedFont:
						if (UseExplicit && Value.GetType() == typeof(string) && ((string)Value).Equals (resourceName, StringComparison.OrdinalIgnoreCase))
						{
							return true;
						}
						break;
					case ResourceKind.FontDefinition:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.FontDefinitionDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals (resourceName, StringComparison.OrdinalIgnoreCase))
						{
							return true;
						}
						break;
					case ResourceKind.Medium:
						// resourceInfo must be a boxed MediumType for this kind; unboxing null or
						// another type throws, and this happens before UseExplicit is checked.
						MediumType mediumType = (MediumType)resourceInfo;
						if (UseExplicit)
						{
							// An image brush matches by its Key whatever the editor is; plain
							// strings need the dropdown for the requested medium.
							if (mediumType == MediumType.Image && Value.GetType() == typeof(ImageBrush) && ((ImageBrush)Value).Key.Equals (resourceName, StringComparison.OrdinalIgnoreCase))
							{
								return true;
							}
							else if (_parent.PropertyEditor == PropertyEditor.AudioSourceDropDown && mediumType == MediumType.Audio && Value.GetType() == typeof(string) && ((string)Value).Equals (resourceName, StringComparison.OrdinalIgnoreCase))
							{
								return true;
							}
							else if (_parent.PropertyEditor == PropertyEditor.VideoSourceDropDown && mediumType == MediumType.Video && Value.GetType() == typeof(string) && ((string)Value).Equals (resourceName, StringComparison.OrdinalIgnoreCase))
							{
								return true;
							}
							else if (_parent.PropertyEditor == PropertyEditor.DocumentSourceDropDown && mediumType == MediumType.Document && Value.GetType() == typeof(string) && ((string)Value).Equals (resourceName, StringComparison.OrdinalIgnoreCase))
							{
								return true;
							}
							else if (_parent.PropertyEditor == PropertyEditor.ImageSourceDropDown && mediumType == MediumType.Image && Value.GetType() == typeof(string) && ((string)Value).Equals (resourceName, StringComparison.OrdinalIgnoreCase))
							{
								return true;
							}

						}
						break;
					case ResourceKind.Text:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.TextDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals (resourceName, StringComparison.OrdinalIgnoreCase))
						{
							return true;
						}
						break;
					case ResourceKind.Template:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.CustomPageDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals (resourceName, StringComparison.OrdinalIgnoreCase))
						{
							return true;
						}
						break;
					case ResourceKind.Control:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.ControlDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals (resourceName, StringComparison.OrdinalIgnoreCase))
						{
							return true;
						}
						break;
				}
			}
			return false;
		}

		/// <summary>
		/// Mirrors HasResource but counts: each branch adds one for a matching name, except that an
		/// expression adds every use of the variable it reports. Example: an expression using a
		/// field twice gives 2 where HasResource gives true.
		/// </summary>
		public override int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo)
		{
			int result = 0;
			if (Value != null || UseStyle)
			{
				switch (resourceKind)
				{
					case ResourceKind.Language:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.LanguageDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							result++;
						}
						break;
					case ResourceKind.TextRole:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.TextRoleDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							result++;
						}
						break;
					case ResourceKind.FieldReference:
						if (UseExplicit)
						{
							if (_parent.PropertyEditor == PropertyEditor.FieldReferenceDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								result++;
							}
							else
							{
								var expression = Value as Expression;
								if (expression != null)
								{
									result += expression.GetVariableReferenceCount(resourceName);
								}
							}
						}
						break;
					case ResourceKind.StyleElement:
						if (UseStyle && StyleKey.Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							result++;
						}
						break;
					case ResourceKind.Style:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.StyleDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							result++;
						}
						break;
					case ResourceKind.EmbeddedFont:
						if (UseExplicit && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							result++;
						}
						break;
					case ResourceKind.FontDefinition:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.FontDefinitionDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							result++;
						}
						break;
					case ResourceKind.Medium:
						MediumType mediumType = (MediumType)resourceInfo;
						if (UseExplicit)
						{
							if (mediumType == MediumType.Image && Value.GetType() == typeof(ImageBrush) && ((ImageBrush)Value).Key.Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								result++;
							}
							else if (_parent.PropertyEditor == PropertyEditor.AudioSourceDropDown && mediumType == MediumType.Audio && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								result++;
							}
							else if (_parent.PropertyEditor == PropertyEditor.VideoSourceDropDown && mediumType == MediumType.Video && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								result++;
							}
							else if (_parent.PropertyEditor == PropertyEditor.DocumentSourceDropDown && mediumType == MediumType.Document && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								result++;
							}
							else if (_parent.PropertyEditor == PropertyEditor.ImageSourceDropDown && mediumType == MediumType.Image && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								result++;
							}
						}
						break;
					case ResourceKind.Text:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.TextDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							result++;
						}
						break;
					case ResourceKind.Template:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.CustomPageDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							result++;
						}
						break;
					case ResourceKind.Control:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.ControlDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							result++;
						}
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Appends at most one ResourceReference to result for this value. A null or empty
		/// resourceName acts as a wildcard and reports whatever name the value holds, except for
		/// expressions, which need a name to search for. The location arguments are copied into the
		/// reference unchanged.
		/// </summary>
		public override void GetResourceReferences (string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, ResourceKind resourceKind, string resourceName, object resourceInfo, List<ResourceReference> result)
		{
			bool found = false;
			// Stays empty unless a branch matches, and an empty name is never reported even when
			// found is true.
			string itemName = "";

			if (Value != null || UseStyle)
			{
				switch (resourceKind)
				{
					case ResourceKind.Language:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.LanguageDropDown && Value.GetType() == typeof(string))
						{
							if (String.IsNullOrEmpty(resourceName) || ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								found = true;
								itemName = (string)Value;
							}
						}
						break;
					case ResourceKind.TextRole:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.TextRoleDropDown && Value.GetType() == typeof(string))
						{
							if (String.IsNullOrEmpty(resourceName) || ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								found = true;
								itemName = (string)Value;
							}
						}
						break;
					case ResourceKind.FieldReference:
						if (UseExplicit)
						{
							if (_parent.PropertyEditor == PropertyEditor.FieldReferenceDropDown && Value.GetType() == typeof(string))
							{
								if (String.IsNullOrEmpty(resourceName) || ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
								{
									found = true;
									itemName = (string)Value;
								}
							}
							else
							{
								var expression = Value as Expression;
								// For an expression the reported name is the searched name, since
								// the expression itself is not a single resource name.
								if (expression != null && !String.IsNullOrEmpty(resourceName))
								{
									found = expression.HasVariable(resourceName);
									itemName = resourceName;
								}
							}
						}
						break;
					case ResourceKind.StyleElement:
						if (UseStyle)
						{
							if (String.IsNullOrEmpty(resourceName) || StyleKey.Equals (resourceName, StringComparison.OrdinalIgnoreCase))
							{
								found = true;
								itemName = StyleKey;
							}
						}
						break;
					case ResourceKind.Style:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.StyleDropDown && Value.GetType() == typeof(string))
						{
							if (String.IsNullOrEmpty(resourceName) || ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								found = true;
								itemName = (string)Value;
							}
						}
						break;
					case ResourceKind.EmbeddedFont:
						if (UseExplicit && Value.GetType() == typeof(string))
						{
							if (String.IsNullOrEmpty(resourceName) || ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								found = true;
								itemName = (string)Value;
							}
						}
						break;
					case ResourceKind.FontDefinition:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.FontDefinitionDropDown && Value.GetType() == typeof(string))
						{
							if (String.IsNullOrEmpty(resourceName) || ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								found = true;
								itemName = (string)Value;
							}
						}
						break;
					case ResourceKind.Medium:
						MediumType mediumType = (MediumType)resourceInfo;
						if (UseExplicit)
						{
							if (mediumType == MediumType.Image && Value.GetType() == typeof(ImageBrush))
							{
								if (String.IsNullOrEmpty(resourceName) || ((ImageBrush)Value).Key.Equals(resourceName, StringComparison.OrdinalIgnoreCase))
								{
									found = true;
									itemName = ((ImageBrush)Value).Key;
								}
							}
							else if (_parent.PropertyEditor == PropertyEditor.AudioSourceDropDown && mediumType == MediumType.Audio && Value.GetType() == typeof(string))
							{
								if (String.IsNullOrEmpty(resourceName) || ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
								{
									found = true;
									itemName = (string)Value;
								}
							}
							else if (_parent.PropertyEditor == PropertyEditor.VideoSourceDropDown && mediumType == MediumType.Video && Value.GetType() == typeof(string))
							{
								if (String.IsNullOrEmpty(resourceName) || ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
								{
									found = true;
									itemName = (string)Value;
								}
							}
							else if (_parent.PropertyEditor == PropertyEditor.DocumentSourceDropDown && mediumType == MediumType.Document && Value.GetType() == typeof(string))
							{
								if (String.IsNullOrEmpty(resourceName) || ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
								{
									found = true;
									itemName = (string)Value;
								}
							}
							else if (_parent.PropertyEditor == PropertyEditor.ImageSourceDropDown && mediumType == MediumType.Image && Value.GetType() == typeof(string))
							{
								if (String.IsNullOrEmpty(resourceName) || ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
								{
									found = true;
									itemName = (string)Value;
								}
							}
						}
						break;
					case ResourceKind.Text:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.TextDropDown && Value.GetType() == typeof(string))
						{
							if (String.IsNullOrEmpty(resourceName) || ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								found = true;
								itemName = (string)Value;
							}
						}
						break;
					case ResourceKind.Template:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.CustomPageDropDown && Value.GetType() == typeof(string))
						{
							if (String.IsNullOrEmpty(resourceName) || ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								found = true;
								itemName = (string)Value;
							}
						}
						break;
					case ResourceKind.Control:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.ControlDropDown && Value.GetType() == typeof(string))
						{
							if (String.IsNullOrEmpty(resourceName) || ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								found = true;
								itemName = (string)Value;
							}
						}
						break;
				}

				if (found && !String.IsNullOrEmpty(itemName))
				{
					var resourceReference = new ResourceReference();

					resourceReference.ItemName = itemName;
					resourceReference.ResourceSet = resourceSetName;
					resourceReference.ResourceElementType = resourceElementType;
					resourceReference.ResourceElementSubType = resourceElementSubType;
					resourceReference.ResourceElementName = resourceElementName;
					resourceReference.ControlName = controlName;
					resourceReference.PropertyName = propertyName;
					resourceReference.EventName = eventName;
					// Index is the 1-based position in result: the first reference added to an
					// empty list gets 1.
					resourceReference.Index = result.Count + 1;

					result.Add(resourceReference);
				}
			}
		}

		/// <summary>
		/// Replaces a matching resource name under the same editor rules as HasResource. Strings
		/// are swapped through the Value setter, image brushes have their Key changed on the same
		/// object, and expressions rename the variable inside them. Mode flags are left as they are
		/// except in the style element branch.
		/// </summary>
		public override void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo)
		{
			if (Value != null || UseStyle)
			{
				switch (resourceKind)
				{
					case ResourceKind.Language:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.LanguageDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(oldResourceName, StringComparison.OrdinalIgnoreCase))
						{
							Value = newResourceName;
						}
						break;
					case ResourceKind.TextRole:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.TextRoleDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(oldResourceName, StringComparison.OrdinalIgnoreCase))
						{
							Value = newResourceName;
						}
						break;
					case ResourceKind.FieldReference:
						if (UseExplicit)
						{
							if (_parent.PropertyEditor == PropertyEditor.FieldReferenceDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(oldResourceName, StringComparison.OrdinalIgnoreCase))
							{
								Value = newResourceName;
							}
							else
							{
								var expression = Value as Expression;
								if (expression != null)
								{
									expression.RenameVariable(oldResourceName, newResourceName);
								}
							}
						}
						break;
					case ResourceKind.StyleElement:
						if (UseStyle && StyleKey.Equals(oldResourceName, StringComparison.OrdinalIgnoreCase))
						{
							// SetStyle applies the new key only if the parent accepts it as a
							// style element, otherwise the old key stays; it also clears explicit,
							// current and control-style modes.
							SetStyle(newResourceName);
						}
						break;
					case ResourceKind.Style:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.StyleDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(oldResourceName, StringComparison.OrdinalIgnoreCase))
						{
							Value = newResourceName;
						}
						break;
					case ResourceKind.EmbeddedFont:
						if (UseExplicit && Value.GetType() == typeof(string) && ((string)Value).Equals(oldResourceName, StringComparison.OrdinalIgnoreCase))
						{
							Value = newResourceName;
						}
						break;
					case ResourceKind.FontDefinition:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.FontDefinitionDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(oldResourceName, StringComparison.OrdinalIgnoreCase))
						{
							Value = newResourceName;
						}
						break;
					case ResourceKind.Medium:
						MediumType mediumType = (MediumType)resourceInfo;
						if (UseExplicit)
						{
							if (mediumType == MediumType.Image && Value.GetType() == typeof(ImageBrush) && ((ImageBrush)Value).Key.Equals(oldResourceName, StringComparison.OrdinalIgnoreCase))
							{
								((ImageBrush)Value).Key = newResourceName;
							}
							else if (_parent.PropertyEditor == PropertyEditor.AudioSourceDropDown && mediumType == MediumType.Audio && Value.GetType() == typeof(string) && ((string)Value).Equals(oldResourceName, StringComparison.OrdinalIgnoreCase))
							{
								Value = newResourceName;
							}
							else if (_parent.PropertyEditor == PropertyEditor.VideoSourceDropDown && mediumType == MediumType.Video && Value.GetType() == typeof(string) && ((string)Value).Equals(oldResourceName, StringComparison.OrdinalIgnoreCase))
							{
								Value = newResourceName;
							}
							else if (_parent.PropertyEditor == PropertyEditor.DocumentSourceDropDown && mediumType == MediumType.Document && Value.GetType() == typeof(string) && ((string)Value).Equals(oldResourceName, StringComparison.OrdinalIgnoreCase))
							{
								Value = newResourceName;
							}
							else if (_parent.PropertyEditor == PropertyEditor.ImageSourceDropDown && mediumType == MediumType.Image && Value.GetType() == typeof(string) && ((string)Value).Equals(oldResourceName, StringComparison.OrdinalIgnoreCase))
							{
								Value = newResourceName;
							}
						}
						break;
					case ResourceKind.Text:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.TextDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(oldResourceName, StringComparison.OrdinalIgnoreCase))
						{
							Value = newResourceName;
						}
						break;
					case ResourceKind.Template:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.CustomPageDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(oldResourceName, StringComparison.OrdinalIgnoreCase))
						{
							Value = newResourceName;
						}
						break;
					case ResourceKind.Control:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.ControlDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(oldResourceName, StringComparison.OrdinalIgnoreCase))
						{
							Value = newResourceName;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Drops a reference to a deleted resource by putting back the parent's default value, or
		/// by leaving style mode for a deleted style element. setCurrent only matters in that style
		/// element case, where ClearStyle picks current or explicit mode. Variables inside
		/// expression values are left as they are.
		/// </summary>
		public override void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo, bool setCurrent)
		{
			if (Value != null || UseStyle)
			{
				switch (resourceKind)
				{
					case ResourceKind.Language:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.LanguageDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							// The cast requires GetDefaultValue to return a string or null for
							// these editors; any other type throws InvalidCastException.
							Value = (string)_parent.GetDefaultValue();
						}
						break;
					case ResourceKind.TextRole:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.TextRoleDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							Value = (string)_parent.GetDefaultValue();
						}
						break;
					case ResourceKind.FieldReference:
						if (UseExplicit)
						{
							if (_parent.PropertyEditor == PropertyEditor.FieldReferenceDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								Value = (string)_parent.GetDefaultValue();
							}
						}
						break;
					case ResourceKind.StyleElement:
						if (UseStyle && StyleKey.Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							ClearStyle(setCurrent);
						}
						break;
					case ResourceKind.Style:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.StyleDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							Value = (string)_parent.GetDefaultValue();
						}
						break;
					case ResourceKind.EmbeddedFont:
						if (UseExplicit && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							Value = (string)_parent.GetDefaultValue();
						}
						break;
					case ResourceKind.FontDefinition:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.FontDefinitionDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							Value = (string)_parent.GetDefaultValue();
						}
						break;
					case ResourceKind.Medium:
						MediumType mediumType = (MediumType)resourceInfo;
						if (UseExplicit)
						{
							if (mediumType == MediumType.Image && Value.GetType() == typeof(ImageBrush) && ((ImageBrush)Value).Key.Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								// Image brushes are reset to a default Brush rather than a string.
								Value = (Brush)_parent.GetDefaultValue();
							}
							else if (_parent.PropertyEditor == PropertyEditor.AudioSourceDropDown && mediumType == MediumType.Audio && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								Value = (string)_parent.GetDefaultValue();
							}
							else if (_parent.PropertyEditor == PropertyEditor.VideoSourceDropDown && mediumType == MediumType.Video && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								Value = (string)_parent.GetDefaultValue();
							}
							else if (_parent.PropertyEditor == PropertyEditor.DocumentSourceDropDown && mediumType == MediumType.Document && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								Value = (string)_parent.GetDefaultValue();
							}
							else if (_parent.PropertyEditor == PropertyEditor.ImageSourceDropDown && mediumType == MediumType.Image && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
							{
								Value = (string)_parent.GetDefaultValue();
							}
						}
						break;
					case ResourceKind.Text:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.TextDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							Value = (string)_parent.GetDefaultValue();
						}
						break;
					case ResourceKind.Template:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.CustomPageDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							Value = (string)_parent.GetDefaultValue();
						}
						break;
					case ResourceKind.Control:
						if (UseExplicit && _parent.PropertyEditor == PropertyEditor.ControlDropDown && Value.GetType() == typeof(string) && ((string)Value).Equals(resourceName, StringComparison.OrdinalIgnoreCase))
						{
							Value = (string)_parent.GetDefaultValue();
						}
						break;
				}
			}
		}

		/// <summary>
		/// A simple value has nothing left to evaluate, so it is its own result and the context is
		/// not read.
		/// </summary>
		public override SimplePropertyValue Eval(IContext context, PropertyEvaluator propertyEvaluator)
		{
			return this;
		}

		/// <summary>
		/// Switches to current mode only for properties that support it, clearing every other mode
		/// and the style key; otherwise nothing changes. Value is kept in both cases.
		/// </summary>
		public void SetCurrent()
		{
			if (IsCurrentable)
			{
				UseCurrent = true;
				UseExplicit = false;
				UseStyle = false;
				UseControlStyle = false;
				StyleKey = "";
			}
		}

		/// <summary>
		/// An invalid or non-styleable key is ignored and leaves every flag as it was; callers such
		/// as SetValue and RenameResource get no error.
		/// </summary>
		public void SetStyle(string styleKey)
		{
			if (IsStyleable && _parent.IsValidStyleElement(styleKey))
			{
				StyleKey = styleKey;
				UseStyle = true;
				UseControlStyle = false;
				UseExplicit = false;
				UseCurrent = false;
			}
		}

		/// <summary>
		/// Control style carries no key of its own; the actual style is supplied later through
		/// ApplyPropertyStyle.
		/// </summary>
		public void SetControlStyle()
		{
			if (IsStyleable)
			{
				UseControlStyle = true;
				UseStyle = false;
				StyleKey = "";
				UseExplicit = false;
				UseCurrent = false;
			}
		}

		public void SetExplicit (object value)
		{
			SetExplicit(value, false);
		}

		internal void SetExplicit (object value, bool isInitialValue)
		{
			InternalSetExplicit(value, true, isInitialValue);
		}

		/// <summary>
		/// Stores the value first, so if the derived SetValue throws, the mode flags stay as they
		/// were. clearUseStyle is false only for ApplyStyle, which fills a style-driven value
		/// without leaving style mode.
		/// </summary>
		private void InternalSetExplicit (object value, bool clearUseStyle, bool isInitialValue = false)
		{
			SetValue(value, isInitialValue);
			if (clearUseStyle)
			{
				UseStyle = false;
				StyleKey = "";
			}
			UseExplicit = true;
			UseCurrent = false;
			UseControlStyle = false;
		}

		/// <summary>
		/// Parses text as written by AddString. After trimming, {Style key}, {Current} and
		/// {ControlStyle} switch modes case-insensitively, doubles are read with a fixed separator,
		/// and anything else goes through SetExplicitValue. Null or empty text is marked incorrect
		/// unless the property allows empty values, in which case it is converted as an empty
		/// string.
		/// </summary>
		public void SetValue(string value)
		{
			// Validity starts as true and the old incorrect text is dropped, so each parse reports
			// only its own outcome; failing branches set them again.
			_isValid = true;
			_incorrectValue = null;

			if (!String.IsNullOrEmpty(value) || IsEmptyAllowed)
			{
				value = (value ?? String.Empty).Trim();
				// Example: "{Style  Heading }" loses "{Style ", then its leading spaces, then the
				// closing brace and trailing spaces, leaving "Heading" for SetStyle.
				if (value.StartsWith("{Style ", StringComparison.OrdinalIgnoreCase) && value.EndsWith("}"))
				{
					value = value.Substring("{Style ".Length).TrimStart();
					value = value.Substring(0, value.Length - 1).TrimEnd();

					SetStyle (value);
				}
				else if (value.Equals ("{Current}", StringComparison.OrdinalIgnoreCase))
				{
					SetCurrent ();
				}
				else if (value.Equals("{ControlStyle}", StringComparison.OrdinalIgnoreCase))
				{
					SetControlStyle();
				}
				else if (ValueType == typeof(double))
				{
					double val;
					// "." is forced as the decimal separator whatever the device culture is, so
					// text written by AddString reads back the same. Float accepts signs and
					// exponents but rejects group separators: "1.5" gives 1.5, and "-1" gives
					// -1.
					NumberFormatInfo provider = new NumberFormatInfo();
					provider.NumberDecimalSeparator = ".";
					// On failure TryParse leaves val at 0, which is still passed to SetExplicit;
					// _isValid false and _incorrectValue record that the text did not parse.
					_isValid = double.TryParse(value, NumberStyles.Float, provider, out val);
					try
					{
						// Goes through SetExplicit so the number clears any style and becomes the
						// explicit value; a derived SetValue that rejects it throws into the catch
						// below.
						SetExplicit((object)val);
					}
					catch
					{
						_isValid = false;
					}
					if (!_isValid.Value)
					{
						_incorrectValue = value;
					}
				}
				else
				{
					SetExplicitValue(value);
				}
			}
			else
			{
				SetIncorrectValue(value);
			}
		}

		/// <summary>
		/// Uses the component-model converter for ValueType. A type with no converter from string
		/// leaves the value and mode unchanged, and it still counts as valid because SetValue set
		/// that first. Derived classes can override this for their own parsing.
		/// </summary>
		protected virtual void SetExplicitValue(string value)
		{
			var converter = TypeDescriptor.GetConverter(ValueType);
			if (converter.CanConvertFrom(typeof(string)))
			{
				try
				{
					var newValue = converter.ConvertFromString(value);
					SetExplicit (newValue);
				}
				catch
				{ // Ignore exceptions that indicate value is not convertable
					SetIncorrectValue(value);
				}
			}
		}

		/// <summary>
		/// Records the failed text and marks the value invalid without changing Value or the mode
		/// flags.
		/// </summary>
		protected void SetIncorrectValue(string value)
		{
			_incorrectValue = value;
			_isValid = false;
		}

		/// <summary>
		/// Copies the mode flags and Value but not the validity cache or incorrect text, so the
		/// target keeps its own. Cloneable values are cloned, value types and strings are assigned,
		/// and list values are copied item by item; any other value throws.
		/// </summary>
		public virtual void CopyTo (SimplePropertyValue target)
		{
			target._styleKey = _styleKey;
			target._useStyle = _useStyle;
			target._useCurrent = _useCurrent;
			target._useExplicit = _useExplicit;
			target._useControlStyle = _useControlStyle;

			if (Value == null)
			{
				target.Value = null;
			}
			else if (Value is ICloneable)
			{
				// How deep the copy goes depends on the value type's own Clone.
				target.Value = ((ICloneable)Value).Clone();
			}
			else if (IsAllowedSimpleType(ValueType))
			{
				target.Value = Value;
			}
			else 
			{
				// The check looks for IList<T> among ValueType's interfaces, then walks the value
				// as a non-generic IList; items are appended to the list the target already holds,
				// so any items it had stay.
				if (ValueType.GetInterfaces().Any(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IList<>)))
				{
					foreach (object o in (IList)Value)
					{
						if (o is ICloneable)
						{
							var clone = (o as ICloneable).Clone();
							((IList)target.Value).Add(clone);
						}
						else if (IsAllowedSimpleType(o.GetType()))
						{
							((IList)target.Value).Add(o);
						}
						else
						{
							throw new Exception(String.Format("Item in list for property {0} is not a primitive, string or does not implement ICloneable", _parent.Name));
						}
					}
				}
				else
				{
					throw new Exception (String.Format ("Value for property {0} is not a primitive, string or does not implement ICloneable", _parent.Name));
				}
			}
		}

		/// <summary>
		/// IsValueType already covers primitives and enums, so any struct or a string passes and is
		/// assigned as is.
		/// </summary>
		internal static bool IsAllowedSimpleType(Type type)
		{
			return type.IsPrimitive || type.IsEnum || type.IsValueType || type == typeof(string);
		}

		/// <summary>
		/// Writes the text form that SetValue reads back. Markers take priority in the order style,
		/// current, control style, then the value; with none of these and a null Value, only the
		/// optional indent and quotes are written. Example: with addQuotes and prettyPrint at
		/// indent 2, a current-mode value writes two spaces then '{Current}'.
		/// </summary>
		internal override void AddString(StringBuilder builder, bool addQuotes = false, bool prettyPrint = false, int indentLevel = 0)
		{
			if (prettyPrint)
			{
				builder.Append(new String(' ', indentLevel));
			}
			if (addQuotes)
			{
				builder.Append('\'');
			}
			if (UseStyle)
			{
				builder.Append("{Style " + _styleKey + "}");
			}
			else if (IsCurrentable && UseCurrent)
			{
				builder.Append("{Current}");
			}
			else if (UseControlStyle)
			{
				builder.Append("{ControlStyle}");
			}
			else if (Value != null)
			{
				if (Value is SolidColorBrush)
				{
					builder.Append(((SolidColorBrush)Value).ToString(prettyPrint));
				}
				else if (Value is Color)
				{
					builder.Append(((Color)Value).ToString(prettyPrint));
				}
				else if (Value is LinearGradientBrush)
				{
					builder.Append(((LinearGradientBrush)Value).ToString(prettyPrint));
				}
				else if (Value is double)
				{
					// Same fixed separator as the double parse in SetValue, so 1.5 is written as
					// 1.5 whatever the device culture.
					NumberFormatInfo provider = new NumberFormatInfo();
					provider.NumberDecimalSeparator = ".";
					builder.Append(((double)Value).ToString(provider));
				}
				else
				{
					var value = GetStringValue();
					// Backslashes are doubled before quotes are escaped, so the added escape
					// characters are not doubled again. Example: a\b'c becomes a\\b\'c inside the
					// quotes.
					if (addQuotes && !String.IsNullOrEmpty(value))
					{
						builder.Append(value.Replace("\\", "\\\\").Replace("\'", "\\\'"));
					}
					else
					{
						builder.Append(value);
					}
				}
			}
			if (addQuotes)
			{
				builder.Append('\'');
			}
		}

		/// <summary>
		/// Default text for values without a special format; derived classes can override it to
		/// change what AddString writes.
		/// </summary>
		protected virtual string GetStringValue()
		{
			return Value.ToString();
		}

		/// <summary>
		/// Always succeeds with this instance and a null message, as Eval does.
		/// </summary>
		public override bool TryEval(PritaNor.Blaise.Layout.Expressions.IContext context, PritaNor.Blaise.Layout.Expressions.PropertyEvaluator propertyEvaluator, out SimplePropertyValue result, out string message)
		{
			message = null;
			result = this;
			return true;
		}
	}
}
