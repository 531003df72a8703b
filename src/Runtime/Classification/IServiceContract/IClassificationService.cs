using System.ServiceModel;
using PritaNor.Blaise.Runtime.DataContract.Classification;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.Classification.IServiceContract
{
    /// <summary>
    /// Looks up the items of a classification file: the children of a code, or the ancestors of
    /// a code up to the root.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/classification/2013/03", Name = "IClassificationService")]
    public interface IClassificationService
    {
        [OperationContract]
        ClassificationItem[] GetChildItems(ClassificationState state, string classificationTypeName, string parentCode, string fileName);

        [OperationContract]
        ClassificationItem[] GetAncestorItems(ClassificationState state, string typeName, string code, string fileName);
    }
}
