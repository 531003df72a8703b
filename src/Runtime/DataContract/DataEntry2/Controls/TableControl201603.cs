using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Control that organizes data into a tabular form.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class TableControl201603 : ControlContainer201603, ITableControlExplicit
    {
        #region implementation of ITableControlExplicit

        /// <summary>
        /// Type of control. Allows one to determine what type of object this is without actually unwrapping it.
        /// </summary>
        public override ControlKind201603 Kind => ControlKind201603.TableControl;

        /// <summary>
        /// Grid units for the columns of the table.
        /// </summary>
        [DataMember]
        public GridUnit[] Columns { get; set; }

        /// <summary>
        /// Children for table control. Can only contain TableRowControl objects.
        /// </summary>
        [DataMember]
        public TableRowControl201603[] Children { get; set; }

        /// <summary>
        /// Width of the border for the table.
        /// </summary>
        [DataMember]
        public Thickness BorderWidth { get; set; }

        /// <summary>
        /// Color of the border around the table.
        /// </summary>
        [DataMember]
        public Color BorderColor { get; set; }

        /// <summary>
        /// Defines how grid lines will be drawn for the table.
        /// </summary>
        [DataMember]
        public GridType GridLines { get; set; }

        /// <summary>
        /// The color that should be used for drawing the grid lines for the table.
        /// </summary>
        [DataMember]
        public Color GridLineColor { get; set; }

        /// <summary>
        /// The width of the grid lines.
        /// </summary>
        [DataMember]
        public int GridLineWidth { get; set; }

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
            // empty one, and callers can change the rows.
            return Children;
        }

        /// <summary>
        /// Maximize this object by replacing any empty ArrayContainer collections to null references.
        /// </summary>
        public override void Maximize()
        {
            // The base container is maximized before the rows, so its own collections are restored
            // before any child is visited.
            base.Maximize();

            // Children is optional in the serialized form and can be null after deserialization,
            // so the loop is guarded.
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
            // In this version the border color is a plain data member, so being defined just means
            // it was present in the serialized form.
            borderColor = BorderColor;
            // A null Color means the member was absent, and the caller then falls back to its own
            // default.
            return borderColor != null;
        }
        #endregion

        #region Implementation of IHasBorderWidthDefined

        /// <inheritdoc />
        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            borderWidth = BorderWidth;
            return borderWidth != null;
        }
        #endregion

        #region Implementation of IHasGridLinesDefined
        /// <inheritdoc />
        public bool GridLinesDefined(out GridType gridLines)
        {
            // GridType is a value type here, so it always has a value (its default when the member
            // was absent), and this method always reports it as defined.
            gridLines = GridLines;
            return true;
        }
        #endregion

        #region Implementation of IHasGridLineColorDefined

        /// <inheritdoc />
        public bool GridLineColorDefined(out Color color)
        {
            color = GridLineColor;
            return color != null;
        }
        #endregion

        #region Implementation of IHasGridLineWidthDefined

        /// <inheritdoc />
        public bool GridLineWidthDefined(out int width)
        {
            // An int member cannot be absent, so a missing value reads as 0 and still counts as
            // defined.
            width = GridLineWidth;
            return true;
        }
        #endregion
    }
}
