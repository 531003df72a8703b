/*
 * Holds a byte array together with an optional form ID and exposes both read-only through
 * IDataStream.
 */
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Data.Provider
{
    public class DataStream : IDataStream 
    {
        private byte [] _value;

        private int? _formID;

        /// <summary>
        /// Leaves FormID null.
        /// </summary>
        public DataStream(byte[] value) : this(value, null) { }

        public DataStream(byte[] value, int? formID)
        {
            this._value = value;
            this._formID = formID;
        }

        public byte [] Value { get { return this._value; } }
        public int? FormID { get { return this._formID; } }
    }
}
