/*
 * Builds an "alter table … add constraint pk_<table> primary key" command as a token list. The
 * constructor creates the alter-table clause and an empty column list. Callers set the table name
 * and add key columns, and GetList joins them and adds a closing parenthesis. The SQLite subclass
 * overrides GetList to return an empty token list.
 */
using System;

namespace PritaNor.Blaise.Data.DAL
{
    /// <summary>
    /// Base class for statements that add a primary key constraint to a table.
    /// </summary>
    public abstract class AddPrimaryKeyStatementBase : DdlStatementBase
    {
        protected  ColumnsClause _primaryKeyColumnsClause;
        protected string _keyName;
        private string _addPrimaryKeyConstraintString = " add constraint pk_{0} primary key";

        internal AddPrimaryKeyStatementBase(CommandBuilderBase commandBuilder)
            : base(commandBuilder)
        {
            Ddl = new DdlClause(new Keyword("alter table "), this);
            _primaryKeyColumnsClause = new ColumnsClause(this);
        }
 
        /// <summary>
        /// KeyName reads and writes Ddl.ObjectName, which is the same value that ObjectName
        /// exposes.
        /// </summary>
        public virtual string KeyName
        {
            get { return Ddl.ObjectName; }        
            set { Ddl.ObjectName = value; }
        }

        public ColumnsClause Columns
        {
            get { return _primaryKeyColumnsClause; }
        }

        protected override TokenList GetList()
        {
            TokenList list = new TokenList();
            list.Add(Ddl);

            // Only the part after the last dot names the constraint, so "main.Orders" becomes
            // "pk_Orders".
            string[] objectNames = ObjectName.Split(new char[] { '.' });
            string objectName = objectNames[objectNames.Length - 1];
            // The 3 subtracted is the length of the "pk_" prefix. A longer name is replaced by
            // random hex from a GUID with its dashes removed, cut to MaxIdentifierSize - 4
            // characters. That needs MaxIdentifierSize - 4 to be at most 32.
            if (objectName.Length > CommandBuilder.MaxIdentifierSize - 3)
            {
                objectName = System.Guid.NewGuid().ToString().Replace("-", string.Empty).Substring(0, CommandBuilder.MaxIdentifierSize - 4);
            }

            list.Add(new Keyword(String.Format(_addPrimaryKeyConstraintString, objectName)));
            list.Add(_primaryKeyColumnsClause);
            list.Add(new Keyword(")"));
            return list;
        }
    }

    public class SQLiteAddPrimaryKeyStatement : AddPrimaryKeyStatementBase
    {
        public SQLiteAddPrimaryKeyStatement() : base(SQLiteCommandBuilder.Value)
        { }

        protected override TokenList GetList()
        {
            return new TokenList();
        }
    }
}
