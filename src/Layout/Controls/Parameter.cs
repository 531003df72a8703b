/*
 * Describes one template parameter as a set of named, validated properties and resolves what it
 * points at. With source Form, Column or Row, the parameter names a control inside the parent
 * template, and for Column or Row an index as well. It also names a property on that control,
 * column or row, which GetProperty looks up. With source Style it instead carries its own type
 * name and default value, and CreateProperty builds a fresh property from them. The validation
 * predicates read the parent template and the current Source, and string-valued XmlAttribute
 * wrappers paired with ShouldSerialize methods decide which values are written to XML.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Actions;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// A parameter is a template parameter
    /// </summary>
    public class Parameter : PropertiesObject, ICloneable
    {
        /// <summary>
        /// Keys under which InitProperties registers each property and GetProperty looks it up; the
        /// same strings name the XML attributes.
        /// </summary>
        internal const string NameName = "Name";
        internal const string ControlNameName = "ControlName";
        internal const string PropertyNameName = "PropertyName";
        internal const string SourceName = "Source";
        internal const string IndexName = "Index";
        internal const string TypeNameName = "TypeName";
        internal const string DefaultValueName = "DefaultValue";
        internal const string ShowInLayoutDesignerName = "ShowInLayoutDesigner";

        /// <summary>
        /// Create a parameter
        /// </summary>
        public Parameter() {}

        /// <summary>
        /// Create a parameter
        /// </summary>
        public Parameter(Template parent, string parameterName, string controlName, string propertyName)
        {
            // The template is attached before the names are stored so the name checks can consult
            // it; at this point the control and property names are still empty, so the Parent
            // setter re-applies nothing.
            Parent = parent;
            NameProperty = parameterName;
            ControlNameProperty = controlName;
            PropertyNameProperty = propertyName;
        }


        /// <summary>
        /// Initialize the properties of this parameter
        /// </summary>
        protected override void InitProperties()
        {
            // Every property added below is non-styleable, allows no conditional values and is not
            // parameterizable; each predicate property is checked by an IsValid method of this
            // class, and those methods read the current template and Source.
            base.InitProperties();
            AddProperty(NameName, new PredicateProperty<string>(name => IsValidName(name), "") { IsStyleable = false, IsConditionalValueAllowed = false, IsParameterizable = false });
            // Form is the default source, which is why ShouldSerializeSourceProperty leaves it out
            // of the XML.
            AddProperty(SourceName, new Property<ParameterSource>(ParameterSource.Form) { IsStyleable = false, IsConditionalValueAllowed = false, IsParameterizable = false });
            AddProperty(ControlNameName, new PredicateProperty<string>(name => IsValidControlName(name), "") { IsStyleable = false, IsConditionalValueAllowed = false, IsParameterizable = false });
            AddProperty(PropertyNameName, new PredicateProperty<string>(name => IsValidPropertyName(name), "") { IsStyleable = false, IsConditionalValueAllowed = false, IsParameterizable = false });
            // Index defaults to 0, a value IsValidIndex always accepts.
            AddProperty(IndexName, new PredicateProperty<int>(index => IsValidIndex(index), 0) { IsStyleable = false, IsConditionalValueAllowed = false, IsParameterizable = false });
            AddProperty(TypeNameName, new PredicateProperty<string>(name => IsValidTypeName(name), "") { IsStyleable = false, IsConditionalValueAllowed = false, IsParameterizable = false });
            AddProperty(DefaultValueName, new PredicateProperty<string>(value => IsValidDefaultValue(value), "") { IsStyleable = false, IsConditionalValueAllowed = false, IsParameterizable = false });
            // Defaults to true; ShouldSerializeShowInLayoutDesignerProperty writes it only when it
            // differs from the default.
            AddProperty(ShowInLayoutDesignerName, new Property<bool>(true) { IsStyleable = false, IsConditionalValueAllowed = false, IsParameterizable = false });
        }

        /// <summary>
        /// Gets the name property 
        /// </summary>
        public Property<string> Name { get { return GetProperty(NameName, true) as Property<string>; } }
        [XmlAttribute(AttributeName = NameName)]
        public string NameProperty { get { return Name.TypedValue; } set { Name.SetTypedExplicit(value); } }
        public string GetName()
        {
            return NameProperty;
        }
        /// <summary>
        /// A name must be non-empty; while no template is attached any non-empty name passes,
        /// otherwise the decision is left to the template's Parameters value.
        /// </summary>
        internal bool IsValidName(string name)
        {
            if (string.IsNullOrEmpty(name)) return false;
            if (_template == null) return true;
            return _template.Parameters.TypedValue.IsValidName(name);
        }


        /// <summary>
        /// Gets the source property
        /// </summary>
        public Property<ParameterSource> Source { get { return GetProperty(SourceName, true) as Property<ParameterSource>; } }
        [XmlAttribute(AttributeName = SourceName)]
        public string SourceProperty { get { return Source.ToString(); } set { Source.SetValue(value); } }
        public bool ShouldSerializeSourceProperty()
        {
            return Source.TypedValue != ParameterSource.Form;
        }


        /// <summary>
        /// Gets the control name property 
        /// </summary>
        public Property<string> ControlName { get { return GetProperty(ControlNameName, true) as Property<string>; } }
        [XmlAttribute(AttributeName = ControlNameName)]
        public string ControlNameProperty { get { return ControlName.TypedValue; } set { ControlName.SetTypedExplicit(value); } }
        /// <summary>
        /// The control name is written only when it is non-empty.
        /// </summary>
        public bool ShouldSerializeControlNameProperty()
        {
            return UsesControl;
        }
        /// <summary>
        /// Null is rejected, but an empty name, a missing template or a template with no items
        /// passes, since there is nothing to check against. A non-empty name must match a control
        /// in the template, and for Column or Row sources that control must be a Grid, TableControl
        /// or TableRowControl.
        /// </summary>
        internal bool IsValidControlName(string name)
        {
            if (name == null) return false;
            if (string.IsNullOrEmpty(name) || _template == null || _template.Items.Count == 0) return true;

            BaseControl c = _template.Items.GetControlByName(name);

            if (c == null) return false;

            switch (Source.TypedValue)
            {
                case ParameterSource.Column: return c.Kind == ControlKind.Grid || c.Kind == ControlKind.TableControl || c.Kind == ControlKind.TableRowControl;
                case ParameterSource.Row: return c.Kind == ControlKind.Grid || c.Kind == ControlKind.TableControl || c.Kind == ControlKind.TableRowControl;
                default: return true;
            }
        }
        /// <summary>
        /// Looks the control up by name in the template's items; returns null when there is no
        /// template or no control name.
        /// </summary>
        public BaseControl GetControl()
        {
            if (_template != null && UsesControl)
            {
                return _template.Items.GetControlByName(ControlName.TypedValue);
            }
            return null;
        }
        public string GetControlName()
        {
            return ControlNameProperty;
        }


        /// <summary>
        /// Gets the index property
        /// </summary>
        public Property<int> Index { get { return GetProperty(IndexName, true) as Property<int>; } }
        [XmlAttribute(AttributeName = IndexName)]
        public string IndexProperty { get { return Index.ToString(); } set { Index.SetValue(value); } }
        /// <summary>
        /// Written only for sources other than Form and Style and only when positive, so an index
        /// of 0 stays implicit.
        /// </summary>
        public bool ShouldSerializeIndexProperty()
        {
            return (Source.TypedValue != ParameterSource.Form && Source.TypedValue != ParameterSource.Style && Index.TypedValue > 0);
        }
        /// <summary>
        /// Negative indexes fail, while 0, a missing template or an empty template always pass. For
        /// a Column source the index must be below the column count of the named TableControl,
        /// TableRowControl or Grid, or of the template when no control is named. For a Row source
        /// only a Grid or the template supplies rows. Example: Column source on a Grid with
        /// ColumnCount 3 accepts 2 and rejects 3. Any other source or control kind rejects a
        /// positive index.
        /// </summary>
        internal bool IsValidIndex(int index)
        {
            if (index < 0) return false;
            if (index == 0 || _template == null || _template.Items.Count == 0) return true;
            switch (Source.TypedValue)
            {
                case ParameterSource.Column:
                    if (UsesControl)
                    {
                        BaseControl c = GetControl();
                        if (c is TableControl)
                        {
                            TableControl tc = c as TableControl;
                            return (index < tc.ColumnCount);
                        }
                        else if (c is TableRowControl)
                        {
                            TableRowControl tc = c as TableRowControl;
                            return (index < tc.ColumnCount);
                        }
                        else if (c is Grid)
                        {
                            Grid gc = c as Grid;
                            return (index < gc.ColumnCount);
                        }
                        return false;
                    }
                    return (index < _template.ColumnCount);
                case ParameterSource.Row:
                    if (UsesControl)
                    {
                        BaseControl c = GetControl();
                        if (c is Grid)
                        {
                            Grid gc = c as Grid;
                            return (index < gc.RowCount);
                        }
                        return false;
                    }
                    return (index < _template.RowCount);
            }
            return false;
        }
        /// <summary>
        /// True when a control name is set; decides whether column, row and property lookups go
        /// through a control or through the template itself.
        /// </summary>
        internal bool UsesControl
        {
            get
            {
                return !string.IsNullOrEmpty(ControlName.TypedValue);
            }
        }

        /// <summary>
        /// Returns null unless the source is Column and a template is attached; with no control
        /// name the column comes from the template, otherwise from the named Grid, TableControl or
        /// TableRowControl, and other control kinds give null.
        /// </summary>
        public Column GetColumn(BaseControl control)
        {
            if (Source.TypedValue == ParameterSource.Column && _template != null)
            {
                if (UsesControl)
                {
                    PropertiesAndEventsObject obj = GetControl();
                    if (obj is Grid)
                    {
                        return (obj as Grid).GetColumn(Index.TypedValue);
                    }
                    else if (obj is TableControl)
                    {
                        return (obj as TableControl).GetColumn(Index.TypedValue);
                    }
                    else if (obj is TableRowControl)
                    {
                        // A TableRowControl whose parent is a TableRow takes its column from the
                        // TableControl above that row; otherwise the row control's own column is
                        // used.
                        TableRowControl tc = obj as TableRowControl;
                        VirtualControl tv = LayoutObjectUtils.GetParentPropertiesAndEventsObject(tc) as VirtualControl;
                        if (tv is TableRow)
                        {
                            TableControl bc = LayoutObjectUtils.GetParentPropertiesAndEventsObject(tv) as TableControl;
                            return bc.GetColumn(Index.TypedValue);
                        }
                        return tc.GetColumn(Index.TypedValue);
                    }
                }
                else
                {
                    return _template.GetColumn(Index.TypedValue);
                }
            }
            return null;
        }
        /// <summary>
        /// Works like GetColumn for the Row source, but only a Grid or the template itself can
        /// supply a row, so other controls give null.
        /// </summary>
        public Row GetRow(BaseControl control)
        {
            if (Source.TypedValue == ParameterSource.Row && _template != null)
            {
                if (UsesControl)
                {
                    PropertiesAndEventsObject obj = GetControl();
                    if (obj is Grid)
                    {
                        return (obj as Grid).GetRow(Index.TypedValue);
                    }
                }
                else
                {
                    return _template.GetRow(Index.TypedValue);
                }
            }
            return null;
        }


        /// <summary>
        /// Gets the property name property 
        /// </summary>
        public Property<string> PropertyName { get { return GetProperty(PropertyNameName, true) as Property<string>; } }
        [XmlAttribute(AttributeName = PropertyNameName)]
        public string PropertyNameProperty { get { return PropertyName.TypedValue; } set { PropertyName.SetTypedExplicit(value); } }
        /// <summary>
        /// Style parameters have no target property, so the property name is left out of the XML
        /// for them.
        /// </summary>
        public bool ShouldSerializePropertyNameProperty()
        {
            return Source.TypedValue != ParameterSource.Style;
        }
        /// <summary>
        /// Null fails, and an empty name, a missing template or an empty template passes. A named
        /// control must exist. Form then needs that control to have the property, while Column and
        /// Row need the resolved column or row to have it. Any other source, such as Style, rejects
        /// a non-empty name.
        /// </summary>
        internal bool IsValidPropertyName(string name)
        {
            if (name == null) return false;
            if (string.IsNullOrEmpty(name) || _template == null || _template.Items.Count == 0) return true;

            BaseControl c = null;
            if (!string.IsNullOrEmpty(ControlName.TypedValue))
            {
                c = GetControl();
                if (c == null) return false;
            }

            switch (Source.TypedValue)
            {
                case ParameterSource.Form: return c != null && c.HasProperty(name);
                case ParameterSource.Column:
                    {
                        Column cc = GetColumn(c);
                        return cc != null && cc.HasProperty(name);
                    }
                case ParameterSource.Row:
                    {
                        Row cr = GetRow(c);
                        return cr != null && cr.HasProperty(name);
                    }
            }
            return false;
        }
        /// <summary>
        /// Resolves the target property along the same path IsValidPropertyName checks, returning
        /// null when any link is missing. With clone set, the control is copied with Clone(false)
        /// before the lookup, so for a Form source the property returned belongs to the copy. A
        /// Style parameter without a property name gets a fresh property from CreateProperty, while
        /// one that has a property name gets null.
        /// </summary>
        public Property GetProperty(bool clone = false)
        {
            if (!string.IsNullOrEmpty(PropertyName.TypedValue))
            {
                BaseControl c = null;
                if (!string.IsNullOrEmpty(ControlName.TypedValue))
                {
                    c = GetControl();
                    if (c == null) return null;
                    if (clone)
                    {
                        c = c.Clone(false) as BaseControl;
                    }
                }

                switch (Source.TypedValue)
                {
                    case ParameterSource.Form:
                        {
                            if (c != null)
                            {
                                return c.GetProperty(PropertyName.TypedValue, true);
                            }
                            break;
                        }
                    case ParameterSource.Column:
                        {
                            Column cc = GetColumn(c);
                            if (cc != null)
                            {
                                return cc.GetProperty(PropertyName.TypedValue, true);
                            }
                            break;
                        }
                    case ParameterSource.Row:
                        {
                            Row cr = GetRow(c);
                            if (cr != null)
                            {
                                return cr.GetProperty(PropertyName.TypedValue, true);
                            }
                            break;
                        }
                }
            }
            else if (Source.TypedValue == ParameterSource.Style)
            {
                return CreateProperty();
            }
            return null;
        }
        public string GetPropertyName()
        {
            return PropertyName.TypedValue;
        }


        /// <summary>
        /// Gets the type name property 
        /// </summary>
        public Property<string> TypeName { get { return GetProperty(TypeNameName, true) as Property<string>; } }
        [XmlAttribute(AttributeName = TypeNameName)]
        public string TypeNameProperty
        {
            // For Style the stored type name is returned. Other sources derive it from the target
            // property's ValueType, shortened by Style.GetShortTypeName, and any failure yields an
            // empty string. The derived value is never serialized, since
            // ShouldSerializeTypeNameProperty requires the Style source.
            get
            {
                ParameterSource ps = Source.TypedValue;
                if (ps == ParameterSource.Style)
                {
                    return TypeName.TypedValue;
                }
                else
                {
                    try
                    {
                        // Called without cloning, so the live target property is read.
                        Property p = GetProperty();
                        if (p != null)
                        {
                            Type type = p.ValueType;
                            if (type != null)
                            {
                                return Style.GetShortTypeName(type.ToString());
                            }
                        }
                    }
                    catch {}
                    return string.Empty;
                }
            }
            set
            {
                TypeName.SetTypedExplicit(value);
            }
        }
        public bool ShouldSerializeTypeNameProperty()
        {
            return (Source.TypedValue == ParameterSource.Style && !string.IsNullOrEmpty(TypeNameProperty));
        }
        /// <summary>
        /// Empty is allowed for every source except Style. A non-empty name must resolve through
        /// Style.GetFullTypeName and Style.GetType to bool, int or string; names that fail to
        /// resolve, throw or give any other type are rejected.
        /// </summary>
        internal bool IsValidTypeName(string name)
        {
            if (name == null) return false;
            if (string.IsNullOrEmpty(name)) return (Source.TypedValue != ParameterSource.Style);
            try
            {
                Type t = Style.GetType(Style.GetFullTypeName(name));
                if (t != null)
                {
                    return (t == typeof(bool) || t == typeof(int) || t == typeof(string));
                }
            }
            catch {}
            return false;
        }
        /// <summary>
        /// Resolves the stored type name whatever the source; an empty name gives null.
        /// </summary>
        public Type GetParameterType()
        {
            if (!string.IsNullOrEmpty(TypeName.TypedValue))
            {
                return Style.GetType(Style.GetFullTypeName(TypeName.TypedValue));
            }
            return null;
        }


        /// <summary>
        /// Gets the default value property 
        /// </summary>
        public Property<string> DefaultValue { get { return GetProperty(DefaultValueName, true) as Property<string>; } }
        [XmlAttribute(AttributeName = DefaultValueName)]
        public string DefaultValueProperty
        {
            // Mirrors TypeNameProperty: Style returns the stored text, and other sources return
            // the target property's current value as text, or empty when it cannot be found.
            get
            {
                ParameterSource ps = Source.TypedValue;
                if (ps == ParameterSource.Style)
                {
                    return DefaultValue.TypedValue;
                }
                else
                {
                    try
                    {
                        Property p = GetProperty();
                        if (p != null)
                        {
                            return p.ToString();
                        }
                    }
                    catch {}
                    return string.Empty;
                }
            }
            set
            {
                DefaultValue.SetTypedExplicit(value);
            }
        }
        public bool ShouldSerializeDefaultValueProperty()
        {
            return (Source.TypedValue == ParameterSource.Style && !string.IsNullOrEmpty(DefaultValueProperty));
        }
        /// <summary>
        /// Outside Style, or while no type name is set, only an empty value is valid, so TypeName
        /// has to be stored before DefaultValue. For a string type any text passes; other types
        /// need non-empty text that their TypeConverter turns into a non-null value. Example: with
        /// type int, "12" passes, "abc" throws in the converter and fails, and the empty string is
        /// rejected.
        /// </summary>
        internal bool IsValidDefaultValue(string name)
        {
            if (name == null) return false;
            if (Source.TypedValue != ParameterSource.Style || string.IsNullOrEmpty(TypeName.TypedValue))
            {
                return string.IsNullOrEmpty(name);
            }
            Type type = GetParameterType();
            if (type != null)
            {
                if (type == typeof(string))
                {
                    return true;
                }
                try
                {
                    if (!string.IsNullOrEmpty(name))
                    {
                        TypeConverter tc = TypeDescriptor.GetConverter(type);
                        object value = tc.ConvertFromString(name);
                        return (value != null);
                    }
                }
                catch {}
            }
            return false;
        }
        /// <summary>
        /// Returns the raw text for a string type and converts non-empty text through
        /// Style.CreateStyleObject for other types; a missing type, empty text or a failed
        /// conversion gives null.
        /// </summary>
        public object GetDefaultValue()
        {
            Type type = GetParameterType();
            if (type != null)
            {
                if (type == typeof(string))
                {
                    return DefaultValue.TypedValue;
                }
                else if (!string.IsNullOrEmpty(DefaultValue.TypedValue))
                {
                    try
                    {
                        return Style.CreateStyleObject(type, DefaultValue.TypedValue);
                    }
                    catch {}
                }
            }
            return null;
        }
        /// <summary>
        /// Builds a standalone property for a Style parameter: bool, int, string and double get a
        /// typed property, and any other or unresolved type gives null. The new property takes the
        /// parameter's name, allows expressions, is not styleable, and is seeded from the default
        /// value text when that is set.
        /// </summary>
        public Property CreateProperty()
        {
            Property p = null;
            try
            {
                Type type = GetParameterType();
                if (type == typeof(bool))
                {
                    p = new Property<bool>();
                }
                else if (type == typeof(int))
                {
                    p = new Property<int>();
                }
                else if (type == typeof(string))
                {
                    // The string property starts empty and is allowed to stay empty.
                    p = new Property<string>(string.Empty) { IsEmptyAllowed = true };
                }
                else if (type == typeof(double))
                {
                    p = new Property<double>();
                }
            }
            catch {}

            if (p != null)
            {
                p.Name = Name.TypedValue;
                p.IsExpressionAllowed = true;
                p.IsStyleable = false;
                if (!string.IsNullOrEmpty(DefaultValue.TypedValue))
                {
                    p.SetValue(DefaultValue.TypedValue);
                }
            }

            return p;
        }


        /// <summary>
        /// Indicates whether the parameter should be shown in the layout designer
        /// </summary>
        [Description("A value indicating whether this parameter should be shown in the layout designer")]
        public Property<bool> ShowInLayoutDesigner { get { return GetProperty(ShowInLayoutDesignerName, true) as Property<bool>; } }
        [XmlAttribute(AttributeName = ShowInLayoutDesignerName)]
        public string ShowInLayoutDesignerProperty { get { return ShowInLayoutDesigner.ToString(); } set { ShowInLayoutDesigner.SetValue(value); } }
        public virtual bool ShouldSerializeShowInLayoutDesignerProperty()
        {
            return !ShowInLayoutDesigner.HasDefaultValue;
        }
        public bool GetShowInLayoutDesigner()
        {
            return ShowInLayoutDesigner.TypedValue;
        }


        /// <summary>
        /// Get the definition of the column/row this parameter is relevant to 
        /// </summary>
        public string ColumnRowName
        {
            get
            {
                // Gives labels such as "Column " followed by the index text; other sources give an
                // empty string.
                switch (Source.TypedValue)
                {
                    case ParameterSource.Column: return "Column " + Index.ToString();
                    case ParameterSource.Row: return "Row " + Index.ToString();
                    default: return string.Empty;
                }
            }
        }


        /// <summary>
        /// Gets or sets the parent
        /// </summary>
        [XmlIgnore]
        public Template Parent
        {
            get
            {
                return _template;
            }
            // After the template changes, non-empty control and property names are re-applied
            // through their explicit setters, so they are stored again with the new template in
            // place.
            set
            {
                _template = value;

                if (!string.IsNullOrEmpty(ControlName.TypedValue))
                {
                    ControlNameProperty = ControlName.TypedValue;
                }
                if (!string.IsNullOrEmpty(PropertyName.TypedValue))
                {
                    PropertyNameProperty = PropertyName.TypedValue;
                }
            }
        }
        /// <summary>
        /// Parent template. While it is null, the checks that consult it accept any non-empty name
        /// or non-negative index, and control, column and row lookups return null.
        /// </summary>
        private Template _template;


        /// <summary>
        /// Create a deep copy of this parameter
        /// </summary>
        public object Clone()
        {
            // The copy shares the template reference but assigns _template directly, so the Parent
            // setter's re-application does not run. Source is copied before the control name and
            // index, and TypeName before DefaultValue, because the checks for the later values
            // read the earlier ones.
            Parameter p = new Parameter();
            p._template = _template;
            p.Name.TypedValue = Name.TypedValue;
            p.Source.TypedValue = Source.TypedValue;
            p.ControlName.TypedValue = ControlName.TypedValue;
            p.Index.TypedValue = Index.TypedValue;
            p.PropertyName.TypedValue = PropertyName.TypedValue;
            p.TypeName.TypedValue = TypeName.TypedValue;
            p.DefaultValue.TypedValue = DefaultValue.TypedValue;
            p.ShowInLayoutDesigner.TypedValue = ShowInLayoutDesigner.TypedValue;
            return p;
        }
    }
}
