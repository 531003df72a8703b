/*
 * Defines the typed values a registry key can hold. Each class sets its own Kind code in the
 * constructor, from 1 for boolean up to 10 for encrypted double, and when only a TValue is at hand
 * that byte is what tells the types apart. Plain kinds store the value directly. The encrypted
 * kinds store raw bytes, and the string and binary forms keep a separate Len. Kind 0 is left for
 * TKey.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO.Registry
{
    using System;

    /// <summary>
    /// Top level abstract value class. All descending classes are the actual values.
    /// </summary>
    public class TValue
    {
        public string Name;
        /// <summary>
        /// Type code that TKey.ToString reads; only the subclass constructors set it, so a bare
        /// TValue keeps 0.
        /// </summary>
        public byte Kind;
        /// <summary>
        /// Subclasses that do not override this, such as the binary and encrypted kinds, fall back
        /// to this form, which omits the value.
        /// </summary>
        public override string ToString()
        {
            return String.Format("Name: {0}, Kind: {1}", Name, Kind.ToString());
        }
    }

    public class TBooleanValue : TValue
    {
        public bool Value;

        public TBooleanValue(string AName)
            : base()
        {
            Name = AName;
            Kind = 1;
            Value = false;
        }
        public override string ToString()
        {
            return String.Format("Name: {0}, Kind: {1}, Value: {2}", Name, Kind.ToString(), Value.ToString());
        }
    }

    public class TIntegerValue : TValue
    {
        public int Value;

        public TIntegerValue(string AName)
            : base()
        {
            Name = AName;
            Kind = 2;
            Value = 0;
        }
        public override string ToString()
        {
            return String.Format("Name: {0}, Kind: {1}, Value: {2}", Name, Kind.ToString(), Value.ToString());
        }

    }

    public class TStringValue : TValue
    {
        public String Value;

        public TStringValue(string AName)
            : base()
        {
            Name = AName;
            Kind = 3;
            Value = "";
        }
        public override string ToString()
        {
            return String.Format("Name: {0}, Kind: {1}, Value: {2}", Name, Kind.ToString(), Value.ToString());
        }


    }

    public class TBinaryDataValue : TValue
    {
        /// <summary>
        /// Starts as null with Len 0; Len is a separate field and is not derived from the array
        /// here.
        /// </summary>
        public Byte[]? Value;
        public int Len;

        public TBinaryDataValue(string AName)
            : base()
        {
            Name = AName;
            Kind = 4;
            Value = null;
            Len = 0;
        }
    }

    public class TDoubleValue : TValue
    {
        public Double Value;

        public TDoubleValue(string AName)
            : base()
        {
            Name = AName;
            Kind = 5;
            Value = 0.0;
        }
        public override string ToString()
        {
            return String.Format("Name: {0}, Kind: {1}, Value: {2}", Name, Kind.ToString(), Value.ToString());
        }
    }

    /// <summary>
    /// A single byte stands for the encrypted boolean, where the plain kind uses bool.
    /// </summary>
    public class TEncryptedBooleanValue : TValue
    {
        public byte Value;

        public TEncryptedBooleanValue(string AName)
            : base()
        {
            Name = AName;
            Kind = 6;
            Value = 0;
        }

    }

    public class TEncryptedIntegerValue : TValue
    {
        public Byte[] Value;

        public TEncryptedIntegerValue(string AName)
            : base()
        {
            Name = AName;
            Kind = 7;
            // Four bytes, the size of an int, hold the encrypted integer.
            Value = new Byte[4];
            for (int i = 0; i < 3; i++)
                Value[i] = 0;
        }
    }

    /// <summary>
    /// The byte array stays null until bytes are assigned, and Len is tracked apart from it.
    /// </summary>
    public class TEncryptedStringValue : TValue
    {
        public int Len;
        public Byte[] Value;

        public TEncryptedStringValue(string AName)
            : base()
        {
            Name = AName;
            Kind = 8;
            Len = 0;
            Value = null;
        }
    }

    public class TEncryptedBinaryDataValue : TValue
    {
        public int Len;
        public Byte[] Value;

        public TEncryptedBinaryDataValue(string AName)
            : base()
        {
            Name = AName;
            Kind = 9;
            Len = 0;
            Value = null;
        }
    }

    public class TEncryptedDoubleValue : TValue
    {
        public Byte[] Value;

        public TEncryptedDoubleValue(string AName)
            : base()
        {
            Name = AName;
            Kind = 10;
            // Eight bytes, the size of a double, hold the encrypted value.
            Value = new Byte[8];
            for (int i = 0; i < 8; i++)
                Value[i] = 0;
        }
    }

}
