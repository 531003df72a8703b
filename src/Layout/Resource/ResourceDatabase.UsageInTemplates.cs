using System.Collections.Generic;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Resource.DataLayer;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.Resource
{
    public partial class ResourceDatabase
    {
        #region TypeReferences

        /// <summary>
        /// Found references are appended to the caller's list; it is never cleared here, so results
        /// from earlier calls stay in front of these. Each reference is labelled with the resource
        /// set, the template target as a string and the template name, so the caller can tell where
        /// the use sits.
        /// </summary>
        private void GetTypeReferenceReferencesInTemplates(string resourceSetName, Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string TypeReferenceName, List<ResourceReference> result)
        {
            // 1. get all references to the typeReference in the templates           
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // Each ResourceTemplate holds one entry per culture, and all are searched so
                    // uses that occur in only one language version are still found.
                    foreach (var culture in resourceTemplate.Values)
                    {
                        culture.Template.GetResourceReferences(resourceSetName, ResourceElementType.Template,
                            resourceTemplate.TemplateTarget.ToString(), resourceTemplate.Name, ResourceKind.TypeReference, TypeReferenceName, null, result);
                    }
                }
            }
        }

        #endregion TypeReferences

        #region FieldReferences

        /// <summary>
        /// Stops at the first culture that holds the field reference, so the answer is true as soon
        /// as any language version of any template uses it; false only after every culture was
        /// checked, and also for an empty dictionary.
        /// </summary>
        private bool FieldReferenceIsUsedInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string fieldReferenceName)
        {
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    foreach (TemplateWrapper culture in resourceTemplate.Values)
                    {
                        // The cast is needed because HasResource is called on PropertiesObject; it
                        // throws if a culture's template is of another type.
                        if (((PropertiesObject)culture.Template).HasResource(ResourceKind.FieldReference, fieldReferenceName, null)) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Every culture of every template is changed in turn and nothing is rolled back, so if a
        /// call throws part way, templates visited earlier already carry the new name. The cast
        /// throws InvalidCastException when a template is not a PropertiesObject.
        /// </summary>
        private void RenameFieldReferenceInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string oldFieldReferenceName, string newFieldReferenceName)
        {
            // we don't know the PropertiesObject type yet, and we also don't need it, so give up the type safety here
            // all that matters to us is that some kind of PropertiesObject does have this method
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (var culture in resourceTemplate.Values)
                    {
                        ((PropertiesObject)culture.Template).RenameResource(ResourceKind.FieldReference, oldFieldReferenceName, newFieldReferenceName, null);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes in every culture of every template in turn; there is no rollback, so a throw
        /// part way leaves earlier cultures already without the reference. Templates that do not
        /// use it are passed over by the same call.
        /// </summary>
        private void DeleteFieldReferenceInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string fieldReferenceName)
        {
            // we need to delete references to it in our templates if they are there
            // we don't know the PropertiesObject type yet, and we also don't need it, so give up the type safety here
            // all that matters to us is that some kind of PropertiesObject does have this method
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (var culture in resourceTemplate.Values)
                    {
                        ((PropertiesObject)culture.Template).DeleteResource(ResourceKind.FieldReference, fieldReferenceName, null);
                    }
                }
            }
        }

        /// <summary>
        /// The total is summed over every culture of every template, so one use that appears in
        /// three language versions of a template counts as 3, not 1. An empty dictionary, or
        /// templates without cultures, give 0.
        /// </summary>
        private int GetFieldReferenceReferenceCountInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string fieldReferenceName) 
        {
            int count = 0;

            // count the references to fieldRefences
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (TemplateWrapper culture in resourceTemplate.Values)
                    {
                       count += ((PropertiesObject)culture.Template).GetResourceReferenceCount(ResourceKind.FieldReference, fieldReferenceName, null);
                    }
                }
            }
            return count;

        }

        /// <summary>
        /// Appends to result without clearing it. The same use found in several cultures gives one
        /// entry per culture, since every culture is searched.
        /// </summary>
        private void GetFieldReferenceReferencesInTemplates(string resourceSetName, Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string fieldReferenceName, List<ResourceReference> result) 
        {
            // 1. get all references to the fieldReference in the templates           
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    foreach (var culture in resourceTemplate.Values)
                    {
                        culture.Template.GetResourceReferences(resourceSetName, ResourceElementType.Template,
                            resourceTemplate.TemplateTarget.ToString(), resourceTemplate.Name, ResourceKind.FieldReference, fieldReferenceName, null, result);
                    }
                }
            }
        }

        #endregion FieldReferences

        #region FunctionDeclaration

        /// <summary>
        /// Returns on the first hit in any culture of any template; false only after all were
        /// searched.
        /// </summary>
        private bool FunctionDeclarationIsUsedInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string functionDeclarationName)
        {
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    foreach (TemplateWrapper culture in resourceTemplate.Values)
                    {
                        if (((PropertiesObject)culture.Template).HasResource(ResourceKind.FunctionDeclaration, functionDeclarationName, null)) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Renames in all cultures one after another; a failure part way leaves the earlier
        /// cultures renamed.
        /// </summary>
        private void RenameFunctionDeclarationInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string oldFunctionDeclarationName, string newFunctionDeclarationName)
        {
            // we don't know the PropertiesObject type yet, and we also don't need it, so give up the type safety here
            // all that matters to us is that some kind of PropertiesObject does have this method
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (var culture in resourceTemplate.Values)
                    {
                        ((PropertiesObject)culture.Template).RenameResource(ResourceKind.FunctionDeclaration, oldFunctionDeclarationName, newFunctionDeclarationName, null);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the function from every culture in turn; earlier removals stay if a later one
        /// throws.
        /// </summary>
        private void DeleteFunctionDeclarationInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string functionDeclarationName)
        {
            // we need to delete references to it in our templates if they are there
            // we don't know the PropertiesObject type yet, and we also don't need it, so give up the type safety here
            // all that matters to us is that some kind of PropertiesObject does have this method
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (var culture in resourceTemplate.Values)
                    {
                        ((PropertiesObject)culture.Template).DeleteResource(ResourceKind.FunctionDeclaration, functionDeclarationName, null);
                    }
                }
            }
        }

        /// <summary>
        /// Counts are summed over every culture, so a call that shows up in two language versions
        /// of one template adds 2.
        /// </summary>
        private int GetFunctionDeclarationReferenceCountInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string functionDeclarationName) 
        {
            int count = 0;

            // count the references to functionDeclarations
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (TemplateWrapper culture in resourceTemplate.Values)
                    {
                        count += ((PropertiesObject)culture.Template).GetResourceReferenceCount(ResourceKind.FunctionDeclaration, functionDeclarationName, null);
                    }
                }
            }
            return count;

        }

        /// <summary>
        /// Appends to the caller's list; each culture is searched separately, so one use per
        /// language version gives one entry each.
        /// </summary>
        private void GetFunctionDeclarationReferencesInTemplates(string resourceSetName, Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string FunctionDeclarationName, List<ResourceReference> result) 
        {
            // 1. get all references to the FunctionDeclaration in the templates           
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    foreach (var culture in resourceTemplate.Values)
                    {
                        culture.Template.GetResourceReferences(resourceSetName, ResourceElementType.Template,
                            resourceTemplate.TemplateTarget.ToString(), resourceTemplate.Name, ResourceKind.FunctionDeclaration, FunctionDeclarationName, null, result);
                    }
                }
            }
        }

        #endregion FunctionDeclaration

        #region StyleElements

        /// <summary>
        /// True on the first culture that uses the style element; later templates are not visited.
        /// </summary>
        private bool StyleElementIsUsedInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string styleElementName)
        {
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    foreach (TemplateWrapper culture in resourceTemplate.Values)
                    {
                        if (((PropertiesObject)culture.Template).HasResource(ResourceKind.StyleElement, styleElementName, null)) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Passes null as the last argument to RenameResource, as the other style element calls
        /// here do; style element uses need no qualifier.
        /// </summary>
        private void RenameStyleElementInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string oldStyleElementName, string newStyleElementName)
        {
            // we don't know the PropertiesObject type yet, and we also don't need it, so give up the type safety here
            // all that matters to us is that some kind of PropertiesObject does have this method
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (var culture in resourceTemplate.Values)
                    {
                        ((PropertiesObject)culture.Template).RenameResource(ResourceKind.StyleElement, oldStyleElementName, newStyleElementName, null);
                    }
                }
            }
        }

        /// <summary>
        /// Delete passes null as the last argument, as the rename of the same kind above does.
        /// </summary>
        private void DeleteStyleElementInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string styleElementName)
        {
            // we need to delete references to it in our templates if they are there
            // we don't know the PropertiesObject type yet, and we also don't need it, so give up the type safety here
            // all that matters to us is that some kind of PropertiesObject does have this method
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (var culture in resourceTemplate.Values)
                    {
                        ((PropertiesObject)culture.Template).DeleteResource(ResourceKind.StyleElement, styleElementName, null);
                    }
                }
            }
        }

        /// <summary>
        /// Summed over every culture of every template; for example one style element used in a
        /// template with four cultures gives 4.
        /// </summary>
        private int GetStyleElementReferenceCountInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string styleElementName) 
        {
            int count = 0;

            // count the references to styleElements
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (TemplateWrapper culture in resourceTemplate.Values)
                    {
                        count += ((PropertiesObject)culture.Template).GetResourceReferenceCount(ResourceKind.StyleElement, styleElementName, null);
                    }
                }
            }
            return count;

        }

        /// <summary>
        /// Adds to result, which the caller owns; nothing is removed from it here.
        /// </summary>
        private void GetStyleElementReferencesInTemplates(string resourceSetName, Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string styleElementName, List<ResourceReference> result) 
        {
            // 1. get all references to the styleElement in the templates           
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    foreach (var culture in resourceTemplate.Values)
                    {
                        culture.Template.GetResourceReferences(resourceSetName, ResourceElementType.Template,
                            resourceTemplate.TemplateTarget.ToString(), resourceTemplate.Name, ResourceKind.StyleElement, styleElementName, null, result);
                    }
                }
            }
        }

        #endregion StyleElements

        #region Styles

        /// <summary>
        /// True as soon as one culture of one template uses the style; false otherwise, including
        /// when there are no templates.
        /// </summary>
        private bool StyleIsUsedInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string styleName)
        {
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    foreach (TemplateWrapper culture in resourceTemplate.Values)
                    {
                        if (((PropertiesObject)culture.Template).HasResource(ResourceKind.Style, styleName, null)) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Renames in all cultures in turn with no rollback if one fails.
        /// </summary>
        private void RenameStyleInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string oldStyleName, string newStyleName)
        {
            // we don't know the PropertiesObject type yet, and we also don't need it, so give up the type safety here
            // all that matters to us is that some kind of PropertiesObject does have this method
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (var culture in resourceTemplate.Values)
                    {
                        ((PropertiesObject)culture.Template).RenameResource(ResourceKind.Style, oldStyleName, newStyleName, null);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the style from every culture in turn; earlier removals stay if a later one
        /// throws.
        /// </summary>
        private void DeleteStyleInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string styleName)
        {
            // we need to delete references to it in our templates if they are there
            // we don't know the PropertiesObject type yet, and we also don't need it, so give up the type safety here
            // all that matters to us is that some kind of PropertiesObject does have this method
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (var culture in resourceTemplate.Values)
                    {
                        ((PropertiesObject)culture.Template).DeleteResource(ResourceKind.Style, styleName, null);
                    }
                }
            }
        }

        /// <summary>
        /// Summed over every culture, so the result counts uses per language version rather than
        /// per template.
        /// </summary>
        private int GetStyleReferenceCountInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string styleName) 
        {
            int count = 0;

            // count the references to styles
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (TemplateWrapper culture in resourceTemplate.Values)
                    {
                        count += ((PropertiesObject)culture.Template).GetResourceReferenceCount(ResourceKind.Style, styleName, null);
                    }
                }
            }
            return count;

        }

        /// <summary>
        /// Adds one batch of references per culture to the caller's list, labelled with the
        /// template target and name.
        /// </summary>
        private void GetStyleReferencesInTemplates(string resourceSetName, Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string styleName, List<ResourceReference> result) 
        {
            // 1. get all references to the style in the templates           
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    foreach (var culture in resourceTemplate.Values)
                    {
                        culture.Template.GetResourceReferences(resourceSetName, ResourceElementType.Template,
                            resourceTemplate.TemplateTarget.ToString(), resourceTemplate.Name, ResourceKind.Style, styleName, null, result);
                    }
                }
            }
        }

        #endregion Styles

        #region FontDefinitions

        /// <summary>
        /// Returns true on the first culture that uses the font.
        /// </summary>
        private bool FontDefinitionIsUsedInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string fontDefinitionName)
        {
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    foreach (TemplateWrapper culture in resourceTemplate.Values)
                    {
                        if (((PropertiesObject)culture.Template).HasResource(ResourceKind.FontDefinition, fontDefinitionName, null)) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Renames in all cultures in turn with no rollback if one fails.
        /// </summary>
        private void RenameFontDefinitionInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string oldFontDefinitionName, string newFontDefinitionName)
        {
            // we don't know the PropertiesObject type yet, and we also don't need it, so give up the type safety here
            // all that matters to us is that some kind of PropertiesObject does have this method
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (var culture in resourceTemplate.Values)
                    {
                        ((PropertiesObject)culture.Template).RenameResource(ResourceKind.FontDefinition, oldFontDefinitionName, newFontDefinitionName, null);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the font from every culture in turn; earlier removals stay if a later one
        /// throws.
        /// </summary>
        private void DeleteFontDefinitionInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string fontDefinitionName)
        {
            // we need to delete references to it in our templates if they are there
            // we don't know the PropertiesObject type yet, and we also don't need it, so give up the type safety here
            // all that matters to us is that some kind of PropertiesObject does have this method
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (var culture in resourceTemplate.Values)
                    {
                        ((PropertiesObject)culture.Template).DeleteResource(ResourceKind.FontDefinition, fontDefinitionName, null);
                    }
                }
            }
        }

        /// <summary>
        /// Summed over all cultures of all templates; a font used once in each of two cultures
        /// counts 2.
        /// </summary>
        private int GetFontDefinitionReferenceCountInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string fontDefinitionName) 
        {
            int count = 0;

            // count the references to fontDefinitions
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (TemplateWrapper culture in resourceTemplate.Values)
                    {
                       count += ((PropertiesObject)culture.Template).GetResourceReferenceCount(ResourceKind.FontDefinition, fontDefinitionName, null);
                    }
                }
            }
            return count;

        }

        /// <summary>
        /// Appends to result; an empty template dictionary leaves the list as it was.
        /// </summary>
        private void GetFontDefinitionReferencesInTemplates(string resourceSetName, Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string fontDefinitionName, List<ResourceReference> result) 
        {
            // 1. get all references to the fontDefinition in the templates           
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    foreach (var culture in resourceTemplate.Values)
                    {
                        culture.Template.GetResourceReferences(resourceSetName, ResourceElementType.Template,
                            resourceTemplate.TemplateTarget.ToString(), resourceTemplate.Name, ResourceKind.FontDefinition, fontDefinitionName, null, result);
                    }
                }
            }
        }

        #endregion FontDefinitions

        #region Media

        /// <summary>
        /// Media are matched by both name and MediumType: the type is passed as the qualifier, so a
        /// medium with the same name but another type is not counted as a use.
        /// </summary>
        private bool MediumIsUsedInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, MediumType mediumType, string mediumName)
        {
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    foreach (var culture in resourceTemplate.Values)
                    {
                        if (((PropertiesObject)culture.Template).HasResource(ResourceKind.Medium, mediumName, mediumType)) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The MediumType goes along as the qualifier, so only media of that type are renamed; a
        /// same-named medium of another type keeps its name.
        /// </summary>
        private void RenameMediumInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, MediumType mediumType, string oldMediumName, string newMediumName)
        {
            // we don't know the PropertiesObject type yet, and we also don't need it, so give up the type safety here
            // all that matters to us is that some kind of PropertiesObject does have this method

            // 1. replace the media in the templates           
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (var culture in resourceTemplate.Values)
                    {
                        ((PropertiesObject)culture.Template).RenameResource(ResourceKind.Medium, oldMediumName, newMediumName, mediumType);
                    }
                }
            }
        }

        /// <summary>
        /// Only media of the given MediumType are removed; same-named media of another type stay in
        /// the templates.
        /// </summary>
        private void DeleteMediumInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, MediumType mediumType, string mediumName)
        {
            // we need to delete references to it in our templates if they are there
            // we don't know the PropertiesObject type yet, and we also don't need it, so give up the type safety here
            // all that matters to us is that some kind of PropertiesObject does have this method
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (var culture in resourceTemplate.Values)
                    {
                        ((PropertiesObject)culture.Template).DeleteResource(ResourceKind.Medium, mediumName, mediumType);
                    }
                }
            }
        }

        /// <summary>
        /// The MediumType narrows the count to media of that type, so same-named media of other
        /// types add nothing.
        /// </summary>
        private int GetMediumReferenceCountInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, MediumType mediumType, string mediumName) 
        {
            int count = 0;

            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on all the cultures of the template, so we need to access it through the culturePool
                    foreach (var culture in resourceTemplate.Values)
                    {
                       count += ((PropertiesObject)culture.Template).GetResourceReferenceCount(ResourceKind.Medium, mediumName, mediumType);
                    }
                }
            }
            return count;

        }

        /// <summary>
        /// The MediumType is passed on, so only references to a medium of that type are added to
        /// the result.
        /// </summary>
        private void GetMediumReferencesInTemplates(string resourceSetName, Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, MediumType mediumType, string mediumName, List<ResourceReference> result) 
        {
            // 1. get all references to the medium in the templates           
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on all the cultures of the template, so we need to access it through the culturePool
                    foreach (var culture in resourceTemplate.Values)
                    {
                        culture.Template.GetResourceReferences(resourceSetName, ResourceElementType.Template,
                            resourceTemplate.TemplateTarget.ToString(), resourceTemplate.Name, ResourceKind.Medium, mediumName, mediumType, result);
                    }
                }
            }
        }

        #endregion Media

        #region Texts

        /// <summary>
        /// Returns true on the first culture that uses the text; false for an empty dictionary.
        /// </summary>
        private bool TextIsUsedInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string textName)
        {
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    foreach (var culture in resourceTemplate.Values)
                    {
                        if (((PropertiesObject)culture.Template).HasResource(ResourceKind.Text, textName, null)) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Renames in every culture of every template, so no language version keeps the old text
        /// name; a failure part way leaves earlier ones changed.
        /// </summary>
        private void RenameTextInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string oldTextName, string newTextName)
        {
            // we don't know the PropertiesObject type yet, and we also don't need it, so give up the type safety here
            // all that matters to us is that some kind of PropertiesObject does have this method
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (var culture in resourceTemplate.Values)
                    {
                       ((PropertiesObject)culture.Template).RenameResource(ResourceKind.Text, oldTextName, newTextName, null);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the text from every culture in turn; earlier removals stay if a later one
        /// throws.
        /// </summary>
        private void DeleteTextInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string textName)
        {
            // we need to delete references to it in our templates if they are there
            // we don't know the PropertiesObject type yet, and we also don't need it, so give up the type safety here
            // all that matters to us is that some kind of PropertiesObject does have this method
            foreach (var templateGroup in allTemplates)
            {
                foreach (var resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on all the cultures of the template, so we need to access it through the culturePool
                    foreach (var culture in resourceTemplate.Values)
                    {
                        ((PropertiesObject)culture.Template).DeleteResource(ResourceKind.Text, textName, null);
                    }
                }
            }
        }

        /// <summary>
        /// Summed over every culture of every template, so a text used once in each of three
        /// language versions counts 3.
        /// </summary>
        private int GetTextReferenceCountInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string textName) 
        {
            int count = 0;

            // count the references to texts
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    // we need to run this on al the cultures of the template, so we need to access it through the culturePool
                    foreach (TemplateWrapper culture in resourceTemplate.Values)
                    {
                        count += ((PropertiesObject)culture.Template).GetResourceReferenceCount(ResourceKind.Text, textName, null);
                    }
                }
            }
            return count;

        }

        /// <summary>
        /// Appends to result; the list is not cleared first.
        /// </summary>
        private void GetTextReferencesInTemplates(string resourceSetName, Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string textName, List<ResourceReference> result) 
        {
            // 1. get all references to the text in the templates           
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    foreach (var culture in resourceTemplate.Values)
                    {
                        culture.Template.GetResourceReferences(resourceSetName, ResourceElementType.Template,
                            resourceTemplate.TemplateTarget.ToString(), resourceTemplate.Name, ResourceKind.Text, textName, null, result);
                    }
                }
            }
        }

        #endregion Texts

        #region Templates

        /// <summary>
        /// A template used inside other templates is matched on name and TemplateTarget together;
        /// the target is passed as the qualifier, so a same-named template for another target is
        /// not a match.
        /// </summary>
        private bool TemplateIsUsedInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, TemplateTarget templateTarget, string templateName)
        {
            foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> templateGroup in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templateGroup.Value)
                {
                    foreach (TemplateWrapper culture in resourceTemplate.Values)
                    {
                        if (((PropertiesObject)culture.Template).HasResource(ResourceKind.Template, templateName, templateTarget)) return true;
                    }
                }
            }
            return false;
        }
        #endregion Templates
    }
}
