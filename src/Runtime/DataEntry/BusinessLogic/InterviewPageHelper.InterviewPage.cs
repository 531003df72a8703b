/*
 * Copies a computed page definition and its render state into an interview page object, and
 * converts layout render information such as data entry settings, languages and layout sets into
 * the matching data contract objects. The page's concrete type or implemented interfaces choose
 * which converter and which contract version is used. The outer FillInterviewPage runs
 * FillPageDefinition to get a RenderState and a dictionary of validated fields, then passes both
 * to the inner FillInterviewPage. The inner method fills page indexes, route items, sections,
 * rules, property definitions, controls, title text, computable property definitions and
 * shortcuts. In most groups the checks run from the newest contract type to the oldest and stop at
 * the first match, so branch order decides which version a page gets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Path = System.IO.Path;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Runtime.Serialization;
using System.Globalization;

using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Rules;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.ControlsPdf;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.RenderDefinition;

using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Common.Language;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSet;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSetGroup;
using PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.Classification;
using PritaNor.Blaise.Runtime.DataContract.Common.Values;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Common.References;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Resource;

using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.Rules.ServiceContract;
using PritaNor.Blaise.Runtime.RouteEngineFacade;
using PritaNor.Blaise.Runtime.RenderInformation.Shared;
using PritaNor.Blaise.Runtime.Services.Shared;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.Resource.ServiceContract;

using PritaNor.Blaise.Constants;

using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic;
using NavigationDirection = PritaNor.Blaise.Layout.Shared.NavigationDirection;
using DataEntrySettingsInfo = PritaNor.Blaise.Layout.RenderInformation.DataEntrySettingsInfo;
using LanguageInfo = PritaNor.Blaise.Layout.RenderInformation.LanguageInfo;
using LayoutSetInfo = PritaNor.Blaise.Layout.RenderInformation.LayoutSetInfo;
using LayoutSet = PritaNor.Blaise.Runtime.DataContract.Common.LayoutSet.LayoutSet;
using DataEntrySettings = PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings.DataEntrySettings;
using PageRefreshMode = PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings.PageRefreshMode;
using Language = PritaNor.Blaise.Runtime.DataContract.Common.Language.Language;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
    /// <summary>
    /// This class contains support functionality to fill <see cref="InterviewPage"/> instances with all 
    /// data needed.
    /// </summary>
    public static partial class InterviewPageHelper
    {
        /// <summary>
        /// Fills the values of the provided <paramref name="interviewPage"/>.
        /// </summary>
        /// <param name="filledPageDefinition">The <see cref="PageDefinition"/> to use.</param>
        /// <param name="interviewPage">The <see cref="InterviewPage"/> to fill.</param>
        /// <param name="renderState">The original render state.</param>
        /// <param name="validatedFieldDictionary">A <see cref="Dictionary{String,IValidatedField}"/> containing validation
        /// state of fields.</param>
        /// <param name="definitionResolver">The <see cref="DefinitionResolver"/> to use during resolves.</param>
        internal static void FillInterviewPage(
            PageDefinition filledPageDefinition,
            IInterviewPage interviewPage,
            RenderState renderState,
            Dictionary<string, IValidatedField2> validatedFieldDictionary,
            DefinitionResolver definitionResolver)
        {
            // Every page receives the page position, whatever its contract type, before any
            // type-specific filling starts.
            interviewPage.PageIndex = filledPageDefinition.PageObjects.PageIndex;
            interviewPage.MaxPageIndex = filledPageDefinition.PageObjects.MaxPageIndex;

            //get CultureInfo for the current language
            CultureInfo cultureInfo = null;
            // The loop does not break on a hit, so if several entries share the active language
            // name (compared without regard to case) and have a culture ID, the last one wins.
            // When nothing matches, or every match has an empty CultureID, cultureInfo stays null
            // and the route item extractors receive null.
            foreach (LanguageInfo li in renderState.LayoutModelState.LanguageInfo)
            {
                if (li.Name.Equals(renderState.LayoutModelState.LanguageName, StringComparison.OrdinalIgnoreCase)
                    && !string.IsNullOrEmpty(li.CultureID))
                {
                    // CultureInfo.GetCultureInfo throws CultureNotFoundException for an ID that is
                    // not a known culture name, so a bad CultureID in the layout stops the whole
                    // fill at this point.
                    cultureInfo = CultureInfo.GetCultureInfo(li.CultureID);
                }
            }
            
            // Route items come from the first interface the page matches, newest contract first. A
            // page that implements several of these interfaces is filled only through the first
            // matching branch, so a newer version must sit above the ones it supersedes. A page
            // matching none keeps its route items unchanged.
            if (interviewPage is IHasRouteItems201606)
            {
                (interviewPage as IHasRouteItems201606).RouteItems = ExtractRouteItems201606(
                    filledPageDefinition.PageObjects.RouteItems,
                    renderState, validatedFieldDictionary, definitionResolver, cultureInfo);
            }
            else if (interviewPage is IHasRouteItems201603)
            {
                (interviewPage as IHasRouteItems201603).RouteItems = ExtractRouteItems201603(
                    filledPageDefinition.PageObjects.RouteItems,
                    renderState, validatedFieldDictionary, definitionResolver, cultureInfo);
            }
            else if(interviewPage is IHasRouteItems201511)
            {
                (interviewPage as IHasRouteItems201511).RouteItems = ExtractRouteItems201511(
                    filledPageDefinition.PageObjects.RouteItems,
                    renderState, validatedFieldDictionary, definitionResolver, cultureInfo);
            }
            else if(interviewPage is IHasRouteItems3)
            {
                (interviewPage as IHasRouteItems3).RouteItems = ExtractRouteItems3(
                    filledPageDefinition.PageObjects.RouteItems,
                    renderState, validatedFieldDictionary, definitionResolver, cultureInfo);
            }
            else if(interviewPage is IHasRouteItems2)
            {
                // The calendar text box flag is true only for the five listed page types; any
                // other type that reaches this IHasRouteItems2 branch is extracted with false.
                bool useCalendarTextBox = 
                    interviewPage is InterviewPage7 ||
                    interviewPage is InterviewPage8 || 
                    interviewPage is InterviewPage201511 ||
                    interviewPage is InterviewPage201603 ||
                    interviewPage is InterviewPage201606;
                (interviewPage as IHasRouteItems2).RouteItems = ExtractRouteItems2(
                    filledPageDefinition.PageObjects.RouteItems,
                    renderState, validatedFieldDictionary, definitionResolver, cultureInfo, 
                    useCalendarTextBox);
            }
            else if (interviewPage is InterviewPage)
            {
                (interviewPage as InterviewPage).RouteItems = ExtractRouteItems(
                    filledPageDefinition.PageObjects.RouteItems,
                    renderState, validatedFieldDictionary, definitionResolver, cultureInfo);
            }
            
            // Sections are built from both the render state and the page definition, and only for
            // pages that carry sections.
            if (interviewPage is IHasSections)
            {
                FillSections(interviewPage as IHasSections, renderState, filledPageDefinition);
            }

            // The 201606 rule form takes precedence over the older form. When the converter
            // returns null, the page's existing Rules value is left in place rather than cleared.
            if (interviewPage is IHasRules201606)
            {
                List<DataContract.DataEntry2.LocalRules.Rule201606> rules = ResponseTransformer.Convert201606(filledPageDefinition.Rules);
                if(rules != null)
                {
                    (interviewPage as IHasRules201606).Rules = rules.ToArray();
                }
            }
            else if (interviewPage is IHasRules)
            {
                // Older pages get the plain Rule list, with the same null handling as the 201606
                // branch.
                List<DataContract.DataEntry2.LocalRules.Rule> rules = ResponseTransformer.Convert(filledPageDefinition.Rules);
                if (rules != null)
                {
                    (interviewPage as IHasRules).Rules = rules.ToArray();
                }
            }
            // Field property definitions are taken from the render state, not from the page
            // definition, so they reflect what was placed into RenderState.Fields.
            if (interviewPage is IHasFieldPropertyDefinitions)
            {
                FillPropertyDefinitions(interviewPage as IHasFieldPropertyDefinitions,
                    renderState.Fields.PropertyDefinitions);
            }

            if (interviewPage is InterviewPage201606)
            {
                InterviewPage201606 page = interviewPage as InterviewPage201606;
                // For the three newest page types, the control tree is rebuilt when the page has
                // none yet or when either a validated field dictionary or a definition resolver is
                // supplied. An existing control survives only when both arguments are null: a page
                // that already holds a control and is filled with null for both keeps that
                // control.
                if (page.Control == null || validatedFieldDictionary != null || definitionResolver != null)
                {
                    page.Control = ResponseTransformer.Convert201606(filledPageDefinition.Control);
                }
            }
            else if (interviewPage is InterviewPage201603)
            {
                InterviewPage201603 page = interviewPage as InterviewPage201603;
                if (page.Control == null || validatedFieldDictionary != null || definitionResolver != null)
                {
                    page.Control = ResponseTransformer.Convert201603(filledPageDefinition.Control);
                }
            }
            else if (interviewPage is InterviewPage201511)
            {
                InterviewPage201511 page = interviewPage as InterviewPage201511;
                if (page.Control == null || validatedFieldDictionary != null || definitionResolver != null)
                {
                    page.Control = ResponseTransformer.Convert201511(filledPageDefinition.Control);
                }
            }
            else if (interviewPage is InterviewPage8)
            {
                (interviewPage as InterviewPage8).Control = ResponseTransformer.Convert8(filledPageDefinition.Control);
            }

            // This check stands apart from the chain above and the chain below. A page that
            // matches InterviewPage7 and one of the other types has Control assigned by each
            // matching statement, and the last assignment in source order is the one kept.
            if (interviewPage is InterviewPage7)
            {
                (interviewPage as InterviewPage7).Control = ResponseTransformer.Convert7(filledPageDefinition.Control);
            }
            
            // This is a second independent chain for the oldest page versions, again ordered from
            // newest to oldest with the first match winning.
            if (interviewPage is InterviewPage6)
            {
                (interviewPage as InterviewPage6).Control = ResponseTransformer.Convert6(filledPageDefinition.Control);
            }
            else if (interviewPage is InterviewPage5)
            {
                (interviewPage as InterviewPage5).Control = ResponseTransformer.Convert5(filledPageDefinition.Control);
            }
            else if (interviewPage is InterviewPage4)
            {
                (interviewPage as InterviewPage4).Control = ResponseTransformer.Convert4(filledPageDefinition.Control);
            }
            else if (interviewPage is InterviewPage3)
            {
                (interviewPage as InterviewPage3).Control = ResponseTransformer.Convert3(filledPageDefinition.Control);
            }
            else if (interviewPage is InterviewPage2)
            {
                (interviewPage as InterviewPage2).Control = ResponseTransformer.Convert2(filledPageDefinition.Control);
            }
            else if (interviewPage is InterviewPage)
            {
                (interviewPage as InterviewPage).Control = ResponseTransformer.Convert(filledPageDefinition.Control);
            }

            // Every page receives the instrument title from the render state, whatever its type.
            interviewPage.DatamodelText = renderState.InstrumentTitle;

            // Computable property definitions are converted only when the page definition has at
            // least one. With zero, the page's current value is left untouched rather than
            // replaced by an empty collection.
            if (filledPageDefinition.ComputablePropertyDefinitions.Count > 0)
            {
                if (interviewPage is IHasComputablePropertyDefinitions201606)
                {
                    (interviewPage as IHasComputablePropertyDefinitions201606).ComputablePropertyDefinitions =
                        ConvertComputablePropertyDefinitions201606(filledPageDefinition.ComputablePropertyDefinitions);
                }
                else if (interviewPage is IHasComputablePropertyDefinitions8)
                {
                    (interviewPage as IHasComputablePropertyDefinitions8).ComputablePropertyDefinitions =
                        ConvertComputablePropertyDefinitions8(filledPageDefinition.ComputablePropertyDefinitions);
                }
                else if (interviewPage is IHasComputablePropertyDefinitions4)
                {
                    (interviewPage as IHasComputablePropertyDefinitions4).ComputablePropertyDefinitions =
                        ConvertComputablePropertyDefinitions4(filledPageDefinition.ComputablePropertyDefinitions);
                }
                else if (interviewPage is IHasComputablePropertyDefinitions3)
                {
                    (interviewPage as IHasComputablePropertyDefinitions3).ComputablePropertyDefinitions =
                        ConvertComputablePropertyDefinitions3(filledPageDefinition.ComputablePropertyDefinitions);
                }
                else if (interviewPage is IHasComputablePropertyDefinitions2)
                {
                    (interviewPage as IHasComputablePropertyDefinitions2).ComputablePropertyDefinitions =
                        ConvertComputablePropertyDefinitions2(filledPageDefinition.ComputablePropertyDefinitions);
                }
                else if (interviewPage is IHasComputablePropertyDefinitions)
                {
                    (interviewPage as IHasComputablePropertyDefinitions).ComputablePropertyDefinitions =
                        ConvertComputablePropertyDefinitions(filledPageDefinition.ComputablePropertyDefinitions);
                }
            }

            // Shortcuts, by contrast, are converted even when the page definition holds none, so
            // the converter decides what an empty input turns into.
            if (interviewPage is IHasShortcuts201606)
            {
                (interviewPage as IHasShortcuts201606).Shortcuts =
                    ConvertShortcuts201606(filledPageDefinition.Shortcuts);
            }
            else if (interviewPage is IHasShortcuts201603)
            {
                (interviewPage as IHasShortcuts201603).Shortcuts =
                    ConvertShortcuts201603(filledPageDefinition.Shortcuts);
            }
            else if(interviewPage is IHasShortcuts)
            {
                (interviewPage as IHasShortcuts).Shortcuts =
                    ConvertShortcuts(filledPageDefinition.Shortcuts);
            }
        }
        

        /// <summary>
        /// Fills the supplied <paramref name="interviewPage"/> with data and returns the filled page definition.
        /// </summary>
        /// <remarks>
        /// This method takes advantage of the FillPageDefinition method in this class doing all the real 
        /// filling of pages and routes. So basically this method is only an extension of that method with a 
        /// few additions.
        /// 
        /// The addition is the "special" treatment of Blocks and Groups which are in this function first
        /// filled by the FillPageDefinition method and afterwards extracted into the GIQ format.
        /// 
        /// This is necessary because it will hide the specifics of the Blocks and Groups and not transport
        /// them to the GIQ.
        /// </remarks>
        /// <param name="pageDefinition">The <see cref="PageDefinition"/> to use for filling.</param>
        /// <param name="validatedFields">A <see cref="IEnumerable{IValidatedField}"/> containing validation results.</param>
        /// <param name="validatedBlockFields">A <see cref="IEnumerable{ValidatedRouteItem2}"/> containing validation results for blocks.</param>
        /// <param name="validatedGroups">A <see cref="IEnumerable{ValidatedRouteItem}"/> containing validation results for Groups</param>
        /// <param name="datamodelTextFills">A <see cref="IEnumerable{RoleTextFills}"/> containing validation results for Roles.</param>
        /// <param name="interviewState">The <see cref="InterviewState"/> to take under consideration.</param>
        /// <param name="definitionResolver">The <see cref="DefinitionResolver"/> to use.</param>
        /// <param name="interviewPage">A <see cref="IInterviewPage"/> to fill with rendered data.</param>
        /// <param name="validatedParallels">A collection containing validation result for the parallel routes.</param>
        /// <param name="previousPageIndex">The previous <see cref="IInterviewPage.PageIndex"/>. Requested to ensure valid
        /// routing in the current request when changing pages.</param>
        /// <param name="direction">The <see cref="NavigationDirection"/> to use.</param>
        /// <returns>A filled <see cref="RenderState"/> instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="interviewPage"/> is NULL.</exception>
        internal static RenderState FillInterviewPage(PageDefinition pageDefinition,
            IEnumerable<IValidatedField2> validatedFields, IEnumerable<ValidatedRouteItem2> validatedBlockFields,
            IEnumerable<ValidatedRouteItem2> validatedGroups, IEnumerable<RoleTextFills> datamodelTextFills,
            InterviewState interviewState, DefinitionResolver definitionResolver, IInterviewPage interviewPage, 
            IEnumerable<ValidatedParallel2> validatedParallels, int previousPageIndex, 
            NavigationDirection direction)
        {
            // The null check comes before any work, so FillPageDefinition never runs for a page
            // that could not be filled.
            if (interviewPage == null)
            {
                throw new ArgumentNullException("interviewPage");
            }

            Dictionary<string, IValidatedField2> validatedFieldDictionary;
            // FillPageDefinition has to run first. It produces the RenderState and, through the
            // out parameter, the validated field dictionary that the inner FillInterviewPage uses
            // for route items and for deciding whether to rebuild the control.
            RenderState result = FillPageDefinition(pageDefinition, validatedFields, 
                validatedBlockFields, validatedGroups, datamodelTextFills,
                interviewState, definitionResolver, validatedParallels, previousPageIndex, direction, 
                out validatedFieldDictionary);

            FillInterviewPage(pageDefinition, interviewPage, result, 
                validatedFieldDictionary, definitionResolver);

            // The returned RenderState is the same instance that was used to fill the page, so its
            // data matches what the page now contains.
            return result;
        }

        /// <summary>
        /// Converts the given <paramref name="value"/> into an array of JITM DataEntrySettings.
        /// </summary>
        /// <param name="value">The <see cref="IEnumerable{DataEntrySettingsInfo}"/> containing all information 
        /// to convert.</param>
        /// <returns>An array of <see cref="DataEntrySettings"/> filled with the data supplied by the 
        /// <paramref name="value"/> parameter.</returns>
        private static ArrayOfDataEntrySettings ConvertDataEntrySettings(
            IEnumerable<DataEntrySettingsInfo> value)
        {
            // An empty input yields an empty array, while a null input makes the foreach throw
            // NullReferenceException.
            ArrayOfDataEntrySettings result = new ArrayOfDataEntrySettings();
            foreach (DataEntrySettingsInfo info in value)
            {
                DataEntrySettings item = new DataEntrySettings { Name = info.Name };
                // Client settings are created only when runtime settings exist. Otherwise the item
                // carries just its name, and ClientSettings keeps whatever value a new
                // DataEntrySettings starts with.
                if (info.RuntimeSettings != null)
                {
                    item.ClientSettings = new ClientSettings();
                    FillClientSettings(info.RuntimeSettings, item.ClientSettings);
                }
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Fills the client settings from a source collection to a target collection.
        /// </summary>
        /// <param name="source">The source collection.</param>
        /// <param name="target">The target collection.</param>
        private static void FillDataEntrySettings(IEnumerable<DataEntrySettingsInfo> source, ArrayOfDataEntrySettings2 target)
        {
            // New entries are appended to target without clearing it, so entries already present
            // stay ahead of them, in input order.
            foreach (DataEntrySettingsInfo dataEntrySettingsInfo in source)
            {
                DataEntrySettings2 dataEntrySettings = new DataEntrySettings2 { Name = dataEntrySettingsInfo.Name };
                if (dataEntrySettingsInfo.RuntimeSettings != null)
                {
                    dataEntrySettings.ClientSettings = new ClientSettings2();
                    FillClientSettings(dataEntrySettingsInfo.RuntimeSettings, dataEntrySettings.ClientSettings);
                }
                target.Add(dataEntrySettings);
            }
        }
        /// <summary>
        /// Fills the client settings from a source collection to a target collection.
        /// </summary>
        /// <param name="source">The source collection.</param>
        /// <param name="target">The target collection.</param>
        private static void FillDataEntrySettings3(IEnumerable<DataEntrySettingsInfo> source, ArrayOfDataEntrySettings3 target)
        {
            foreach (DataEntrySettingsInfo dataEntrySettingsInfo in source)
            {
                DataEntrySettings3 dataEntrySettings = new DataEntrySettings3 { Name = dataEntrySettingsInfo.Name };
                if (dataEntrySettingsInfo.RuntimeSettings != null)
                {
                    // ApplyRecordLocking and CultureSource are assigned here on ClientSettings3
                    // itself, apart from the IClientSettings members that FillClientSettings sets.
                    dataEntrySettings.ClientSettings = new ClientSettings3();
                    FillClientSettings(dataEntrySettingsInfo.RuntimeSettings, dataEntrySettings.ClientSettings);
                    dataEntrySettings.ClientSettings.ApplyRecordLocking = dataEntrySettingsInfo.RuntimeSettings.ApplyRecordLocking;
                    // CultureSource is mapped by name, not by number. Enum.GetName yields the name
                    // of the layout value, and Enum.Parse finds the contract member with that
                    // exact, case-sensitive name. A name missing from the contract enum throws
                    // ArgumentException, and an undefined source value gives a null name, on which
                    // Enum.Parse throws ArgumentNullException.
                    dataEntrySettings.ClientSettings.CultureSource = 
                        (DataContract.Common.RuntimeSettings.CultureSource)Enum.Parse(
                        typeof(DataContract.Common.RuntimeSettings.CultureSource),
                        Enum.GetName(typeof(Layout.RenderInformation.CultureSource),
                        dataEntrySettingsInfo.RuntimeSettings.CultureSource));
                }
                target.Add(dataEntrySettings);
            }
        }

        /// <summary>
        /// Fills the client settings using the supplied values.
        /// </summary>
        /// <param name="runtimeSettings">The <see cref="Layout.RenderInformation.RuntimeSettings"/> containing the source values.</param>
        /// <param name="clientSettings">The <see cref="ClientSettings"/> to fill.</param>
        private static void FillClientSettings(Layout.RenderInformation.RuntimeSettings runtimeSettings, IClientSettings clientSettings)
        {
            // The three display and error handling flags are copied one to one, with no defaults
            // applied.
            clientSettings.HideSpecialAnswerFirstTime = runtimeSettings.HideSpecialAnswerFirstTime;
            clientSettings.HideSpecialAnswerWhenResponse = runtimeSettings.HideSpecialAnswerWhenResponse;
            clientSettings.SolveErrorsImmediately = runtimeSettings.SolveErrorsImmediately;
            // Only RefreshMode.Editable maps to PageRefreshMode.Editable; every other refresh
            // mode, including any added later to the layout enum, becomes PageRefreshMode.All.
            clientSettings.PageRefreshMode = runtimeSettings.RefreshMode == Layout.RenderInformation.RefreshMode.Editable
                ? PageRefreshMode.Editable
                : PageRefreshMode.All;

            // AuditTrailLevel is set only on client settings types that implement
            // IHasAuditTrailLevel, and other types are filled without it. The level is mapped by
            // member name like CultureSource and throws in the same way for unknown or undefined
            // values.
            IHasAuditTrailLevel hasAuditTrailLevel = clientSettings as IHasAuditTrailLevel;
            if (hasAuditTrailLevel != null)
            {
                hasAuditTrailLevel.AuditTrailLevel = (DataContract.Common.RuntimeSettings.AuditTrailLevel)Enum.Parse(
                    typeof(DataContract.Common.RuntimeSettings.AuditTrailLevel),
                    Enum.GetName(typeof(Layout.Shared.AuditTrailLevel), runtimeSettings.AuditTrailLevel));
            }
        }

        /// <summary>
        /// Builds one contract Language per LanguageInfo in input order, copying name, culture ID,
        /// description, text direction and mapped language. An empty input gives an empty array.
        /// </summary>
        private static ArrayOfLanguage ConvertLanguages(
            IEnumerable<LanguageInfo> value)
        {
            ArrayOfLanguage result = new ArrayOfLanguage();
            foreach (LanguageInfo info in value)
            {
                Language item = new Language
                {
                    Name = info.Name,
                    CultureID = info.CultureID,
                    Description = info.Description,
                    IsLeftToRight = info.IsLeftToRight,
                    MappedLanguage = info.MappedLanguage,
                };
                result.Add(item);
            }
            return result;
        }

        private static DataContract.Common.LayoutSet.ResizeMode ConvertResizeMode(Layout.Shared.ResizeMode value)
        {
            // The mapping is by member name with case-sensitive parsing (ignoreCase false), so
            // both enums must spell each resize mode identically. A name absent from the contract
            // enum throws ArgumentException.
            return (DataContract.Common.LayoutSet.ResizeMode)Enum.Parse(typeof(DataContract.Common.LayoutSet.ResizeMode), Enum.GetName(typeof(Layout.Shared.ResizeMode), value), false);
        }

        private static LayoutSet ConvertLayoutSet(LayoutSetInfo value)
        {
            // A null layout set info converts to null, and ConvertLayoutSets relies on that to
            // skip the entry.
            if (value == null)
            {
                return null;
            }

            LayoutSet result = new LayoutSet();
            FillLayoutSet(value, result);
            return result;
        }

        private static LayoutSet201606 ConvertLayoutSet201606(LayoutSetInfo value)
        {
            if (value == null)
            {
                return null;
            }

            // The shared members are filled through the ILayoutSet interface first. After that,
            // the 201606-only condition is added.
            LayoutSet201606 result = new LayoutSet201606();
            FillLayoutSet(value, result);

            Layout.Expressions.Expression condition = value.GetCondition();
            // The condition is converted only when GetCondition returns one; otherwise Condition
            // keeps the value a new LayoutSet201606 starts with.
            if (condition != null)
            {
                result.Condition = ExpressionDataContractConvert.ConvertExpression201606(condition);
            }
            
            return result;
        }

        /// <summary>
        /// Name is always copied. Style name, resource set name and scale info are copied only when
        /// Settings is non-null, and scale info only when Settings.ScaleInfo is also non-null, so
        /// missing settings leave those properties as they were.
        /// </summary>
        private static void FillLayoutSet(LayoutSetInfo value, ILayoutSet result)
        {
            result.Name = value.Name;
            if (value.Settings != null)
            {
                result.StyleName = value.Settings.StyleName;
                result.ResourceSetName = value.Settings.ResourceSetName;
                if (value.Settings.ScaleInfo != null)
                {
                    // X and Y are copied unchanged, while the resize mode goes through the
                    // name-based enum mapping in ConvertResizeMode.
                    result.ScaleInfo = new DataContract.Common.LayoutSet.ScaleInfo
                    {
                        X = value.Settings.ScaleInfo.X,
                        Y = value.Settings.ScaleInfo.Y,
                        ResizeMode = ConvertResizeMode(value.Settings.ScaleInfo.ResizeMode),
                    };
                }
            }
            
        }

        private static ArrayOfLayoutSet ConvertLayoutSets(
            IEnumerable<LayoutSetInfo> value)
        {
            ArrayOfLayoutSet result = new ArrayOfLayoutSet();
            foreach (LayoutSetInfo info in value)
            {
                // Null results are dropped rather than added, so the array can be shorter than the
                // input: three infos with a null in the middle give an array of two.
                LayoutSet item = ConvertLayoutSet(info);
                if (item != null)
                {
                    result.Add(item);
                }
            }
            return result;
        }

        private static ArrayOfLayoutSet201606 ConvertLayoutSets201606(
            IEnumerable<LayoutSetInfo> value)
        {
            ArrayOfLayoutSet201606 result = new ArrayOfLayoutSet201606();
            foreach (LayoutSetInfo info in value)
            {
                // Works like ConvertLayoutSets but produces the 201606 type, which also carries
                // the converted condition. Null entries are dropped the same way.
                LayoutSet201606 item = ConvertLayoutSet201606(info);
                if (item != null)
                {
                    result.Add(item);
                }
            }
            return result;
        }
    }
}
