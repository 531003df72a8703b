/*
 * Ordered collection of parallel definitions that adds one cross-item rule: no block field
 * instance may be declared parallel twice. The duplicate check runs only when the collection's
 * error list is empty after base validation and the collection is not empty. UpdateChecksum feeds
 * each definition, in collection order, into one shared checksum, so reordering the items changes
 * the checksum.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Summary description for ParallelDefinitionCollection.
	/// </summary>
	internal class ParallelDefinitionCollection : TypedIMetaObjectCollection<ParallelDefinition, IParallelDefinition>, IParallelDefinitionCollection
    {
		#region Operations
	
		public IParallelDefinition Add()
		{
			ParallelDefinition result = new ParallelDefinition();
			Add(result);
			return result;
		}

		public IParallelDefinition Insert(int index)
		{
			ParallelDefinition result = new ParallelDefinition();
			Insert(index, result);
			return result;
		}

		#endregion

        public override void Validate()
        {
            base.Validate();

            // parallelNames is kept sorted with a case-insensitive ordinal comparer; BinarySearch
            // returns the index of a match, or the bitwise complement of the insertion point.
            // Example: with A and C in the list, searching b returns ~1, which is -2, and ~(-2)
            // inserts b at 1, keeping the order.
            if (_validationErrors.Count == 0 && Count > 0)
            {
                // Initialize list
                List<string> parallelNames = new List<string>();

                // Go through parallel definitions
                for (int index = 0; index < Count; index++)
                {
                    ParallelDefinition parallelDef = GetItem(index);

                    foreach (INameExpression name in parallelDef.ParallelNames)
                    {
                        string nameText = name.ToString();

                        // Get index in list
                        int indexFoundName =  parallelNames.BinarySearch(nameText, StringComparer.OrdinalIgnoreCase);

                        // >= 0 duplicate
                        if (indexFoundName >= 0) 
                        {
                            // Since matching ignores case, b clashes with an earlier B; only the
                            // later definition gets the error and is marked invalid, while the
                            // first one stays valid.
                            AddChildNotValidError(index);
                            parallelDef.ValidationErrors.Add(new ValidationError("Block field {0} is already defined as parallel",
                                "msgDuplicateParallelInstance", nameText));
                        }
                        // insert new name
                        else                      
                        {
                            parallelNames.Insert(~indexFoundName, nameText);
                        }
                    }
                }
            }
        }

        protected internal override string XmlStartElementName
        {
            get
            {
                return "ParallelDefinitionCollection";
            }
        }

        #region XML Reading

        /// <summary>
        /// Replaces the content with consecutive ParallelDefinition elements; true only when at
        /// least one was read.
        /// </summary>
        protected internal override bool ReadXmlElements(XmlReader reader)
        {
            Clear();

            while (ParallelDefinition.ReadStartElement(reader))
            {
                ParallelDefinition item = new ParallelDefinition();
                item.ReadXmlContent(reader);

                Add(item);
            }

            return Count > 0;
        }

        #endregion

        internal void UpdateChecksum(Checksum checksum)
        {
            for (int index = 0; index < Count; index++)
            {
                ParallelDefinition item = GetItem(index);
                item.UpdateChecksum(checksum);
            }
        }
    }
}
