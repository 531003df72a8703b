using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using BaseEngineDataContractControlsColor = global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;

    using BaseEngineDataContractControlsGridUnit = global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridUnit;

    using BaseEngineDataContractControlsTableRowControl = global::PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ITableRowControl;

    /// <summary>
    /// Columns holds one GridUnit per column; null means every column is sized automatically, so
    /// code reading it must handle null before indexing.
    /// </summary>
    public interface ITableControl : IControlContainer, IBaseControl, IHasBackgroundDefined, IHasBorderColorDefined, IHasBorderWidthDefined, IHasGridLinesDefined, IHasStriping {

        /// <summary>
        /// <para>
        /// Define the width of every column. <br />
        /// This property is read/write.
        /// </para> <de>
        /// <para>
        /// <value>null</value> (Nothing in Visual Basic) indicates that all columns should be sized automatically.
        /// </para></de>
        /// </summary>
        BaseEngineDataContractControlsGridUnit[] Columns {
            // Assigning null resets all columns to automatic sizing rather than clearing the
            // table.
            get;
            set;
        }

        /// <summary>
        /// <para>
        /// Collection of rows added to the table.
        /// </para></de>
        new IEnumerable<BaseEngineDataContractControlsTableRowControl> GetChildren();
    }

    /// <summary>
    /// Any control may sit in a row, including spacer, skip and placeholder controls; each control
    /// decides for itself whether it may be added.
    /// </summary>
    public interface ITableRowControl : IControlContainer, IBaseControl, IHasBackgroundDefined {

        /// <summary>
        /// <para>
        /// The row height used for this row. <br />
        /// This property is read/write.
        /// </para>
        /// </summary>
        BaseEngineDataContractControlsGridUnit RowHeight {
            // RowHeight applies to this row only and is separate from the table's Columns widths.
            get;
            set;
        }

        /// <summary>
        /// <para>
        /// Collection of controls inside of the table row control. All spacer controls are included. In case of
        /// a Reasons table row, also skip controls, as well as placeholder controls are included in the collection.
        /// </para>
        /// <para>
        /// While most control types are not allowed in table rows, there is no predefined set of allowed controls.
        /// Every control uses its own rules to determine, whether it can be added to a table row control.
        /// </para></de>
        new IEnumerable<IBaseControl> GetChildren();

        /// <summary>
        /// <para>
        /// Specifies whether the odd rows in table get alternative striping color. Combined with the Striping of the parent. <br />
        /// This property is read/write.
        /// <para>
        /// <value>True</value> if row stripes alternatively, along with its container; <value>False</value> if row does not change stripes, disregard container striping. 
        /// </para></value>
        /// </para>
        /// </summary>
        bool CombineStriping {
            // When true, this row's striping combines with the parent table's; when false, the row
            // ignores the container's striping.
            get;
            set;
        }
    }

}
