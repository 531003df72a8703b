using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// Names that the parser gives the functions it reads through their own keywords.
	/// </summary>
	public static class TailorUtil
	{
		public const string SUBSTRING = "SUBSTRING";

		public const string LEFT = "Left";

		public const string RIGHT = "Right";
	}
}
