namespace PritaNor.Blaise.Data.GeneralDataInterface
{
	/// <summary>
	/// The message type.
	/// </summary>
	public enum MessageType
	{
		/// <summary>
		/// The info.
		/// </summary>
		Info = 0,

		/// <summary>
		/// The warning.
		/// </summary>
		Warning = 1,

		/// <summary>
		/// The error.
		/// </summary>
		Error = 2,
	}
}
