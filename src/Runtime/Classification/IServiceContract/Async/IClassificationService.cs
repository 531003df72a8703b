/*
 * Declares Begin/End pairs that WCF's asynchronous pattern joins into single operations. Because
 * the name and namespace match the synchronous contract, clients can call the same service without
 * blocking.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using PritaNor.Blaise.Runtime.DataContract.Classification;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.Classification.IServiceContract.Async
{
    /// <summary>
    /// The asynchronous form of the classification contract, with the same name and namespace
    /// as the synchronous form.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/classification/2013/03", Name = "IClassificationService")]
    public interface IClassificationService
    {
        /// <summary>
        /// With AsyncPattern, WCF treats this method and EndGetChildItems as one operation named
        /// GetChildItems.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetChildItems(ClassificationState state, string classificationTypeName, string parentCode, string fileName, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Must be given the IAsyncResult that BeginGetChildItems returned; it ends that call and
        /// yields its items.
        /// </summary>
        IEnumerable<ClassificationItem> EndGetChildItems(IAsyncResult result);

        /// <summary>
        /// This pairs with EndGetAncestorItems in the same way, as the operation named
        /// GetAncestorItems.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetAncestorItems(ClassificationState state, string typeName, string code, string fileName, AsyncCallback callback, object asyncState);

        IEnumerable<ClassificationItem> EndGetAncestorItems(IAsyncResult result);
    }
}
