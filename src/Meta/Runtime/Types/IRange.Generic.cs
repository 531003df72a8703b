using System;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// A range of values of type T; CompareTo tells whether a value lies below, within or above it.
    /// </summary>
    public interface IRange<T> : IRange, IComparable<T> where T : IComparable<T>
    {
    }
}
