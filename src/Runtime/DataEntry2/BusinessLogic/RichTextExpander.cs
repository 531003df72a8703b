/*
 * Prepares a control's rich text for rendering. ExpandRichtext first writes any given resource set
 * and style names into the layout model state. It then builds a markup parser from styled font
 * copies, parses the control, and reduces the instrument title to plain text. Next it asks the
 * control for its system texts, looks up the ones still empty through GetSystemTexts, and fills
 * them in. Finally it simplifies the control, so the texts are in place before that last step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel.Channels;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic;
using PritaNor.Blaise.Runtime.Resource.IServiceContract;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    public static class RichTextExpander
    {
        #region -- Public Methods --

        /// <summary>
        /// Extracts the system texts.
        /// </summary>
        /// <param name="state">The server state.</param>
        /// <param name="elementNames">The element names.</param>
        /// <returns></returns>
        internal static Dictionary<string, TextResourceElement> GetSystemTexts(LayoutModelState state,
                                                                               Dictionary<string, string> elementNames, 
                                                                               string resourceLanguage)
        {
            // The proxy is chosen by the state's server park, and the explicit cast at the call
            // throws if the proxy lacks the March 2013 resource interface.
            var serverProxy = ProxyManager.CreateResourceProxy(state.ServerPark);

            var request = new TextRequest();
            request.InstrumentId = state.InstrumentGuid;
            // elementNames maps each text key to the language wanted for it; the caller looks the
            // returned items up by "key|language" or by the bare key.
            request.TextNames = elementNames;
            request.LanguageId = resourceLanguage;

            var data = ((IResourceServiceMarch2013)serverProxy).GetTexts(request);
            return data.Items;
        }

        /// <summary>
        /// Parses the rich text of the control, simplifies the instrument title and fills in the system texts.
        /// </summary>
        public static void ExpandRichtext(RenderState renderState,
                                          ControlContainer control,
                                          string resourceSet,
                                          string styleName,
                                          ResourceContainer resources)
        {
            // A null or empty argument leaves the state's current resource set or style name as it
            // was.
            if (!string.IsNullOrEmpty(resourceSet))
                renderState.LayoutModelState.ResourceSetName = resourceSet;

            if (!string.IsNullOrEmpty(styleName))
                renderState.LayoutModelState.StyleName = styleName;

            var parser = new Layout.TextMarkup.Parser();
            foreach (var font in resources.Fonts)
            {
                // The style is applied to a clone, so the font objects held in resources are not
                // restyled.
                var styledFont = font.Value.Clone();
                styledFont.ApplyStyle(resources.Style);
                parser.Fonts.Add(font.Key, styledFont);
            }

            control.Parse(parser, true, false);

            List<RichTextElement> titleElements;
            int titleResult;
            // The title is parsed only when non-empty, and a failed parse leaves it unchanged.
            // Otherwise the plain text of each element is concatenated, dropping markup, so
            // elements "Household" and " Survey" give "Household Survey".
            if (!string.IsNullOrEmpty(renderState.InstrumentTitle) &&
                parser.Parse(renderState.InstrumentTitle, string.Empty, default(HorizontalAlignment), out titleElements, out titleResult))
            {
                var title = new StringBuilder();
                foreach (var element in titleElements)
                    title.Append(element.GetPlainText());
                renderState.InstrumentTitle = title.ToString();
            }

            IList<ISystemText> systemTexts = new List<ISystemText>();
            control.AddSystemtexts(systemTexts);

            // Keys compare case-insensitively, so "Next" and "NEXT" become one request entry.
            var textNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string resourceLanguage = renderState.LayoutModelState.LanguageName;

            if (systemTexts.Count > 0)
            {
                if (!string.IsNullOrEmpty(resourceLanguage))
                {
                    // The language name is matched case-insensitively against LanguageInfo, and a
                    // non-empty MappedLanguage replaces it for the lookup.
                    var languageInfo = renderState.LayoutModelState.LanguageInfo
                        .FirstOrDefault(li => StringComparer.OrdinalIgnoreCase.Equals(li.Name, resourceLanguage));
                    if (languageInfo != null && !string.IsNullOrEmpty(languageInfo.MappedLanguage))
                        resourceLanguage = languageInfo.MappedLanguage;
                }

                foreach (var systemText in systemTexts)
                {
                    // Only keyed texts that have no text yet are requested. The first occurrence
                    // of a key fixes its language, and an empty Language falls back to the
                    // resource language.
                    if (!string.IsNullOrEmpty(systemText.Key) && !textNames.ContainsKey(systemText.Key) && string.IsNullOrEmpty(systemText.Text))
                        textNames[systemText.Key] = string.IsNullOrEmpty(systemText.Language) ? resourceLanguage : systemText.Language;
                }
            }

            // When nothing is missing, no service call is made.
            if (textNames.Count > 0)
            {
                IDictionary<string, TextResourceElement> texts = GetSystemTexts(renderState.LayoutModelState, textNames, resourceLanguage);
                if (texts != null)
                {
                    foreach (var systemText in systemTexts)
                    {
                        // The same filter as above is applied, but here every matching system text
                        // is filled, including repeats of a key that was requested once.
                        if (string.IsNullOrEmpty(systemText.Key) || !string.IsNullOrEmpty(systemText.Text)) continue;

                        string language = string.IsNullOrEmpty(systemText.Language) ? resourceLanguage : systemText.Language;
                        // With key "Next" and language "ENG" the lookup key is "Next|ENG". An
                        // empty language makes the lookup key empty, so only the bare key is
                        // tried.
                        string languageKey = string.IsNullOrEmpty(language) ? string.Empty : systemText.Key + "|" + language;

                        if (!string.IsNullOrEmpty(languageKey) && texts.ContainsKey(languageKey))
                        {
                            systemText.SetText(texts[languageKey].Content);
                        }
                        else if (texts.ContainsKey(systemText.Key))
                        {
                            // Empty service content falls back to the built-in SystemTexts table,
                            // and only when that is empty too is a "not found" message set. A key
                            // absent from the service result leaves the text unset.
                            string content = texts[systemText.Key].Content;
                            if (string.IsNullOrEmpty(content) && SystemTexts.Instance.ContainsKey(systemText.Key))
                                content = SystemTexts.Instance[systemText.Key];

                            if (string.IsNullOrEmpty(content))
                                systemText.SetText(string.Format("SystemText {0} not found", systemText.Key));
                            else
                                systemText.SetText(content);
                        }
                    }
                }
            }

            control.Simplify();
        }

        #endregion
    }
}
