/*
 * A variable-text wrapper whose Role comes from a role fill collection rather than from plain
 * computed fills.
 */
using System;
using PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    internal class RoleVariableText : VariableText
    {
        private IRoleFillCollection RoleFills
        {
            get
            {
                // Views ComputedFills as IRoleFillCollection; the constructor accepts only that
                // type.
                return ComputedFills as IRoleFillCollection;
            }
        }

        internal RoleVariableText(IRoleFillCollection computedFills)
            : base(computedFills)
        { 
        
        }

        public override String Role
        {
            get
            {
                return RoleFills.Role;
            }
        }
    }
}
