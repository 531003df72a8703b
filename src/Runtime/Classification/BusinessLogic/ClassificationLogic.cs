/*
 * Fetches classification items from the instrument definition service, either the children of a
 * parent code or the ancestors of a code, and turns the returned definitions into
 * ClassificationItem trees. Each public method checks its state and copies the instrument name, id
 * and language into an InstrumentDefinitionState. It then calls a service proxy obtained from
 * ProxyManager and converts the result recursively. An item's header comes from the text in the
 * state's language, otherwise from the first text definition, and otherwise from the item's name.
 * Only constant text elements are supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Runtime.DataContract.Classification;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions;
using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;

namespace PritaNor.Blaise.Runtime.Classification.BusinessLogic
{
    /// <summary>
    /// Class that contains all classification business logic
    /// </summary>
    public class ClassificationLogic
    {
        /// <summary>
        /// Retrieve a classifiationItems based on a classification type name and parent item code with optional file name for when classifiations are stored in separate files
        /// </summary>
        /// <param name="classificationState"></param>
        /// <param name="typeName"></param>
        /// <param name="parentCode"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public ClassificationItem[] GetChildItems(ClassificationState classificationState, string typeName, string parentCode, string fileName)
        {
            if (classificationState == null)
            {
                throw new ArgumentNullException("classificationState");
            }

            // A proxy is requested from ProxyManager on every call; the service only receives the
            // instrument fields copied from the classification state.
            IEnumerable<ClassificationItemDefinition> list = ProxyManager.CreateInstrumentDefinitionServiceClientProxy().
                GetChildItems(ExtractInstrumentDefinitionState(classificationState), 
                              typeName, 
                              parentCode, 
                              fileName);

            // The state's language picks which text definition becomes each item's header; a null
            // list from the service is passed through as null.
            return this.ConvertToClassificationItemList(list, classificationState.LanguageName);
        }

        /// <summary>
        /// Retrieve a classifiationItems based on a classification type name and item code with optional file name for when classifiations are stored in separate files
        /// </summary>
        /// <param name="classificationState"></param>
        /// <param name="typeName"></param>
        /// <param name="code"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public ClassificationItem[] GetAncestorItems(ClassificationState classificationState, string typeName, string code, string fileName)
        {
            if (classificationState == null)
            {
                throw new ArgumentNullException("classificationState");
            }

            IEnumerable<ClassificationItemDefinition> list = ProxyManager.CreateInstrumentDefinitionServiceClientProxy().
                GetAncestorItems(ExtractInstrumentDefinitionState(classificationState), 
                                 typeName, 
                                 code,
                                 fileName);

            return this.ConvertToClassificationItemList(list, classificationState.LanguageName);
        }

        private InstrumentDefinitionState ExtractInstrumentDefinitionState(ClassificationState classificationState)
        {
            if (classificationState == null)
            {
                throw new ArgumentNullException("classificationState");
            }

            // Only name, id and language are carried over into the service state.
            return new InstrumentDefinitionState
            {
                InstrumentName = classificationState.InstrumentName,
                InstrumentId = classificationState.InstrumentId,
                LanguageName = classificationState.LanguageName
            };
        }

        #region Convert
        /// <summary>
        /// Returns null for null input, so callers and nested Items can be null rather than empty;
        /// null entries are skipped, so the array can be shorter than the input.
        /// </summary>
        private ClassificationItem[] ConvertToClassificationItemList(IEnumerable<ClassificationItemDefinition> defList, string currentLanguage)
        {
            if (defList == null)
            {
                return null;
            }
            List<ClassificationItem> list = new List<ClassificationItem>();
            ClassificationItem item;
            foreach (ClassificationItemDefinition def in defList)
            {
                if (def == null)
                {
                    continue;
                }
                // Nested Items are converted by the same routine through
                // ConvertToClassificationItem, so the whole subtree is copied depth first.
                item = this.ConvertToClassificationItem(def, currentLanguage);
                list.Add(item);
            }
            return list.ToArray();
        }

        private ClassificationItem ConvertToClassificationItem(ClassificationItemDefinition def, string currentLanguage)
        {
            ClassificationItem item = new ClassificationItem();
            item.Code = def.Code;
            item.Header = this.GetHeaderText(def.Texts, currentLanguage);

            //Use the name in case when there is no text available
            if (string.IsNullOrEmpty(item.Header))
            {
                // For example, with no texts at all GetHeaderText returns null and the header
                // becomes def.Name; an empty concatenated text falls back the same way.
                item.Header = def.Name;
            }

            // When the definition has no Items, item.Items is left unassigned instead of being set
            // to an empty array.
            if (def.Items != null)
            {
                item.Items = this.ConvertToClassificationItemList(def.Items, currentLanguage);
            }
            return item;
        }

        private string GetHeaderText(IEnumerable<LanguageTextDefinition> languageTextDefinitionList, string currentLanguage)
        {
            if (languageTextDefinitionList == null)
            {
                return null;
            }
            // Count() enumerates the sequence once just to test for emptiness.
            if (languageTextDefinitionList.Count() == 0)
            {
                return null;
            }
            string result = string.Empty;
            // The closure appends each element's text to the captured result, so the header is the
            // concatenation of all elements in order.
            Action<TextElementDefinition> textDefinitionWriter = delegate(TextElementDefinition textElementDefinition)
            {
                result += this.GetTextElementDefinitionText(textElementDefinition);
            };
            LanguageTextDefinition languageTextDefinition =
                languageTextDefinitionList.FirstOrDefault(
                    delegate(LanguageTextDefinition def)
                    {
                        // Language match ignores case, so "EN" in the definition matches a current
                        // language of "en".
                        return string.Compare(def.Language, currentLanguage, StringComparison.OrdinalIgnoreCase) == 0;
                    }
                );


            //WORKAROUND: Temporarily retrieve the flow 0 text
            if (languageTextDefinition == null)
            {
                // With no match for the current language, the first text definition is used
                // whatever its language.
                languageTextDefinition = languageTextDefinitionList.FirstOrDefault();
            }

            //Found text for the current language?
            if (languageTextDefinition != null && languageTextDefinition.TextElements != null)
            {
                // For example, elements "Agri" and "culture" produce the header "Agriculture".
                new List<TextElementDefinition>(languageTextDefinition.TextElements).ForEach(textDefinitionWriter);
            }
            return result;
        }

        /// <summary>
        /// Returns the element's contribution to a header: constant text as is, empty for null or
        /// other element types.
        /// </summary>
        private string GetTextElementDefinitionText(TextElementDefinition textDefinition)
        {
            if (textDefinition == null)
            {
                return string.Empty;
            }
            string result = string.Empty;
            ConstantTextDefinition constantText = textDefinition as ConstantTextDefinition;
            if (constantText != null)
            {
                result = constantText.Text;
            }
            else
            if (textDefinition as VariableTextDefinition != null)
            {
                // Variable text cannot be resolved here, so the whole conversion fails with this
                // exception instead of producing a partial header.
                throw new NotSupportedException("VariableTextDefinition is not supported for classifications");
            }
            return result;
        }
        #endregion
    }
}
