/*
 * Describes one SQL dialect and turns built statements into command text. Derived builders supply
 * the dialect's limits, formats and feature flags and construct the statement objects; they may
 * also override the defaults for quoting, parameter markers, row limits and string functions.
 * Rendering starts in CreateCommandText, which walks a statement's top-level tokens through
 * AppendToken. That method descends into any token that exposes a sub-list and hands leaf tokens
 * to the typed Append overloads, which all write into one shared StringBuilder. The IDbCommand is
 * passed along every call so overrides can act on it, and FinalHook runs once after all tokens are
 * written.
 */
using System;
using System.Data;
using System.Text;

namespace PritaNor.Blaise.Data.DAL
{
    public abstract class CommandBuilderBase
    {
        #region constants

        // constants 
        private const string EOSCHARACTER = ";"; //end of statement
        private const string PARAMETERSTRING = "?"; //in parameterized commands, this is used as the parameter indicator
        public const int GUID_SIZE = 24;

        #endregion

        #region enums

        /// <summary>
        /// The value a builder returns from RowLimitType says which of these forms it uses to limit
        /// rows.
        /// </summary>
        public enum RowLimitTypeEnum
        {
            None,
            Top,
            Limit,
            RowNum
        }

        /// <summary>
        /// Sequence has the value 1 and UseSequence is an alias for it, so the two compare equal
        /// and parse to the same value; SetByApplication is pinned to 2 so it stays distinct.
        /// </summary>
        public enum IDGenerationTypeEnum
        {
            AutoNumberColumn,
            Sequence,
            UseSequence = Sequence, // the name DaybatchFile uses

            // Kinds the data provider (Data.Provider) tells apart from the ones above
            SetByApplication = 2
        }

        #endregion

        #region abstract

        /// <summary>
        /// The dialect limits, formats and flags that follow must be supplied by every concrete
        /// builder; nothing in this class reads them.
        /// </summary>
        public abstract int MaxIdentifierSize { get; }

        public abstract int MaxStringColumnSize { get; }

        public abstract int MaxTableColumns { get; }

        public abstract string TimeFormatString { get; }

        public abstract bool SupportsVersioning { get; }

        public abstract string VersionStampFormat { get; }

        public abstract string VersionStampSelectFormat { get; }

        public abstract string VersionStampWriteFormat { get; }

        public abstract bool SupportsRecordStreams { get; }

        public abstract bool SupportsCatalogs { get; }

        public abstract bool SupportsSchemas { get; }

        public abstract string SysdateString { get; }

        public abstract string SelectSysdate { get; }

        public abstract bool SQLGrouping { get; }

        public abstract string SQLGroupBegin { get; }

        public abstract string SQLGroupEnd { get; }

        public abstract string CommentCharacters { get; }

        #endregion

        #region Main command Creators

        /// <summary>
        /// Factory methods for the dialect's statement objects; each concrete builder returns its
        /// own subclass of the matching base type.
        /// </summary>
        public abstract AddPrimaryKeyStatementBase CreateAddPrimaryKey();

        public abstract DropPrimaryKeyStatementBase CreateDropPrimaryKey();

        public abstract SelectStatementBase CreateSelect();

        public abstract InsertStatementBase CreateInsert();

        public abstract CreateNonUniqueIndexStatementBase CreateCreateNonUniqueIndex();

        public abstract CreateUniqueIndexStatementBase CreateCreateUniqueIndex();

        public abstract DropIndexStatementBase CreateDropIndex();

        public abstract UpdateStatementBase CreateUpdate();

        public abstract DeleteStatementBase CreateDelete();

        public abstract CreateTableStatementBase CreateCreateTable();

        public abstract DropTableStatementBase CreateDropTable();

        public abstract CreateSequenceStatementBase CreateCreateSequence();

        public abstract DropSequenceStatementBase CreateDropSequence();

        public abstract CaseWhenStatementBase CreateCaseWhen();

        public abstract StoredProcStatementBase CreateStoredProc(String name);

        public abstract SequenceNextValStatementBase CreateSequenceNextVal();

        #endregion

        /// <summary>
        /// Virtual so that a dialect can replace the default marker.
        /// </summary>
        public virtual string ParameterString
        {
            get
            {
                return PARAMETERSTRING;
            }
        }

        public virtual string EOSCharacter
        {
            get
            {
                return EOSCHARACTER;
            }
        }

        /// <summary>
        /// The defaults below allow unique indexes and adding a primary key through ALTER TABLE,
        /// and they disallow creating data files and tying identity columns to the primary key.
        /// </summary>
        public virtual bool CanCreateDataFile
        {
            get
            {
                return false;
            }
        }

        public virtual bool CanCreateUniqueIndexes
        { 
            get
            {
                return true;
            }
        }

        public virtual bool CanAddPrimaryKeyViaAlterTableStatement
        { 
            get
            {
                return true;
            }
        }

        public virtual bool IdentityColumnMustBePrimaryKey
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Wraps in single quotes; embedded single quotes are doubled.
        /// </summary>
        public virtual string GetDelimitedString(string s)
        {
            // A null input gives two adjacent quotes, the same as an empty string; it's becomes
            // 'it''s'.
            return "'" + (s == null ? s : s.Replace("'", "''")) + "'";
        }

        public virtual bool SupportsCaseWhenStatement
        {
            get
            {
                return true;
            }
        }

        public virtual bool IsCaseSensitive
        {
            get
            {
                return false;
            }
        }

        public abstract CommandBuilderBase CommandBuilder { get; }

        /// <summary>
        /// Should the AliasName for count(*) be within [] or not
        /// </summary>
        public virtual bool AllowsAliasNameForCount
        {
            get
            {
                return true;
            }
        }

        public abstract string CreateIdentifierFromName(string name);

        public virtual string UpperString
        {
            // A format template with {0} for the operand: string.Format(UpperString, "name") gives
            // upper(name).
            get { return "upper({0})"; }
        }

        public virtual string LowerString
        {
            get { return "lower({0})"; }
        }

        /// <summary>
        /// How should the row limit be instructed to the rdbms (Top (sql server/ms access, Limit (mysql, Rownum (Oracle))
        /// </summary>
        public virtual RowLimitTypeEnum RowLimitType
        {
            get
            {
                return RowLimitTypeEnum.Top;
            }
        }

        public virtual IDGenerationTypeEnum IDGenerationType
        {
            get
            {
                return IDGenerationTypeEnum.AutoNumberColumn;
            }
        }

        /// <summary>
        /// Does the Select statement of the rdbms include an offset (start reading at record y)
        /// </summary>
        public virtual bool IncludesOffsetInSelectClause
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Takes a simple (Member) or complex ([dbo].[Table] identifier and returns a safe identifier name that can be used.
        /// Eg. Select * from Member --> Select * from [Member]   OR Select * from [dbo].[Member]
        /// </summary>
        public virtual string GetIdentifierString(string objectName)
        {
            // If a function has been passed the identifierString already must 
            // be provided in the ObjectName
            if (objectName != null && objectName.Contains("["))
            {
                // Any bracket anywhere means the caller has already quoted the name, as in
                // "[dbo].Member" or "count([x])", so it passes through unchanged.
                return objectName;
            }

            StringBuilder sb = new StringBuilder();
            // Null, empty or blank input skips the loop and gives an empty string.
            if (!string.IsNullOrWhiteSpace(objectName))
            {
                // Example: "dbo.Member" splits into dbo and Member and yields [dbo].[Member].
                string[] objectNameIdentifiers = objectName.Trim().Split('.');
                foreach (string objectIdentifier in objectNameIdentifiers)
                {
                    if (!objectIdentifier.StartsWith("[") && !objectIdentifier.EndsWith("]"))
                    {
                        // The dot goes only between parts, judged by what has been written so far.
                        if (!string.IsNullOrWhiteSpace(sb.ToString()))
                        {
                            sb.Append(".");
                        }
                        sb.AppendFormat("[{0}]", objectIdentifier);
                    }
                }
            }
            return sb.ToString();
        }

        public virtual string CreateLowerCaseExpression(string s)
        {
            // Gives the same text as formatting LowerString but does not go through it, so
            // overriding one of the two does not change the other.
            return String.Format("lower({0})", s);
        }

        public virtual string CreateUpperCaseExpression(string s)
        {
            return String.Format("upper({0})", s);
        }

        public virtual string CreateLengthExpression(string s)
        {
            // len is the default function name; a dialect that spells the length function
            // differently overrides this.
            return String.Format("len({0})", s);
        }

        public virtual string CreateSubstringExpression(string s, object beginpos, object endpos)
        {
            // The arguments are formatted with their ToString, so ("name", 2, 5) gives
            // substring(name,2,5).
            return String.Format("substring({0},{1},{2})", s, beginpos, endpos);
        }

        public virtual string GetNextValFromSequence(string sequenceName)
        {
            // The base dialect has no sequence support, so calling this without an override throws
            // NotSupportedException.
            throw new NotSupportedException();
        }


        internal virtual string CreateCommandText(IDbCommand command, TokenList clauses)
        {
            // Renders each top-level clause in order into one buffer, then passes the finished
            // text and the original clauses to FinalHook before returning the text.
            StringBuilder sql = new StringBuilder();
            foreach (IToken tb in clauses)
            {
                this.AppendToken(command, sql, tb);
            }
            this.FinalHook(command, sql, clauses);
            return sql.ToString();
        }

        protected virtual void AppendToken(IDbCommand command, StringBuilder sql, IToken token)
        {
            // A null sub-list marks a leaf token; any other token is a composite that is either
            // rendered by its own overload or descended into.
            TokenList subClauses = token.GetList();
            if (subClauses == null)
            {
                // There are no sub clauses, so it should be a constant, keyword, identifier, literal, select, aggregation or Parameter
                if (token is Constant)
                {
                    this.Append(command, sql, (Constant)token);
                }
                else if (token is Keyword)
                {
                    this.Append(command, sql, (Keyword)token);
                }
                else if (token is Identifier)
                {
                    this.Append(command, sql, (Identifier)token);
                }
                else if (token is ColumnDefinition)
                {
                    this.Append(command, sql, (ColumnDefinition)token);
                }
                else if (token is Parameter)
                {
                    this.Append(command, sql, (Parameter)token);
                }
                else if (token is CaseWhenStatementBase)
                {
                    this.Append(command, sql, (CaseWhenStatementBase)token);
                }
                else if (token is ConditionBase)
                {
                    this.Append(command, sql, (ConditionBase)token);
                }
                else
                {
                    // Every other leaf is cast to Literal; a leaf of any other type makes this
                    // cast throw InvalidCastException.
                    this.Append(command, sql, (Literal)token);
                }
            }
            else if (token is SelectStatementBase)
            {
                // Subselects, case expressions and conditions have their own overloads even though
                // they carry sub-lists, so a dialect can override how each one is written. Any
                // other composite is flattened by the recursion below.
                this.Append(command, sql, (SelectStatementBase)token);
            }
            else if (token is CaseWhenStatementBase)
            {
                this.Append(command, sql, (CaseWhenStatementBase)token);
            }
            else if (token is ConditionBase)
            {
                this.Append(command, sql, (ConditionBase)token);
            }
            else
            {
                // Plain containers, such as clause token lists, are rendered child by child.
                foreach (IToken t in subClauses)
                {
                    this.AppendToken(command, sql, t);
                }
            }
        }

        protected virtual void Append(IDbCommand command, StringBuilder sql, SelectStatementBase subselect)
        {
            // Read through IToken, so the subselect's own token layout decides the output.
            foreach (IToken t in ((IToken)subselect).GetList())
            {
                this.AppendToken(command, sql, t);
            }
        }

        protected virtual void Append(IDbCommand command, StringBuilder sql, CaseWhenStatementBase caseWhen)
        {
            // Each when clause renders its own "when"; this adds only the function wrapper, "case",
            // "then", "else" and "end".
            if (caseWhen.FunctionType != FunctionTypeEnum.None)
            {
                // With a FunctionType other than None, the whole case expression is wrapped as
                // NAME( ... ), where NAME is the enum member's name; the closing parenthesis is
                // added after end.
                sql.Append(string.Format("{0}(", caseWhen.FunctionType.ToString()));
            }
            sql.Append("\r\ncase ");
            foreach (WhenClause whenClause in caseWhen.When)
            {
                this.AppendToken(command, sql, whenClause.When);

                if (whenClause.Then != null)
                {
                    sql.Append(" then ");
                    this.AppendToken(command, sql, whenClause.Then);
                }

                // Else is written for each when clause, right after its then part, so only clauses
                // that set Else add one.
                if (whenClause.Else != null)
                {
                    sql.Append(" else ");
                    this.AppendToken(command, sql, whenClause.Else);
                }
            }
            sql.Append("\r\nend ");
            if (caseWhen.FunctionType != FunctionTypeEnum.None)
            {
                sql.Append(") ");
            }
        }

        protected virtual void Append(IDbCommand command, StringBuilder sql, ConditionBase conditionBase)
        {
            // Null entries in a condition's list are skipped rather than rendered.
            foreach (IToken condition in ((IToken)conditionBase).GetList())
            {
                if (condition != null)
                {
                    this.AppendToken(command, sql, condition);
                }
            }
        }

        /// <summary>
        /// These leaf overloads write the token's ToString text unchanged; a dialect can override
        /// any of them to quote or translate differently.
        /// </summary>
        protected virtual void Append(IDbCommand command, StringBuilder sql, Identifier column)
        {
            sql.Append(column.ToString());
        }

        protected virtual void Append(IDbCommand command, StringBuilder sql, ColumnDefinition columnDefinition)
        {
            sql.Append(columnDefinition.ToString());
        }

        protected virtual void Append(IDbCommand command, StringBuilder sql, Parameter parameter)
        {
            sql.Append(parameter.ToString());
        }

        protected virtual void Append(IDbCommand command, StringBuilder sql, Keyword keyword)
        {
            sql.Append(keyword.ToString());
        }

        protected virtual void Append(IDbCommand command, StringBuilder sql, Literal literal)
        {
            sql.Append(literal.ToString());
        }

        /// <summary>
        /// Constants have no default rendering; each dialect decides how a constant reaches the SQL
        /// text or the command.
        /// </summary>
        protected abstract void Append(IDbCommand command, StringBuilder sql, Constant constant);

        /// <summary>
        /// Runs once after every clause is written and receives the whole buffer, so an override
        /// can still change the finished text; the default does nothing.
        /// </summary>
        protected virtual void FinalHook(IDbCommand command, StringBuilder sql, TokenList clauses)
        {
        }
    }
}
