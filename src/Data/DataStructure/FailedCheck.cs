/*
 * References one failed check by its full name inside a FailedCheckCollection and finds the check
 * itself, on first use, through the parent block's data record.
 */
using System.Xml;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// This class represents a failed check for a field. There is one failed check element per failed check on that DataField in the instrument.
    /// </summary>
    public class FailedCheck : ReferedDataObject, IFailedCheck
    {
        #region Construction and Initialization

        /// <summary>
        /// Cached check object; it is empty after reading XML until Check is first used.
        /// </summary>
        BaseCheck _check;
        FailedCheckCollection _parent;
        const string xmlElementName = "FailedCheck";
        #endregion

        #region Construction and Initialization

        protected internal FailedCheck(FailedCheckCollection parent)
        {
            _parent = parent;
        }
        #endregion

        #region Implementation of ReferedDataObject
        /// <see cref="ReferedDataObject.ElementName"/>
        protected internal override string ElementName
        {
            get { return xmlElementName; }
        }
        #endregion

        #region Implementation of XmlSerializer

        #region Read Xml

        /// <summary>
        /// Lets the collection recognise a FailedCheck element without reading it.
        /// </summary>
        protected internal static bool IsFailedCheckAhead(XmlReader reader)
        {
            return reader.IsStartElement(xmlElementName);
        }
        #endregion
        #endregion

        protected internal FailedCheckCollection Parent
        {
            get { return _parent; }
        }

        public IBaseCheck Check
        {
            get
            {
                // Resolves the check only once and only when a name is known; a name that does not
                // resolve to a BaseCheck is looked up again on the next use.
                if ((_check == null) && !string.IsNullOrEmpty(Name))
                {
                    _check = Parent.ParentBlock.DataRecord.GetCheck(Name) as BaseCheck;
                }
                return _check;
            }
            // Setting a check also stores its full name, which the collection uses to find
            // duplicates and to remove items.
            internal set
            {
                _check = value as BaseCheck;
                if (_check != null)
                {
                    Name = _check.FullName;
                }
            }
        }
    }
}
