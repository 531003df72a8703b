using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Base of the handlers an object keeps under an event name: a list of actions or the name of
    /// another handler. Resource operations find nothing here; subclasses add what they hold.
    /// </summary>
    [TypeConverter(typeof(EventHandlerConverter))]
    public abstract class EventHandler : ICloneable
    {
        /// <summary>
        /// The event name the owner stores this handler under.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        public abstract EventHandlerType EventHandlerType { get; }

        /// <summary>
        /// clone (copy) this object to the specified target object.
        /// </summary>
        public virtual void CopyTo(EventHandler target)
        {
            target.Name = Name;
        }

        public abstract object Clone();

        public virtual bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            return false;
        }

        public virtual int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            return 0;
        }

        public virtual void GetResourceReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, ResourceKind resourceKind, string resourceName, object resourceInfo, List<ResourceReference> result)
        {
        }

        public virtual void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo)
        {
        }

        public virtual void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
        }

        public virtual void ApplyStyle(Style style)
        {
        }
    }

    /// <summary>
    /// Text in the action notation "{Action ...}" becomes an ActionsEventHandler; any other text
    /// is taken as the name of a handler.
    /// </summary>
    public class EventHandlerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                if (text.TrimStart().StartsWith("{Action ", StringComparison.OrdinalIgnoreCase))
                    return new ActionsEventHandler(text.Trim());
                return new HandlerEventHandler(text);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
