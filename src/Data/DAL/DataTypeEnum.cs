using System;

namespace PritaNor.Blaise.Data.DAL
{
	/// <summary>
	/// Summary description for DataTypeEnum.
	/// </summary>
	public enum DataTypeEnum
	{
		/// <summary>
		/// Unknown 
		/// </summary>
		UNKNOWN			    = 0,
		/// <summary>
		/// Identifier
		/// </summary>
		IDENTIFIER			= 1,
		/// <summary>
		/// String
		/// </summary>
		STRING				= 2,
		/// <summary>
		/// Big Int
		/// </summary>
		BIGINT				= 3,
		/// <summary>
		/// Tiny Int
		/// </summary>
		TINYINT				= 4,
		/// <summary>
		/// Integer
		/// </summary>
		INT					= 5,
		/// <summary>
		/// Boolean
		/// </summary>
		BOOLEAN				= 6,
		/// <summary>
		/// Date
		/// </summary>
		DATE				= 7,
		/// <summary>
		/// Time
		/// </summary>
		TIME				= 8,
		/// <summary>
		/// Datetime
		/// </summary>
		DATETIME			= 9,
		/// <summary>
		/// Enumeration
		/// </summary>
		ENUMERATION			= 10,
		/// <summary>
		/// Float
		/// </summary>
		FLOAT				= 11,
		/// <summary>
		/// Memo
		/// </summary>
		MEMO				= 12,
		/// <summary>
		/// Blob
		/// </summary>
		BLOB				= 13,
		/// <summary>
		/// Unique id for Blaise IntField type variant
		/// </summary>
		GUID				= 14,
		/// <summary>
		/// Decimal
		/// </summary>
		DECIMAL				= 15,

		// The names the other parts use for the types above
		Unknown				= UNKNOWN,
		AutoIncrement		= IDENTIFIER,
		Serial				= IDENTIFIER,
		Counter				= IDENTIFIER,
		String				= STRING,
		VarChar				= STRING,
		VariableChar		= STRING,
		NVarchar			= STRING,
		Character			= STRING,
		Char				= STRING,
		Long				= BIGINT,
		Int64				= BIGINT,
		Short				= TINYINT,
		Integer				= INT,
		Int					= INT,
		Int32				= INT,
		Boolean				= BOOLEAN,
		Bool				= BOOLEAN,
		Date				= DATE,
		DateTime			= DATETIME,
		Timestamp			= DATETIME,
		TimeStamp			= DATETIME,
		Double				= FLOAT,
		Memo				= MEMO,
		Text				= MEMO,
		LongText			= MEMO,
		LargeText			= MEMO,
		NText				= MEMO,
		Blob				= BLOB,
		Binary				= BLOB,
		Byte				= BLOB,
		GuidString			= GUID,
		Decimal				= DECIMAL
	}// DataTypeEnum
}// Assembly
