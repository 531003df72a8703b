/*
 * A WCF client for the synchronous classification contract. Each method passes its arguments
 * unchanged to the channel that ClientBase opens for the given binding and address.
 */
namespace PritaNor.Blaise.Runtime.Classification.ClientProxy
{
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    using PritaNor.Blaise.Runtime.Classification.IServiceContract;
    using PritaNor.Blaise.Runtime.DataContract.Classification;
    using PritaNor.Blaise.Runtime.DataContract.Common.State;

    /// <summary>
    /// WCF client of the classification service, built per call by the blocking proxy.
    /// </summary>
    public class ClassificationClient : ClientBase<IClassificationService>, IClassificationService
    {
        public ClassificationClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public ClassificationItem[] GetChildItems(ClassificationState state, string classificationTypeName,
            string parentCode, string fileName)
        {
            // The array is returned exactly as the service sends it; nothing here checks it for
            // null or empty.
            return Channel.GetChildItems(state, classificationTypeName, parentCode, fileName);
        }

        public ClassificationItem[] GetAncestorItems(ClassificationState state, string typeName, string code,
            string fileName)
        {
            // This is the same pass-through as GetChildItems, here for the type, code and file of
            // the item whose ancestors are wanted.
            return Channel.GetAncestorItems(state, typeName, code, fileName);
        }
    }
}
