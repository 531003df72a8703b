using System;

namespace PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects
{
    /// <summary>
    /// Base session row. This is the only shape used when the table is the old version.
    /// </summary>
    public class SessionInfo
    {
        public virtual Guid Id { get; set; }
        public virtual string InstrumentName { get; set; }
        public virtual string PrimaryKeyValue { get; set; }
        public virtual byte[] Content { get; set; }
    }

    /// <summary>
    /// Adds timestamps and data entry state to the base session.
    /// </summary>
    public class SessionInfo2 : SessionInfo
    {
        /// <summary>
        /// Session creation time (UTC) 
        /// </summary>
        public virtual DateTime Creation { get; set; }
        /// <summary>
        ///  Last time session has been saved
        /// </summary>
        public virtual DateTime LastModification { get; set; }
        /// <summary>
        /// Session data entry state
        /// </summary>
        public virtual string DataEntryState { get; set; }
    }

    /// <summary>
    /// Adds Status. Rows are read back as this type unless the table is the old version.
    /// </summary>
    public class SessionInfo3 : SessionInfo2
    {
        /// <summary>
        /// Session status
        /// </summary>
        public virtual string Status { get; set; }
    }
}
