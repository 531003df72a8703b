namespace PritaNor.Blaise.Data.GeneralDataInterface
{
	/// <summary>
	/// The application type.
	/// </summary>
	public enum ApplicationTypeEnum
	{
		/// <summary>
		/// The session.
		/// </summary>
		Session = 0,

		/// <summary>
		/// The audit trail.
		/// </summary>
		AuditTrail = 1,

		/// <summary>
		/// The cati.
		/// </summary>
		Cati = 2,

		/// <summary>
		/// The unknown.
		/// </summary>
		Unknown = 3,
	}
}
