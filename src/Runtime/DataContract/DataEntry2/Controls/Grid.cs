using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Represents a <see cref="IGrid">control</see> that contains other controls in 
    /// a grid structure.
    /// </summary>
    /// <remarks>
    /// This control has been replaced by <see cref="Grid2"/>.
    /// </remarks>
    [DataContract(Namespace = NamespaceUri.Name201303)]
    public class Grid : ControlContainer, IGridExplicit
    {
        ///<inheritdoc />
        [DataMember]
        public override ControlKind Kind { get { return ControlKind.Grid; } set{} }

        /// <summary>
        /// Get or sets the <c>Columns</c> for this <see cref="IGrid">control</see>.
        /// </summary>
        [DataMember]
        public GridUnit[] Columns { get; set; }

        /// <summary>
        /// Get or sets the <c>Rows</c> for this <see cref="IGrid">control</see>.
        /// </summary>
        [DataMember]
        public GridUnit[] Rows { get; set; }

        /// <summary>
        /// Get or sets the <c>Children</c> for this <see cref="IControlContainer">control container</see>.
        /// </summary>
        [DataMember]
        public BaseControl[] Children { get; set; }

        /// <summary>
        /// Returns the <see cref="IBaseControl">controls</see> in this 
        /// <see cref="IControlContainer">control container</see>.
        /// </summary>
        /// <returns><c>Children</c></returns>
        public IEnumerable<IBaseControl> GetChildren() { return Children; }
    }
}
