namespace PritaNor.Blaise.Runtime.Configuration.DataLayer.ManagerObjects
{
    /// <summary>
    /// Gives access to the single manager the factory built.
    /// </summary>
    public interface IManagerFactory
    {
        /// <summary>
        /// Gets the InstrumentConfigurationInfo link manager.
        /// </summary>
        /// <value>The InstrumentConfigurationInfo link manager.</value>
        IInstrumentConfigurationInfoManager InstrumentConfigurationInfoManager { get; }
    }
}
