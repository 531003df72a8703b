/*
 * Event data carrying one classification item, set by the constructor and still settable
 * afterwards by handlers.
 */
using System;
using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Shared.App
{
    public class ClassificationItemEventArgs : EventArgs
    {
        public ClassificationItemEventArgs(ClassificationItem classificationItem)
        {
            ClassificationItem = classificationItem;
        }

        public ClassificationItem ClassificationItem { get; set; }
    }
}
