/*
 * Event data that carries one generated parameter in a settable property.
 */
using System;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    class ParameterEventArgs : EventArgs
    {
        public GeneratedParameter Parameter { get; set; }
    }
}
