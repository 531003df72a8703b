/*
 * Defines the data contracts that a rules service answer is serialized as, in two families.
 * Responses built on RulesServiceResponse carry an ActionResult, and those built on
 * RulesServiceResponse2 carry an ActionResult2. Both bases also carry the rules state. Each base
 * hands its result out through GetResult as an IActionResult, so a caller can read the outcome
 * without knowing the concrete response type. The KnownType attributes on each base list the
 * derived types the data contract serializer may meet where only the base type is declared. A new
 * response type must be added to its base's list, or it cannot be read back in that place.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;

namespace PritaNor.Blaise.Runtime.DataContract.Rules
{
    /// <summary>
    /// A rules response of the first versions, with an ActionResult.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    [KnownType(typeof(VoidResponse))]
    [KnownType(typeof(FieldNameResponse))]
    [KnownType(typeof(KeyValueResponse))]
    [KnownType(typeof(ValidatedFieldsResponse))]
    [KnownType(typeof(ValidatedFieldsResponse3))]
    public abstract class RulesServiceResponse : IRulesServiceResponse, IHasResult
    {
        /// <summary>
        /// GetResult returns this same object, so a response whose Result was never set gives a
        /// null result.
        /// </summary>
        [DataMember]
        public ActionResult Result { get; set; }

        /// <summary>
        /// Serialized with every derived response. Neither base reads it; it only travels alongside
        /// the result.
        /// </summary>
        [DataMember]
        public RulesState RulesState { get; set; }

        /// <summary>
        /// Supplies the shared result accessor by returning Result through its IActionResult view.
        /// </summary>
        public IActionResult GetResult()
        {
            return Result;
        }
    }

    /// <summary>
    /// A rules response of 2016/03 and later, with an ActionResult2 that keeps the engine's code.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2016/03")]
    [KnownType(typeof(FieldNameResponse201603))]
    [KnownType(typeof(KeyValueResponse201603))]
    [KnownType(typeof(ValidatedFieldsResponse201606))]
    public abstract class RulesServiceResponse2 : IRulesServiceResponse, IHasResult2
    {
        /// <summary>
        /// Unlike the older base, this holds an ActionResult2. GetResult still exposes it only as
        /// IActionResult, so code that needs what ActionResult2 adds must read this property on the
        /// concrete type.
        /// </summary>
        [DataMember]
        public ActionResult2 Result { get; set; }

        /// <summary>
        /// Declared again rather than inherited, because the two bases share only interfaces and no
        /// class.
        /// </summary>
        [DataMember]
        public RulesState RulesState { get; set; }

        /// <summary>
        /// Uses the same IActionResult view as RulesServiceResponse.GetResult, which lets callers
        /// treat both families alike.
        /// </summary>
        public IActionResult GetResult()
        {
            return Result;
        }
    }

    /// <summary>
    /// The answer of an action that gives back no more than its result.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class VoidResponse : RulesServiceResponse
    {
    }

    /// <summary>
    /// Adds a single FieldName to the older base. Through IFieldNameResponse it can be read the
    /// same way as FieldNameResponse201603.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class FieldNameResponse : RulesServiceResponse, IFieldNameResponse
    {
        [DataMember]
        public string FieldName { get; set; }
    }

    /// <summary>
    /// Has the same single member as FieldNameResponse but derives from RulesServiceResponse2, so
    /// its result is an ActionResult2.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2016/03")]
    public class FieldNameResponse201603 : RulesServiceResponse2, IFieldNameResponse
    {
        [DataMember]
        public string FieldName { get; set; }
    }

    /// <summary>
    /// Carries the key of a record with its field data. DataFields is typed as IEnumerable, so a
    /// lazily built sequence assigned to it is enumerated only when the response is serialized.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class KeyValueResponse : RulesServiceResponse, IKeyValueResponse
    {
        [DataMember]
        public string KeyValue { get; set; }

        [DataMember]
        public IEnumerable<FieldData> DataFields { get; set; }

        [DataMember]
        public bool SessionDataObtained { get; set; }

        [DataMember]
        public string ActiveFieldName { get; set; }
    }

    /// <summary>
    /// KeyValueResponse that also tells the mode the session is in.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2016/03")]
    public class KeyValueResponse201603 : RulesServiceResponse2, IKeyValueResponse, InstrumentPageDefinition.IHasActiveMode
    {
        /// <summary>
        /// Repeats every member of KeyValueResponse instead of deriving from it, because it must
        /// derive from RulesServiceResponse2. No shared class keeps the two member lists alike.
        /// </summary>
        [DataMember]
        public string KeyValue { get; set; }

        [DataMember]
        public IEnumerable<FieldData> DataFields { get; set; }

        [DataMember]
        public bool SessionDataObtained { get; set; }

        [DataMember]
        public string ActiveFieldName { get; set; }

        /// <summary>
        /// The one member beyond KeyValueResponse; it is what IHasActiveMode asks for.
        /// </summary>
        [DataMember]
        public string ActiveMode { get; set; }
    }

    /// <summary>
    /// The validated fields of the first version: fills without roles, errors of the first kind.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class ValidatedFieldsResponse : RulesServiceResponse, IValidatedFieldsResponse, IHasValidatedRouteItems
    {
        /// <summary>
        /// Items are ValidatedField, whose category fills have no role and whose errors are of the
        /// ValidationError kind.
        /// </summary>
        [DataMember]
        public List<ValidatedField> ValidatedFields { get; set; }

        /// <summary>
        /// A flat sequence of fills; the later responses group their fills by text role instead.
        /// </summary>
        [DataMember]
        public IEnumerable<TextFill> TextFills { get; set; }

        [DataMember]
        public List<ValidatedParallel> Parallels { get; set; }

        [DataMember]
        public List<ValidatedRouteItem> BlockFields { get; set; }

        [DataMember]
        public List<ValidatedRouteItem> Groups { get; set; }

        /// <summary>
        /// This type only carries the bytes; it neither compresses nor expands them.
        /// </summary>
        [DataMember]
        public byte[] CompressedData { get; set; }

        [DataMember]
        public ValidationStatus ValidationStatus { get; set; }

        [DataMember]
        public List<CheckData> Checks { get; set; }
    }

    /// <summary>
    /// The validated fields with fills and errors per text role, and the route state of block
    /// fields, groups and parallels.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2015/06")]
    public class ValidatedFieldsResponse3 : RulesServiceResponse, IValidatedFieldsResponse, IHasValidatedFields2, IHasTextFills2, IHasParallels2, IHasValidatedRouteItems2
    {
        /// <summary>
        /// ValidatedField2 items carry per-role category fills and ValidationError2 errors, which
        /// is what sets this response apart from ValidatedFieldsResponse.
        /// </summary>
        [DataMember]
        public List<ValidatedField2> ValidatedFields { get; set; }

        [DataMember]
        public IEnumerable<RoleTextFills> TextFills { get; set; }

        /// <summary>
        /// ValidatedParallel2 adds the text fills of each parallel.
        /// </summary>
        [DataMember]
        public List<ValidatedParallel2> Parallels { get; set; }

        /// <summary>
        /// ValidatedRouteItem2 adds IsAllowed to each block field and group entry.
        /// </summary>
        [DataMember]
        public List<ValidatedRouteItem2> BlockFields { get; set; }

        [DataMember]
        public List<ValidatedRouteItem2> Groups { get; set; }

        [DataMember]
        public byte[] CompressedData { get; set; }

        [DataMember]
        public ValidationStatus ValidationStatus { get; set; }

        [DataMember]
        public List<CheckData> Checks { get; set; }
    }

    /// <summary>
    /// ValidatedFieldsResponse3 with the 2016/06 lookup of fields and the mode of the session.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2016/06")]
    public class ValidatedFieldsResponse201606 : RulesServiceResponse2, IValidatedFieldsResponse, IHasTextFills2, IHasParallels2, IHasValidatedRouteItems2, InstrumentPageDefinition.IHasActiveMode
    {
        /// <summary>
        /// ValidatedField201606 differs from ValidatedField2 only in its lookup information type.
        /// This class does not declare IHasValidatedFields2, which ValidatedFieldsResponse3 does.
        /// </summary>
        [DataMember]
        public List<ValidatedField201606> ValidatedFields { get; set; }

        [DataMember]
        public IEnumerable<RoleTextFills> TextFills { get; set; }

        [DataMember]
        public List<ValidatedParallel2> Parallels { get; set; }

        [DataMember]
        public List<ValidatedRouteItem2> BlockFields { get; set; }

        [DataMember]
        public List<ValidatedRouteItem2> Groups { get; set; }

        [DataMember]
        public byte[] CompressedData { get; set; }

        [DataMember]
        public ValidationStatus ValidationStatus { get; set; }

        [DataMember]
        public List<CheckData> Checks { get; set; }

        /// <summary>
        /// Sent alongside the validated fields; this is the member IHasActiveMode asks for.
        /// </summary>
        [DataMember]
        public string ActiveMode { get; set; }
    }
}
