using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Table row control.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class TableRowControl201603 : ControlContainer201603, ITableRowControlExplicit
    {
        #region implementation of ITableRowControlExplicit

        /// <summary>
        /// Type of control. Allows one to determine what type of object this is without actually unwrapping it.
        /// </summary>
        public override ControlKind201603 Kind => ControlKind201603.TableRowControl;

        /// <summary>
        /// Explicit height of the table row. Optional since this type of control automatically sizes each cell inside of it to the same height.
        /// </summary>
        [DataMember]
        public GridUnit RowHeight { get; set; }

        /// <summary>
        /// Determines whether this row should add to the even and odd striping of its parent, or should alternate striping based on its next sibling TableRowControl.
        /// </summary>
        [DataMember]
        public bool CombineStriping { get; set; }

        /// <summary>
        /// Children for this container control. Cannot contain additional TableRowControl or TableControl objects.
        /// </summary>
        [DataMember]
        public BaseControl201603[] Children { get; set; }

        /// <summary>
        /// Gets the children for this container control
        /// </summary>
        /// <returns>IEnumerable collection of BaseControl objects that are the children for this container.</returns>
        public System.Collections.Generic.IEnumerable<IBaseControl> GetChildren()
        {
            // Returns the array itself, so a null Children gives a null sequence.
            return Children;
        }

        /// <summary>
        /// Maximize this object by replacing any empty ArrayContainer collections to null references.
        /// </summary>
        public override void Maximize()
        {
            // The base container is maximized before the cells in this row.
            base.Maximize();

            // Children can be null after deserialization, so the loop is guarded.
            if (Children != null)
            {
                foreach (var child in Children)
                    child.Maximize();
            }

        }
        #endregion
    }
}
