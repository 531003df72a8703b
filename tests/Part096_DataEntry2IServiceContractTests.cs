/*
 * Checks that the data entry serializer behavior builds serializers that write the root element
 * under the message part name and namespace they are given, for the same action type.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel.Description;
using System.Xml.Linq;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataEntry2.IServiceContract;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
    public class Part096_DataEntry2IServiceContractTests
    {
        [Fact]
        public void SerializerBehavior_WritesEachMessagePartUnderItsOwnName()
        {
            // Both serializers come from one behavior for one operation, and only the part name
            // and namespace differ.
            var behavior = new DataEntrySerializerOperationBehavior(new OperationDescription("GetStartResponse", new ContractDescription("IDataEntryService")));

            Assert.Equal("{urn:a}action", Write(behavior.CreateSerializer(typeof(object), "action", "urn:a", new[] { typeof(GoToStartPageAction) })));
            Assert.Equal("{urn:b}state", Write(behavior.CreateSerializer(typeof(object), "state", "urn:b", new[] { typeof(GoToStartPageAction) })));
        }

        static string Write(XmlObjectSerializer serializer)
        {
            var stream = new MemoryStream();
            serializer.WriteObject(stream, new GoToStartPageAction());
            // The stream is rewound so that XDocument reads what was just written, and only the
            // root's qualified name is returned.
            stream.Position = 0;
            return XDocument.Load(stream).Root.Name.ToString();
        }
    }
}
