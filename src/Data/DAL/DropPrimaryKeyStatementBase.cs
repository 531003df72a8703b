/*
 * Builds "alter table <table> drop constraint pk_<table>", using the same pk_ prefix as the
 * add-primary-key statement. The SQLite subclass overrides GetList to return an empty token list.
 */
using System;

namespace PritaNor.Blaise.Data.DAL
{
    /// <summary>
    /// Base class for statements that drop a primary key constraint from a table.
    /// </summary>
    public abstract class DropPrimaryKeyStatementBase : DdlStatementBase
    {
        protected string _dropPrimaryKeyConstraint;

        internal DropPrimaryKeyStatementBase(CommandBuilderBase commandBuilder)
            : base(commandBuilder)
        {
            Ddl = new DdlClause(new Keyword("alter table "), this);
            _dropPrimaryKeyConstraint = " drop constraint pk_{0}";
        }
        
        protected override TokenList GetList()
        {
            TokenList list = new TokenList();
            list.Add(Ddl);

            // Only the part after the last dot is used, so "main.Orders" gives " drop constraint
            // pk_Orders". The name is used at whatever length it has.
            string[] objectNames = ObjectName.Split(new char[] { '.' });
            string objectName = objectNames[objectNames .Length - 1];

            list.Add(new Keyword(String.Format(_dropPrimaryKeyConstraint, objectName)));
            return list;
        }
    }

    public class SQLiteDropPrimaryKeyStatement : DropPrimaryKeyStatementBase
    {
        public SQLiteDropPrimaryKeyStatement() : base(SQLiteCommandBuilder.Value)
        { }

        protected override TokenList GetList()
        {
            return new TokenList();
        }
    }
}
