/*
 * Loads the WCF contract description of ISecurityManagementService and checks three things: one
 * contract name, no repeated operation names, and create operations declared in three base
 * contracts with different namespace endings, merged under one service.
 */
using System.Linq;
using System.ServiceModel.Description;
using PritaNor.Blaise.Security.Management.IServiceContract;
using Xunit;

namespace PritaNor.Blaise.Tests.Security
{
    public class Part119_SecurityManagementIServiceContractTests
    {
        [Fact]
        public void Contract_JoinsTheThreeVersionsUnderOneServiceName()
        {
            ContractDescription contract = ContractDescription.GetContract(typeof(ISecurityManagementService));

            Assert.Equal("ISecurityManagementService", contract.Name);
            // The operation count equals the count of distinct names, so no two operations share a
            // name across the merged contracts.
            Assert.Equal(contract.Operations.Count, contract.Operations.Select(o => o.Name).Distinct().Count());
            Assert.Contains(contract.Operations, o => o.Name == "CreateUser" && o.DeclaringContract.Namespace.EndsWith("2013/03"));
            Assert.Contains(contract.Operations, o => o.Name == "CreateUser2" && o.DeclaringContract.Namespace.EndsWith("2016/03"));
            Assert.Contains(contract.Operations, o => o.Name == "CreateUser201606" && o.DeclaringContract.Namespace.EndsWith("2016/06"));
        }
    }
}
