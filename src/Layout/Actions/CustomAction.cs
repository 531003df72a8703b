/*
 * Action whose properties come from a collection of custom property definitions instead of fixed
 * registrations. It listens to that collection's change event: each added definition gets a real
 * property registered under its name, and each removed definition has that property removed.
 * Resource queries and edits run on the base action first and then on each definition's property.
 * The textual form is read by a small parser. It expects a "{CustomProperties " prefix followed by
 * parenthesised definitions separated by semicolons.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    public class CustomAction : Action, IHasCustomProperties
    {
        private CustomPropertyDefinitionCollection _customProperties;

        /// <summary>
        /// Subscribing in the constructor means Add and Remove notifications from the collection
        /// reach _customProperties_OnChanged for the whole life of the action.
        /// </summary>
        public CustomAction()
        {
            _customProperties = new CustomPropertyDefinitionCollection();
            _customProperties.OnChanged += _customProperties_OnChanged;
        }

        public override ActionKind Kind
        {
            get { return ActionKind.Custom; }
        }

        public override bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            if (base.HasResource(resourceKind, resourceName, resourceInfo))
            {
                return true;
            }

            // Returns true at the first definition whose property uses the resource; later
            // definitions are not checked.
            foreach (CustomPropertyDefinition propertyDefinition in _customProperties)
            {
                if (propertyDefinition.Property.HasResource(resourceKind, resourceName, resourceInfo))
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            int result = base.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);

            foreach (CustomPropertyDefinition propertyDefinition in _customProperties)
            {
                result += propertyDefinition.Property.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
            }
            return result;
        }

        public override void GetResourceReferences(string resourceSetName, PritaNor.Blaise.Layout.Shared.ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName,
            ResourceKind resourceKind, string resourceName, object resourceInfo, List<ResourceReference> result)
        {
            base.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceKind, resourceName, resourceInfo, result);

            foreach (CustomPropertyDefinition propertyDefinition in _customProperties)
            {
                propertyDefinition.Property.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceKind, resourceName, resourceInfo, result);
            }
        }

        public override void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo)
        {
            base.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);


            foreach (CustomPropertyDefinition propertyDefinition in _customProperties)
            {
                propertyDefinition.Property.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
            }
        }

        public override void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            base.DeleteResource(resourceKind, resourceName, resourceInfo);

            foreach (CustomPropertyDefinition propertyDefinition in _customProperties)
            {
                propertyDefinition.Property.DeleteResource(resourceKind, resourceName, resourceInfo, false);
            }
        }


        [System.Xml.Serialization.XmlArrayItem("CustomProperty", typeof(CustomPropertyDefinition))]
        [System.Xml.Serialization.XmlArray(ElementName = "CustomProperties")]
        public CustomPropertyDefinitionCollection CustomProperties
        {
            get
            {
                return _customProperties;
            }
        }

        public bool ShouldSerializeCustomProperties()
        {
            return CustomProperties.Count > 0;
        }

        /// <summary>
        /// Only Add and Remove are handled; any other change kind leaves the registered properties
        /// as they are.
        /// </summary>
        void _customProperties_OnChanged(object sender, CustomPropertyDefinitionCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case CustomPropertyDefinitionCollectionAction.Add:
                    AddCustomProperty(e.Item);
                    break;
                case CustomPropertyDefinitionCollectionAction.Remove:
                    RemoveCustomProperty(e.Item);
                    break;
            }
        }


        /// <summary>
        /// The new property is registered under the definition's name before InitProperty runs, so
        /// the definition initialises a property that is already attached to this action.
        /// </summary>
        internal void AddCustomProperty(CustomPropertyDefinition def)
        {
            Property newProperty = def.CreateProperty();
            AddProperty(def.Name, newProperty);

            def.InitProperty(newProperty);
               
            }
 
        

        /// <summary>
        /// A null definition is ignored; otherwise the property is removed by the definition's
        /// name.
        /// </summary>
        internal void RemoveCustomProperty(CustomPropertyDefinition def)
        {
            if (def != null)
            {
                RemoveProperty(def.Name);
            }
        }
        /// <summary>
        /// Exactly one parameter is accepted, and it holds the whole serialized definition list.
        /// Any other count leaves the properties untouched.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            if(parameters.Count == 1)
            {
                SetCustomProperties(parameters[0]);
            }
        }

        public override string ToString()
        {               
            return String.Format("Custom({0})", _customProperties.ToString());
        }
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            var customTarget = target as CustomAction;
            if (customTarget != null)
            {
               CustomProperties.CopyTo(customTarget.CustomProperties);
            }
        }

        #region serialization
        /// <summary>
        /// Clears first, so a null or empty value leaves the action with no custom properties.
        /// Otherwise parsing starts at position 0.
        /// </summary>
        public void SetCustomProperties(string value)
        {
            CustomProperties.Clear();
            if (!String.IsNullOrEmpty(value))
            {
                var index = 0;
                ProcessProperties(value, ref index);
            }
        }

        const string customropertiesPrefix = "{CustomProperties ";
        /// <summary>
        /// The prefix is matched ignoring case and must be followed by at least one more character.
        /// It is 18 characters long, so at index 0 the value needs 19 or more characters. On a
        /// match the index moves to 18, just past the trailing space.
        /// </summary>
        private static bool IsCustomProperties(string value, ref int index)
        {
            var startstringlength = customropertiesPrefix.Length;
            if (value.Length > index + startstringlength && StringComparer.OrdinalIgnoreCase.Equals(value.Substring(index, startstringlength), customropertiesPrefix))
            {
                index = index + startstringlength;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false, adding nothing, when the prefix is missing. Otherwise definitions are
        /// read one at a time and each one found is added. A semicolon right after a definition
        /// moves on to the next one, and anything else ends the loop. Returns true even when no
        /// definition follows the prefix.
        /// </summary>
        internal bool ProcessProperties(string value, ref int index)
        {
            if (IsCustomProperties(value, ref index))
            {
                var foundMoreOptions = true;
                while (foundMoreOptions)
                {
                    var propertyDefinition = new CustomPropertyDefinition();
                    foundMoreOptions = SetValue(propertyDefinition, value, ref index);
                    if (foundMoreOptions)
                    {
                        CustomProperties.Add(propertyDefinition);
                        if (value.Length > index && value[index] == ';')
                        {
                            index = index + 1;
                        }
                        else
                        {
                            foundMoreOptions = false;
                        }
                    }
                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// Consumes an opening parenthesis at the current index. Returns false and leaves the index
        /// unchanged when there is none or the index is at the end.
        /// </summary>
        private static bool IsCustomProperty(string value, ref int index)
        {
            if (value.Length > index && value[index] == '(')
            {
                index = index +1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true whenever an opening parenthesis is found, even if fewer than four arguments
        /// follow; that definition is still added, with no fields assigned here. Arguments map by
        /// position: name, value type name, value and tag. A fifth argument is read as a
        /// CustomPropertyKind.
        /// </summary>
        internal bool SetValue(CustomPropertyDefinition target, string value, ref int index)
        {
            if (IsCustomProperty(value, ref index))
            {
                var args = ActionCollection.ProcessParameters(value, ref index);
                if(args.Count>=4)
                {
                    target.Name = args[0];
                    target.ValueTypeName = args[1];
                    target.Value = args[2];
                    target.Tag = args[3];
                    
                    CustomPropertyKind kind;
                    // If the fifth argument is not a valid kind name, both Kind and the sixth
                    // argument are skipped. A sixth argument becomes RootID for FormTreeElement or
                    // SystemText for SystemText, and is ignored for other kinds.
                    if(args.Count >= 5 && Enum.TryParse(args[4], true, out kind))
                    {
                        target.Kind = kind;
                        if(args.Count>=6)
                        {
                            switch (kind)
                            {
                                case CustomPropertyKind.FormTreeElement:
                                    target.RootID = args[5];
                                    break;
                                case CustomPropertyKind.SystemText:
                                    target.SystemText = args[5];
                                    break;
                            }
                        }
                    }
                }

                // A closing parenthesis is consumed if present, so the index then points at the
                // separator.
                if (value.Length > index && value[index] == ')')
                {
                    index = index + 1;
                }
                return true;
            }
            return false;
        }
        #endregion
       
    }
}
