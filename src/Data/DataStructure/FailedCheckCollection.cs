using System;
using System.ComponentModel;
using System.Xml;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// This class represents a collection of references to checks in Blaise, which checks failed for a field.
    /// </summary>
    public class FailedCheckCollection : ReferedDataObjectCollection<FailedCheck, IFailedCheck>, IFailedCheckCollection
    {
        #region Construction and Initialization

        DataField _field;

        protected internal FailedCheckCollection(DataField field)
            : base()
        {
            _field = field;
        }
        #endregion

        #region Implementation of ReferedDataObjectCollection

        protected internal override DataBlock ParentBlock
        {
            get { return _field.Parent; }
        }

        /// <see cref="ReferedDataObjectCollection.ElementName"/>
        protected internal override string ElementName
        {
            get { return "FailedChecks"; }
        }

        /// <see cref="ReferedDataObjectCollection.IsElementAhead"/>
        protected override bool IsElementAhead(XmlReader reader)
        {
            return FailedCheck.IsFailedCheckAhead(reader);
        }

        /// <see cref="ReferedDataObjectCollection.CreateItem"/>
        protected override FailedCheck CreateItem()
        {
            return new FailedCheck(this);
        }
        #endregion

        #region CRUD

        /// <summary>
        /// Adds a reference to a check into this collection.
        /// </summary>
        /// <param name="check">The check to add a reference to.</param>
        protected internal bool Add(BaseCheck check)
        {
            // A check whose full name is already present is ignored. Subscribing to Changed lets a
            // check that becomes suppressed drop its own reference.
            if ((check != null) && (IndexOf(check.FullName) < 0))
            {
                FailedCheck failedCheck = CreateItem();
                failedCheck.Check = check;
                check.Changed += new EventHandler<PropertyChangedEventArgs>(check_Changed);
                return AddNewItem(failedCheck);
            }
            return false;
        }

        /// <summary>
        /// Removes the reference to a check from this collection.
        /// </summary>
        /// <param name="check">The check for which the reference will be removed.</param>
        protected internal bool Remove(BaseCheck check)
        {
            if (check != null)
            {
                int index = IndexOf(check.FullName);
                if (index >= 0)
                {
                    // Unsubscribing with a new delegate works because delegates compare equal by
                    // target and method.
                    check.Changed -= new EventHandler<PropertyChangedEventArgs>(check_Changed);
                    RemoveAt(index);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the reference as soon as the check's value is suppressed.
        /// </summary>
        void check_Changed(object sender, PropertyChangedEventArgs e)
        {
            BaseCheck check = sender as BaseCheck;
            if (check != null && check.Value != null && check.Value.IsSuppressed)
            {
                Remove(check);
            }
        }

        #endregion

        /// <summary>This method is used to finalize a readXml from all failedchecks</summary>
        internal void FinalizeReadXml()
        {
            foreach (IFailedCheck check in this)
            {
                BaseCheck baseCheck = (check as FailedCheck).Check as BaseCheck;
                if (baseCheck != null)
                {
                    baseCheck.Changed += new EventHandler<PropertyChangedEventArgs>(check_Changed);
                }
            }
        }
    }
}
