/*
 * Exception that adds nothing to the base Exception beyond its message.
 */
using System;

namespace PritaNor.Blaise.Data.Interface
{
    public class LinkException : Exception
    {
        public LinkException(string message) : base(message)
        {
        }
    }
}
