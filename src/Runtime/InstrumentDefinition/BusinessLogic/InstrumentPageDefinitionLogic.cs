/*
 * Serves instrument definition data from a meta file to runtime callers: streamed interview,
 * custom and error pages, check and category definitions, languages, layout set groups, data entry
 * settings and an initial definition state. Nearly every public entry point first resolves the
 * instrument configuration, builds a ManagerFactory for its meta file and reads content through
 * that factory's managers. Stored content is parsed according to the factory or model version.
 * Older content goes through a DataContractSerializer after a namespace rewrite. Newer content
 * goes through an XmlSerializer into layout types, which the Convert and Convert2 overloads then
 * map onto data contract types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.Language;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSet;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSetGroup;
using PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions;
using PritaNor.Blaise.Runtime.InstrumentDefinition.BusinessLogic;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Shared.ServiceModelEx;
using PritaNor.Blaise.Shared.Util;

using CheckDefinition = PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.CheckDefinition;
using CheckDefinition2 = PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.CheckDefinition2;
using CheckDefinition3 = PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.CheckDefinition3;
using CategoryDefinition = PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.CategoryDefinition;
using CategoryDefinition2 = PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.CategoryDefinition2;
using Language = PritaNor.Blaise.Runtime.DataContract.Common.Language.Language;
using LayoutSet = PritaNor.Blaise.Layout.InstrumentDefinition.LayoutSet;
using LayoutSetGroup = PritaNor.Blaise.Layout.InstrumentDefinition.LayoutSetGroup;
using NewLayoutSetGroup = PritaNor.Blaise.Runtime.DataContract.Common.LayoutSetGroup.LayoutSetGroup;
using NewLayoutSet = PritaNor.Blaise.Runtime.DataContract.Common.LayoutSet.LayoutSet;
using DataEntrySettings = PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings.DataEntrySettings;
using LayoutSetGroupInfo = PritaNor.Blaise.Meta.ModelInfo.LayoutSetGroupInfo;
using LayoutSetInfo = PritaNor.Blaise.Meta.ModelInfo.LayoutSetInfo;
using DataEntrySettingsInfo = PritaNor.Blaise.Meta.ModelInfo.DataEntrySettingsInfo;
using LanguageInfo = PritaNor.Blaise.Meta.ModelInfo.LanguageInfo;
using PageRefreshMode = PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings.PageRefreshMode;
using LanguageTextDefinition = PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions.LanguageTextDefinition;
using TextElementDefinition = PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions.TextElementDefinition;
using ConstantTextDefinition = PritaNor.Blaise.Layout.InstrumentDefinition.ConstantTextDefinition;
using NewConstantTextDefinition = PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions.ConstantTextDefinition;
using NewConstantTextDefinition2 = PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions.ConstantTextDefinition2;
using VariableTextDefinition = PritaNor.Blaise.Layout.InstrumentDefinition.VariableTextDefinition;
using NewVariableTextDefinition = PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions.VariableTextDefinition;
using NewVariableTextDefinition2 = PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions.VariableTextDefinition2;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;

namespace PritaNor.Blaise.Runtime.InstrumentDefinition.BusinessLogic
{
    /// <summary>
    /// This class contains business logic for getting instrument page definitions.
    /// </summary>
    public class InstrumentPageDefinitionLogic
    {
        /// <summary>
        /// Gets the definition of an streamed interview page.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="currentFieldName">Name of the current field.</param>
        /// <returns>The content of the interview page.</returns>
        /// <exception cref="System.ArgumentNullException">state</exception>
        public StreamedInterviewPage GetStreamedInterviewPage(InstrumentDefinitionState state, string currentFieldName)
        {
            // The state supplies the instrument id, layout set, parallel and language that select
            // the page, so nothing can be read without it.
            if(state == null)
            {
                throw new ArgumentNullException("state");
            }

            // The response object is returned even when no factory can be built; in that case Page
            // and Datamodel stay null.
            var result = new StreamedInterviewPage();

            var configurationLogic = new ConfigurationLogic();
            var config = configurationLogic.GetInstrumentConfiguration(state.InstrumentId.ToString());
            // The factory is built straight from the configuration with no file name, so the
            // instrument's own meta file is opened.
            var factory = GetManagerFactory(config, null);
            if (factory != null)
            {
                var pageInfoManager = factory.PageInfoManager;
                // Page content is keyed by layout set, parallel, current field and language, with
                // all but the field taken from the state.
                result.Page = pageInfoManager.ReadPageContent(state.LayoutSetName,state.ParallelName, currentFieldName,state.LanguageName);

                var dataModelManager = factory.DatamodelDefinitionInfoManager;
                if (dataModelManager != null)
                {
                    // The datamodel is read in the state's language and shipped alongside the
                    // page. It is skipped when the factory has no datamodel manager.
                    result.Datamodel = dataModelManager.ReadContent(state.LanguageName);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the custom page.
        /// </summary>
        /// <param name="state">The state of the instrument.</param>
        /// <param name="pageTarget">An enum defining the target page.</param>
        /// <returns>A serialized version of a page object</returns>
        /// <exception cref="System.ArgumentNullException">state</exception>
        public byte[] GetStreamedCustomPage(InstrumentDefinitionState state, string pageTarget)
        {
            if (state == null)
            {
                throw new ArgumentNullException("state");
            }
            // Stays null when no factory or custom page manager exists, so callers must accept a
            // null result.
            byte[] result = null;

            var factory = GetManagerFactory(state.InstrumentId.ToString());
            if (factory != null)
            {
                var manager = factory.CustomPageInfoManager;
                if (manager != null)
                {
                    // pageTarget is passed through as a plain string. HasIntroPage uses the same
                    // call with the name of TemplateTarget.Intro.
                    result = manager.ReadPageContent(state.LayoutSetName,pageTarget, state.LanguageName);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the error page.
        /// </summary>
        /// <param name="state">The state of the instrument.</param>
        /// <param name="errorName">The name of the error page.</param>
        /// <returns>A serialized version of a page object</returns>
        /// <exception cref="System.ArgumentNullException">state</exception>
        public byte[] GetStreamedErrorPage(InstrumentDefinitionState state, string errorName)
        {
            if (state == null)
            {
                throw new ArgumentNullException("state");
            }
            byte[] result = null;

            var factory = GetManagerFactory(state.InstrumentId.ToString());
            if (factory != null)
            {
                var manager = factory.CustomPageInfoManager;
                if (manager != null)
                {
                    // Error pages come from the same custom page manager as custom pages, but
                    // through ReadErrorPageContent, keyed by layout set, error name and language.
                    result = manager.ReadErrorPageContent(state.LayoutSetName, errorName, state.LanguageName);
                }
            }

            return result;
        }

        /// <summary>
        /// Convenience overload that looks up the configuration by its id string and opens its main
        /// meta file.
        /// </summary>
        private static ManagerFactory GetManagerFactory(string instrumentId)
        {
            return GetManagerFactory(new ConfigurationLogic().GetInstrumentConfiguration(instrumentId), null);
        }

        /// <summary>
        /// Returns null when there is no configuration. With an empty fileName, the factory opens
        /// the configured meta file. Otherwise fileName is searched for with SearchPath.SearchFile,
        /// starting in the meta file's directory. A failed search returns null rather than falling
        /// back to the main file.
        /// </summary>
        private static ManagerFactory GetManagerFactory(IInstrumentConfiguration configuration, string fileName)
        {
            ManagerFactory result = null;

            if (configuration != null)
            {
                string metaFileName = configuration.MetaFileName;

                if (!String.IsNullOrEmpty(fileName))
                {
                    var path = Path.GetDirectoryName(metaFileName);
                    metaFileName = SearchPath.SearchFile(fileName, path, null);
                    if (String.IsNullOrEmpty(metaFileName))
                    {
                        return null;
                    }
                }

                result = new ManagerFactory(metaFileName, true);
            }

            return result;
        }

        /// <summary>
        /// Reads a check by block type name and index and parses it with ToCheckDefinition. A null
        /// result means the manager returned no content.
        /// </summary>
        private static CheckDefinition GetCheck(CheckDefinitionInfoManager checkManager, string checkName, int index, int version)
        {
            return ToCheckDefinition(checkManager.ReadContentByIndex(checkName, index), version);
        }

        /// <summary>
        /// Parses stored check XML by model version. Below 8, the content is data contract XML
        /// whose namespace GetNewContract must rewrite before DataContractSerializer can read it.
        /// From 8 on, it is layout XML read by XmlSerializer and mapped field by field. Null or
        /// empty content yields null. Example: version 7 takes the first branch and version 8 the
        /// second.
        /// </summary>
        private static CheckDefinition ToCheckDefinition(string checkContent, int version)
        {
            CheckDefinition resultCheck = null;
            if (!string.IsNullOrEmpty(checkContent))
            {
                if (version < 8)
                {
                    var serializer = new DataContractSerializer<CheckDefinition>();
                    // The rewrite uses the instrumentpagedefinition local name, the same one the
                    // category reader uses for its page definition contracts.
                    using (var reader = new StringReader(GetNewContract(checkContent, "instrumentpagedefinition")))
                    using (var xmlReader = new XmlTextReader(reader))
                    {
                        resultCheck = serializer.ReadObject(xmlReader);
                    }
                }
                else
                {
                    var serializer = new XmlSerializer(typeof(PritaNor.Blaise.Layout.InstrumentDefinition.CheckDefinition));
                    PritaNor.Blaise.Layout.InstrumentDefinition.CheckDefinition result = null;
                    using (var reader = new StringReader(checkContent))
                    using (var xmlReader = new XmlTextReader(reader))
                    {
                        result = (PritaNor.Blaise.Layout.InstrumentDefinition.CheckDefinition)serializer.Deserialize(xmlReader);
                    }
                    // Only the name, the index range and the texts are carried across; Convert
                    // maps the layout texts onto the data contract text types.
                    resultCheck = new CheckDefinition { Name = result.Name, MinIndex = result.MinIndex, MaxIndex = result.MaxIndex };
                    resultCheck.Texts = Convert(result.Texts);
                }
            }
            return resultCheck;
        }

        /// <summary>
        /// Looks a check up by local name first, falling back to the index when no name is given or
        /// ReadContentByName returns null. Versions below 9 reuse ToCheckDefinition, and its flat
        /// text list becomes a single role named Message. From 9 on, the content is read here and
        /// its role texts are converted. Example: version 8 goes through ToCheckDefinition's
        /// XmlSerializer branch and is then wrapped, while version 10 uses GetRoleTexts.
        /// </summary>
        private static CheckDefinition2 GetCheck2(CheckDefinitionInfoManager checkManager, string blockTypeName, int index, int version, string localName)
        {
            CheckDefinition2 resultCheck = null;


            string checkContent=null;
            if (!string.IsNullOrEmpty(localName))
            {
                checkContent=checkManager.ReadContentByName(blockTypeName, localName);
            }
            // Only a null from ReadContentByName triggers the index lookup; an empty string
            // returned by name is kept.
            if (checkContent==null)
            {
                checkContent = checkManager.ReadContentByIndex(blockTypeName, index);
            }

            if (version < 9)
            {
                var oldResult = ToCheckDefinition(checkContent, version);
                if (oldResult != null)
                {
                    // The result of ToCheckDefinition has no local name field, so the requested
                    // local name is copied in.
                    resultCheck = new CheckDefinition2 { BlockTypeName = oldResult.Name, MinIndex = oldResult.MinIndex, MaxIndex = oldResult.MaxIndex, LocalName = localName };
                    if (oldResult.Texts != null)
                    {
                        resultCheck.RoleTexts = new ArrayOfRoleTextDefinition {new RoleTextDefinition {Role = "Message", LanguageTexts = oldResult.Texts}};
                    }
                }
            }
            else
            {
                var serializer = new XmlSerializer(typeof(PritaNor.Blaise.Layout.InstrumentDefinition.CheckDefinition));
                PritaNor.Blaise.Layout.InstrumentDefinition.CheckDefinition result = null;
                using (var reader = new StringReader(checkContent))
                using (var xmlReader = new XmlTextReader(reader))
                {
                    result = (PritaNor.Blaise.Layout.InstrumentDefinition.CheckDefinition)serializer.Deserialize(xmlReader);
                }
                resultCheck = new CheckDefinition2 { BlockTypeName = result.Name, MinIndex = result.MinIndex, MaxIndex = result.MaxIndex, LocalName = result.LocalName };
                // A local name stored in the content takes precedence. The requested name only
                // fills the gap when the stored one is null.
                if (resultCheck.LocalName == null)
                {
                    resultCheck.LocalName = localName;
                }
                resultCheck.RoleTexts = Convert(result.GetRoleTexts());
            }
            return resultCheck;
        }

        /// <summary>
        /// Same lookup and version split as GetCheck2, but produces CheckDefinition3 with the
        /// version 2 text types. From version 9 on, it passes activeMode to GetRoleTexts. Below 9,
        /// activeMode plays no part. The mode defaults to null.
        /// </summary>
        private static CheckDefinition3 GetCheck3(CheckDefinitionInfoManager checkManager, string blockTypeName, int index, int version, string localName, string activeMode = null)
        {
            CheckDefinition3 resultCheck = null;


            string checkContent = null;
            if (!string.IsNullOrEmpty(localName))
            {
                checkContent = checkManager.ReadContentByName(blockTypeName, localName);
            }
            if (checkContent == null)
            {
                checkContent = checkManager.ReadContentByIndex(blockTypeName, index);
            }

            if (version < 9)
            {
                var oldResult = ToCheckDefinition(checkContent, version);
                if (oldResult != null)
                {
                    resultCheck = new CheckDefinition3 { BlockTypeName = oldResult.Name, MinIndex = oldResult.MinIndex, MaxIndex = oldResult.MaxIndex, LocalName = localName };
                    if (oldResult.Texts != null)
                    {
                        // Old flat texts are converted to the version 2 language text types and
                        // filed under the single role Message.
                        resultCheck.RoleTexts = new ArrayOfRoleTextDefinition2 { new RoleTextDefinition2 { Role = "Message", LanguageTexts = Convert2(oldResult.Texts) } };
                    }
                }
            }
            else
            {
                var serializer = new XmlSerializer(typeof(PritaNor.Blaise.Layout.InstrumentDefinition.CheckDefinition));
                PritaNor.Blaise.Layout.InstrumentDefinition.CheckDefinition result = null;
                using (var reader = new StringReader(checkContent))
                using (var xmlReader = new XmlTextReader(reader))
                {
                    result = (PritaNor.Blaise.Layout.InstrumentDefinition.CheckDefinition)serializer.Deserialize(xmlReader);
                }
                resultCheck = new CheckDefinition3 { BlockTypeName = result.Name, MinIndex = result.MinIndex, MaxIndex = result.MaxIndex, LocalName = result.LocalName };
                if (resultCheck.LocalName == null)
                {
                    resultCheck.LocalName = localName;
                }
                resultCheck.RoleTexts = Convert2(result.GetRoleTexts(activeMode));
            }
            return resultCheck;
        }

        /// <summary>
        /// Reads a category by type name and numeric code. The version split matches
        /// ToCheckDefinition: below 8, data contract XML is read after the namespace rewrite;
        /// otherwise layout XML is read and mapped to code, name and texts. Null or empty content
        /// yields null, and the caller drops the entry.
        /// </summary>
        private static CategoryDefinition GetCategory(CategoryInfoManager categoryManager, string typeName, int code, int version)
        {
            CategoryDefinition resultCategory = null;
            string categoryContent = categoryManager.GetContentByCode(typeName, code);
            if (!string.IsNullOrEmpty(categoryContent))
            {
                if (version < 8)
                {
                    var serializer = new DataContractSerializer<CategoryDefinition>();
                    using (var reader = new StringReader(GetNewContract(categoryContent, "instrumentpagedefinition")))
                    using (var xmlReader = new XmlTextReader(reader))
                    {
                        resultCategory = serializer.ReadObject(xmlReader);
                    }
                }
                else
                {
                    var serializer = new XmlSerializer(typeof(PritaNor.Blaise.Layout.InstrumentDefinition.CategoryDefinition));
                    PritaNor.Blaise.Layout.InstrumentDefinition.CategoryDefinition result = null;
                    using (var reader = new StringReader(categoryContent))
                    using (var xmlReader = new XmlTextReader(reader))
                    {
                        result = (PritaNor.Blaise.Layout.InstrumentDefinition.CategoryDefinition)serializer.Deserialize(xmlReader);
                    }
                    resultCategory = new CategoryDefinition { Code = result.Code, Name = result.Name };
                    resultCategory.Texts = Convert(result.Texts);
                }
            }
            return resultCategory;
        }

        /// <summary>
        /// Version 2 category reader. Below 8, it parses the old contract into CategoryDefinition
        /// and copies the code, the name and the converted texts. From 8 on, it asks the layout
        /// category for its texts through GetTexts with activeMode, and a null mode is passed
        /// straight through.
        /// </summary>
        private static CategoryDefinition2 GetCategory2(CategoryInfoManager categoryManager, string typeName, int code, int version, string activeMode)
        {
            CategoryDefinition2 resultCategory = null;
            string categoryContent = categoryManager.GetContentByCode(typeName, code);
            if (!string.IsNullOrEmpty(categoryContent))
            {
                if (version < 8)
                {
                    CategoryDefinition temp = null;
                    var serializer = new DataContractSerializer<CategoryDefinition>();
                    using (var reader = new StringReader(GetNewContract(categoryContent, "instrumentpagedefinition")))
                    using (var xmlReader = new XmlTextReader(reader))
                    {
                        temp = serializer.ReadObject(xmlReader);
                    }
                    // If the deserializer yields null, resultCategory stays null and the caller
                    // skips this category.
                    if (temp != null)
                    {
                        resultCategory = new CategoryDefinition2() { Code = temp.Code, Name = temp.Name, Texts = Convert2(temp.Texts) };
                    }
                }
                else
                {
                    var serializer = new XmlSerializer(typeof(PritaNor.Blaise.Layout.InstrumentDefinition.CategoryDefinition));
                    PritaNor.Blaise.Layout.InstrumentDefinition.CategoryDefinition result = null;
                    using (var reader = new StringReader(categoryContent))
                    using (var xmlReader = new XmlTextReader(reader))
                    {
                        result = (PritaNor.Blaise.Layout.InstrumentDefinition.CategoryDefinition)serializer.Deserialize(xmlReader);
                    }
                    resultCategory = new CategoryDefinition2 { Code = result.Code, Name = result.Name };
                       resultCategory.Texts = Convert2(result.GetTexts(activeMode));
                }
            }
            return resultCategory;
        }

        /// <summary>
        /// The Convert family maps layout text trees onto the version 1 data contract: role texts
        /// contain language texts, which contain text elements. Each collection overload returns
        /// null for a null input. Otherwise it keeps order and count, with one output item per
        /// input item.
        /// </summary>
        internal static ArrayOfRoleTextDefinition Convert(IEnumerable<RoleTextsDefinition> texts)
        {
            if (texts == null)
            {
                return null;
            }
            var result = new ArrayOfRoleTextDefinition();
            foreach (var text in texts)
            {
                result.Add(Convert(text));
            }
            return result;
        }

        /// <summary>
        /// Convert2 mirrors Convert for the version 2 contract types and also returns null for a
        /// null input.
        /// </summary>
        internal static ArrayOfRoleTextDefinition2 Convert2(IEnumerable<RoleTextsDefinition> texts)
        {
            if (texts == null)
            {
                return null;
            }
            var result = new ArrayOfRoleTextDefinition2();
            foreach (var text in texts)
            {
                result.Add(Convert2(text));
            }
            return result;
        }

        /// <summary>
        /// Copies the role name and converts the nested language texts through the collection
        /// overload.
        /// </summary>
        internal static RoleTextDefinition Convert(RoleTextsDefinition text)
        {
            return new RoleTextDefinition { Role = text.Role, LanguageTexts = Convert(text.Texts) };
        }

        internal static RoleTextDefinition2 Convert2(RoleTextsDefinition text)
        {
            return new RoleTextDefinition2 { Role = text.Role, LanguageTexts = Convert2(text.Texts) };
        }

        internal static ArrayOfLanguageTextDefinition Convert(IEnumerable<PritaNor.Blaise.Layout.InstrumentDefinition.LanguageTextDefinition> texts)
        {
            if (texts == null)
            {
                return null;
            }
            var result = new ArrayOfLanguageTextDefinition();
            foreach (var text in texts)
            {
                result.Add(Convert(text));
            }
            return result;
        }

        internal static ArrayOfLanguageTextDefinition2 Convert2(IEnumerable<PritaNor.Blaise.Layout.InstrumentDefinition.LanguageTextDefinition> texts)
        {
            if (texts == null)
            {
                return null;
            }
            var result = new ArrayOfLanguageTextDefinition2();
            foreach (var text in texts)
            {
                result.Add(Convert2(text));
            }
            return result;
        }

        /// <summary>
        /// Overload for texts that are already in data contract form, re-wrapping each as a version
        /// 2 language text.
        /// </summary>
        internal static ArrayOfLanguageTextDefinition2 Convert2(IArrayOfLanguageTextDefinition texts)
        {
            if (texts == null)
            {
                return null;
            }
            var result = new ArrayOfLanguageTextDefinition2();
            foreach (var text in texts)
            {
                result.Add(Convert2(text));
            }
            return result;
        }

        /// <summary>
        /// Copies the language name and converts the nested text elements.
        /// </summary>
        internal static LanguageTextDefinition Convert(PritaNor.Blaise.Layout.InstrumentDefinition.LanguageTextDefinition text)
        {
            return new LanguageTextDefinition { Language = text.Language, TextElements = Convert(text.TextElements) };
        }

        internal static LanguageTextDefinition2 Convert2(PritaNor.Blaise.Layout.InstrumentDefinition.LanguageTextDefinition text)
        {
            return new LanguageTextDefinition2 { Language = text.Language, TextElements = Convert2(text.TextElements) };
        }

        /// <summary>
        /// GetTextElements supplies the elements of a data contract language text, which are then
        /// converted one by one.
        /// </summary>
        internal static LanguageTextDefinition2 Convert2(ILanguageTextDefinition text)
        {
            return new LanguageTextDefinition2 { Language = text.Language, TextElements = Convert2(text.GetTextElements()) };
        }

        internal static ArrayOfTextElementDefinition Convert(IEnumerable<PritaNor.Blaise.Layout.InstrumentDefinition.TextElementDefinition> texts)
        {
            if (texts == null)
            {
                return null;
            }
            var result = new ArrayOfTextElementDefinition();
            foreach (var text in texts)
            {
                result.Add(Convert(text));
            }
            return result;
        }

        internal static ArrayOfTextElementDefinition2 Convert2(IEnumerable<PritaNor.Blaise.Layout.InstrumentDefinition.TextElementDefinition> texts)
        {
            if (texts == null)
            {
                return null;
            }
            var result = new ArrayOfTextElementDefinition2();
            foreach (var text in texts)
            {
                result.Add(Convert2(text));
            }
            return result;
        }

        internal static ArrayOfTextElementDefinition2 Convert2(IArrayOfTextElementDefinition texts)
        {
            if (texts == null)
            {
                return null;
            }
            var result = new ArrayOfTextElementDefinition2();
            foreach (var text in texts)
            {
                result.Add(Convert2(text));
            }
            return result;
        }

        /// <summary>
        /// Constant elements keep their text. Variable elements keep their name and get a field
        /// type from ToFieldDefinitionType. Any other element type yields null, and the collection
        /// overload still adds that null to its list.
        /// </summary>
        internal static TextElementDefinition Convert(PritaNor.Blaise.Layout.InstrumentDefinition.TextElementDefinition element)
        {
            if (element is ConstantTextDefinition)
            {
                return new NewConstantTextDefinition { Text = (element as ConstantTextDefinition).Text };
            }
            var variable = element as VariableTextDefinition;
            if (variable == null)
            {
                return null;
            }
            return new NewVariableTextDefinition { VariableName = variable.VariableName, DataType = ToFieldDefinitionType(variable.DataType) };
        }

        internal static TextElementDefinition2 Convert2(PritaNor.Blaise.Layout.InstrumentDefinition.TextElementDefinition element)
        {
            if (element is ConstantTextDefinition)
            {
                return new NewConstantTextDefinition2 { Text = (element as ConstantTextDefinition).Text };
            }
            var variable = element as VariableTextDefinition;
            if (variable == null)
            {
                return null;
            }
            // Version 2 also carries over the number of decimals and the rich text flag from the
            // layout variable.
            return new NewVariableTextDefinition2 { VariableName = variable.VariableName, DataType = ToFieldDefinitionType(variable.DataType), NumberOfDecimals = variable.NumberOfDecimals, IsRichText = variable.IsRichText };
        }

        /// <summary>
        /// Data contract elements carry no decimals or rich text information, so variables get 0
        /// decimals and IsRichText false, and their DataType is copied without mapping.
        /// </summary>
        internal static TextElementDefinition2 Convert2(PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions.ITextElementDefinition element)
        {
            if (element is PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions.IConstantTextDefinition)
            {
                return new NewConstantTextDefinition2 { Text = (element as PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions.IConstantTextDefinition).Text };
            }
            var variable = element as PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions.IVariableTextDefinition;
            if (variable == null)
            {
                return null;
            }
            return new NewVariableTextDefinition2 { VariableName = variable.VariableName, DataType = variable.DataType, NumberOfDecimals = 0, IsRichText = false };
        }

        /// <summary>
        /// Maps DataType to FieldDefinitionType by member name: Enum.GetName gives the DataType
        /// name, which is parsed into FieldDefinitionType, so both enums must share names. ulong is
        /// mapped explicitly because its name differs in case from ULong, and Enum.Parse as called
        /// here compares case-sensitively. A name with no counterpart makes Enum.Parse throw.
        /// </summary>
        internal static FieldDefinitionType ToFieldDefinitionType(DataType datatype)
        {
            if (datatype == DataType.@ulong)
            {
                return FieldDefinitionType.ULong;
            }
            return (FieldDefinitionType)(Enum.Parse(typeof(FieldDefinitionType), Enum.GetName(typeof(DataType), datatype)));
        }

        /// <summary>
        /// Gets runtime definitions.
        /// </summary>
        /// <param name="request">The version of the requested definition</param>
        /// <returns>The requested definitions.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// request
        /// or
        /// request.InstrumentId
        /// </exception>
        public DefinitionsResponse GetDefinitions(DefinitionsRequest request)
        {
            // Both the request and its instrument id are needed to find the configuration.
            if (request == null)
            {
                throw new ArgumentNullException("request");                
            }

            if (string.IsNullOrEmpty(request.InstrumentId))
            {
                throw new ArgumentNullException("request.InstrumentId");
            }

            // Stays null unless checks are requested. GetCategoryDefinitions then opens the main
            // file itself when it needs to.
            ManagerFactory mainfactory = null;

            var result = new DefinitionsResponse();

            var configurationLogic = new ConfigurationLogic();
            var config = configurationLogic.GetInstrumentConfiguration(request.InstrumentId);

            // A null CheckNames leaves CheckDefinitions null, whereas an empty list gives an empty
            // array.
            if (request.CheckNames != null)
            {
                var checks = new ArrayOfCheckDefinition();
                mainfactory = GetManagerFactory(config, null);
                var checkManager = mainfactory.CheckDefinitionInfoManager;
                foreach (var checkName in request.CheckNames)
                {
                    // Checks are always read from the main meta file, and that factory's Version
                    // selects the parsing path in ToCheckDefinition. Checks with no content are
                    // skipped, so the result can be shorter than the request.
                    var check = GetCheck(checkManager, checkName.BlockTypeName, checkName.Index, mainfactory.Version);
                    if (check != null)
                    {
                        checks.Add(check);
                    }
                }
                result.CheckDefinitions = checks;
            }

            result.CategoryDefinitions = GetCategoryDefinitions(request, mainfactory, config);

            return result;
        }

        /// <summary>
        /// Groups the requested categories by the file they live in, so each file's factory is
        /// built once. A null FileName becomes the empty key, meaning the main meta file, and keys
        /// compare case-insensitively. Example: names with FileName null, X and x give two groups,
        /// the empty key and X, and every item of the second group reports FileName X, the casing
        /// seen first. Returns null when no categories are requested.
        /// </summary>
        private ArrayOfCategoryTypeDefinition GetCategoryDefinitions(IDefinitionsRequest request,ManagerFactory mainFactory,IInstrumentConfiguration configuration )
        {
            ArrayOfCategoryTypeDefinition result = null;

            if (request.CategoryNames != null)
            {
                var categoriesFiles = new Dictionary<string, List<CategoryName>>(StringComparer.OrdinalIgnoreCase);
                foreach (var holder in request.CategoryNames)
                {
                    string key = holder.FileName;
                    if (key == null)
                    {
                        key = string.Empty;
                    }
                    if (!categoriesFiles.ContainsKey(key))
                    {
                        categoriesFiles[key] = new List<CategoryName>();
                    }

                    categoriesFiles[key].Add(holder);
                }

                result = new ArrayOfCategoryTypeDefinition();

                foreach (var key in categoriesFiles.Keys)
                {
                    var factory = mainFactory;
                    // The main factory is reused only for the empty key. Any other key, or a
                    // missing main factory, opens a factory through GetManagerFactory; for an
                    // empty key that opens the main file. A file that cannot be found gives null,
                    // and that whole group is left out.
                    if (!string.IsNullOrEmpty(key) || factory == null)
                    {
                        factory = GetManagerFactory(configuration, key);
                    }
                    if (factory != null)
                    {
                        var categoryManager = factory.CategoryInfoManager;
                        foreach (var holder in categoriesFiles[key])
                        {
                            // Each file's own Version decides how its categories are parsed, so
                            // files of different versions can be mixed in one response.
                            var category = GetCategory(categoryManager, holder.TypeName, holder.Code, factory.Version);
                            if (category != null)
                            {
                                // The grouping key, not the requested FileName, goes into the
                                // result, so null file names come back as empty strings.
                                result.Add(new CategoryTypeDefinition { TypeName = holder.TypeName, Definition = category, FileName = key });
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same grouping and factory reuse as GetCategoryDefinitions, producing version 2
        /// definitions. The active mode comes from the request only when the request implements
        /// IHasActiveMode; otherwise categories are read with a null mode.
        /// </summary>
        private ArrayOfCategoryTypeDefinition2 GetCategoryDefinitions2(IDefinitionsRequest request, ManagerFactory mainFactory, IInstrumentConfiguration configuration)
        {
            ArrayOfCategoryTypeDefinition2 result = null;

            if (request.CategoryNames != null)
            {
                var categoriesFiles = new Dictionary<string, List<CategoryName>>(StringComparer.OrdinalIgnoreCase);
                foreach (var holder in request.CategoryNames)
                {
                    string key = holder.FileName;
                    if (key == null)
                    {
                        key = string.Empty;
                    }
                    if (!categoriesFiles.ContainsKey(key))
                    {
                        categoriesFiles[key] = new List<CategoryName>();
                    }

                    categoriesFiles[key].Add(holder);
                }

                result = new ArrayOfCategoryTypeDefinition2();
                string activeMode=null;
                var hasActiveMode = request as IHasActiveMode;
                if (hasActiveMode != null)
                {
                    activeMode = hasActiveMode.ActiveMode;
                }

                foreach (var key in categoriesFiles.Keys)
                {
                    var factory = mainFactory;
                    if (!string.IsNullOrEmpty(key) || factory == null)
                    {
                        factory = GetManagerFactory(configuration, key);
                    }
                    if (factory != null)
                    {
                        var categoryManager = factory.CategoryInfoManager;
                        foreach (var holder in categoriesFiles[key])
                        {
                            var category = GetCategory2(categoryManager, holder.TypeName, holder.Code, factory.Version, activeMode);
                            if (category != null)
                            {
                                result.Add(new CategoryTypeDefinition2 { TypeName = holder.TypeName, Definition = category, FileName = key });
                            }
                        }
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Gets runtime definitions.
        /// </summary>
        /// <param name="request">The version of the requested definition.</param>
        /// <returns>
        /// The requested definitions.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// request
        /// or
        /// request.InstrumentId
        /// </exception>
        public DefinitionsResponse2 GetDefinitions2(DefinitionsRequest2 request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            if (string.IsNullOrEmpty(request.InstrumentId))
            {
                throw new ArgumentNullException("request.InstrumentId");
            }

            ManagerFactory mainFactory = null;

            var result = new DefinitionsResponse2();

            var configurationLogic = new ConfigurationLogic();
            var config = configurationLogic.GetInstrumentConfiguration(request.InstrumentId);

            if (request.CheckNames != null)
            {
                var checks = new ArrayOfCheckDefinition2();
                mainFactory = GetManagerFactory(config, null);
                var checkManager = mainFactory.CheckDefinitionInfoManager;
                foreach (var checkName in request.CheckNames)
                {
                    // GetCheck2 tries the local name before the index and maps older check content
                    // onto role texts.
                    var check = GetCheck2(checkManager, checkName.BlockTypeName, checkName.Index, mainFactory.Version, checkName.LocalName);
                    if (check != null)
                    {
                        checks.Add(check);
                    }
                }
                result.CheckDefinitions = checks;
            }

            // Categories stay in the version 1 types here, since the response takes the result of
            // GetCategoryDefinitions.
            result.CategoryDefinitions = GetCategoryDefinitions(request, mainFactory, config);

            return result;
        }

        /// <summary>
        /// Builds the version 3 response. Checks come from GetCheck3 with a null active mode, and
        /// categories from GetCategoryDefinitions2. Whether categories get a mode depends on
        /// whether the request type implements IHasActiveMode.
        /// </summary>
        public DefinitionsResponse3 GetDefinitions3(DefinitionsRequest2 request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            if (string.IsNullOrEmpty(request.InstrumentId))
            {
                throw new ArgumentNullException("request.InstrumentId");
            }

            ManagerFactory mainFactory = null;

            var result = new DefinitionsResponse3();

            var configurationLogic = new ConfigurationLogic();
            var config = configurationLogic.GetInstrumentConfiguration(request.InstrumentId);

            if (request.CheckNames != null)
            {
                var checks = new ArrayOfCheckDefinition3();
                // As in the other overloads, the main factory is only opened when checks are
                // requested and is then shared with the category lookup.
                mainFactory = GetManagerFactory(config, null);
                var checkManager = mainFactory.CheckDefinitionInfoManager;
                foreach (var checkName in request.CheckNames)
                {
                    var check = GetCheck3(checkManager, checkName.BlockTypeName, checkName.Index, mainFactory.Version, checkName.LocalName, null);
                    if (check != null)
                    {
                        checks.Add(check);
                    }
                }
                result.CheckDefinitions = checks;
            }

            result.CategoryDefinitions = GetCategoryDefinitions2(request, mainFactory, config);

            return result;
        }

        /// <summary>
        /// Gets runtime definitions - overload to specify the activeMode.
        /// </summary>
        /// <param name="request">The version of the requested definition.</param>
        /// <returns>
        /// The requested definitions.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// request
        /// or
        /// request.InstrumentId
        /// </exception>
        public DefinitionsResponse3 GetDefinitions4(DefinitionsRequest3 request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            if (string.IsNullOrEmpty(request.InstrumentId))
            {
                throw new ArgumentNullException("request.InstrumentId");
            }

            ManagerFactory mainFactory = null;

            var result = new DefinitionsResponse3();

            var configurationLogic = new ConfigurationLogic();
            var config = configurationLogic.GetInstrumentConfiguration(request.InstrumentId);

            if (request.CheckNames != null)
            {
                var checks = new ArrayOfCheckDefinition3();
                mainFactory = GetManagerFactory(config, null);
                var checkManager = mainFactory.CheckDefinitionInfoManager;
                foreach (var checkName in request.CheckNames)
                {
                    // The request's ActiveMode is passed to every check. Categories receive a mode
                    // only through IHasActiveMode in GetCategoryDefinitions2.
                    var check = GetCheck3(checkManager, checkName.BlockTypeName, checkName.Index, mainFactory.Version, checkName.LocalName, request.ActiveMode);
                    if (check != null)
                    {
                        checks.Add(check);
                    }
                }
                result.CheckDefinitions = checks;
            }

            result.CategoryDefinitions = GetCategoryDefinitions2(request, mainFactory, config);

            return result;
        }

        /// <summary>
        /// Strips everything from the first hyphen of a culture name, so en-US becomes en. A string
        /// without a hyphen, or one whose hyphen is the first character, is returned unchanged.
        /// </summary>
        private static string RemoveCountry(string cultureID)
        {
            int index = cultureID.IndexOf('-');
            if (index > 0)

            {
                return cultureID.Substring(0, index);
            }
            return cultureID;
        }

        /// <summary>
        /// Ranks how well a language fits the request. InitInstrumentState compares members by
        /// their declaration order, so None ranks lowest and Required highest, and reordering them
        /// would change which language wins.
        /// </summary>
        enum LanguageMatchResult
        {
            None,
            Partial,
            Exact,
            Required
        }

        /// <summary>
        /// Initializes the instrument definition state.
        /// </summary>
        /// <param name="currentState">The requested state.</param>
        /// <param name="features">The features supported by the calling client.</param>
        /// <returns>
        /// A derived state. When invalid values are used the states will be corrected.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">currentState</exception>
        /// <exception cref="System.ArgumentException">No configuration found for  + (string.IsNullOrEmpty(currentState.InstrumentName) ? currentState.InstrumentId.ToString() : currentState.InstrumentName)
        /// or
        /// No instrumentSettings obtained for  + currentState.InstrumentId</exception>
        public InstrumentDefinitionState InitializeInstrumentDefinitionState(InstrumentDefinitionState currentState, bool takePrimaryKeyParallelsIntoAccount, Dictionary<string,string> features, string cultureID)
        {
            // Only the state is returned; the factory and style name produced by
            // InitInstrumentState are discarded.
            ManagerFactory factory = null;
            string stateName = null;
            return InitInstrumentState(currentState, takePrimaryKeyParallelsIntoAccount, features, cultureID, out factory, ref stateName);
        }

        /// <summary>
        /// Starts with a null style name, so the returned style comes from the chosen layout set.
        /// The intro page check uses the corrected layout set and language.
        /// </summary>
        public InitStateResponse InitializeInstrumentDefinitionState2(InstrumentDefinitionState currentState, bool takePrimaryKeyParallelsIntoAccount, Dictionary<string, string> features, string cultureID)
        {
            ManagerFactory factory = null;
            string stateName = null;
            var state = InitInstrumentState(currentState, takePrimaryKeyParallelsIntoAccount, features, cultureID, out factory, ref stateName);
            return new InitStateResponse { State = state, StyleName = stateName, HasIntroPage = HasIntroPage(factory, state.LayoutSetName, state.LanguageName) };
        }

        /// <summary>
        /// Starts from the caller's style name. InitInstrumentState keeps it unless the chosen
        /// layout set marks its own style as required.
        /// </summary>
        public InitStateResponse InitializeInstrumentDefinitionState3(InstrumentDefinitionState currentState, bool takePrimaryKeyParallelsIntoAccount, Dictionary<string, string> features, string cultureID, string styleName)
        {
            ManagerFactory factory = null;
            string stateName = styleName;
            var state = InitInstrumentState(currentState, takePrimaryKeyParallelsIntoAccount, features, cultureID, out factory, ref stateName);
            return new InitStateResponse { State = state, StyleName = stateName, HasIntroPage = HasIntroPage(factory, state.LayoutSetName, state.LanguageName) };
        }

        /// <summary>
        /// Builds a corrected definition state from the requested one. It resolves the
        /// configuration and loads all settings. It then chooses, in this order, a layout set
        /// group, a layout set and style, data entry settings and a language, falling back to
        /// configured or first values whenever a requested name is missing or unknown. The factory
        /// is returned through the out parameter so callers can reuse it, and styleName serves as
        /// both input and output.
        /// </summary>
        private InstrumentDefinitionState InitInstrumentState(InstrumentDefinitionState currentState, bool takePrimaryKeyParallelsIntoAccount, Dictionary<string, string> features, string cultureID, out ManagerFactory factory, ref string styleName)
        {
            factory = null;
            if(currentState == null)
            {
                throw new ArgumentNullException("currentState");
            }

            var configurationLogic = new ConfigurationLogic();
            IInstrumentConfiguration config = null;
            // An empty id means the caller identified the instrument by name. The id from the
            // configuration is written back onto currentState, so the input object is changed.
            if (currentState.InstrumentId == Guid.Empty)
            {
                config = configurationLogic.GetInstrumentConfigurationByName(currentState.InstrumentName);
                if(config != null)
                {
                    currentState.InstrumentId = Guid.Parse(config.InstrumentId);
                }
            }
            else
            {
                config = configurationLogic.GetInstrumentConfiguration(currentState.InstrumentId.ToString());
            }

            // Unknown instruments fail here, with a message naming whichever identifier the caller
            // supplied.
            if(config == null)
            {
                throw new ArgumentException("No configuration found for " +
                                            (string.IsNullOrEmpty(currentState.InstrumentName)
                                                 ? currentState.InstrumentId.ToString()
                                                 : currentState.InstrumentName));
            }

            var result = new InstrumentDefinitionState();

            result.InstrumentName = string.IsNullOrEmpty(currentState.InstrumentName) ? config.InstrumentName : currentState.InstrumentName;
            result.InstrumentId = currentState.InstrumentId;
            result.ParallelName = currentState.ParallelName;
            result.ServerPark = config.ServerParkName;

            // Opens the factory by looking the configuration up again through its id string. If no
            // factory results, GetAllInstrumentDefinitionSettings returns null and the next check
            // throws.
            factory = GetManagerFactory(config.InstrumentId);

            Dictionary<string, LayoutSet> layoutsets;
            Dictionary<string, LayoutSetGroup> groupInfo;
            // Passing the requested layout set name lets each group preselect that set as its
            // ActualLayoutSet. The out dictionaries carry the raw layout sets and groups for the
            // style and data entry lookups below.
            var instrumentSettings = GetAllInstrumentDefinitionSettings(factory,currentState.LayoutSetName,features,out layoutsets,out groupInfo);
            if(instrumentSettings == null)
            {
                throw new ArgumentException("No instrumentSettings obtained for " +
                                            currentState.InstrumentId);
            }

            bool found = false;
            NewLayoutSetGroup activeGroup = null;
            // The loop has no break, so if several groups match case-insensitively, the last one
            // is taken.
            if (!string.IsNullOrEmpty(currentState.LayoutSetGroupName))
            {
                foreach (var group in instrumentSettings.LayoutSetGroups)
                {
                    if (StringComparer.OrdinalIgnoreCase.Equals(group.Name, currentState.LayoutSetGroupName))
                    {
                        activeGroup = group;
                        found = true;
                    }
                }
            }

            if (!found && !string.IsNullOrEmpty(currentState.LayoutSetName))
            {
                // When no group name matched, the first group in settings order that lists the
                // requested layout set is chosen.
                activeGroup = instrumentSettings.LayoutSetGroups.FirstOrDefault(g=>g.LayoutSets.Any(ls=>ls.Name.Equals(currentState.LayoutSetName,StringComparison.InvariantCultureIgnoreCase)));

                found = activeGroup != null;
            }

            NewLayoutSet activeLayoutSet = null;
            if (found)
            {
                result.LayoutSetGroupName = activeGroup.Name;
                if (!string.IsNullOrEmpty(currentState.LayoutSetName))
                {
                    activeLayoutSet = activeGroup.LayoutSets.FirstOrDefault(s => s.Name.Equals(currentState.LayoutSetName, StringComparison.InvariantCultureIgnoreCase));
                }
                // When the requested layout set is absent from the group, the group's preselected
                // ActualLayoutSet is used, and failing that its first layout set.
                if (activeLayoutSet == null)
                {
                    activeLayoutSet = activeGroup.ActualLayoutSet;
                    if (activeLayoutSet == null && activeGroup.LayoutSets != null && activeGroup.LayoutSets.Count > 0)
                    {
                        activeLayoutSet = activeGroup.LayoutSets[0];
                    }
                }
            }
            else
            {
                // Nothing requested matched, so the configured initial group is sought with an
                // exact, case-sensitive name comparison.
                foreach (var group in instrumentSettings.LayoutSetGroups)
                {
                    if (group.Name == config.InitialLayoutSetGroupName)
                    {
                        activeGroup = group;
                        break;
                    }
                }

                // if nothing has been found take the first one.
                if (activeGroup == null && instrumentSettings.LayoutSetGroups != null && instrumentSettings.LayoutSetGroups.Count > 0)
                {
                    activeGroup = instrumentSettings.LayoutSetGroups[0];
                }

                if (activeGroup != null)
                {
                    result.LayoutSetGroupName = activeGroup.Name;
                    activeLayoutSet = activeGroup.ActualLayoutSet;
                    if (activeLayoutSet == null && activeGroup.LayoutSets != null && activeGroup.LayoutSets.Count > 0)
                    {
                        activeLayoutSet = activeGroup.LayoutSets[0];
                    }
                }
            }

            if (activeLayoutSet != null)
            {
                result.LayoutSetName = activeLayoutSet.Name;
                // A caller's style is replaced only when the caller gave none, or when the layout
                // set's raw definition has RequiredStyle set. Example: styleName Dark with
                // RequiredStyle false keeps Dark, while RequiredStyle true replaces it with the
                // layout set's StyleName. Layout sets read from content below version 8 never
                // enter layoutsets, so a caller's style is kept for them.
                bool takeIt = string.IsNullOrEmpty(styleName);
                if (!takeIt && layoutsets != null && layoutsets.ContainsKey(activeLayoutSet.Name))
                {
                    takeIt = layoutsets[activeLayoutSet.Name].RequiredStyle;
                }

                if (takeIt)
                {
                    styleName = activeLayoutSet.StyleName;
                }
            }

            // A matching name is copied from the settings, so the result carries the stored
            // casing. With several case-insensitive matches, the last one wins.
            if(!string.IsNullOrEmpty(currentState.DataEntrySettingsName))
            {
                found = false;
                foreach(var setting in instrumentSettings.DataEntrySettings)
                {
                    if(StringComparer.OrdinalIgnoreCase.Equals(setting.Name, currentState.DataEntrySettingsName))
                    {
                        found = true;
                        result.DataEntrySettingsName = setting.Name;
                    }
                }
            }

            if(string.IsNullOrEmpty(result.DataEntrySettingsName))
            {
                // Group definitions exist in groupInfo only for model version 20 and later. For
                // those, the group's own data entry settings name is used; otherwise the
                // configuration's initial name.
                if (groupInfo != null && groupInfo.ContainsKey(result.LayoutSetGroupName))
                {
                    result.DataEntrySettingsName = groupInfo[result.LayoutSetGroupName].DataEntrySettingsName;
                }
                else
                {
                    result.DataEntrySettingsName = config.InitialDataEntrySettingsName;
                }
            }

            var match = LanguageMatchResult.None;
            // Scans every language and keeps the best match seen. On a tie the earlier language
            // stays, because only a strictly better rank replaces it, and once a Required match is
            // found later languages are skipped. Example: cultureID nl-BE with languages of
            // culture nl-NL then nl-BE gives Partial for the first and Exact for the second, so
            // the second wins. A language whose name equals LanguageName beats both.
            if (!string.IsNullOrEmpty(currentState.LanguageName) || !string.IsNullOrEmpty(cultureID))
            {
                foreach (var language in instrumentSettings.Languages)
                {
                    if (match != LanguageMatchResult.Required)
                    {
                        LanguageMatchResult newMatch = LanguageMatchResult.None;
                        // A name match counts as Required and is tested before culture, so a named
                        // language overrides any culture match.
                        if (!string.IsNullOrEmpty(currentState.LanguageName) && StringComparer.OrdinalIgnoreCase.Equals(language.Name, currentState.LanguageName))
                        {
                            newMatch = LanguageMatchResult.Required;
                        }
                        else if (!string.IsNullOrEmpty(cultureID) && !string.IsNullOrEmpty(language.CultureID))
                        {
                            if (StringComparer.OrdinalIgnoreCase.Equals(cultureID, language.CultureID))
                            {
                                newMatch = LanguageMatchResult.Exact;
                            }
                            else if (
                                StringComparer.OrdinalIgnoreCase.Equals(RemoveCountry(cultureID),
                                                                        RemoveCountry(language.CultureID)))
                            {
                                newMatch = LanguageMatchResult.Partial;
                            }
                        }

                        if (newMatch > match)
                        {
                            match = newMatch;
                            result.LanguageName = language.Name;
                        }
                    }
                }
            }
            // With no request or no match, the first language is used. If the model has no
            // languages at all, LanguageName stays null.
            if (match == LanguageMatchResult.None && 
                instrumentSettings.Languages.Count > 0)
            {
                result.LanguageName = instrumentSettings.Languages[0].Name;
            }
            return result;
        }

        /// <summary>
        /// Gets the definition of all languages in an instrument definition.
        /// </summary>
        /// <param name="instrumentId">The id of the instrument using the instrument definition.</param>
        /// <returns>
        /// An array of the definitions of all languages in an instrument definition.
        /// </returns>
        public ArrayOfLanguage GetAllInstrumentDefinitionLanguages(string instrumentId)
        {
            // Returns null when no factory, model info manager or model info exists, and an empty
            // array when the model has no languages collection.
            ArrayOfLanguage result = null;

            var factory = GetManagerFactory(instrumentId);
            if (factory != null)
            {
                var modelInfoManager = factory.ModelInfoManager;
                if (modelInfoManager != null)
                {
                    var modelInfo = modelInfoManager.ReadModelInfo();
                    if (modelInfo != null)
                    {
                        result = GetLanguages(modelInfo.Languages, modelInfo.Version);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Parses each stored language by model version. Below 8, it is read as data contract XML
        /// under the common local name after GetNewContract. Otherwise it is read as a layout
        /// Language, from which culture, description, direction, mapped language and name are
        /// copied. Output order follows the input collection.
        /// </summary>
        private ArrayOfLanguage GetLanguages(LanguageInfoCollection languages, int version)
        {
            var data = new ArrayOfLanguage();
            if (languages != null)
            {
                if (version < 8)
                {
                    var serializer = new DataContractSerializer<Language>();
                    foreach (LanguageInfo info in languages)
                    {
                        using (var reader = new StringReader(GetNewContract(info.Content, "common")))
                        using (var xmlReader = new XmlTextReader(reader))
                        {
                            data.Add(serializer.ReadObject(xmlReader));
                        }
                    }
                }
                else
                {
                    var serializer = new XmlSerializer(typeof(PritaNor.Blaise.Layout.InstrumentDefinition.Language));
                    foreach (LanguageInfo info in languages)
                    {
                        using (var reader = new StringReader(info.Content))
                        using (var xmlReader = new XmlTextReader(reader))
                        {
                            var result = (PritaNor.Blaise.Layout.InstrumentDefinition.Language)serializer.Deserialize(xmlReader);
                            var newLanguage = new Language
                                {
                                    CultureID = result.CultureID,
                                    Description = result.Description,
                                    IsLeftToRight = result.IsLeftToRight,
                                    MappedLanguage = result.MappedLanguage,
                                    Name = result.Name
                                };
                            data.Add(newLanguage);
                        }
                    }
                    
                }
            }
            return data;
        }

        /// <summary>
        /// Gets all instrument definition settings.
        /// </summary>
        /// <param name="instrumentId">The id of the instrument using the instrument definition.</param>
        /// <param name="desiredLayoutSetName">The name of the desired layout set.</param>
        /// <returns>
        /// All instrument definition settings.
        /// </returns>
        public InstrumentSettings GetAllInstrumentDefinitionSettings(string instrumentId, string desiredLayoutSetName, Dictionary<string,string> features)
        {
            // The public overload hides the raw layout set and group dictionaries that the full
            // overload also fills.
            var factory = GetManagerFactory(instrumentId);
            return GetAllInstrumentDefinitionSettings(factory,desiredLayoutSetName,features);
        }

        internal InstrumentSettings GetAllInstrumentDefinitionSettings(ManagerFactory factory, string desiredLayoutSetName, Dictionary<string, string> features)
        {
            Dictionary<string, LayoutSet> layoutsets;
            Dictionary<string, LayoutSetGroup> groupInfo;

            return GetAllInstrumentDefinitionSettings(factory, desiredLayoutSetName, features, out layoutsets, out groupInfo);
        }

        /// <summary>
        /// The central settings builder. It returns null, with both dictionaries null, unless the
        /// factory, the model info manager and the model info all exist. Otherwise it builds
        /// languages, layout set groups and data entry settings. Group conversion fills the two
        /// case-insensitive dictionaries as a side effect, and InitInstrumentState reads them for
        /// RequiredStyle and for group data entry settings.
        /// </summary>
        internal InstrumentSettings GetAllInstrumentDefinitionSettings(ManagerFactory factory, string desiredLayoutSetName, Dictionary<string, string> features, out Dictionary<string,LayoutSet> layoutsets, out Dictionary<string,LayoutSetGroup> groupInfo)
        {
            InstrumentSettings result = null;
            layoutsets = null;
            groupInfo = null;

            if (factory != null)
            {
                var modelInfoManager = factory.ModelInfoManager;
                if (modelInfoManager != null)
                {
                    var modelInfo = modelInfoManager.ReadModelInfo();
                    if (modelInfo != null)
                    {
                        result = new InstrumentSettings();
                        layoutsets = new Dictionary<string,LayoutSet>(StringComparer.OrdinalIgnoreCase);
                        groupInfo = new Dictionary<string, LayoutSetGroup>(StringComparer.OrdinalIgnoreCase);

                        result.Languages = GetLanguages(modelInfo.Languages, modelInfo.Version);
                        // The model's version is passed down so that group and layout set content
                        // is parsed in its matching format.
                        result.LayoutSetGroups = GetLayoutSetGroups(modelInfo.LayoutSetGroups, desiredLayoutSetName, features, modelInfo.Version, layoutsets,modelInfo.LayoutSets,groupInfo);
                        result.DataEntrySettings = GetDataEntrySettings(modelInfo.DataEntrySettings);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Any exception while reading the intro template, including a missing custom page manager,
        /// is swallowed and reported as no intro page.
        /// </summary>
        private static bool HasIntroPage(ManagerFactory factory, string layoutSetName, string languageName)
        {
            try
            {
                return factory != null && (factory.CustomPageInfoManager.ReadPageContent(layoutSetName, TemplateTarget.Intro.ToString(), languageName) != null);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Converts one layout set group and preselects its active layout set. Below version 20,
        /// group content is a comma-separated list of layout set names. From 20 on it is XML, and
        /// the parsed group is recorded in groupInfo. Listed names without a matching layout set
        /// info are skipped. The active set is chosen in this order: the desired name if the group
        /// lists it, then the first set whose condition holds for the client features, then the
        /// first set.
        /// </summary>
        private static NewLayoutSetGroup Convert(
    LayoutSetGroupInfo info, string desiredLayoutSetName, Dictionary<string, string> features, int version, Dictionary<string, LayoutSet> layoutsets, LayoutSetInfoCollection layoutSetInfoCollection, Dictionary<string, LayoutSetGroup> groupInfo)
        {
            var result = new NewLayoutSetGroup {Name = info.Name};
            List<string> layoutSetNames;
            if (version < 20)
            {
                // Split does not trim, so A, B yields A and a name with a leading space, which
                // would not match a layout set named B.
                layoutSetNames = info.Content.Split(',').ToList();
            }
            else
            {
                var serializer = new XmlSerializer(typeof(LayoutSetGroup));
                LayoutSetGroup  group = null;
                using (var reader = new StringReader(info.Content))
                using (var xmlReader = new XmlTextReader(reader))
                {
                    group = (LayoutSetGroup)serializer.Deserialize(xmlReader);
                }
                // Only the first group of a given name is kept in groupInfo.
                if (!groupInfo.ContainsKey(group.Name))
                {
                    groupInfo.Add(group.Name, group);
                }
                layoutSetNames = group.LayoutSetNames;
            }

            result.LayoutSets = new ArrayOfLayoutSet();
            foreach (var layoutSetName in layoutSetNames)
            {
                var info1 = layoutSetInfoCollection.Find(l => l.Name.Equals(layoutSetName, StringComparison.InvariantCultureIgnoreCase));
                if (info1 != null)
                {
                    result.LayoutSets.Add(Convert(info1, version, layoutsets));
                }
            }

            NewLayoutSet activeLayoutSet = null;
            // The desired name must appear in this group's own name list; other groups fall
            // through to condition matching.
            if (!string.IsNullOrEmpty(desiredLayoutSetName) && layoutSetNames.Contains(desiredLayoutSetName, StringComparer.OrdinalIgnoreCase))
            {
                activeLayoutSet = result.LayoutSets.Find(l => desiredLayoutSetName.Equals(l.Name, StringComparison.InvariantCultureIgnoreCase));
            }

            // Conditions are only consulted when the client sent features and the group lists more
            // than one name. Otherwise the first set is used.
            if (activeLayoutSet == null && features != null && layoutSetNames.Count > 1)
            {
                // Find in all available layoutsets which fits to the client's properties

                var clientFeatures = ClientFeatures.CreateFromDictionary(features);

                var context = new Context();
                // Layout set conditions see the client features as the variable Client.
                context.Variables.Add("Client", clientFeatures);
                for (int i = 0; i < layoutSetNames.Count && activeLayoutSet == null; i++)
                {
                    var layoutsetInfo = layoutSetInfoCollection.Find(l => l.Name.Equals(layoutSetNames[i], StringComparison.InvariantCultureIgnoreCase));
                    object value = null;
                    string message = null;
                    // A layout set with an empty condition qualifies without evaluation.
                    bool ok = layoutsetInfo != null && String.IsNullOrEmpty(layoutsetInfo.Condition);
                    if (!ok)
                    {
                        try
                        {
                            // A condition counts only when parsing succeeds, TryEval returns true
                            // and the value is true. A parse or evaluation exception, or a
                            // non-boolean value failing the cast, counts as false, and the scan
                            // moves on to the next name.
                            if (ExpressionParser.ParseBooleanExpression(layoutsetInfo.Condition).TryEval(context, new PropertyEvaluator(), out value, out message))
                            {
                                ok = (bool)value;
                            }
                        }
                        catch
                        {
                            ok = false;
                        }
                    }
                    if (ok)
                    {
                        activeLayoutSet = result.LayoutSets[i];
                    }
                }
            }
            if (activeLayoutSet == null)
            {
                // Stays null when the group lists no known layout sets.
                activeLayoutSet = result.LayoutSets.FirstOrDefault();
            }
            result.ActualLayoutSet = activeLayoutSet;

            return result;
        }

        /// <summary>
        /// Parses one layout set by version. Below 8, it is read from data contract XML under the
        /// common local name. Otherwise it is read from layout XML, copying name, resource set,
        /// style and scale info. Only the XML path records the raw layout set in layoutsets, first
        /// occurrence per name, and that is where RequiredStyle is later read.
        /// </summary>
        private static NewLayoutSet Convert(LayoutSetInfo info, int version, Dictionary<string, LayoutSet> layoutsets)
        {
            if (version < 8)
            {
                var serializer = new DataContractSerializer<NewLayoutSet>();
                using (
                    var reader = new StringReader(GetNewContract(info.Content, "common"))
                    )
                {
                    using (var xmlReader = new XmlTextReader(reader))
                    {
                        return serializer.ReadObject(xmlReader);
                    }
                }
            }
            else
            {
                var serializer = new XmlSerializer(typeof(PritaNor.Blaise.Layout.InstrumentDefinition.LayoutSet));
                PritaNor.Blaise.Layout.InstrumentDefinition.LayoutSet previousVersion = null;
                using (var reader = new StringReader(info.Content))
                using (var xmlReader = new XmlTextReader(reader))
                {
                    previousVersion = (PritaNor.Blaise.Layout.InstrumentDefinition.LayoutSet)serializer.Deserialize(xmlReader);
                }
                var result = new NewLayoutSet { Name = previousVersion.Name, ResourceSetName = previousVersion.ResourceSetName, StyleName = previousVersion.StyleName };
                if (!layoutsets.ContainsKey(previousVersion.Name))
                {
                    layoutsets.Add(previousVersion.Name, previousVersion);
                }
                var sInfo = previousVersion.ScaleInfo;
                // Only LogicalSize is carried over as such; every other resize mode becomes None.
                var sInfo2 = new PritaNor.Blaise.Runtime.DataContract.Common.LayoutSet.ScaleInfo {
                                                                                                        X=sInfo.X,
                                                                                                              Y=sInfo.Y,
                                                                                                              ResizeMode=sInfo.ResizeMode==PritaNor.Blaise.Layout.Shared.ResizeMode.LogicalSize? PritaNor.Blaise.Runtime.DataContract.Common.LayoutSet.ResizeMode.LogicalSize: PritaNor.Blaise.Runtime.DataContract.Common.LayoutSet.ResizeMode.None,

                };
                result.ScaleInfo = sInfo2;
                return result;
            }
        }

        /// <summary>
        /// Starts the namespace rewrite with a fresh builder, so older stored XML can be read with
        /// the current contracts.
        /// </summary>
        internal static string GetNewContract(string oldcontract,string localname)
        {
            return GetNewContract(oldcontract,localname, new StringBuilder());
        }

        /// <summary>
        /// Recursively copies oldcontract into builder. Each old service data contract namespace
        /// found is replaced with one built from a fixed prefix, localname and a postfix from
        /// Helper.GetYearMonthPostFix. Text before a match is copied as is, and the old namespace
        /// text up to the next double quote is dropped. Recursion continues from that quote. When
        /// no match is found at a position above 0, the remainder is appended and the built string
        /// is returned.
        /// </summary>
        internal static string GetNewContract(string oldcontract, string localname, StringBuilder builder)
        {
            // remove namespace
            int index = oldcontract.IndexOf("http://PritaNor.Blaise.Services/DataContract/");
            if (index > 0)
            {
                var end = oldcontract.IndexOf("\"", index + 8);
                builder.Append(oldcontract.Substring(0, index));
                builder.Append("http://www.blaise.com/");
                builder.Append(localname);
                builder.Append(Helper.GetYearMonthPostFix(2013,3));
                // The remaining text starts at the closing quote, so the attribute stays well
                // formed after the new namespace.
                return GetNewContract(oldcontract.Substring(end), localname, builder);
            }
            else
            {
                builder.Append(oldcontract);
                return builder.ToString();
            }
        }

        /// <summary>
        /// Builds one group per layout set group info, in stored order. All groups share the same
        /// dictionaries, so for a repeated name the entry from the earlier group is kept.
        /// </summary>
        private static ArrayOfLayoutSetGroup GetLayoutSetGroups(LayoutSetGroupInfoCollection layoutSetGroups, string desiredLayoutSetName, Dictionary<string, string> features, int version, Dictionary<string, LayoutSet> layoutsets, LayoutSetInfoCollection layoutSetInfoCollection, Dictionary<string, LayoutSetGroup> groupInfo)
        {
            var layoutSetGroupsResult = new ArrayOfLayoutSetGroup();
            foreach (var layoutSetGroup in layoutSetGroups)
            {
                layoutSetGroupsResult.Add(Convert(layoutSetGroup, desiredLayoutSetName, features, version, layoutsets, layoutSetInfoCollection, groupInfo));
            }

            return layoutSetGroupsResult;
        }

        /// <summary>
        /// Converts each stored data entry settings entry in order.
        /// </summary>
        private static ArrayOfDataEntrySettings GetDataEntrySettings(DataEntrySettingsInfoCollection dataEntrySettings)
        {
            var result = new ArrayOfDataEntrySettings();
            foreach (var setting in dataEntrySettings)
            {
                result.Add(Convert(setting));
            }
            return result;
        }

        /// <summary>
        /// Parses the settings text with ReadFromString and keeps only the values the client needs.
        /// PageRefreshMode is mapped by member name, so both enums must share names.
        /// SolveErrorsImmediately is true only for
        /// ErrorsReachabilityInfluence.MustBeSolvedImmediately.
        /// </summary>
        private static DataEntrySettings Convert(DataEntrySettingsInfo info)
        {
            var settings = new PritaNor.Blaise.Instrument.Settings.DataEntrySettings();
            settings.ReadFromString(info.Content);
            var client = new ClientSettings
                {
                    HideSpecialAnswerFirstTime = settings.HideSpecialAnswerFirstTime,
                    HideSpecialAnswerWhenResponse = settings.HideSpecialAnswerWhenResponse,
                    PageRefreshMode =
                        (PageRefreshMode)
                        Enum.Parse(
                            typeof (PageRefreshMode), Enum.GetName(typeof (PritaNor.Blaise.Instrument.Settings.PageRefreshMode), settings.PageRefreshMode)),
                    SolveErrorsImmediately = settings.ErrorsReachabilityInfluence ==
                                             ErrorsReachabilityInfluence.MustBeSolvedImmediately
                };
            return new DataEntrySettings { Name = settings.Name, ClientSettings = client };
        }

        /// <summary>
        /// Gets all instrument definition layout set names.
        /// </summary>
        /// <param name="instrumentName">The name of the instrument using the instrument definition.</param>
        /// <returns>All instrument definition layout set names.</returns>
        public IEnumerable<string> GetAllInstrumentDefinitionLayoutSetNames(string instrumentName)
        {
            // Null when no model info can be read. Otherwise it holds the names of all layout sets
            // in the model, whether or not any group lists them.
            List<string> result = null;

            var factory = GetManagerFactory(instrumentName);
            if (factory != null)
            {
                var modelInfoManager = factory.ModelInfoManager;
                if (modelInfoManager != null)
                {
                    var modelInfo = modelInfoManager.ReadModelInfo();
                    if (modelInfo != null)
                    {
                        result = new List<string>();
                        foreach (var layoutsInfo in modelInfo.LayoutSets)
                        {
                            result.Add(layoutsInfo.Name);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets all instrument definition parallel names.
        /// </summary>
        /// <param name="instrumentName">The instrument using the instrument definition.</param>
        /// <returns>All instrument definition parallel names</returns>
        public IEnumerable<string> GetAllInstrumentDefinitionParallelNames(string instrumentName)
        {
            // The configuration is looked up with the given string, and the datamodel is read
            // without a language argument.
            ManagerFactory factory = GetManagerFactory(new ConfigurationLogic().GetInstrumentConfiguration(instrumentName), null);
            if (factory != null)
            {
                var datamodelManager = factory.DatamodelDefinitionInfoManager;
                if (datamodelManager != null)
                {
                    byte[] stream = datamodelManager.ReadContent();
                    // The datamodel content is gzip-compressed XML, unpacked and deserialized by
                    // DeserializeStreamedXml.
                    var datamodel = (DatamodelDefinition)DeserializeStreamedXml(typeof(DatamodelDefinition), stream);
                    if (datamodel != null)
                    {
                        // Each parallel definition is projected to its name.
                        return new ExplicitEnumerableConvertor<ParallelDefinition, string>(pd=>pd.Name,datamodel.Parallels);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Expects gzip-compressed XML of expectedType. Null content gives null, and the caller
        /// casts the result to the type it asked for.
        /// </summary>
        private static object DeserializeStreamedXml(Type expectedType,byte[] content)
        {
            if(content == null)
            {
                return null;
            }
            var serializer = new XmlSerializer(expectedType);

            using(var memstream = new MemoryStream(content))
            using(var gzipstream = new GZipStream(memstream, CompressionMode.Decompress))
            {
                return serializer.Deserialize(gzipstream);
            }
        }

        /// <summary>
        /// Gets the streamed meta entity.
        /// </summary>
        /// <param name="instrumentId">The instrument id.</param>
        /// <param name="localFileName">The file name.</param>
        /// <returns>The <see cref="StreamedMetaEntity"/>.</returns>
        public StreamedMetaEntity GetStreamedMetaEntity(Guid instrumentId, string localFileName = null)
        {
            // A given localFileName opens that file, searched for from the meta file's directory,
            // instead of the main meta file. If it cannot be found, the result is null.
            var factory = GetManagerFactory(new ConfigurationLogic().GetInstrumentConfiguration(instrumentId.ToString()), localFileName);
            if (factory != null)
            {
                var entityInfoManager = factory.EntityInfoManager;
                // FileName reports which meta file the factory opened, so callers can tell the
                // main file from a searched one.
                return new StreamedMetaEntity{MetaXml = entityInfoManager.ReadEntityInfo().PreparedMetaXml,FileName=factory.FileName};
            }

            return null;
        }
    }
}
