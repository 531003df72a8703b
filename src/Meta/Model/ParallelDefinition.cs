/*
 * Describes a parallel declaration: an optional name plus a field name expression that must refer
 * to a block field, either directly or as an array of blocks. Validation resolves the field's type
 * and records the array index type and the block definition along the way; ParallelNames,
 * IndexType, BlockDefinition and the route checksum all read these recorded results. BeginValidate
 * clears both before a pass, so they reflect only the most recent validation. The field name is
 * the single child, in slot 0, and is written as a nested expression element, while the name is an
 * attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Meta.Globalization;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Meta.Model
{
    #region IParallelDefinition

    internal partial class ParallelDefinition : MetaObject, IParallelDefinition
    {

        #region Fields

        private string _name;

        #endregion

        #region Construction

        internal ParallelDefinition()
        {
            // Sets up the child storage first, because the fieldName property reads and writes
            // slot 0 of it.
            InitChildren();

            _name = string.Empty;
        }

        #endregion

    }
    #endregion

    #region IParallelDefinition Members

    internal partial class ParallelDefinition : IParallelDefinition
    {

        #region IParallelDefinition Members

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Null is ignored, so this setter never leaves the name null; WriteXmlAttributes
                // and Validate both read its Length.
                if (value != null)
                {
                    _name = value;
                }
            }
        }

        #endregion

        #region Fields XML

        private const string XmlElementName = "ParallelDefinition";
        private const string XmlNameName = "Name";

        #endregion

        protected internal override string XmlStartElementName
        {
            get { return XmlElementName; }
        }

        #region XML Reading

        protected internal static bool ReadStartElement(XmlReader reader)
        {
            return reader.IsStartElement(XmlElementName);
        }

        #endregion
    }
    #endregion

    internal partial class ParallelDefinition
    {

        /// <summary>
        /// Set by ValidateType during Validate and cleared by BeginValidate; both stay null until a
        /// validation finds an array index or a block.
        /// </summary>
        private BlockDefinition _blockDefinition;
        private IIndexType _indexType;
        /// <summary>
        /// Cache built on the first read of ParallelNames.
        /// </summary>
        private IEnumerable<INameExpression> _parallelNames;

        #region Children

        private NameExpression fieldName
        {
            get { return _children.GetItem(0) as NameExpression; }
            set { _children.SetItem(0, value); }
        }

        #endregion

        #region IParallelDefinition Members


        public INameExpression FieldName
        {
            get { return fieldName; }
            // A value that is not a NameExpression becomes null through the cast, which clears the
            // child.
            set { fieldName = value as NameExpression; }
        }

        /// <summary>
        /// Gives null when there is no field name or its field information is not an
        /// IFieldInformation.
        /// </summary>
        public IRoleTextsCollection RoleTextsCollection
        {
            get
            {
                IRoleTextsCollection result = null;

                if (FieldName != null)
                {
                    IFieldInformation fieldInformation = FieldName.FieldInformation as IFieldInformation;

                    if (fieldInformation != null)
                    {
                        result = fieldInformation.RoleTextsCollection;
                    }
                }

                return result;
            }
        }

        public IBlockDefinition BlockDefinition
        {
            get { return _blockDefinition; }
        }

        public IIndexType IndexType
        {
            get { return _indexType; }
        }
        
        /// <summary>
        /// Built once on the first read that finds a field name, then cached; the result is null
        /// while there is no field name. For an array field it enumerates through
        /// ArrayParallelNamesEnumerable, otherwise it is a one-item list holding the field name,
        /// e.g. field B gives just B. The choice rests on _indexType, which only Validate sets, so
        /// a read before validation produces and caches the single-field form.
        /// </summary>
        public IEnumerable<INameExpression> ParallelNames
        {
            get
            {
                if (_parallelNames == null && fieldName != null)
                {
                    // Array block field
                    if (_indexType != null)
                    {
                        _parallelNames = new ArrayParallelNamesEnumerable(this);
                    }
                    // Single block field
                    else
                    {
                        List<INameExpression> names = new List<INameExpression>();
                        names.Add(fieldName);

                        _parallelNames = names;
                    }
                }

                return _parallelNames;
            }
        }

        #endregion

        #region Overrides

        protected internal override void WriteXmlAttributes(System.Xml.XmlWriter writer, IDocumentSettings settings)
        {
            base.WriteXmlAttributes(writer, settings);

            // The Name attribute is left out when the name is empty.
            if (Name.Length > 0) 
                writer.WriteAttributeString(XmlNameName, Name);
        }

        protected internal override void ReadXmlAttributes(System.Xml.XmlReader reader)
        {
            base.ReadXmlAttributes(reader);

            XmlMetaConvert.GetAttributeEx(reader, XmlNameName, out _name);
        }

        
        protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
        {
            base.WriteXmlElements(writer, settings);

            if (fieldName != null)
                fieldName.WriteXml(writer, settings);
        }

        protected internal override bool ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            // Anything other than a NameExpression is stored as null by the cast; the method
            // reports true whatever was read.
            fieldName = ExpressionUtil.ReadExpression(reader, true) as NameExpression;

            return true;
        }

        /// <summary>
        /// Clears the derived type information so that a block or index found in an earlier pass
        /// does not survive a change of field type.
        /// </summary>
        protected internal override void BeginValidate()
        {
            base.BeginValidate();
            _indexType = null;
            _blockDefinition = null;
        }

        /// <summary>
        /// Checks, in order: a non-empty name must be a valid identifier; the field name child must
        /// validate, must have constant indices and must name a field; its type must resolve to a
        /// block, possibly through arrays. Field-name errors are attached to the child and child 0
        /// is marked invalid.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            // Validate name (optional)
            if (_name.Length > 0 && !SystemContext.IsValidIdentifier(_name))
            {
                ValidationError invalidName = new ValidationError("Not an allowed name.", "msgInvalidName", Name);
                ValidationErrors.Add(invalidName);
            }

            // Validate field name
            if (ValidateChild(FieldName, "FieldName", 0))
            {
                if (!fieldName.IsConstantName)
                {
                    fieldName.AddValidationError("Field Name may not contain variable index");
                    AddChildNotValidError(0, "FieldName");
                }
                else if (fieldName.Kind != NameKind.Field)
                {
                    // Invalid name or not a field
                    ValidationError fieldError = new ValidationError("Invalid Field name.", "msgInvalidFieldName");
                    fieldName.ValidationErrors.Add(fieldError);

                    AddChildNotValidError(0, "FieldName");
                }
                else
                {
                    ValidateType(fieldName.BlaiseType);

                    if (_blockDefinition != null)
                    {
                        // When a block was found, its route must show at least one data field,
                        // otherwise an error is recorded on this definition.
                        RoutePathCollection routePath = _blockDefinition.GetRoutePath(true, false) as RoutePathCollection;

                        if (!routePath.ContainsDataField(false))
                        {
                            ValidationError noDataFields = new ValidationError("No Data Fields are displayed.", "msgNoFieldDisplayed");
                            ValidationErrors.Add(noDataFields);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Unfolds the type and recurses through arrays: each Array level stores its index type and
        /// continues with the member type, a Name type stores its block definition, and any other
        /// structure or an unfoldable type records an error. Example: an array over 1..5 of block X
        /// sets _indexType to 1..5, then recursion sets _blockDefinition to X; with nested arrays
        /// the innermost index type is the one kept.
        /// </summary>
        private void ValidateType(IBlaiseType fieldType)
        {
            // Only array or block field 
            IBlaiseType unfoldedType = TypeUtils.Unfold(fieldType);

            if (unfoldedType != null)
            {

                switch (unfoldedType.TypeStructure)
                {
                    case TypeStructure.Array:

                        {
                            // Index of Array block field
                            IArrayType arrayType = unfoldedType as IArrayType;
                            _indexType = arrayType.IndexType as IIndexType;

                            // Get block field type
                            ValidateType(arrayType.MemberType);

                            break;
                        }

                    case TypeStructure.Name:

                        {
                            // Block field
                            _blockDefinition = unfoldedType.BlockType as BlockDefinition;

                            // Type does not point to block
                            if (_blockDefinition == null)
                            {
                                ValidationError nonBlockField = new ValidationError("Only block fields can be defined as parallel.", "msgNonParallelType");
                                ValidationErrors.Add(nonBlockField);
                            }

                            break;
                        }

                    default:
                        {
                            ValidationError nonBlockField = new ValidationError("Only block fields can be defined as parallel.", "msgNonParallelType");
                            ValidationErrors.Add(nonBlockField);
                        }
                        break;
                }
            }
            else
            {
                ValidationError nonBlockField = new ValidationError("Only block fields can be defined as parallel.", "msgNonParallelType");
                ValidationErrors.Add(nonBlockField);
            }
        }

        /// <summary>
        /// Returns the string form of a fresh checksum fed only by this definition.
        /// </summary>
        public string GetRouteChecksum()
        {
            Checksum checksum = new Checksum();
            UpdateChecksum(checksum);

            return checksum.ToString();
        }

        #endregion

        #region Operations

        /// <summary>
        /// Feeds, in this order, the field name text, the minimum index, the maximum index when
        /// bounded, and the block's route layout; the index and block come from the last Validate.
        /// The casts to uint reinterpret negative bounds, so -1 contributes 4294967295.
        /// </summary>
        internal void UpdateChecksum(Checksum checksum)
        {
            if (FieldName != null)
                checksum.Next(FieldName.ToString());

            if (_indexType != null)
            {
                checksum.Next((uint)_indexType.MinIndex);
                if (_indexType.MaxIndex.HasValue)
                    checksum.Next((uint)_indexType.MaxIndex.Value);
            }

            // Get block layout checksum
            if (_blockDefinition != null)
            {
                AtomicRoutePathCollection routePath = _blockDefinition.GetRoutePath() as AtomicRoutePathCollection;
                routePath.UpdateChecksum(checksum);
            }

        }

        #endregion

        /// <summary>
        /// Passes the new context down to the field name expression so that it resolves against the
        /// same definitions as this object.
        /// </summary>
        public override void SetDefinitionsContext(IDefinitionsContext value)
        {
            base.SetDefinitionsContext(value);

            // Context has changed
            if (fieldName != null)
            {
                fieldName.SetDefinitionsContext(value);
            }
        }
    }
}
