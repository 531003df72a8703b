/*
 * Carries one VisibilityType value as event data; it is fixed at construction and can only be read
 * afterwards.
 */
using System;

namespace PritaNor.Blaise.Runtime.AndroidConversion
{
    public class VisibilityEventArgs : EventArgs
    {
        private readonly VisibilityType _visibilityType;

        public VisibilityEventArgs(VisibilityType visibilityType)
        {
            _visibilityType = visibilityType;
        }

        public VisibilityType VisibilityType
        {
            get { return _visibilityType; }
        }
    }
}
