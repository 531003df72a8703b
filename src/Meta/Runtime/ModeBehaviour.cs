namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Defines the investigation mode behaviour of a meta entity.
    /// </summary>
    public enum ModeBehaviour
    {
        /// <summary>
        /// no investigation modes in the meta entity.  
        /// </summary>
        NoModes,

        /// <summary>
        /// multi-mode behaviour needed to represent the investigation modes in a meta entity.
        /// </summary>
        MultiMode,

        /// <summary>
        /// single-modeinstance needed to represent the investigation modesin a meta entity.
        /// </summary>
        ModeInstance
    }
}
