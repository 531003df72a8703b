/*
 * Describes one user-defined property of a layout element: its name, value type, kind, tag and
 * text, kept as XML attributes, and optionally bound to a live Property object. CreateProperty
 * builds a typed Property for the value type, and InitProperty then pushes the stored text into it
 * and binds it. After binding, Value, ValueTypeName and ValueType read through the bound property
 * instead of the stored strings. ToString writes the definition in a parenthesised text form that
 * CustomPropertyDefinitionCollection joins into a list. The ISystemText members expose Value as
 * the key and SystemText as the text.
 */
using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Types {
	public class CustomPropertyDefinition: ISystemText {
		/// <summary>
		/// Null until InitProperty binds a property; while it is null, the getters fall back to the
		/// stored strings.
		/// </summary>
		private Property _property;

		public CustomPropertyDefinition()
			:this(typeof(string)){
		}

		/// <summary>
		/// ValueType is stored only as a short name in ValueTypeName, and the Type is resolved back
		/// from that name on each read until a property is bound.
		/// </summary>
		public CustomPropertyDefinition(Type valueType) {
			ValueType=valueType;
			_kind=CustomPropertyKind.Unspecified;
		}

		string _name;
		[XmlAttribute]
		public string Name {
			get {
				return _name;
			}
			// Null, empty or unchanged names are ignored without error. When the bound property's
			// type context is a PropertiesObject that already has a property by the new name, the
			// setter throws and the old name stays.
			set {
				if (!String.IsNullOrEmpty(value) && value!=_name) {
					var typecontext=_property == null ? null : _property.TypeContextProvider as PropertiesObject;
					if (typecontext!=null && typecontext.HasProperty(value)) {
						throw new ArgumentException(String.Format("A property with Name {0} already exists", value));
					} else {
						_name=value;
					}
				}
			}
		}

		string _value;
		[XmlAttribute]
		public string Value {
			// Once bound, the property's current string form wins over the stored _value, so edits
			// made through the property show up here.
			get {
				if (_property != null) {
					return _property.ToString();
				}
				return _value;
			}
			// The text is stored even when bound, so the stored copy stays in step with what was
			// pushed into the property.
			set {
				_value=value;
				if (_property != null) {
					_property.SetValue(value);
				}
			}
		}

		CustomPropertyKind _kind;
		[XmlAttribute]
		public CustomPropertyKind Kind {
			// Kind only matters for string properties. For any other value type it reads as
			// Unspecified whatever was stored; for example, Kind set to Font with ValueType double
			// reads back as Unspecified.
			get {
				if (ValueType==typeof(string)) {
					return _kind;
				}
				return CustomPropertyKind.Unspecified;
			}
			set {
				_kind=value;
			}
		}

		/// <summary>
		/// XmlSerializer calls a ShouldSerialize method by convention, so the Kind attribute is
		/// left out whenever Kind reads as Unspecified.
		/// </summary>
		public bool ShouldSerializeKind() {
			return Kind!=CustomPropertyKind.Unspecified;
		}

		[XmlAttribute]
		public string Tag { get; set; }

		string _valueTypeName;
		[XmlAttribute(AttributeName="Type")]
		public string ValueTypeName {
			// When bound, the name is rebuilt from the property's actual type rather than taken
			// from the stored string.
			get {
				if (this._property!=null) {
					return Style.GetShortTypeName(this._property.ValueType.ToString());
				}
				return _valueTypeName;
			}
			set {
				_valueTypeName=value;
			}
		}

		[XmlIgnore]
		public Type ValueType {
			// Resolves from the bound property first, then from ValueTypeName through Style's
			// full-name lookup; returns null if neither gives a type.
			get {
				if (_property!=null) {
					return _property.ValueType;
				}
				if (!String.IsNullOrEmpty(this.ValueTypeName)) {
					return Style.GetType(Style.GetFullTypeName(this.ValueTypeName));
				}
				return null;
			}
			set {
				// Null clears the name to empty, which makes the getter return null.
				if (value!=null) {
					ValueTypeName=Style.GetShortTypeName(value.ToString());
				} else {
					ValueTypeName=String.Empty;
				}
			}
		}

		[XmlAttribute]
		public string SystemText { get; set; }

		[XmlAttribute]
		public string RootID { get; set; }

		[XmlIgnore]
		public StyleableFontDefinition FontDefinition {
			get {
				FontNameProperty fontnameProperty=this.FontNameProperty;
				if (fontnameProperty!=null) {
					return fontnameProperty.FontDefinition;
				}
				return null;
			}
		}

		[XmlIgnore]
		public string CombinedFontName {
			get {
				FontNameProperty fontnameProperty=this.FontNameProperty;
				if (fontnameProperty!=null) {
					return fontnameProperty.CombinedFontName;
				}
				return null;
			}
		}

		/// <summary>
		/// Non-null only when Kind is Font and the bound property is a FontNameProperty, as
		/// CreateProperty makes for that case; FontDefinition and CombinedFontName return null
		/// otherwise.
		/// </summary>
		private FontNameProperty FontNameProperty {
			get {
				if (this.Kind==CustomPropertyKind.Font) {
					return this.Property as FontNameProperty;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns null unless this is a bound string property. The list holds every simple value
		/// in the value tree, with the then-branch before the else-branch. For example, a
		/// conditional whose then-value is A and whose else-value is another conditional of B and C
		/// yields A, B, C.
		/// </summary>
		public System.Collections.Generic.IEnumerable<SimplePropertyValue<string>> GetStringPropertyValues() {
			if ((this.ValueType==typeof(string))
				&& (this.Property!=null)) {
				var list=new System.Collections.Generic.List<SimplePropertyValue<string>>();
				AddPropertyValues(list, this.Property.PropertyValue);
				return list;
			}
			return null;
		}

		/// <summary>
		/// Recursion ends at simple values; values of any other type, including null, add nothing.
		/// </summary>
		private static void AddPropertyValues(System.Collections.Generic.List<SimplePropertyValue<string>> target, PropertyValue value) {
			var simplevalue=value as SimplePropertyValue<string>;
			if (simplevalue != null) {
				target.Add(simplevalue);
				return;
			}
			var predicatevalue=value as ConditionalPropertyValue<string>;
			if (predicatevalue != null) {
				AddPropertyValues(target, predicatevalue.ThenValue);
				AddPropertyValues(target, predicatevalue.ElseValue);
			}
		}

		/// <summary>
		/// The stored Value must be read before _property is assigned, because once bound Value
		/// reads the property instead and would return the new property's own content. Empty text
		/// leaves the property's default in place.
		/// </summary>
		public void InitProperty(Property property) {
			property.IsEmptyAllowed=true;
			property.IsExpressionAllowed = true;
			if (!String.IsNullOrEmpty(this.Value)) {
				property.SetValue(this.Value);
			}
			_property=property;
		}

		public Property Property {
			get {
				return this._property;
			}
		}

		/// <summary>
		/// Each supported value type gets a styleable Property with a fixed default. Strings are
		/// split by Kind: Font gets a FontNameProperty, while Audio, Video, Document, Image, Text
		/// and Control get a non-styleable property with the matching drop-down editor. Unspecified
		/// leaves a plain string property with its default settings. Any other type, or a null
		/// type, returns null.
		/// </summary>
		public Property CreateProperty() {
			if (ValueType==typeof(bool)) {
				return new Property<bool>() { IsStyleable=true };
			} else if (ValueType==typeof(Brush)) {
				return new Property<Brush>(SolidColorBrush.TransparentBrush) { IsStyleable=true };
			} else if (ValueType == typeof(Cardinal)) {
				return new Property<Cardinal>(new Cardinal(0)) { IsStyleable = true };
			} else if (ValueType==typeof(Color)) {
				return new Property<Color>(Colors.Black) { IsStyleable=true };
			} else if (ValueType==typeof(CornerRadius)) {
				return new Property<CornerRadius>(new CornerRadius(0)) { IsStyleable=true };
			} else if (ValueType==typeof(double)) {
				return new Property<double>(0d) { IsStyleable=true };
			} else if (ValueType==typeof(GridType)) {
				return new Property<GridType>(GridType.None) { IsStyleable=true };
			} else if (ValueType==typeof(HorizontalAlignment)) {
				return new Property<HorizontalAlignment>(HorizontalAlignment.Left) { IsStyleable=true };
			} else if (ValueType==typeof(int)) {
				return new Property<int>(0) { IsStyleable=true };
			} else if (ValueType == typeof(LineStyle)) {
				return new Property<LineStyle>(LineStyle.Solid) { IsStyleable = true };
			} else if (ValueType == typeof(Orientation)) {
				return new Property<Orientation>(Orientation.Horizontal) { IsStyleable = true };
			} else if (ValueType==typeof(ScrollBarVisibility)) {
				return new Property<ScrollBarVisibility>(ScrollBarVisibility.Auto) { IsStyleable=true };
			} else if (ValueType==typeof(string)) {
				if (Kind==CustomPropertyKind.Font) {
					return new FontNameProperty(string.Empty);
				} else {
					Property property=new Property<string>(string.Empty);
					switch (Kind) {
						case CustomPropertyKind.Audio:
							property.IsStyleable=false;
							property.PropertyEditor=PropertyEditor.AudioSourceDropDown;
							break;
						case CustomPropertyKind.Video:
							property.IsStyleable=false;
							property.PropertyEditor=PropertyEditor.VideoSourceDropDown;
							break;
						case CustomPropertyKind.Document:
							property.IsStyleable = false;
							property.PropertyEditor=PropertyEditor.DocumentSourceDropDown;
							break;
						case CustomPropertyKind.Image:
							property.IsStyleable=false;
							property.PropertyEditor=PropertyEditor.ImageSourceDropDown;
							break;
						case CustomPropertyKind.Text:
							property.IsStyleable = false;
							property.PropertyEditor = PropertyEditor.TextDropDown;
							break;
						case CustomPropertyKind.Font:
							property.IsStyleable=false;
							property.PropertyEditor=PropertyEditor.FontDefinitionDropDown;
							break;
						case CustomPropertyKind.Control:
							property.IsStyleable=false;
							property.PropertyEditor=PropertyEditor.ControlDropDown;
							break;
					}
					return property;
				}
			} else if (ValueType==typeof(Thickness)) {
				return new Property<Thickness>(new Thickness(0)) { IsStyleable=true };
			} else if (ValueType==typeof(TickPlacement)) {
				return new Property<TickPlacement>(TickPlacement.None) { IsStyleable=true };
			} else if (ValueType==typeof(Unit)) {
				return new Property<Unit>(Unit.Auto()) { IsStyleable=true };
			} else if (ValueType == typeof(VerticalAlignment)) {
				return new Property<VerticalAlignment>(VerticalAlignment.Top) { IsStyleable = true };
			} else if (ValueType == typeof(Visibility)) {
				return new Property<Visibility>(Visibility.Visible) { IsStyleable = true };
			}
			return null;
		}

		/// <summary>
		/// Copies the descriptive fields but not RootID or the property binding, so other stays
		/// unbound. Value is read through the getter, so a bound property's current text is what
		/// gets copied.
		/// </summary>
		public void CopyTo(CustomPropertyDefinition other) {
			other.Name=this.Name;
			other.ValueType=this.ValueType;
			other.Kind=this.Kind;
			other.Tag=this.Tag;
			other.Value=this.Value;
			other.SystemText=this.SystemText;
		}

		/// <summary>
		/// Builds (Name,Type,Value,'Tag'), then adds ,Kind when Kind is set, plus ,RootID for
		/// Control or a quoted ,SystemText for Text. For example, Name Caption, Tag t, Kind Text
		/// and SystemText Hi give (Caption,&lt;type&gt;,&lt;value&gt;,'t',Text,'Hi').
		/// </summary>
		public override string ToString() {
			string prefix=String.Empty;
			string value=this.Value;
			if (Kind != CustomPropertyKind.Unspecified) {
				prefix=String.Format(",{0}", this.Kind);
				switch (Kind) {
					case CustomPropertyKind.Control:
						if (!String.IsNullOrEmpty(this.RootID)) {
							prefix+=String.Format(",{0}", this.RootID);
						}
						break;
					case CustomPropertyKind.Text:
						if (!String.IsNullOrEmpty(this.SystemText)) {
							prefix+=String.Format(",{0}", SetQuotes(this.SystemText));
						}
						break;
				}
			}
			// Values of properties flagged UseExplicit are quoted and escaped; all other values
			// are written raw.
			if ((this.Property!=null) && (this.Property.UseExplicit)) {
				value=SetQuotes(this.Value);
			}
			return String.Format("({0},{1},{2},'{3}'{4})", this.Name, this.ValueTypeName, value, this.Tag, prefix);
		}

		/// <summary>
		/// Backslashes are doubled before quotes are escaped, so the backslash added for a quote is
		/// not doubled again: a'b\c becomes 'a\'b\\c'.
		/// </summary>
		public static string SetQuotes(string value) {
			return "'"+value.Replace("\\", "\\\\").Replace("'", "\\'")+"'";
		}

		#region ISystemText Members
		/// <summary>
		/// Lookups keyed by this entry use the value text; Language is always empty and Text maps
		/// to SystemText.
		/// </summary>
		public string Key {
			get {
				return Value;
			}
		}

		public string Language {
			get {
				return string.Empty;
			}
		}

		public string Text {
			get {
				return this.SystemText;
			}
		}

		public void SetText(string content) {
			this.SystemText = content;
		}
		#endregion
	}
}
