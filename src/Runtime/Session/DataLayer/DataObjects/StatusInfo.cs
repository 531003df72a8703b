/*
 * Pairs a session id with a new status for the batch UpdateStatus.
 */
using System;

namespace PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects
{
    public class StatusInfo
    {
        public virtual Guid Id { get; set; }
        public virtual string Status { get; set; }
    }
}
