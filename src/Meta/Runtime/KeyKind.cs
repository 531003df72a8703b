namespace PritaNor.Blaise.Meta.Runtime
{
	/// <summary>
	/// The values are powers of two, so the kinds can be combined as bits.
	/// </summary>
	public enum KeyKind
	{
		/// <summary>
		/// The primary key.
		/// </summary>
		Primary=1,

		/// <summary>
		/// A secondary key.
		/// </summary>
		Secondary=2,
		
		/// <summary>
		/// A trigram key.
		/// </summary>
		Trigram=4,

		/// <summary>
		/// Marks that no key is present.
		/// </summary>
		NoKey=8,

		// Kinds the data provider (Data.Provider) tells apart from the ones above
		FormID = 16,
		Keyset = 32,

		// Kinds Shared.App's Upload and Download leave out of the key fields
		Guidkey = 64,
		Index = 128,
		AutoAudit = 256
	}
}
