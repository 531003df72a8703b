/*
 * Round-trips an action result for several result codes, checking the text each code is written
 * as, the code read back and whether it counts as a success.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part079_CommonContractsTests
    {
        [Theory]
        [InlineData(ResultCode.Ok, "Succeeded", true)]
        [InlineData(ResultCode.Error, "Failed", false)]
        [InlineData(ResultCode.UniqueKeyError, "UniqueKeyError", false)]
        public void ResultCode_UnderEveryServiceName_TravelsAsAContractMember(ResultCode code, string onWire, bool succeeded)
        {
            var sent = new ActionResult { ErrorMessage = "m" };
            sent.SetResult(code);

            var got = ContractWire.RoundTrip(sent, out var xml);

            // Ok travels as "Succeeded" and Error as "Failed", while UniqueKeyError keeps its own
            // name. Of these cases only Ok reports success.
            Assert.Equal(onWire, xml.Element(xml.Name.Namespace + "Result").Value);
            Assert.Equal(code, got.Result);
            Assert.Equal(succeeded, got.IsSucceeded);
        }
    }
}
