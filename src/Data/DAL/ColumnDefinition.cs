/*
 * Describes a table column: its data type, optional size and decimal count, optional name and a
 * NoCase flag. The constructors chain, each adding one more argument. As an IToken it returns no
 * list, so it contributes no sub-tokens of its own.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    public class ColumnDefinition : IToken
    {
        DataTypeEnum _dataType;
        /// <summary>
        /// -1 marks size and decimals as not given; only the constructors that take them overwrite
        /// it.
        /// </summary>
        int _size = -1;
        int _decimals = -1;
        bool _noCase;

        string _columnName;

        public ColumnDefinition(DataTypeEnum dataType)
        {
            _dataType = dataType;
        }

        public ColumnDefinition(DataTypeEnum dataType, int size) : this(dataType)
        {
            _size = size;
        }

        public ColumnDefinition(DataTypeEnum dataType, int size, int decimals) : this(dataType, size)
        {
            _decimals = decimals;
        }

        public ColumnDefinition(DataTypeEnum dataType, int size, int decimals, string columnName) : this(dataType, size, decimals)
        {
            _columnName = columnName;
        }

        public DataTypeEnum DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }

        public int Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public int Decimals
        {
            get { return _decimals; }
            set { _decimals = value; }
        }

        public string ColumnName
        {
            get { return _columnName; }
            set { _columnName = value; }
        }

        public bool NoCase
        {
            get { return _noCase; }
            set { _noCase = value; }
        }

        /// <summary>
        /// Produces "type;size;decimals;", so a type T with size 10 and no decimals gives
        /// "T;10;-1;". ColumnName and NoCase are not included, so definitions that differ only in
        /// those print the same.
        /// </summary>
        public override string ToString()
        {
            return _dataType.ToString() + ";" + _size.ToString() + ";" + _decimals.ToString() + ";";
        }

        protected TokenList List
        {
            get { return null; }
        }

        TokenList IToken.GetList()
        {
            return null;
        }
    }
}
