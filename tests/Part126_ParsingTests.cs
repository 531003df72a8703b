/*
 * Checks three parsing helpers. CaseInsensitiveStringStream lowers lookahead characters while
 * Substring keeps the source text. DefineStack is true only while every pushed level is true. The
 * file and include collections match names without regard to case.
 */
using Antlr.Runtime;
using PritaNor.Blaise.Shared.Parsing;
using Xunit;

namespace PritaNor.Blaise.Tests
{
    public class Part126_ParsingTests
    {
        [Fact]
        public void StreamLowersLookaheadButKeepsTokenText()
        {
            var stream = new CaseInsensitiveStringStream("AbC");
            Assert.Equal('a', stream.LA(1));
            stream.Consume();
            // After one Consume, LA(-1) is the consumed character, lowered.
            Assert.Equal('a', stream.LA(-1));
            Assert.Equal('c', stream.LA(2));
            // Two characters remain, so looking three ahead gives end of file.
            Assert.Equal(CharStreamConstants.EndOfFile, stream.LA(3));
            Assert.Equal("AbC", stream.Substring(0, 3));
        }

        [Fact]
        public void DefinesAreActiveOnlyWhileEveryLevelIsTrue()
        {
            var defines = new DefineStack();
            // An empty stack counts as true.
            Assert.True(defines.GetTotal());
            defines.Push(true);
            defines.Push(false);
            Assert.False(defines.GetTotal());
            // InvertTop flips the false top level to true and returns the new value.
            Assert.True(defines.InvertTop());
            Assert.True(defines.GetTotal());
            defines.SavePop();
            defines.SavePop();
            // The third SavePop runs on an empty stack without throwing.
            defines.SavePop();
            Assert.Empty(defines);
        }

        [Fact]
        public void IncludeMarksMapPositionsToTheirFile()
        {
            var sources = new SourceFileInfoCollection();
            FileIndexInfo first = sources.AddFileIndexInfo("Main.bla");
            first.Line = 1;
            FileIndexInfo second = sources.AddFileIndexInfo("main.BLA");
            second.Line = 10;
            second.CharPositionInLine = 4;
            Assert.Equal(0, sources.FindFileIndex(5, 0, "MAIN.bla"));
            Assert.Equal(0, sources.FindFileIndex(10, 3, "Main.bla"));
            Assert.Equal(1, sources.FindFileIndex(10, 4, "Main.bla"));
            Assert.Equal(1, sources.FindFileIndex(99, 0, "Main.bla"));
            Assert.Equal(-1, sources.FindFileIndex(5, 0, "Other.bla"));

            var includes = new IncludeFileInfoCollection();
            includes.Add(new IncludeFileInfo("Inc.INC", false) { FileName = "C:/Surveys/Inc.INC" });
            // IndexOf matches the full FileName without regard to case.
            Assert.Equal(0, includes.IndexOf("c:/surveys/inc.inc"));
            Assert.Equal(-1, includes.IndexOf("other.inc"));
        }
    }
}
