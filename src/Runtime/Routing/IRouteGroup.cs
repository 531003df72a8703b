using System;
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Routing
    {
    public interface IRouteGroup : IDataEntryRouteItem, IDataFieldParent
        {
        /// <summary>
        /// Gets a value indicating whether this group 
        /// is leave allowed; the deepest field of 
        /// this group is not keep or block allowed.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <value><c>true</c> if leave allowed; otherwise, <c>false</c>.</value>
        Boolean IsLeaveAllowed(IRouteSettings settings);

        /// <summary>
        /// Gets a value indicating whether this instance is leaveforbidden.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <value>
        /// 	<c>true</c> if this instance is leaveforbidden; otherwise, <c>false</c>.
        /// </value>
        Boolean IsLeaveForbidden(IRouteSettings settings);
        }
    }
