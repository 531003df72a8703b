using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Represents a <see cref="IGrid">control</see> that contains other controls in 
    /// a grid structure.
    /// </summary>
    /// <remarks>
    /// This control has been replaced by <see cref="Grid5"/>.
    /// </remarks>
    [DataContract(Namespace = NamespaceUri.Name201403)]
    public class Grid4 : ControlContainer4, IGridExplicit
    {
        ///<inheritdoc />
        public override ControlKind4 Kind { get { return ControlKind4.Grid; } }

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
        public BaseControl4[] Children { get; set; }

        /// <summary>
        /// Returns the <see cref="IBaseControl">controls</see> in this 
        /// <see cref="IControlContainer">control container</see>.
        /// </summary>
        /// <returns><c>Children</c></returns>
        public IEnumerable<IBaseControl> GetChildren() { return Children; }
    }
}
