/*
 * Base for objects that keep a case-insensitive, name-keyed set of Property instances. Properties
 * are created lazily through the CreateProperty override, registered by AddProperty, and fetched
 * by GetProperty. Evaluation, validity and resource operations are forwarded to every property in
 * turn. Registration gives each property its name and, when it has none, this object as its type
 * context provider, if this object implements that interface.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Shared;
using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Types
{
    public abstract class PropertiesObject
    {
        /// <summary>
        /// InitProperties is called from the base constructor, so an override runs before the
        /// derived class's constructor body and cannot rely on fields that body sets.
        /// </summary>
        protected PropertiesObject()
        {
            _properties = new Dictionary<string, Property>(StringComparer.OrdinalIgnoreCase);
            InitProperties();
        }

        /// <summary>
        /// This is the dictionary's live value collection. Adding or removing a property while
        /// enumerating it throws.
        /// </summary>
        public IEnumerable<Property> Properties
        {
            get
            {
                return _properties.Values;
            }
        }

        protected virtual void InitProperties()
        {
            // Do nothing
        }

        public virtual void ExplicitInitProperties()
        {
            // Do nothing
        }

        protected virtual Property CreateProperty(string name)
        {
            // Override when needed
            return null;
        }

        /// <summary>
        /// Does nothing if the name already exists, or if CreateProperty returns null for it.
        /// </summary>
        public void AddProperty(string name)
        {
            if (!_properties.ContainsKey(name))
            {
                Property property = CreateProperty(name);
                AddProperty(name, property);
            }
        }

        /// <summary>
        /// A null property is ignored. Dictionary.Add throws if the name, compared ignoring case,
        /// is already present.
        /// </summary>
        protected void AddProperty(string name, Property property)
        {
            if (property != null)
            {
                property.Name = name;
                if (property.TypeContextProvider == null)
                    property.TypeContextProvider = this as IProvideTypeContext;
                _properties.Add(name, property);
            }
        }

        /// <summary>
        /// Null or empty names are ignored, which avoids the exception Dictionary.Remove raises for
        /// a null key.
        /// </summary>
        protected void RemoveProperty(string name)
        {
            if (!string.IsNullOrEmpty(name))
                _properties.Remove(name);
        }

        /// <summary>
        /// By default this reports only properties that already exist. Overrides may report names
        /// that GetProperty would still create.
        /// </summary>
        public virtual bool HasProperty(string name)
        {
            return IsPropertyCreated(name);
        }

        public bool IsPropertyCreated(string name)
        {
            return _properties.ContainsKey(name);
        }

        /// <summary>
        /// These checks never create the property: a missing name simply gives false.
        /// </summary>
        public bool IsPropertyConditionalValue(string name)
        {
            return IsPropertyCreated(name) && _properties[name].UseConditionalValue;
        }

        public bool IsPropertyExpression(string name)
        {
            return IsPropertyCreated(name) && _properties[name].UseExpression;
        }

        public bool IsPropertyConditionalValueOrExpression(string name)
        {
            if (IsPropertyCreated(name))
            {
                Property property = _properties[name];
                return property.UseExpression || property.UseConditionalValue;
            }
            else
                return false;
        }

        public bool IsPropertyControlStyle(string name)
        {
            return IsPropertyCreated(name) && _properties[name].UseControlStyle;
        }

        /// <summary>
        /// Returns an existing property, or creates and registers one when canCreate is true.
        /// CreateProperty runs outside the lock, and the presence check is repeated under the lock.
        /// If another thread registered the name in the meantime, that instance is returned and the
        /// new one is discarded. The result is null when canCreate is false or CreateProperty
        /// returns null.
        /// </summary>
        public Property GetProperty(string name, bool canCreate = true)
        {
            Property existing;
            lock (_properties)
                _properties.TryGetValue(name, out existing);
            if (existing != null)
                return existing;
            else if (canCreate)
            {
                Property property = CreateProperty(name);
                if (property != null)
                {
                    lock (_properties)
                    {
                        if (!_properties.TryGetValue(name, out existing))
                            AddProperty(name, property);
                        else
                            property = existing;
                    }
                }
                return property;
            }
            else
                return null;
        }

        /// <summary>
        /// Unlike AddProperty, this overwrites the provider on every property, including ones that
        /// already had one.
        /// </summary>
        protected void SetTypeContextProvider(IProvideTypeContext typeContextProvider)
        {
            foreach(Property property in Properties)
            {
                property.TypeContextProvider = typeContextProvider;
            }
        }

        public void Eval()
        {
            foreach (Property property in Properties)
            {
                property.Eval();
            }
        }

        /// <summary>
        /// Stops at the first invalid property. An object with no properties is valid.
        /// </summary>
        public virtual bool IsValid
        {
            get
            {
                foreach (Property property in Properties)
                {
                    if (!property.IsValid)
                        return false;
                }
                return true;
            }
        }

        [XmlIgnore]
        public object Tag { get; set; }

        /// <summary>
        /// True as soon as any property reports a use of the resource.
        /// </summary>
        public virtual bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            foreach(Property property in Properties)
            {
                if (property.HasResource(resourceKind, resourceName, resourceInfo))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Sums the counts from all properties.
        /// </summary>
        public virtual int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            int result = 0;
            foreach (Property property in Properties)
            {
                result = result + property.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
            }
            return result;
        }

        /// <summary>
        /// The flag is computed once, before the loop. With no property name given, each property
        /// reports under its own name and with an empty event name. Otherwise every property
        /// reports under the supplied property and event names.
        /// </summary>
        public virtual void GetResourceReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, ResourceKind resourceKind, string resourceName, object resourceInfo, List<ResourceReference> result)
        {
            bool noPropertyName = String.IsNullOrEmpty(propertyName);
            foreach (Property property in Properties)
            {
                if (noPropertyName)
                {
                    propertyName = property.Name;
                    eventName = "";
                }
                property.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceKind, resourceName, resourceInfo, result);
            }
        }

        public virtual void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo)
        {
            foreach (Property property in Properties)
            {
                property.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
            }
        }

        public virtual void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            foreach (Property property in Properties)
            {
                property.DeleteResource(resourceKind, resourceName, resourceInfo, false);
            }
        }

        private Dictionary<string, Property> _properties;
    }
}
