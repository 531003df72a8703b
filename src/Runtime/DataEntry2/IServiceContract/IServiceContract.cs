/*
 * Defines a versioned chain of WCF contracts for a data-entry service, plus behaviors that control
 * how the service's message parts are serialized. Each newer interface inherits the one before it,
 * so an endpoint on the newest contract carries every older operation as well. Each version has
 * its own XML namespace, but all keep the same contract Name. One serializer behavior caches
 * DataContractSerializer instances in a single static dictionary, which it also locks on. A
 * contract attribute checks that every message type is public and default-constructible, then
 * swaps each operation's data-contract behavior for one that produces a BinarySerializer.
 */
#region Directives

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

#endregion Directives

namespace PritaNor.Blaise.Runtime.DataEntry2.IServiceContract
{
    /// <summary>
    /// Newest contract: a service class implementing it must supply every operation in the whole
    /// inheritance chain.
    /// </summary>
    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2016/06", Name = "IDataEntryService")]
    public interface IDataEntryService : IDataEntryService201603
    {
        [OperationContract]
        PageResponse201606 GetStartResponse201606(GoToStartPageAction3 action);

        [OperationContract]
        PageResponse201606 GetPageResponse201606(PageResponseAction201606 action);

        /// <summary>
        /// Setting IsOneWay to false keeps this void operation request-reply, so the caller waits
        /// for the empty reply and a service fault reaches it.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        void SendVoidResponse201606(VoidResponseAction201606 action);
    }

    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2016/03", Name = "IDataEntryService")]
    public interface IDataEntryService201603 : IDataEntryServiceNovember2015
    {
        [OperationContract]
        StreamResponse201603 GetStreamResponse201603(StreamResponseAction action);

        [OperationContract]
        PageResponse201603 GetStartResponse201603(GoToStartPageAction3 action);

        [OperationContract]
        PageResponse201603 GetPageResponse201603(PageResponseAction201603 action);
    }

    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2015/11", Name = "IDataEntryService")]
    public interface IDataEntryServiceNovember2015 : IDataEntryServiceJune2015
    {
        [OperationContract]
        StreamResponse201511 GetStreamResponse201511(StreamResponseAction action);

        [OperationContract]
        PageResponse201511 GetStartResponse201511(GoToStartPageAction3 action);

        [OperationContract]
        PageResponse201511 GetPageResponse201511(PageResponseAction201511 action);
    }

    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2015/06", Name = "IDataEntryService")]
    public interface IDataEntryServiceJune2015 : IDataEntryServiceDecember2014
    {
        [OperationContract]
        StreamResponse GetStreamResponse(StreamResponseAction action);

        [OperationContract]
        PageResponse8 GetStartResponse8(GoToStartPageAction2 action);

        [OperationContract]
        PageResponse8 GetPageResponse8(PageResponseAction7 action);
    }

    /// <summary>
    /// Joins two contract chains; a member reached through both bases is still one member for the
    /// implementing class.
    /// </summary>
    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2014/12", Name = "IDataEntryService")]
    public interface IDataEntryServiceDecember2014 : IDataEntryServiceSeptember2014, IDataEntryServiceJune2014
    {
        [OperationContract]
        PageResponse7 GetStartResponse7(GoToStartPageAction2 action);

        [OperationContract]
        PageResponse7 GetPageResponse7(PageResponseAction6 action);
    }

    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2014/06", Name = "IDataEntryService")]
    public interface IDataEntryServiceJune2014 : IDataEntryServiceMarch2014
    {
        [OperationContract]
        PageResponse5 GetPageResponse5(PageResponseAction4 action);

        [OperationContract]
        PageResponse5 GetStartResponse5(GoToStartPageAction action);
    }

    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2014/03", Name = "IDataEntryService")]
    public interface IDataEntryServiceMarch2014 : IDataEntryServiceDecember2013
    {
        [OperationContract]
        PageResponse4 GetPageResponse4(PageResponseAction4 action);

        [OperationContract]
        PageResponse4 GetStartResponse4(GoToStartPageAction action);
    }

    /// <summary>
    /// Also merges two contract chains, in the same way as the December 2014 contract.
    /// </summary>
    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2013/12", Name = "IDataEntryService")]
    public interface IDataEntryServiceDecember2013 : IDataEntryServiceSeptember2013, IDataEntryServiceMarch2013
    {
        [OperationContract]
        PageResponse3 GetPageResponse3(PageResponseAction3 action);

        [OperationContract]
        PageResponse3 GetStartResponse3(GoToStartPageAction action);
    }

    /// <summary>
    /// Root of the chain: it declares the base operations and has no parent contract.
    /// </summary>
    [ServiceContract(Namespace = "http://www.surveyvendor.example/dataentry/2013/03", Name = "IDataEntryService")]
    public interface IDataEntryServiceMarch2013
    {
        [OperationContract]
        PageResponse GetPageResponse(PageResponseAction action);

        [OperationContract]
        VoidResponse GetVoidResponse(VoidResponseAction action);

        [OperationContract]
        StartResponse GetStartResponse(GoToStartPageAction action);

        [OperationContract]
        DataRowsResponse GetDataRowsResponse(DataRowsResponseAction action);
    }

    /// <summary>
    /// Serializer behavior that hands out a shared DataContractSerializer when the same type, part
    /// name, namespace and known types ask again, rather than building a new one each call.
    /// </summary>
    public class DataEntrySerializerOperationBehavior : DataContractSerializerOperationBehavior
    {
        public DataEntrySerializerOperationBehavior(OperationDescription operation)
            : base(operation) {}

        /// <summary>
        /// The cache key is the type with the part's name, ns and knownTypes, which the serializer
        /// is built with, so a serializer is reused only for message parts that read the same.
        /// </summary>
        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            // The static dictionary itself is the lock, so every instance and both overloads
            // exclude one another while reading or adding entries; Dictionary is not safe for
            // concurrent writes.
            lock (Serializers.GetSerializers())
            {
                XmlObjectSerializer serializer;
                // Example: type Foo.Bar, name "action", ns "urn:x" and known types A and B give
                // "Foo.Bar|action|urn:x|A,B". Null known types become an empty list, so null and
                // empty produce the same key.
                string key = string.Join("|", type, name, ns, string.Join(",", knownTypes ?? Type.EmptyTypes));
                bool cached = Serializers.GetSerializers().TryGetValue(key, out serializer);
                if (cached)
                {
                    return serializer;
                }
                // Only reached on a miss under the lock, so Add cannot meet a duplicate key.
                serializer = new DataContractSerializer(type, name, ns, knownTypes);
                Serializers.GetSerializers().Add(key, serializer);
                return serializer;
            }
        }

        public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
        {
            lock (Serializers.GetSerializers())
            {
                XmlObjectSerializer serializer;
                // XmlDictionaryString.ToString returns its text, so this key matches the string
                // overload's key for the same names, and the two overloads share cached
                // serializers.
                string key = string.Join("|", type, name, ns, string.Join(",", knownTypes ?? Type.EmptyTypes));
                bool cached = Serializers.GetSerializers().TryGetValue(key, out serializer);
                if (cached)
                {
                    return serializer;
                }
                serializer = new DataContractSerializer(type, name, ns, knownTypes);
                Serializers.GetSerializers().Add(key, serializer);
                return serializer;
            }
        }
    }

    /// <summary>
    /// Process-wide holder for the cache; entries are added but never removed, so the cache grows
    /// with each distinct key.
    /// </summary>
    public static class Serializers
    {
        private static Dictionary<string, XmlObjectSerializer> _serializers = new Dictionary<string, XmlObjectSerializer>();

        /// <summary>
        /// Returns the same instance every time, which is why callers can lock on the result.
        /// </summary>
        public static Dictionary<string, XmlObjectSerializer> GetSerializers()
        {
            return _serializers;
        }
    }

    /// <summary>
    /// Contract behavior that makes both client and service use BinarySerializer for this
    /// contract's operations.
    /// </summary>
    public class BinaryContractBehaviorAttribute : Attribute, IContractBehavior
    {
        /// <summary>
        /// Adds nothing to the binding; only the serializers change.
        /// </summary>
        public void AddBindingParameters(ContractDescription contractDescription, ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) {}

        /// <summary>
        /// Client proxies get the same replacement as the dispatcher, so both ends read and write
        /// the same format.
        /// </summary>
        public void ApplyClientBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            ReplaceSerializerOperationBehavior(contractDescription);
        }

        public void ApplyDispatchBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, DispatchRuntime dispatchRuntime)
        {
            ReplaceSerializerOperationBehavior(contractDescription);
        }

        /// <summary>
        /// Throws InvalidOperationException on the first return, body or header type that breaks
        /// the rules in ValidateBinarySerializableType.
        /// </summary>
        public void Validate(ContractDescription contractDescription, ServiceEndpoint endpoint)
        {
            // Validating operations
            foreach (OperationDescription op in contractDescription.Operations)
            {
                foreach (MessageDescription msg in op.Messages)
                {
                    // The return value can be null on some message descriptions;
                    // ValidateMessagePartDescription skips null.
                    ValidateMessagePartDescription(msg.Body.ReturnValue);
                    foreach (MessagePartDescription part in msg.Body.Parts)
                    {
                        ValidateMessagePartDescription(part);
                    }

                    foreach (MessageHeaderDescription header in msg.Headers)
                    {
                        // Header types go straight to the type check, with no null guard.
                        ValidateBinarySerializableType(header.Type);
                    }
                }
            }
        }

        /// <summary>
        /// Replacing serializer of operation
        /// </summary>
        /// <param name="contract"></param>
        private void ReplaceSerializerOperationBehavior(ContractDescription contract)
        {
            foreach (OperationDescription operation in contract.Operations)
            {
                for (int i = 0; i < operation.Behaviors.Count; i++)
                {
                    // The "is" test also matches subclasses, including
                    // DataEntrySerializerOperationBehavior and BinarySerializerOperationBehavior,
                    // so any of them is replaced too.
                    if (operation.Behaviors[i] is DataContractSerializerOperationBehavior)
                    {
                        // Assigning at the same index keeps the behavior's position in the
                        // collection; the loop's count does not change.
                        operation.Behaviors[i] = new BinarySerializerOperationBehavior(operation);
                    }
                }
            }
        }

        /// <summary>
        /// Validating parameter type for message
        /// </summary>
        /// <param name="part"></param>
        private void ValidateMessagePartDescription(MessagePartDescription part)
        {
            if (part != null)
            {
                ValidateBinarySerializableType(part.Type);
            }
        }

        /// <summary>
        /// Validation serialized type
        /// </summary>
        /// <param name="type"></param>
        private void ValidateBinarySerializableType(Type type)
        {
            // A void return carries no data, so it needs no check.
            if (type != typeof(void))
            {
                    // Type.IsPublic is false for nested types, so a nested type fails here even
                    // when it is declared public.
                    if (!type.IsPublic)
                    {
                        throw new InvalidOperationException("Binary optimized serialization is supported in public types only");
                    }
                    // Primitive types are exempt from the parameterless-constructor rule; any
                    // other type needs one.
                    if (type.GetConstructor(Type.EmptyTypes) == null && !type.IsPrimitive)
                    {
                        throw new InvalidOperationException("Binary optimized serializable types must have a public, parameterless constructor");
                    }
            }
        }
    }


    /// <summary>
    /// Fields for describing a type tree: a category, the CLR type and property, metadata for
    /// nested properties, a collection's element type and child metadata.
    /// </summary>
    public class ObjectMetaData
    {
        public DataType DataType;
        public Type Type;
        public PropertyInfo PropInfo;
        public List<ObjectMetaData> PropertiesMetaData;
        public Type CollectionItemType;
        public ObjectMetaData ChildObjMetaData;
    }

    /// <summary>
    /// Value categories that ObjectMetaData.DataType uses; Undefined is the last member.
    /// </summary>
    public enum DataType
    {
        String,
        DateTime,
        Char,
        Int16,
        Int32,
        Int64,
        Single,
        Double,
        Decimal,
        Bool,
        Collection,
        Object,
        Undefined
    }

    /// <summary>
    /// Custom seriazlizer
    /// </summary>
    public class BinarySerializerOperationBehavior : DataContractSerializerOperationBehavior
    {
        /// <summary>
        /// Serializer behavior that BinaryContractBehaviorAttribute puts in place of the
        /// data-contract one.
        /// </summary>
        public BinarySerializerOperationBehavior(OperationDescription operation): base(operation) {}

        /// <summary>
        /// Ignores name, ns and knownTypes and builds a new, uncached BinarySerializer for the type
        /// on every call.
        /// </summary>
        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return new BinarySerializer(type);
        }

        /// <summary>
        /// Same as the string overload, for the XmlDictionaryString signature.
        /// </summary>
        public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
        {
            return new BinarySerializer(type);
        }
    }
}
