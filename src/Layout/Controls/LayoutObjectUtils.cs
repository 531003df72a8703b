/*
 * Finds the layout object that owns a PropertiesAndEventsObject by following its Tag. The Tag must
 * be a TagObject whose ParentLayoutObject entry is another TagObject holding the parent under
 * Object.
 */
using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.Controls
{
    public static class LayoutObjectUtils
    {
        public static PropertiesAndEventsObject GetParentPropertiesAndEventsObject(PropertiesAndEventsObject propertiesAndEventsObject)
        {
            // A Tag of any other type, or a missing entry at either step, gives null; a null
            // argument throws when Tag is read.
            TagObject tagObject = propertiesAndEventsObject.Tag as TagObject;
            if (tagObject != null)
            {
                TagObject parentLayoutObject = tagObject.Get("ParentLayoutObject") as TagObject;

                if (parentLayoutObject != null)
                {
                    return parentLayoutObject.Get("Object") as PropertiesAndEventsObject;
                }
                return null;
            }
            return null;
        }
    }
}
