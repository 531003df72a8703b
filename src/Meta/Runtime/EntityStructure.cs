namespace PritaNor.Blaise.Meta.Runtime
{
	/// <summary>
	/// Entity structures
	/// </summary>
	public enum EntityStructure
	{
		/// <summary>
		/// Stored by numeric value, so the order of these members must not change.
		/// </summary>
		Datamodel = 0,

		Library,

        /// <summary>
        /// SetupFile
        /// </summary>
        Setup
	}
}
