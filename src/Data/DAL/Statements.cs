/*
 * Base for every statement. It keeps the command builder given at construction and an optional
 * IDbCommand, and turns the subclass's token list into command text through that builder. The
 * SQLite update statement is also declared here.
 */
using System.Data;

namespace PritaNor.Blaise.Data.DAL
{
    /// <summary>
    /// Base class for all SQL statements
    /// </summary>
    public abstract class StatementBase
    {
        CommandBuilderBase _commandBuilder;
        IDbCommand _command;

        protected abstract TokenList GetList();

        public StatementBase(CommandBuilderBase commandBuilder)
        {
            _commandBuilder = commandBuilder;
        }

        public IDbCommand Command
        {
            get { return _command; }
            set { _command = value; }
        }
 
        /// <summary>
        /// Passes the Command property, which stays null unless it is set; the overload below takes
        /// the command directly. Each call rebuilds the token list, so later edits to clauses
        /// appear in the new text.
        /// </summary>
        public string GetCommandText()
        {
            return _commandBuilder.CreateCommandText(_command, GetList());
        }

        public string GetCommandText(IDbCommand command)
        {
            return _commandBuilder.CreateCommandText(command, GetList());
        }

        protected CommandBuilderBase CommandBuilder
        {
            get { return _commandBuilder; }
        }
    }

    public class SQLiteUpdateStatement : UpdateStatementBase
    {
        public SQLiteUpdateStatement() : base(SQLiteCommandBuilder.Value)
        {
        }
    }
}
