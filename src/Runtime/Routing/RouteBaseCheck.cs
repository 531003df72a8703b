/*
 * Extends a base check with computed fills and stores them next to the check in the XML record.
 * The fill collection is built lazily from the definition and indexes. Fills are read or written
 * only when the check's route status shows it was evaluated.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Runtime.Routing
{
    internal class RouteBaseCheck : BaseCheck, IRouteBaseCheck
    {
        /// <summary>
        /// Backing store for ComputedFills; it stays null until first access.
        /// </summary>
        private CheckFillCollection _computedFills;

        internal RouteBaseCheck(string parentName, ICheckInformation definition, int? preceedingBaseCheckCount, string atomicName, RouteDataBlock dataBlock)
            : base(parentName, definition, preceedingBaseCheckCount, atomicName)
        {
        }

        internal RouteBaseCheck(string parentName, ICheckDefinition definition, int? preceedingBaseCheckCount, RouteDataBlock dataBlock)
            : this(parentName, definition, preceedingBaseCheckCount, definition.Name, dataBlock)
        {
        }

        internal IEnumerable<ComputedFill> AllFills
        {
            get { return ComputedFills.AllFills; }
        }

        public IComputedFillCollection Fills
        {
            get
            {
                IComputedFillCollectionDictionary dictionary = this.FillsDictionary;

                // Only the entry keyed "Message" is exposed. When the dictionary has no such
                // entry, a new empty collection is returned instead of null, so callers can
                // enumerate it without a null check.
                int index = dictionary.IndexOf("Message");
                if (index >= 0)
                    return dictionary[index];

                return new ComputedFillCollection();
            }
        }

        /// <summary>
        /// Returns collection of fillable content for this check (null if fills are not determined)
        /// </summary>
        private CheckFillCollection ComputedFills
        {
            get
            {
                if (_computedFills == null)
                    _computedFills = new CheckFillCollection(this.Definition, this.Indexes);

                return _computedFills;
            }
        }

        public IComputedFillCollectionDictionary FillsDictionary
        {
            get { return this.ComputedFills.FillsDictionary; }
        }

        private bool AreFillsDetermined
        {
            get
            {
                CheckStatus status = this.RouteStatus;

                // Fills count as determined only when the route status is Relevant or Irrelevant.
                // Under any other status they are neither read nor written.
                if (status == CheckStatus.Relevant || status == CheckStatus.Irrelevant)
                    return true;

                return false;
            }
        }

        protected internal override void ReadXmlElements(XmlReader reader, bool isValidated, bool rulesChecksumChanged)
        {
            base.ReadXmlElements(reader, isValidated, rulesChecksumChanged);

            // Fills are read after the base elements, in the same order WriteXmlElements writes
            // them. When the rules checksum changed, the stored fills are skipped so the reader
            // still moves past them.
            if (isValidated && this.AreFillsDetermined)
            {
                if (rulesChecksumChanged) //Do not read it, as the rules have been modified
                    ComputedFillCollection.Skip(reader);
                else
                    this.ComputedFills.ReadXml(reader);
            }
        }

        protected internal override void WriteXmlElements(XmlWriter writer, XmlRecordWriteMode mode)
        {
            base.WriteXmlElements(writer, mode);

            // Fills are written only for hierarchical records, and only once they are determined.
            if (mode == XmlRecordWriteMode.HierarchicalRecord)
            {
                if (this.AreFillsDetermined)
                    this.ComputedFills.WriteXml(writer);
            }
        }
    }
}
