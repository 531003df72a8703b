/*
 * Serves two classification lookups through a service interface, each passing its four arguments
 * unchanged to a newly created business-logic object and returning its array.
 */
namespace PritaNor.Blaise.Runtime.Classification.ServiceContract
{
    /// <summary>
    /// Holds no fields, so this class keeps nothing between calls.
    /// </summary>
    public class ClassificationService : IServiceContract.IClassificationService 
    {
        public DataContract.Classification.ClassificationItem[] GetChildItems(DataContract.Common.State.ClassificationState state, 
                                                                    string classificationTypeName, 
                                                                    string parentCode, 
                                                                    string fileName)
        {
            // A new logic instance per call leaves no instance state from earlier requests; its
            // result is returned as is.
            return new BusinessLogic.ClassificationLogic().GetChildItems(state, classificationTypeName, parentCode, fileName);
        }

        public DataContract.Classification.ClassificationItem[] GetAncestorItems(DataContract.Common.State.ClassificationState state, 
                                                                       string typeName, 
                                                                       string code, 
                                                                       string fileName)
        {
            // Same pattern; typeName and code go positionally to the logic method.
            return new BusinessLogic.ClassificationLogic().GetAncestorItems(state, typeName, code, fileName);
        }
    }
}
