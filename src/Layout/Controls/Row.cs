/*
 * A grid row whose main state is a Height property of type GridUnit. Height accepts conditional
 * values and expressions, and it is written to XML as the Height attribute through the string form
 * in ValueAsString. RowConverter builds rows from strings through the string constructor. The
 * equality operators compare the Height property objects by reference, not their values.
 * DesiredHeight, ActualHeight and ContainsPlaceholder are runtime values kept out of XML, and
 * Clone copies Height and the parameter values into a new row that shares this row's type context
 * provider.
 */
namespace PritaNor.Blaise.Layout.Controls
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using PritaNor.Blaise.Layout.Types;

    #endregion

    [TypeConverter(typeof(RowConverter))]
    public class Row : PritaNor.Blaise.Layout.Controls.ParameterValuesContextPropertiesObject, ICloneable
    {
        internal const string HeightName = "Height";
        
        #region Constructors and Destructors

        public Row() 
        {
            // This sets Height from an empty string through the same parsing path the string
            // constructor uses.
            ValueAsString = "";
        }

        public Row(string value)
        {
            ValueAsString = value;
        }

        public Row(GridUnit height)
        {
            // The height is stored as an explicit value, not as a string to parse.
            Height.SetTypedExplicit(height);
        }

        public Row(int value, GridUnitType unitType)
        {
            Height.SetTypedExplicit(new GridUnit(value, unitType));
        }
        #endregion

        #region Overrides

        protected override void InitProperties()
        {
            base.InitProperties();

            // Because Height allows conditional values and expressions,
            // ShouldSerializeValueAsString checks for both before it checks the plain value.
            this.AddProperty(HeightName, new Property<GridUnit>(new GridUnit()) { IsStyleable = false, IsConditionalValueAllowed = true, IsExpressionAllowed = true });
        }

        #endregion

        #region Public Properties

        public Property<GridUnit> Height
        {
            get
            {
                return this.GetProperty(HeightName, true) as Property<GridUnit>;
            }
        }

        [XmlIgnore]
        public int DesiredHeight { get; set; }

        [XmlIgnore]
        public int ActualHeight { get; set; }

        [XmlIgnore]
        public bool ContainsPlaceholder { get; set; }

        [XmlAttribute]
        public bool IsGenerated { get; set; }

        public bool ShouldSerializeIsGenerated()
        {
            return IsGenerated;
        }

        public static bool operator ==(Row row1, Row row2)
        {
            // The Height objects are compared by reference, so two rows whose distinct Height
            // properties hold equal values compare unequal.
            if ((object)row1 != null && (object)row2 != null)
            {
                return (object)row1.Height == (object)row2.Height;
            }
            else
            {
                // Two null rows are equal. One null row and one that is not null are unequal.
                return (object)row1 == null && (object)row2 == null;
            }
        }

        public static bool operator !=(Row row1, Row row2)
        {
            if ((object)row1 != null && (object)row2 != null)
            {
                return (object)row1.Height != (object)row2.Height;
            }
            else
            {
                // This mirrors operator ==: the result is true when exactly one side is null.
                return (object)row1 != null || (object)row2 != null;
            }
        }

        public override bool Equals(object obj)
        {
            // Objects that are not rows fall back to the base comparison.
            if (obj is Row) return this == (Row) obj;
            
            return base.Equals(obj);
        }

        #endregion

        #region For stream I/O

        [XmlAttribute(AttributeName="Height")]
        public string ValueAsString
        {
            get
            {
                return this.ToString();
            }
            set
            {
                Height.SetValue(value);
            }
        }

        public bool ShouldSerializeValueAsString()
        {
            // The attribute is written when Height uses a conditional value or an expression, or
            // when the GridUnit itself asks to be written.
            return Height.UseConditionalValue || Height.UseExpression || Height.TypedValue.ShouldSerializeValueAsString();
        }

        #endregion For stream I/O

        #region Methods
        public override string ToString()
        {
            return this.Height.ToString();
        }

        public void CopyTo(Row target)
        {
            // A null target is ignored and nothing is copied.
            if (target == null)
            {
                return;
            }

            Height.CopyTo(target.Height, false);
            this.ParameterValues.CopyTo(target.ParameterValues);
        }

        public object Clone()
        {
            // The new row gets this row's type context provider before CopyTo runs, so the copy
            // shares that provider.
            Row row = new Row(){TypeContextProvider = this.TypeContextProvider};
            this.CopyTo(row);
            return row;
        }
        #endregion
    }
}
