using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Data.Shared;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// A Check object with a ErrorIdent for which Edit can be activated, its own check value, and results which can be involving and possibly suppressed
    /// </summary>
    /// <remarks>
    /// A BaseCheck exists in a CheckCollection, which is part of a DataBlock. The underlying data instrument can be extended with BaseChecks other than the actual DataBlock's checks,
    /// see <see cref="ICheckValue.IsSuppressed"/>.<br/>
    /// EditType(Never) denotes a BaseCheck that does not have itself an id and is therefore not in a CheckCollection (but can be stored ad hoc in such a collection)
    /// </remarks>
    [Description("EditType(Never)")]
    public class BaseCheck : Check, IBaseCheck, IXmlSerializable
    {
        private string _errorIdent;
        private CheckValue _value;
        private InvolvedFieldCollection _involvedFields;
        private bool _involvedFieldsChanged;
        private string _customEditFieldName;
        private Meta.Runtime.Expressions.IExpression _expression;
        private INameExpressionCollection _involving;

        #region Serialize

        private const string xmlErrorIdentName = ("ErrorIdent");
        private const string xmlIsSuppressed = "IsSuppressed";
        private const string xmlInvolvedFieldsChanged = "InvolvedFieldsChanged";
        private const string xmlCustomEditFieldName = "CustomEditFieldName";

        /// <summary>
        /// Static method to test whether an XmlReader is at a start element and whether this is a BaseCheck
        /// </summary>
        /// <param name="reader">The XmlReader.</param>
        /// <param name="id">On return the errorident of the BaseCheck. empty string at bare checks.</param>
        /// <returns>is base check or not</returns>
        /// <exception cref="InvalidOperationException">if current element is basecheck but no errorident could be retrived</exception>
        public static bool IsBaseCheckAhead(XmlReader reader, out string id)
        {
            // Both the id attribute and ErrorIdent are read, so a check element written with
            // either form is accepted. An empty id from IsCheckAhead falls back to the ErrorIdent
            // attribute.
            id = string.Empty;
            if (IsCheckAhead(reader, out id))
            {
                if (string.IsNullOrEmpty(id))
                {
                    id = reader.GetAttribute(xmlErrorIdentName);
                }

                // Null here means neither the id nor the ErrorIdent attribute was present. An
                // empty ErrorIdent attribute still counts as found and returns true.
                if (id == null)
                {
                    throw new InvalidOperationException("Check element without id");
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Restores the content of this check using the given reader, supporting reading only recursively
        /// </summary>
        /// <param name="reader">The XmlReader.</param>
        /// <param name="isValidated">Is the data file validated</param>
        /// <param name="rulesChecksumChanged">Where the rules changed?</param>
        protected internal override void ReadXmlAttributes(XmlReader reader, bool isValidated, bool rulesChecksumChanged)
        {
            base.ReadXmlAttributes(reader, isValidated, rulesChecksumChanged);

            // A check that was never evaluated is written without value attributes. Reading one
            // back must clear any earlier value, so a stale result never survives a reload.
            if (CheckValue.IsValueAhead(reader))
            {
                _value = CreateCheckValue();
                _value.ReadXmlAttributes(reader);
                // Only this branch hooks the value's Changed event, so a value restored from XML
                // still raises change notifications on this check.
                AddValueEvent();
            }
            else
            {
                _value = null;
            }

            // Unvalidated files carry no involvement state, so the flags keep their in-memory
            // values. When the rules checksum changed, the involved fields are treated as changed,
            // so a restored suppression is dropped on the next Check.
            if (isValidated)
            {
                // XmlConvert.ToBoolean throws on a missing attribute, but the || short-circuits it
                // when rulesChecksumChanged is true. A validated file with unchanged rules must
                // therefore always carry InvolvedFieldsChanged.
                _involvedFieldsChanged = rulesChecksumChanged || XmlConvert.ToBoolean(reader.GetAttribute(xmlInvolvedFieldsChanged));
                _customEditFieldName = reader.GetAttribute(xmlCustomEditFieldName);
            }
        }

        #endregion

        /// <summary>
        /// Constructs a BaseCheck
        /// </summary>
        /// <param name="errorIdent">IErrorIdent for this BaseCheck, i.e. e.g. "F.2" or "F.Check(2)"</param>
        /// <exception cref="ArgumentException">parent is not null but has no definition</exception>
        protected internal BaseCheck(string errorIdent)
            : base(string.Empty)
        {
            // Only a name ending in '>' is accepted, as in "F.<2>". An ident written as
            // "F.Check(2)" is rejected here.
            if (!IsErrorIdent(errorIdent))
            {
                throw new ArgumentException("Invalid error ident " + errorIdent);
            }
            _errorIdent = errorIdent;
        }

        internal static bool IsErrorIdent(string name)
        {
            // True when the name is non-empty and its last character is '>'.
            return !(string.IsNullOrEmpty(name) || !(name[name.Length - 1] == '>'));
        }


        /// <summary>
        /// Constructs a BaseCheck from a Check Definition
        /// BaseCheck cannot have its own Name
        /// </summary>
        /// <param name="parentName">The name of the object containing this object</param>
        /// <param name="definition">The definition object</param>
        /// <param name="preceedingBaseCheckCount">>The number of BaseChecks preceeding this one, required for IErrorIdentX-based identification</param>
        /// <param name="atomicName">The name of the definition if it has its own name, the Name of the definition if no own own or null for anonymous Checks(value is ignored)</param>
        protected internal BaseCheck(string parentName, ICheckInformation definition, int? preceedingBaseCheckCount, string atomicName)
            : base(parentName, definition, preceedingBaseCheckCount, atomicName)
        {
        }

        /// <summary>
        /// Constructs a BaseCheck from a Check Definition
        /// BaseCheck cannot have its own Name
        /// </summary>
        /// <param name="parentName">The full concatenated object names from the main datablock to the direct parent block declaring this object</param>
        /// <param name="definition">The definition for this object</param>
        /// <param name="preceedingBaseCheckCount">>The number of BaseChecks preceeding this one, required for IErrorIdentX-based identification</param>
        protected internal BaseCheck(string parentName, ICheckDefinition definition, int? preceedingBaseCheckCount)
            : this(parentName, definition, preceedingBaseCheckCount, definition.Name)
        {

        }

        #region IBaseCheck Members

        /// <summary>
        /// Gets the ExpressionValue of the BaseCheck. This is either a Check resulting from running, or an ExpressionValue specified as supression Check
        /// </summary>
        public ICheckValue Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Gets the Involved Fields that were returned as FailedFields. The collection will be empty before BaseCheck execution and whenever 
        /// <see cref="IBaseCheck.IsFailed"/> is not satisfied
        /// </summary>
        public IInvolvedFieldCollection InvolvedFields
        {
            get
            {
                // The collection is created lazily against the parent block, so reading it before
                // any evaluation yields an empty collection rather than null.
                if (_involvedFields == null)
                {
                    _involvedFields = new InvolvedFieldCollection(this.Parent);
                }
                return _involvedFields;
            }
        }

        /// <summary>
        /// Index names are matched case-insensitively. Two indexes whose names differ only in case
        /// make Add throw.
        /// </summary>
        private IDictionary<string, decimal> GetIndexDictionary()
        {
            IDictionary<string, decimal> indexValues = new Dictionary<string, decimal>(StringComparer.OrdinalIgnoreCase);
            foreach (IndexVariable variable in Indexes)
            {
                indexValues.Add(variable.Name, (decimal)variable.Value);
            }
            return indexValues;
        }

        /// <summary>
        /// Gets the Condition Expression, with XCurrentindex expressions substituted
        /// </summary>
        public Meta.Runtime.Expressions.IExpression Expression
        {
            get
            {
                if (_expression == null)
                {
                    // The substitution is computed once and cached. Index values that change later
                    // are not reflected until a new BaseCheck is built.
                    _expression = ExpressionHelper.Substitute(_definition.Condition.Expression, GetIndexDictionary());
                }
                return _expression;
            }
        }

        /// <summary>
        /// Gets the list of 'involving' expressions of this check's condition
        /// </summary>
        public INameExpressionCollection Involving
        {
            get
            {
                if (_involving == null)
                {
                    // Cached like Expression, with the same index snapshot.
                    _involving = ExpressionHelper.Substitute(_definition.Condition.Involving, GetIndexDictionary());
                }
                return _involving;
            }
        }

        #endregion


        #region Methodes

        /// <summary>
        /// Create a new instance of CheckValue, can be overriden
        /// </summary>
        /// <returns>New CheckValue</returns>
        protected internal CheckValue CreateCheckValue()
        {
            return new CheckValue();
        }

        /// <summary>
        /// Create a new instance of CheckValue, can be overriden
        /// </summary>
        /// <param name="kind">The check kind</param>
        /// <param name="value">whether the check returned true or false</param>
        /// <param name="isSuprressed">whether the result is suppressed</param>
        /// <returns>New CheckValue</returns>
        protected internal CheckValue CreateCheckValue(CheckKind kind, bool value, bool isSuprressed)
        {
            return new CheckValue(kind, value, isSuprressed);
        }

        private void AddValueEvent()
        {
            // Every value that gets assigned must be hooked exactly once. ClearData unhooks it, so
            // repeated hooking would double notifications.
            _value.Changed += new EventHandler<PropertyChangedEventArgs>(_value_Changed);
        }

        private void _value_Changed(object sender, PropertyChangedEventArgs e)
        {
            NotifyChange(e);
        }

        /// <summary>
        /// Assigns the value.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void Assign(ICheckValue value)
        {
            //Update value
            if (value != null)
            {
                // Assigning into an existing value keeps the object and its event subscription.
                // The newly created value is hooked here, as in Check and
                // ReadXmlAttributes.
                if (_value == null)
                {
                    _value = CreateCheckValue(value.Kind, value.Value, value.IsSuppressed);
                    AddValueEvent();
                }
                else
                {
                    _value.Kind = value.Kind;
                    _value.Value = value.Value;
                    _value.IsSuppressed = value.IsSuppressed;
                }
            }
            else
            {
                // A null value means the check is unevaluated, so the involved fields and the
                // value are dropped as well.
                ClearData();
            }
        }

        /// <summary>
        /// Update the CheckValue, IsSuppressed, InvolvedFields
        /// <remarks>This method attempts to keep InvolvedField references.</remarks>
        /// </summary>
        /// <param name="kind">The kind of check</param>
        /// <param name="evaluatedCheckCondition">The evaluated check.</param>
        /// <param name="conditions">Collection of conditions - will contain all conditions issued during evaluation of check - used to fill involved fields</param>
        internal void Check(CheckKind kind, Condition evaluatedCheckCondition, Stack<Condition> conditions)
        {
            // The suppression flag is captured before ForgetInvolvedFields, which needs the old
            // IsFailed to unregister this check from the failed list.
            bool wasFailed = IsFailed;
            bool isSuppressed = (Value != null && Value.IsSuppressed);
            bool? checkValue = evaluatedCheckCondition.Value;

            // The old involved fields are unhooked before the collection is replaced. Otherwise
            // field changes would keep setting _involvedFieldsChanged on a stale set.
            ForgetInvolvedFields();

            // Update check value
            if (checkValue != null)
            {
                //previous KEEP results are no longer valid
                ApplyRouteMethod();

                // Only reset suppression if an involved field is changed.
                bool newSupression = isSuppressed && !_involvedFieldsChanged;

                // When the result is false and unsuppressed, IsFailed becomes true and this check
                // is added to the new involved fields below.
                if (_value == null)
                {
                    // For example, a check suppressed earlier whose fields have not changed since
                    // stays suppressed. If any involved field changed, it becomes unsuppressed.
                    _value = CreateCheckValue(kind, checkValue.Value, newSupression);
                    AddValueEvent();
                }
                else
                {
                    _value.Kind = kind;
                    _value.Value = checkValue.Value;
                    _value.IsSuppressed = newSupression;
                }

                //Reuse involvedfields collection
                _involvedFields = evaluatedCheckCondition.InvolvedFields;
                // The condition's own collection is adopted by reference, so the conditions raised
                // during evaluation are merged into that same instance.
                if (_involvedFields != null)
                {
                    //Add additional conditions
                    foreach (Condition con in conditions)
                    {
                        _involvedFields.Add(con.InvolvedFields);
                    }

                    // Only an active failure is registered. A suppressed or passing check has no
                    // failed-check entry, which matches the removal rule in ForgetInvolvedFields.
                    if (checkValue == false && !Value.IsSuppressed)
                    {
                        _involvedFields.AddFailedCheck(this);
                    }
                    AddInvolvedFieldsEvents();
                }

            }
            else
            {
                // An uncomputable condition leaves the previous Value and suppression untouched,
                // apart from its kind. The involved fields are already forgotten at this point.
                _routeStatus = CheckStatus.Incomputable;

                if (_value != null)
                {
                    _value.Kind = kind;
                }
            }

            // The flag is reset after every evaluation, so the next suppression decision only
            // reflects field changes made after this run.
            _involvedFieldsChanged = false;
        }

        /// <summary>
        /// true if this BaseCheck is 'activated'
        /// </summary>
        public bool IsFailed
        {
            get
            {
                // A null value, meaning not evaluated, is never failed. A suppressed false result
                // is not failed either.
                return Value != null && (Value.Value == false && !Value.IsSuppressed);
            }
        }

        private void ForgetInvolvedFields()
        {
            if (_involvedFields != null)
            {
                RemoveInvolvedFieldsEvents();

                // Removal uses the current IsFailed. This must run before the value changes, or a
                // failed registration would leak.
                if (this.IsFailed)
                {
                    _involvedFields.RemoveFailedCheck(this);
                }
                _involvedFields = null;
            }
            // The custom edit field name belongs to the involved-field set and is discarded along
            // with it.
            _customEditFieldName = null;
        }

        /// <summary>
        /// Fixup method for restoring non-serialized fields after object loading
        /// </summary>
        protected internal override void FinalizeReadXml()
        {
            if (_value != null)
            {
                // After a load, events are rehooked only for passing or suppressed checks. The
                // failed ones are not rehooked here.
                if (this.Value.Value || this.Value.IsSuppressed)
                {
                    AddInvolvedFieldsEvents();
                }
            }
        }

        private void AddInvolvedFieldsEvents()
        {
            if (_involvedFields != null)
            {
                foreach (IInvolvedField field in _involvedFields)
                {
                    (((InvolvedField)field).Field as DataField).Changed += new EventHandler<FieldChangedEventArgs>(involvedField_Changed);
                }
            }
        }

        private void RemoveInvolvedFieldsEvents()
        {
            if (_involvedFields != null)
            {
                foreach (IInvolvedField field in _involvedFields)
                {
                    (((InvolvedField)field).Field as DataField).Changed -= new EventHandler<FieldChangedEventArgs>(involvedField_Changed);
                }
            }
        }

        private void involvedField_Changed(object sender, FieldChangedEventArgs e)
        {
            // The only effect is to mark suppression for reset on the next Check.
            _involvedFieldsChanged = true;
        }

        /// <summary>
        /// Prepare this Check for checking fields and other rulecomponents
        /// </summary>
        protected internal override void InitCheck()
        {
            base.InitCheck();
        }

        /// <summary>
        /// Finalizes the execution of rules for this block and its children.
        /// </summary>
        protected internal override void FinalizeCheck()
        {
            base.FinalizeCheck();
            // An off-route check keeps no result, so a stale failure cannot be shown or saved.
            if (this.RouteStatus == CheckStatus.Irrelevant)
            {
                this.ClearData();
            }
        }

        /// <summary>
        /// Set off-route
        /// </summary>
        protected internal override void SetIrrelevant()
        {
            base.SetIrrelevant();
            this.ClearData();
        }

        /// <summary>
        /// Clears the check's value.
        /// </summary>
        public override void ClearData()
        {
            ForgetInvolvedFields();

            //Clear old CheckValue
            if (_value != null)
            {
                // The value is unhooked before release, so the detached object no longer raises
                // notifications through this check.
                _value.Changed -= new EventHandler<PropertyChangedEventArgs>(_value_Changed);
            }
            _value = null;

        }

        /// <summary>
        /// Writes check attributes to the Xml stream
        /// </summary>
        /// <param name="writer">The XmlWriter</param>
        /// <param name="mode">The recordwrite mode to use</param>
        protected internal override void WriteXmlAttributes(XmlWriter writer, XmlRecordWriteMode mode)
        {
            base.WriteXmlAttributes(writer, mode);
            if (!string.IsNullOrEmpty(this.ErrorIdent))
            {
                writer.WriteAttributeString(xmlErrorIdentName, this.ErrorIdent);
            }

            // Involvement state is written only in the hierarchical format. Other modes store just
            // the ident and the result.
            if (mode == XmlRecordWriteMode.HierarchicalRecord)
            {
                writer.WriteAttributeString(xmlInvolvedFieldsChanged, XmlConvert.ToString(_involvedFieldsChanged));
                if (!string.IsNullOrEmpty(this.CustomEditFieldName))
                {
                    writer.WriteAttributeString(xmlCustomEditFieldName, CustomEditFieldName);
                }
            }

            //Write value inline
            if (_value != null)
            {
                _value.WriteXmlAttributes(writer);
            }
        }

        /// <summary>
        /// Write involved fields to the Xml stream
        /// </summary>
        /// <param name="writer">The XmlWriter</param>
        /// <param name="mode">The recordwrite mode to use</param>
        protected internal override void WriteXmlElements(XmlWriter writer, XmlRecordWriteMode mode)
        {
            base.WriteXmlElements(writer, mode);

            // The element write mirrors ReadXmlElements, which reads the involved fields back only
            // for validated files.
            if (mode == XmlRecordWriteMode.HierarchicalRecord && _involvedFields != null)
            {
                _involvedFields.WriteXml(writer);
            }
        }

        /// <summary>
        /// Read fields of this block from the stream, supporting XmlRecordWriteMode.HierarchicalRecord
        /// </summary>
        /// <param name="reader">The XmlReader</param>
        /// <param name="isValidated">Is the data file validated</param>
        /// <param name="rulesChecksumChanged">Where the rules changed?</param>
        protected internal override void ReadXmlElements(XmlReader reader, bool isValidated, bool rulesChecksumChanged)
        {
            base.ReadXmlElements(reader, isValidated, rulesChecksumChanged);

            if (isValidated)
            {
                // With changed rules, the stored involvement is out of date. It is skipped to keep
                // the reader positioned, not loaded.
                if (rulesChecksumChanged)
                {
                    InvolvedFieldCollection.Skip(reader);
                }
                else
                {
                    (this.InvolvedFields as InvolvedFieldCollection).ReadXml(reader);
                }
            }
        }

        /// <summary>
        /// Gets or sets the custom sort(s) for edit as defined by the checkrule.
        /// </summary>
        /// <value>The custom sorts.</value>
        public string CustomEditFieldName
        {
            get { return _customEditFieldName; }
            internal set { _customEditFieldName = value; }
        }


        #endregion

        #region Properties

        private int GetLocalIndex()
        {
            // Every check adds 1 here, so the ident index is one-based. For example, a
            // PreceedingBaseCheckCount of 1 gives "<2>".
            return 1;
        }

        /// <summary>
        /// Gets the ErrorIdent:    F.AUA&lt;2&gt; or F.Check(1)
        /// </summary>
        public string ErrorIdent
        {
            get
            {
                // Without a definition, the ident comes from the constructor argument instead of
                // being derived.
                if (_definition != null)
                {
                    if (this.PreceedingBaseCheckCount.HasValue)
                    {
                        string localErrorIdent = "<" + (this.PreceedingBaseCheckCount.Value + this.GetLocalIndex()).ToString() + ">";

                        // A check at the root block has a bare ident such as "<3>". Nested checks
                        // are prefixed, as in "F.<3>".
                        if (String.IsNullOrEmpty(this.ParentName))
                            return localErrorIdent;
                        else
                            return this.ParentName + "." + localErrorIdent;
                    }
                    else
                    {
                        return this.FullName;
                    }
                }
                else
                {
                    return _errorIdent;
                }
            }
        }

        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// Reads the xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadXml(XmlReader reader)
        {
            // Plain IXmlSerializable reading assumes a validated file with unchanged rules, so the
            // involvement state is restored.
            ReadXml(reader, true, false);
        }

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, XmlRecordWriteMode.HierarchicalRecord);
        }

        #endregion

        #region IDataObject Members


        /// <summary>
        /// Convert the object to Xml
        /// </summary>
        /// <param name="writer">The XmlWriter</param>
        /// <param name="mode">The mode for record write</param>
        public override void WriteXml(XmlWriter writer, XmlRecordWriteMode mode)
        {
            //only if checked or serializing for history or when suppressed
            if (mode == XmlRecordWriteMode.HierarchicalRecord || this.Value != null)
            {
                base.WriteXml(writer, mode);
            }
        }

        /// <summary>
        /// As of recent the supported Xml format differs per use. Since XSD validation needs a fixed format which differs from the transient or history format, no schema can be defined.
        /// </summary>
        /// <returns>null</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        #endregion

        #region IDataObject Members


        /// <summary>
        /// Gets the error ident.
        /// </summary>
        public string Name
        {
            get { return this.FullName; }
        }

        #endregion
    }
}
