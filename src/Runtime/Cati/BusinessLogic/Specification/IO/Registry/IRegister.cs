/*
 * Declares a hierarchical key/value registry with a current key that is opened, closed and
 * reported through CurrentPath, and with values typed by TBlaiseRegisterDataType. Each value type
 * is read in three forms: a plain read, an Ex form that returns success and puts the value in an
 * out parameter, and a Def form that takes a fallback. The encrypted forms add a password. Cut,
 * copy and paste, import and export, and change tracking through Changed and CancelChanges round
 * out the contract.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO.Registry
{
	/// <summary>
	/// There is one member per plain value type and an encrypted counterpart for each, plus brdKey
	/// and brdUnknown; GetDataType returns one of these.
	/// </summary>
	public enum TBlaiseRegisterDataType { brdKey, brdBoolean, brdInteger, brdString, brdBinary, brdDouble, brdEncryptedBoolean, brdEncryptedInteger, brdEncryptedString, brdEncryptedBinary, brdEncryptedDouble, brdUnknown };

	/// <summary>
	/// Ignore is zero and therefore the default.
	/// </summary>
	public enum TDuplicates { Ignore, Accept, Error };

	/// <summary>
	/// Compares two items of one TStringList by their indexes rather than by value, and returns an
	/// int.
	/// </summary>
	public delegate int TStringListSortCompare( TStringList AList, int AIndex1, int AIndex2 );

	/// <summary>
	/// These are bit flags with power-of-two values, so they combine; for example, Delimiter |
	/// QuoteChar is 3. The enum has no access modifier, so it is internal to its assembly.
	/// </summary>
	[Flags]
	enum TStringsDefined
	{
		Delimiter = 1,
		QuoteChar = 2,
		NameValueSeparator = 4
	}

	public interface IRegister
	{
		void LoadFromStream(Stream stream);

		void SaveToStream(Stream stream);
    
		void Save();
    
		void OleSave();
    
		void OleOpen( string FileName );
    
		void CancelChanges();
    
		void CloseKey();
    
		/// <summary>
		/// Key create, delete and move report their outcome as a bool.
		/// </summary>
		bool CreateKey( string Key );
    
		bool DeleteKey( string Key );
    
		bool MoveKey( string OldKey, string NewKey );
    
		bool DeleteValue( string Name );

		TBlaiseRegisterDataType GetDataType( string Name );

		void Flush();
      
		void OleFlush();

		/// <summary>
		/// Subkeys can be listed either by filling a TStrings or as an IEnumerable, optionally for
		/// a given path.
		/// </summary>
		void GetKeyNames(TStrings Strings);

		IEnumerable<String> GetKeyNames();

		IEnumerable<String> GetKeyNames(string path);

		void GetValueNames( TStrings Strings );
    
		bool HasSubKeys();
    
		bool KeyExists( string Key );
    
		/// <summary>
		/// CanCreate lets OpenKey make a key that does not exist yet.
		/// </summary>
		bool OpenKey( string Key, bool CanCreate );

		Boolean ReadBool(string Name);

		bool ReadBoolEx(string Name, out bool Value);

		bool ReadBoolDef(string Name, bool Default);

		int ReadInteger(string Name);

		bool ReadIntegerEx(string Name, out int Value);

		int ReadIntegerDef(string Name, int Default );

		string ReadString(string Name);

		bool ReadStringEx(string Name, out string Value);

		string ReadStringDef(string Name, string Default );

		/// <summary>
		/// Buffer is passed by ref, so the method may replace the array itself rather than only
		/// fill it; the return value is an int.
		/// </summary>
		int ReadBinaryData(string Name, ref byte[] Buffer, int BufSize );

		double ReadDouble(string Name);

		bool ReadDoubleEx(string Name, out double Value);

		double ReadDoubleDef(string Name, double Default );

		/// <summary>
		/// The encrypted reads mirror the plain ones with Password added last, after the out value
		/// or the default.
		/// </summary>
		bool ReadEncryptedBool(string Name, string Password);

		bool ReadEncryptedBoolEx(string Name, out bool Value, string Password);

		bool ReadEncryptedBoolDef(string Name, bool Default, string Password);

		int ReadEncryptedInteger(string Name, string Password );

		bool ReadEncryptedIntegerEx(string Name, out int Value, string Password);

		int ReadEncryptedIntegerDef(string Name, int Default, string Password);

		string ReadEncryptedString(string Name, string Password );

		bool ReadEncryptedStringEx(string Name, out string Value, string Password);

		string ReadEncryptedStringDef(string Name, string Default, string Password);

		int ReadEncryptedBinaryData(string Name, ref byte[] Buffer, int BufSize, string Password );

		double ReadEncryptedDouble(string Name, string Password );

		bool ReadEncryptedDoubleEx(string Name, out double Value, string Password);

		double ReadEncryptedDoubleDef(string Name, double Default, string Password);

		int GetDataSize(string Name);
    
		bool ValueExists(string Name );
    
		void WriteBool(string Name, Boolean Value );
    
		void WriteInteger(string Name, int Value );
    
		void WriteString(string Name, string Value);
    
		/// <summary>
		/// The binary write also takes the buffer by ref, matching the read signature.
		/// </summary>
		void WriteBinaryData(string Name, ref byte[] Buffer, int BufSize);

		void WriteDouble(string Name, Double Value );
    
		void WriteEncryptedBool(string Name, Boolean Value, string Password );
    
		void WriteEncryptedInteger(string Name, int Value, string Password);
    
		void WriteEncryptedString(string Name, string Value, string Password );
    
		void WriteEncryptedBinaryData(string Name, ref byte[] Buffer, int BufSize, string Password);

		void WriteEncryptedDouble(string Name, double Value, string Password);

		bool Up();

		bool ExportRegistry( string Key, string FileName );
    
		bool ImportRegistry( string FileName );

		/// <summary>
		/// Paste takes no argument, so what it pastes comes from an earlier cut or copy.
		/// </summary>
		bool CutKey();
    
		bool CopyKey();
    
		bool CutValue( string Value );
    
		bool CopyValue( string Value );
    
		bool Paste();

		string CurrentPath { get; }

		string Title { get; set; }

		bool Sorted { get; set; }

		bool Compressed { get; set; }

		string FileName { get; set; }

		/// <summary>
		/// Changed has only a getter here, so callers can read it but not reset it directly.
		/// </summary>
		bool Changed { get; }
	}
}
