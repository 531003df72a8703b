using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Control that organizes data into a tabular form.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public class TableControl201606 : ControlContainer201606, ITableControl
    {
        #region implementation of ITableControl

        /// <summary>
        /// Type of control. Allows one to determine what type of object this is without actually unwrapping it.
        /// </summary>
        [DataMember]
        public override ControlKind201606 Kind
        {
            // The kind is fixed by the class, and the empty setter lets the serializer write and
            // read this member without changing it.
            get => ControlKind201606.TableControl;
            set { }
        }

        /// <summary>
        /// Grid units for the columns of the table.
        /// </summary>
        [DataMember]
        public GridUnit[] Columns { get; set; }

        /// <summary>
        /// Children for table control. Can only contain TableRowControl objects.
        /// </summary>
        [DataMember]
        public TableRowControl201606[] Children { get; set; }

        /// <summary>
        /// The background color for all rows that are even (not zero indexed).
        /// </summary>
        [DataMember]
        public Color EvenRowColor { get; set; }

        /// <summary>
        /// The background color for all rows that are odd (not zero indexed).
        /// </summary>
        [DataMember]
        public Color OddRowColor { get; set; }

        /// <summary>
        /// Gets the children for this container control
        /// </summary>
        /// <returns>IEnumerable collection of BaseControl objects that are the children for this container.</returns>
        public System.Collections.Generic.IEnumerable<ITableRowControl> GetChildren()
        {
            // Returns the array itself, so a null Children gives a null sequence rather than an
            // empty one.
            return Children;
        }

        /// <summary>
        /// Maximize this object by replacing any empty ArrayContainer collections to null references.
        /// </summary>
        public override void Maximize()
        {
            // The base container is maximized before its rows are visited.
            base.Maximize();

            // Children can be null after deserialization, so the loop is guarded.
            if (Children != null)
            {
                foreach (var child in Children)
                    child.Maximize();
            }

        }
        #endregion

        #region Implementation of IHasBorderColorDefined

        /// <inheritdoc />
        public bool BorderColorDefined(out Color borderColor)
        {
            // From this version on, table styling is held in named computable properties instead
            // of typed members, so each check looks up the property by name.
            borderColor = null;
            var colorProperty = GetProperty("BorderColor");
            // A missing property, or one whose value is not a color value, counts as undefined and
            // leaves borderColor null.
            if (colorProperty != null)
            {
                var colorPropertyValue = colorProperty.Value as ColorPropertyValue201606;
                if (colorPropertyValue != null)
                {
                    borderColor = colorPropertyValue.Value;
                    return borderColor != null;
                }
            }

            return false;
        }
        #endregion

        #region Implementation of IHasBorderWidthDefined

        /// <inheritdoc />
        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            // The out value is null unless a ThicknessPropertyValue201606 with a non-null value is
            // found under "BorderWidth".
            borderWidth = null;
            var widthProperty = GetProperty("BorderWidth");
            if (widthProperty != null)
            {
                var widthPropertyValue = widthProperty.Value as ThicknessPropertyValue201606;
                if (widthPropertyValue != null)
                {
                    borderWidth = widthPropertyValue.Value;
                    return borderWidth != null;
                }
            }

            return false;
        }
        #endregion

        #region Implementation of IHasGridLinesDefined
        /// <inheritdoc />
        public bool GridLinesDefined(out GridType gridLines)
        {
            // Unlike the 2016/03 contract, the grid line style is only defined when a
            // GridTypePropertyValue201606 is stored, so the default value on a false result does
            // not mean it was set.
            gridLines = default(GridType);
            var gridLinesProperty = GetProperty("GridLines");
            if (gridLinesProperty != null)
            {
                var gridLinesPropertyValue = gridLinesProperty.Value as GridTypePropertyValue201606;
                if (gridLinesPropertyValue != null)
                {
                    gridLines = gridLinesPropertyValue.Value;
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region Implementation of IHasGridLineColorDefined

        /// <inheritdoc />
        public bool GridLineColorDefined(out Color color)
        {
            // The lookup is by the name "GridLineColor", and a value of any other property-value
            // type is treated as not defined.
            color = null;
            var colorProperty = GetProperty("GridLineColor");
            if (colorProperty != null)
            {
                var colorPropertyValue = colorProperty.Value as ColorPropertyValue201606;
                if (colorPropertyValue != null)
                {
                    color = colorPropertyValue.Value;
                    return color != null;
                }
            }

            return false;
        }
        #endregion

        #region Implementation of IHasGridLineWidthDefined

        /// <inheritdoc />
        public bool GridLineWidthDefined(out int width)
        {
            // Width 0 is returned with false when the property is missing, so callers must use the
            // result flag rather than the width to tell "unset" from "zero".
            width = 0;
            var widthProperty = GetProperty("GridLineWidth");
            if (widthProperty != null)
            {
                var widthPropertyValue = widthProperty.Value as IntegerPropertyValue201606;
                if (widthPropertyValue != null)
                {
                    width = widthPropertyValue.Value;
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
