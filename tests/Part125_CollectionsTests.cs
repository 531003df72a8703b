/*
 * Tests round trips of the shared collection types: a SerializableDictionary as a field of a class
 * handled by XmlSerializer and through its own string form, a StringCollection through WriteXml
 * and ReadXml, and MergeEnumerable over arrays, an iterator and a LINQ query. Each test builds its
 * input, serializes or enumerates it, then compares the result.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Shared.Collections;
using Xunit;

namespace PritaNor.Blaise.Tests
{
    public class Part125_CollectionsTests
    {
        public class Holder
        {
            public SerializableDictionary<string, int> Counts = new SerializableDictionary<string, int>();
        }

        [Fact]
        public void DictionaryAndStringsRoundTripThroughXmlSerializer()
        {
            var holder = new Holder();
            holder.Counts.Add("a", 1);
            holder.Counts.Add("b", 2);
            var serializer = new XmlSerializer(typeof(Holder));
            var text = new StringWriter();
            serializer.Serialize(text, holder);

            var copy = (Holder)serializer.Deserialize(new StringReader(text.ToString()));
            Assert.Equal(2, copy.Counts["b"]);
            Assert.Equal(2, copy.Counts.Count);
        }

        [Fact]
        public void DictionaryOfSeveralOrNoEntriesRoundTripsThroughAString()
        {
            var counts = new SerializableDictionary<string, int>();
            // An empty dictionary must survive the string form too, giving an empty copy.
            Assert.Empty(SerializableDictionary<string, int>.DeserializeFromString(counts.SerializeToString()));
            counts.Add("a", 1);
            counts.Add("b", 2);

            var copy = SerializableDictionary<string, int>.DeserializeFromString(counts.SerializeToString());
            // Assert.Equal compares the key sequence in order, so the copy must list a before b.
            Assert.Equal(new[] { "a", "b" }, copy.Keys);
            Assert.Equal(2, copy["b"]);
        }

        [Fact]
        public void StringsWriteTheirOwnElementAndReadItBack()
        {
            var names = new StringCollection();
            names.Add("x");
            names.Add("y");
            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text))
                names.WriteXml(writer);

            var copy = new StringCollection();
            var reader = XmlReader.Create(new StringReader(text.ToString()));
            // MoveToContent puts the reader on the root element before ReadXml is called.
            reader.MoveToContent();
            copy.ReadXml(reader);
            Assert.Equal(new[] { "x", "y" }, copy);
            Assert.Equal(1, copy.IndexOf("y"));
        }

        [Fact]
        public void EmptyOrForeignElementsAreOptionalForStrings()
        {
            var strings = new StringCollection();
            var reader = XmlReader.Create(new StringReader("<Other/>"));
            reader.MoveToContent();
            // With the flag true, a foreign <Other/> element makes ReadXml return false; with it
            // false, the same element throws XmlException.
            Assert.False(strings.ReadXml(reader, true));
            Assert.Throws<XmlException>(() => strings.ReadXml(reader, false));
        }

        /// <summary>
        /// Gives a lazy iterator source, so the merge is tested on more than arrays.
        /// </summary>
        private static IEnumerable<int> Yielded(params int[] values)
        {
            foreach (int value in values)
                yield return value;
        }

        [Fact]
        public void MergeGoesOnIntoIteratorAndQuerySources()
        {
            // The query keeps only 5 of {4, 5}, so the expected sequence is 1, 2, 3, 5.
            var merged = new MergeEnumerable<int>(new IEnumerable<int>[] { new[] { 1 }, Yielded(2, 3), new[] { 4, 5 }.Where(n => n > 4) });
            Assert.Equal(new[] { 1, 2, 3, 5 }, merged);
            // A second enumeration must give the same sequence, so each enumeration of merged must
            // start its sources again.
            Assert.Equal(new[] { 1, 2, 3, 5 }, merged);
        }
    }
}
