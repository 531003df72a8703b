/*
 * Holds the involved fields for one data block and creates each item bound to itself, so every
 * item can resolve its field through ParentBlock. Fields can be added from a DataField, skipped
 * when one with the same FullName is already present, or added as an item, or merged in from
 * another collection. AddFailedCheck and RemoveFailedCheck pass a check to every member, and each
 * member forwards it to its own field. The IsElementAhead and CreateItem overrides give the base
 * collection its element test and its factory for new items.
 */
using System;
using PritaNor.Blaise.Runtime;
using System.Xml;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// A collection of involved data object instances
    /// </summary>
    public class InvolvedFieldCollection : ReferedDataObjectCollection<InvolvedField, IInvolvedField>, IInvolvedFieldCollection
    {

        private const string xmlElementName = "InvolvedFields";
        #region Construction

        protected internal InvolvedFieldCollection(DataBlock parentBlock)
        {
            this._parentBlock = parentBlock;
        }
        /// <summary>
        /// Block given at construction and exposed as ParentBlock; involved fields use it to reach
        /// the block's DataRecord.
        /// </summary>
        private DataBlock _parentBlock;
        #endregion

        #region Properties

        protected internal override DataBlock ParentBlock
        {
            get
            {
                return this._parentBlock;
            }
        }

        protected internal override string ElementName
        {
            get
            {
                return xmlElementName;
            }
        }

        #endregion

        #region Protected overrides

        protected override bool IsElementAhead(XmlReader reader)
        {
            return InvolvedField.IsInvolvedFieldAhead(reader);
        }

        protected override InvolvedField CreateItem()
        {
            // Passes this collection as parent so the new item can resolve its field lazily.
            return new InvolvedField(this);
        }

        #endregion

        #region Internal

        internal void AddFailedCheck(BaseCheck check)
        {
            // Each member forwards to its own field; members whose field cannot be resolved are
            // skipped silently.
            foreach (InvolvedField involvedField in this)
            {
                involvedField.AddFailedCheck(check);
            }
        }

        internal void RemoveFailedCheck(BaseCheck check)
        {
            foreach (InvolvedField involvedField in this)
            {
                involvedField.RemoveFailedCheck(check);
            }
        }
        #endregion

        protected internal bool Add(DataField field)
        {
            if (field != null)
            {
                // A field whose FullName is already present adds nothing and returns false, and so
                // does a null field. Otherwise the result of AddNewItem is returned.
                if (this.IndexOf(field.FullName) < 0)
                {
                    InvolvedField involvedField = CreateItem();
                    // Setting Field also copies the field's FullName into the item's Name.
                    involvedField.Field = field;
                    return AddNewItem(involvedField);
                }
            }

            return false;
        }

        protected internal override void Add(InvolvedField item)
        {
            // Unlike the DataField overload, this one makes no duplicate check and discards
            // AddNewItem's result.
            AddNewItem(item);
        }

        protected internal void Add(InvolvedFieldCollection fields)
        {
            if (fields != null)
            {
                foreach (InvolvedField involvedField in fields)
                {
                    // Adds the other collection's item instances themselves, without a duplicate
                    // check. Their Parent still refers to the collection that created them.
                    this.Add(involvedField);
                }
            }
        }

        public static bool Skip(XmlReader reader)
        {
            // Delegates to XmlUtil.SkipElement with this collection's element name and returns its
            // result.
            return XmlUtil.SkipElement(reader, xmlElementName);
        }
    }
}
