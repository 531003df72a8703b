/*
 * Checks the SQL parser by running command texts through the lexer, token stream and parser chain
 * that Parse builds, then walking the resulting statement tree with casts to see how each clause
 * is modelled. A select yields a query expression whose select items and from list are linked
 * lists reached through Item and Next. Binary conditions are Expression nodes with Left, Operator
 * and Right. Other statement kinds are matched by type, and text that forms no statement must
 * raise a recognition exception.
 */
using Antlr.Runtime;
using PritaNor.Blaise.Data.SQLParser;
using PritaNor.Blaise.Shared.Parsing;
using Xunit;

namespace PritaNor.Blaise.Tests
{
    public class Part031_SQLParserTests
    {
        // As BlaiseCommand.GetStatement parses a command text.
        static IStatement Parse(string commandText)
        {
            BlaiseSQLLexer lexer = new BlaiseSQLLexer();
            // The lexer gets its character stream and is then attached as the token source, so the
            // parser reads tokens produced from commandText; the tests mix lowercase and uppercase
            // keywords and expect both to parse.
            lexer.CharStream = new CaseInsensitiveStringStream(commandText);
            CommonTokenStream tokens = new CommonTokenStream();
            tokens.TokenSource = lexer;
            return new BlaiseSQLParser(tokens).ParseStatement();
        }

        [Fact]
        public void SelectIsParsedIntoTheQueryModel()
        {
            var select = Assert.IsType<SelectStatement>(Parse(
                "select top 5 Person.Name, count(*) from [Survey] where Age >= 18 and Name like 'Jo%' order by Name desc"));
            QueryExpression query = select.SingleQueryExpression;
            Assert.Equal(5, query.Top);
            // A select item is itself an Expression whose column reference sits on Right, and a
            // dotted name such as Person.Name is a DbObject chain linked by Next.
            var first = (Expression)query.SelectItems.Item;
            var name = (DbObject)first.Right;
            Assert.Equal("Person", name.Identifier.ID);
            Assert.Equal("Name", name.Next.Identifier.ID);
            Assert.Same(Wildcard.Value, ((FunctionCall)((Expression)query.SelectItems.Next.Item).Right).Star);
            // The brackets stay in the identifier, so the table name is stored as [Survey], not
            // Survey.
            Assert.Equal("[Survey]", ((DbObject)((Table)query.From.Item).Source).Identifier.ID);

            var where = (Expression)query.Where;
            // The where clause is composed: AND keeps the age comparison on the left and the LIKE
            // test on the right, in source order, and the operator reads back in uppercase
            // although the text says and.
            Assert.True(where.IsComposed);
            Assert.Equal("AND", where.Operator.Value);
            var age = (Expression)where.Left;
            Assert.Equal(">=", age.Operator.Value);
            Assert.Equal(18, ((IntegerValue)((Expression)age.Right).Right).Value);
            var like = (Expression)where.Right;
            Assert.Equal("LIKE", like.Operator.Value);
            // The LIKE pattern is wrapped in a PatternExpression whose inner Expression holds the
            // unquoted string Jo%.
            Assert.Equal("Jo%", ((StringValue)((Expression)((PatternExpression)like.Right).Expression).Right).Value);

            // desc in the order by clause sets Asc to false.
            Assert.False(select.OrderBy.Asc);
            Assert.Equal("Name", ((DbObject)((Expression)select.OrderBy.Expression).Right).Identifier.ID);
        }

        [Fact]
        public void DataManipulationAndDefinitionStatements()
        {
            // The doubled quote in N'it''s' is unescaped to it's in Value, while QuotedValue keeps
            // the source spelling with its N prefix.
            var insert = Assert.IsType<InsertStatement>(Parse("INSERT INTO t (a, b) VALUES (?, N'it''s')"));
            Assert.Equal("b", ((DbObject)insert.ColumnNames.Next.Item).Identifier.ID);
            // The ? becomes the shared Placeholder.Value instance, so it is checked by reference.
            Assert.Same(Placeholder.Value, ((Expression)insert.ColumnValues.Expression).Right);
            var text = (StringValue)((Expression)insert.ColumnValues.Next.Expression).Right;
            Assert.Equal("it's", text.Value);
            Assert.Equal("N'it''s'", text.QuotedValue);

            var update = Assert.IsType<UpdateStatement>(Parse("update t set a = 1.5 where b <> 2 or not c is null"));
            Assert.Equal(1.5, ((DoubleValue)((Expression)update.Assignments.Value).Right).Value);
            Assert.Equal("OR", update.Where.Operator.Value);
            // OR is the outermost operator, so not c is null is its right operand, and that
            // operand's own operator is NOT.
            Assert.Equal("NOT", ((Expression)((Expression)update.Where).Right).Operator.Value);

            var delete = Assert.IsType<DeleteStatement>(Parse("delete from t where a in (1, 2)"));
            Assert.Equal("IN", delete.Where.Operator.Value);
            Assert.Equal("k", Assert.IsType<CreateTrigramIndexStatement>(Parse("CREATE TRIGRAMINDEX ON k")).KeyName.Identifier.ID);
            Assert.IsType<DropTableStatement>(Parse("drop table t"));
        }

        [Fact]
        public void TextThatIsNoStatementThrows()
        {
            // select from has no select list, so the parser must throw a RecognitionException or a
            // subtype of it.
            Assert.ThrowsAny<RecognitionException>(() => Parse("select from"));
        }
    }
}
