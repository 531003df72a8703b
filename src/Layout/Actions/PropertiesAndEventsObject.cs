/*
 * A properties object that also owns named event handlers, kept in a dictionary whose names ignore
 * case. Derived types declare their events in InitEvents through AddEvent, and SetEvent can later
 * swap a handler but never add a new name. When the object is itself an IProvideTypeContext,
 * action handlers that are added or swapped in get it as their actions' provider. The resource
 * methods first run the base version and then repeat the same call on every event.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Actions
{
    public abstract class PropertiesAndEventsObject : PropertiesObject
    {
        private Dictionary<string, EventHandler> _events;

        /// <summary>
        /// InitEvents runs from this constructor, before the bodies of derived constructors, so
        /// overrides must not rely on fields that those constructors set.
        /// </summary>
        protected PropertiesAndEventsObject()
        {
            _events = new Dictionary<string, EventHandler>(StringComparer.OrdinalIgnoreCase);

            InitEvents();
        }

        /// <summary>
        /// A null or empty name is ignored, and an unknown name changes nothing.
        /// </summary>
        protected void RemoveEvent(string name)
        {
            if (!string.IsNullOrEmpty(name))
                _events.Remove(name);
        }

        public IEnumerable<EventHandler> Events
        {
            get { return _events.Values; }
        }
        protected virtual void InitEvents()
        { 
        }
        /// <summary>
        /// The handler takes the event name. Adding a name that is already present makes
        /// Dictionary.Add throw.
        /// </summary>
        protected void AddEvent(string name, EventHandler eventHandler)
        {
            eventHandler.Name = name;
            _events.Add(name, eventHandler);

            // propagate the TypeContextProvider, so that action context is known
            IProvideTypeContext typeContextProvider = this as IProvideTypeContext;

            if (typeContextProvider != null)
            {
                var actionProvider = eventHandler as ActionsEventHandler;
                if (actionProvider != null)
                {
                    actionProvider.Actions.TypeContextProvider = typeContextProvider;
                }
            }
            
        }
        public bool HasEvent(string name)
        {
            return _events.ContainsKey(name);
        }
        /// <summary>
        /// An unknown name throws KeyNotFoundException; check HasEvent first.
        /// </summary>
        public EventHandler GetEvent(string name)
        {
            return _events[name];
        }
        /// <summary>
        /// Replaces only an existing event. An unknown name is ignored, so new events must go
        /// through AddEvent.
        /// </summary>
        public void SetEvent(string name, EventHandler eventHandler)
        {
            if (HasEvent(name))
            {
                eventHandler.Name = name;
                _events[name] = eventHandler;

                IProvideTypeContext typeContextProvider = this as IProvideTypeContext;
                var actionProvider = eventHandler as ActionsEventHandler;
                if (typeContextProvider != null && actionProvider != null)
                    actionProvider.Actions.TypeContextProvider = typeContextProvider;
            }
        }

        public override void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            base.DeleteResource(resourceKind, resourceName, resourceInfo);

            foreach (var evt in Events)
            {
                evt.DeleteResource(resourceKind, resourceName, resourceInfo);
            }
        }
        /// <summary>
        /// The count is the base count plus each event's count; for example, 1 on the properties
        /// and 2 in one event give 3.
        /// </summary>
        public override int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            int result = base.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
            foreach (var evt in Events)
            {
                result += evt.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
            }
            return result;
        }
        public override void GetResourceReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, ResourceKind resourceKind, string resourceName, object resourceInfo, List<ResourceReference> result)
        {
            base.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceKind, resourceName, resourceInfo, result);
            // An empty eventName means the caller has not narrowed the search to one event, so
            // each event reports under its own name with an empty property name. A given eventName
            // is passed to every event unchanged.
            bool namedEvents = string.IsNullOrEmpty(eventName);

            foreach (var evt in Events)
            {
                if (namedEvents)
                {
                    eventName = evt.Name;
                    propertyName = "";
                }
                evt.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceKind, resourceName, resourceInfo, result);
            }
        }
       
        /// <summary>
        /// Stops at the first owner found: the base properties first, then the events in dictionary
        /// order.
        /// </summary>
        public override bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            if (base.HasResource(resourceKind, resourceName, resourceInfo))
                return true;

            foreach (var evt in Events)
            {
                if (evt.HasResource(resourceKind, resourceName, resourceInfo)) return true;
            }

            return false;
        }

        public override void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo)
        {
            base.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);

            foreach (var evt in Events)
            {
                evt.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
            }
        }
    }
}
