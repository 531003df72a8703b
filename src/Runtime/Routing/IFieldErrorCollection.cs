/*
 * Read-only, indexed and enumerable collection of a field's errors, with a count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Routing
    {
    public interface IFieldErrorCollection: IEnumerable<IFieldError> 
        {
        Int32 Count { get; }
        IFieldError this[int index] { get; }
        }
    }
