/*
 * Defines the per-item data contracts that a validated-fields response lists. There are three
 * versions of a field, two of a parallel and two of a route item, plus the filter that names the
 * route items a caller asks about. The field versions share most members. ValidatedField2 switches
 * to per-role category fills and ValidationError2 errors, and ValidatedField201606 keeps those and
 * switches to LookupInformation201606. Each field version hands out its lookup information through
 * GetLookupInformation as an ILookupInformation, so callers read all three versions alike.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
using PritaNor.Blaise.Runtime.DataContract.Rules.ValidationErrors;

namespace PritaNor.Blaise.Runtime.DataContract.Rules
{
    /// <summary>
    /// The first field version: category fills are keyed by code only, and errors use the
    /// ValidationError family.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class ValidatedField : IValidatedField, IHasLookupInformation
    {
        [DataMember]
        public BasicFieldDefinition FieldDefinition { get; set; }

        [DataMember]
        public IEnumerable<RoleTextFills> Fills { get; set; }

        [DataMember]
        public RouteStatus RouteStatus { get; set; }

        [DataMember]
        public EditMode EditMode { get; set; }

        [DataMember]
        public BaseAnswerValue Answer { get; set; }

        [DataMember]
        public IEnumerable<FieldPropertyData> FieldPropertyValues { get; set; }

        [DataMember]
        public IEnumerable<CategoryTextFills> CategoryFills { get; set; }

        /// <summary>
        /// The declared type is the abstract ValidationError. The serializer tells route, check and
        /// range errors apart through the known types listed on that class.
        /// </summary>
        [DataMember]
        public IEnumerable<ValidationError> Errors { get; set; }

        [DataMember]
        public LookupInformation LookupInformation { get; set; }

        /// <summary>
        /// Returns the property as it stands, so a field without lookup information gives null.
        /// </summary>
        public ILookupInformation GetLookupInformation()
        {
            return LookupInformation;
        }
    }

    /// <summary>
    /// Differs from ValidatedField only in its category fills, which also name a text role, and in
    /// its errors, which are ValidationError2.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2014/03")]
    public class ValidatedField2 : IValidatedField2, IHasLookupInformation
    {
        [DataMember]
        public BasicFieldDefinition FieldDefinition { get; set; }

        [DataMember]
        public IEnumerable<RoleTextFills> Fills { get; set; }

        [DataMember]
        public RouteStatus RouteStatus { get; set; }

        [DataMember]
        public EditMode EditMode { get; set; }

        [DataMember]
        public BaseAnswerValue Answer { get; set; }

        [DataMember]
        public IEnumerable<FieldPropertyData> FieldPropertyValues { get; set; }

        /// <summary>
        /// CategoryRoleTextFills extends the code-keyed fills with a Role, so one category can
        /// carry fills for several of its texts.
        /// </summary>
        [DataMember]
        public IEnumerable<CategoryRoleTextFills> CategoryFills { get; set; }

        /// <summary>
        /// ValidationError2 range errors also carry the value that was out of range.
        /// </summary>
        [DataMember]
        public IEnumerable<ValidationError2> Errors { get; set; }

        [DataMember]
        public LookupInformation LookupInformation { get; set; }

        public ILookupInformation GetLookupInformation()
        {
            return LookupInformation;
        }
    }

    /// <summary>
    /// Keeps every member of ValidatedField2 except the lookup information, which is
    /// LookupInformation201606.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2016/06")]
    public class ValidatedField201606 : IValidatedField2, IHasLookupInformation201606
    {
        [DataMember]
        public BasicFieldDefinition FieldDefinition { get; set; }

        [DataMember]
        public IEnumerable<RoleTextFills> Fills { get; set; }

        [DataMember]
        public RouteStatus RouteStatus { get; set; }

        [DataMember]
        public EditMode EditMode { get; set; }

        [DataMember]
        public BaseAnswerValue Answer { get; set; }

        [DataMember]
        public IEnumerable<FieldPropertyData> FieldPropertyValues { get; set; }

        [DataMember]
        public IEnumerable<CategoryRoleTextFills> CategoryFills { get; set; }

        [DataMember]
        public IEnumerable<ValidationError2> Errors { get; set; }

        [DataMember]
        public LookupInformation201606 LookupInformation { get; set; }

        /// <summary>
        /// The declared return type is still ILookupInformation, so the newer lookup object is
        /// handed out through the same interface as in the older versions.
        /// </summary>
        public ILookupInformation GetLookupInformation()
        {
            return LookupInformation;
        }
    }

    /// <summary>
    /// A parallel of the record: whether it is the active one and whether it can be.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class ValidatedParallel
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// Separate from IsActive: a parallel can be allowed to become active without being the
        /// current one.
        /// </summary>
        [DataMember]
        public bool CanBeActive { get; set; }
    }

    /// <summary>
    /// A parallel with the fills of its texts.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2014/03")]
    public class ValidatedParallel2 : ValidatedParallel
    {
        /// <summary>
        /// Fills grouped by text role for the parallel's own texts.
        /// </summary>
        [DataMember]
        public IEnumerable<RoleTextFills> TextFills { get; set; }
    }

    /// <summary>
    /// A block field or group and where it stands on the route.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public class ValidatedRouteItem : IHasRoleTextFills
    {
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Uses the same route status enum as fields, so block fields and groups read like fields
        /// on the route.
        /// </summary>
        [DataMember]
        public RouteStatus RouteStatus { get; set; }

        [DataMember]
        public IEnumerable<RoleTextFills> Fills { get; set; }
    }

    /// <summary>
    /// A route item with whether it may be entered, when that was asked.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2014/03")]
    public class ValidatedRouteItem2 : ValidatedRouteItem
    {
        /// <summary>
        /// A plain bool, so this value alone cannot tell "not allowed" apart from "not asked".
        /// </summary>
        [DataMember]
        public bool IsAllowed { get; set; }
    }

    /// <summary>
    /// A block field or group whose route state is asked for; GetIsAllowed asks IsAllowed too.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2014/03")]
    public class RouteItemFilter
    {
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// When false, the caller asks only for the route state of the named item.
        /// </summary>
        [DataMember]
        public bool GetIsAllowed { get; set; }
    }
}
