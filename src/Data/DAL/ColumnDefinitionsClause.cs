/*
 * Builds the column list of a table definition. Each call appends a name, its definition and an
 * optional not-null marker, with commas between columns. It rejects a name that was already used
 * and notes whether any column has the IDENTIFIER data type.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    #region ColumnDefinitionsClause

    public class ColumnDefinitionsClause : ClauseBase
    {
        bool _hasIdentifierColumn;

        /// <summary>
        /// Keyed without regard to case, so Id and ID count as the same column.
        /// </summary>
        Dictionary<string, ColumnDefinition> _columnNames = new Dictionary<string, ColumnDefinition>(StringComparer.OrdinalIgnoreCase);

        internal ColumnDefinitionsClause(StatementBase statement)
            : base(new Keyword("(\r\n"), statement)
        {
        }

        public bool HasIdentifierColumn
        {
            get
            {
                return _hasIdentifierColumn;
            }
        }

        /// <summary>
        /// Example: Add("Id", d1, false) then Add("Name", d2) gives the prefix, Id, d1, not null, a
        /// comma and newline, Name, d2. A duplicate name throws ArgumentException before anything
        /// is appended.
        /// </summary>
        public ColumnDefinitionsClause Add(string columnName, ColumnDefinition columnDefinition, bool nullable = true)
        {
            if (!_columnNames.ContainsKey(columnName))
            {
                if (!this.Empty)
                {
                    this.List.Add(new Keyword(",\r\n"));
                }
                this.Empty = false;
                this.List.Add(new Identifier(columnName));
                this.List.Add(columnDefinition);
                if (!nullable)
                {
                    this.List.Add(new Keyword(" not null"));
                }
                _columnNames.Add(columnName, columnDefinition);
                // Once set, this flag stays true; nothing in the class clears it.
                if (columnDefinition.DataType == DataTypeEnum.IDENTIFIER)
                {
                    _hasIdentifierColumn = true;
                }
            }
            else
                throw new ArgumentException(String.Format("Column {0} has already been defined.", columnName));

            return this;
        }
    }

    #endregion
}
