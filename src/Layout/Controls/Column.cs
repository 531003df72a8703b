/*
 * Represents one grid column whose width is a GridUnit property that may also hold a conditional
 * value or an expression. Width is read and written as a string through ValueAsString, which is
 * the serialized Width attribute and is also used by ColumnConverter. Equality compares widths
 * only. Clone copies the context, parameter values and width into a new column. DesiredWidth,
 * ActualWidth and ContainsPlaceholder are not serialized.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    [TypeConverter(typeof(ColumnConverter))]
    public class Column : ParameterValuesContextPropertiesObject, ICloneable
    {
        #region Initialization

        internal const string WidthName = "Width";


        /// <summary>
        /// Creates a column with undefined width.
        /// </summary>
        public Column()
        {
            // Sets the width by parsing the string through Width.SetValue.
            ValueAsString = "";
        }

        /// <summary>
        /// Creates a column with specified width.
        /// </summary>
        /// <param name="value"></param>
        public Column(string value)
        {
            ValueAsString = value;
        }

        /// <summary>
        /// Creates a column with specified width.
        /// </summary>
        /// <param name="width"></param>
        public Column(GridUnit width)
        {
            Width.SetTypedExplicit(width);
        }

        /// <summary>
        /// Creates a column with specified width.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="unitType"></param>
        public Column(int value, GridUnitType unitType)
        {
            Width.SetTypedExplicit(new GridUnit(value, unitType));
        }

        protected override void InitProperties()
        {
            base.InitProperties();
            // Width defaults to a default-constructed GridUnit and allows both expressions and
            // conditional values.
            this.AddProperty(Column.WidthName, new Property<GridUnit>(new GridUnit()) { IsStyleable = false, IsConditionalValueAllowed = true, IsExpressionAllowed = true });
        }

        #endregion Initialization
        #region Properties

        public Property<GridUnit> Width
        {
            get { return GetProperty(Column.WidthName, true) as Property<GridUnit>; }
        }

        [XmlIgnore]
        public int DesiredWidth { get; set; }

        [XmlIgnore]
        public int ActualWidth { get; set; }

        [XmlIgnore]
        public bool ContainsPlaceholder { get; set; }

        /// <summary>
        /// IsGenerated is written to XML only when true.
        /// </summary>
        [XmlAttribute]
        public bool IsGenerated { get; set; }

        public bool ShouldSerializeIsGenerated()
        {
            return IsGenerated;
        }

       
        #endregion Properties
        #region Overrides / Overloads

        /// <summary>
        /// The casts to object keep these operators from calling themselves. Two nulls are equal
        /// and one null alone is not; otherwise the two Width properties are compared.
        /// </summary>
        public static bool operator ==(Column column1, Column column2)
        {
            if ((object)column1 != null && (object)column2 != null)
                return column1.Width == column2.Width;
            return (object)column1 == null && (object)column2 == null;
        }

        /// <summary>
        /// A non-Column object falls back to base equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Column)
                return this == (Column)obj;
            return base.Equals(obj);
        }

        public static bool operator !=(Column column1, Column column2)
        {
            if ((object)column1 != null && (object)column2 != null)
                return column1.Width != column2.Width;
            return (object)column1 != null || (object)column2 != null;
        }

        [XmlAttribute(AttributeName = Column.WidthName)]
        public string ValueAsString
        {
            get { return this.ToString(); }
            set { this.Width.SetValue(value); }
        }

        /// <summary>
        /// Written when the width uses a conditional value or an expression, or when the GridUnit
        /// itself asks to be written.
        /// </summary>
        public bool ShouldSerializeValueAsString()
        {
            return this.Width.UseConditionalValue ||
                   this.Width.UseExpression ||
                   this.Width.TypedValue.ShouldSerializeValueAsString();
        }

        public override string ToString()
        {
            return this.Width.ToString();
        }
        #endregion

        #region ICloneable Members

        public void CopyTo(Column target)
        {
            // A null target is ignored.
            if (target == null)
                return;
            this.ParameterValues.CopyTo(target.ParameterValues);
            this.Width.CopyTo(target.Width, false);
        }

        /// <summary>
        /// TypeContextProvider is copied before CopyTo, which then copies the parameter values and
        /// width. DesiredWidth, ActualWidth, ContainsPlaceholder and IsGenerated are not copied.
        /// </summary>
        public object Clone()
        {
            Column column = new Column();
            column.TypeContextProvider = this.TypeContextProvider;
            this.CopyTo(column);
            return column;
        }

        #endregion
    }
}
