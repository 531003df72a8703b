namespace PritaNor.Blaise.Data.Common.Pooling
{
    /// <summary>
    /// Members take implicit values 0, 1, 2 in declaration order, so an unset AccessMode is FIFO,
    /// and reordering changes cast values.
    /// </summary>
    public enum AccessMode
    {
        /// <summary>
        /// First In, First Out
        /// Uses QueuedPool
        /// </summary>
        FIFO,

        /// <summary>
        /// Last In, First Out
        /// Uses StackPool
        /// </summary>
        LIFO,

        /// <summary>
        /// Uses StackPool
        /// </summary>
        Circular
    }

    /// <summary>
    /// An unset LoadingMode is Eager, the zero member.
    /// </summary>
    public enum LoadingMode
    {
        /// <summary>
        /// Resources are created when the pool is created.
        /// </summary>
        Eager,

        /// <summary>
        /// Resources are created when a resource is requested.
        /// </summary>
        Lazy,

        /// <summary>
        /// Resources are created when a resource is requested until the maximum pool size is reached
        /// if no resources are available.
        /// </summary>
        LazyExpanding
    }
}
