/*
 * Represents one field that takes part in an evaluation, keeping the field's name and resolving
 * the actual DataField from it lazily through the owning collection's block record, then caching
 * it. Setting Field writes the field's FullName into Name, so the name and the cached field stay
 * in step. The failed-check methods pass a check on to the resolved field and do nothing when no
 * field can be resolved.
 */
namespace PritaNor.Blaise.Data.DataStructure
{
    using System.Xml;
    using PritaNor.Blaise.Data.Shared;

    /// <summary>
    /// An involved data object is an information object containing information for a named
    /// data object used in the evaluation.
    /// </summary>
    public class InvolvedField : ReferedDataObject, IInvolvedField
    {
        #region Static

        private const string xmlElementName = "InvolvedField";

        #endregion

        #region Fields

        /// <summary>
        /// Cached resolved field; null until Field is set or until the Field getter finds it by
        /// Name.
        /// </summary>
        private DataField _field;

        /// <summary>
        /// Owning collection, fixed at construction; the Field getter reaches the data record
        /// through its ParentBlock.
        /// </summary>
        private InvolvedFieldCollection _parent;

        #endregion

        #region Construction

        protected internal InvolvedField(InvolvedFieldCollection parent)
        {
            this._parent = parent;
        }
        #endregion

        #region Properties

        protected internal InvolvedFieldCollection Parent
        {
            get
            {
                return this._parent;
            }
        }

        /// <summary>
        /// Gets the XML element name
        /// </summary>
        protected internal override string ElementName
        {
            get
            {
                return xmlElementName;
            }
        }

        #endregion

        #region Read/Write XML

        protected internal static bool IsInvolvedFieldAhead(XmlReader reader)
        {
            // Used by the owning collection to decide whether another InvolvedField element
            // follows at the reader's position.
            return reader.IsStartElement(InvolvedField.xmlElementName);
        }

        #endregion

        #region IInvolvedField Members

        public IDataField Field
        {
            get
            {
                // The lookup runs only when nothing is cached and a name exists. A failed lookup
                // leaves _field null, so it is tried again on the next read.
                if (this._field == null && !string.IsNullOrEmpty(this.Name))
                {
                    // The cast to DataRecord throws InvalidCastException if the block's record is
                    // another type. A result that is not a DataField is stored as null.
                    this._field = ((DataRecord)this.Parent.ParentBlock.DataRecord).GetField(this.Name) as DataField;
                }

                return this._field;
            }
            internal set
            {
                // Because of the 'as' cast, a value that is not a DataField stores null and leaves
                // Name unchanged.
                this._field = value as DataField;

                if (this._field != null)
                {
                    this.Name = this._field.FullName;
                }
            }
        }

        #endregion

        #region Internal

        internal void AddFailedCheck(BaseCheck check)
        {
            // Reads the Field property rather than _field so the lazy lookup runs first. A
            // non-null result means _field is set.
            if (this.Field != null)
            {
                this._field.AddFailedCheck(check);
            }
        }

        internal void RemoveFailedCheck(BaseCheck check)
        {
            if (this.Field != null)
            {
                this._field.RemoveFailedCheck(check);
            }
        }

        #endregion
    }
}
