/*
 * Keeps an ordered list of key assignments, serialized as KeyAssignmentCollection elements.
 * Reading replaces the whole content with consecutive KeyAssignment elements. Add and Insert build
 * named entries after the name is verified. Validation runs on each entry, optionally against an
 * external data model, and records an indexed error for each faulty or null entry.
 */
using System;
using System.Xml;


namespace PritaNor.Blaise.Meta.Model
{
    internal class KeyAssignmentCollection :
        IdentifiableMetaObjectCollection<KeyAssignment, IKeyAssignment>,
        IKeyAssignmentCollection
    {
        #region Constants
        protected internal override string XmlStartElementName
        {
            get
            {
                return "KeyAssignmentCollection";
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Clears first, then reads KeyAssignment elements until a different element follows. It
        /// returns false when none were found, so an empty collection counts as not recognized.
        /// </summary>
        protected internal override bool ReadXmlElements(XmlReader reader)
        {            
            Clear();
            while (KeyAssignment.ReadStartElement(reader))
            {
                KeyAssignment extInfo = new KeyAssignment();
                extInfo.ReadXmlContent(reader);
                this.Add(extInfo);
            }
            return this.Count > 0;
        }

        #endregion

        #region Object model methods

        /// <summary>
        /// The name is verified before the entry is built and added to the list.
        /// </summary>
        public IKeyAssignment Add(string name)
        {
            VerifyKey(name);
            KeyAssignment keyAssigment = new KeyAssignment();
            keyAssigment.Name = name;
            base.Add(keyAssigment);
            return keyAssigment;
        }

        public IKeyAssignment Insert(int index, string name)
        {
            VerifyKey(name);
            KeyAssignment keyAssigment = new KeyAssignment();
            keyAssigment.Name = name;
            base.Insert(index, keyAssigment);
            return keyAssigment;
        }
        #endregion

        #region Validation

        /// <summary>
        /// The parameterless form passes no data model, so key names are not checked against key
        /// definitions.
        /// </summary>
        public override void Validate()
        {
            this.Validate(null);
        }
        

        internal void Validate(IDataModel externalDataModel)
        {
            base.Validate();

            //The following should get all specialized validation functions to execute
            for (int i = 0; i < this.Count; i++)
            {
                // A null entry gets a "Child is null" error at its index instead of being
                // validated.
                if (this.GetItem(i) != null)
                {
                    this.GetItem(i).Validate(externalDataModel);
                    if (this[i].ValidationErrors.Count > 0)
                    {
                        ValidationError error = new ValidationError("Child not well defined.", i, "msgChildNotWellDefined", new string[] { i.ToString() });
                        this.ValidationErrors.Add(error);
                    }
                }
                else
                {
                    ValidationError error = new ValidationError("Child is null.", i, "msgNullChild", new string[] { i.ToString() });
                    this.ValidationErrors.Add(error);
                }
            }
        }
        #endregion
    }
}
