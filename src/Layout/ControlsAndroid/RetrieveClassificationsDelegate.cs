/*
 * Callback signature that passes a code and a list of classification items.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Layout.RenderInformation;
namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public delegate void RetrieveClassificationsDelegate(string code, List<ClassificationItem> classificationItems);
}
