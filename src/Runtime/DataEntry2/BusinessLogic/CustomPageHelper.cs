/*
 * Builds custom interview pages, such as error pages, from a page definition and the interview
 * state, and copies the result into whichever interview page version the response uses.
 * FillPageDefinition creates a render state, adding route items when validated fields are given
 * and using only the data model otherwise. It then attaches a function context for the data
 * model's functions, binds the control, and applies resources, rich text and style.
 * FillInterviewPage converts the filled control to the page's format and sets shortcuts. The
 * public overload also rebuilds the interview state from the render state and sets instrument
 * settings and parallels on the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    /// <summary>
	/// Class with methods for handling interview page(s).
	/// </summary>
	public static partial class CustomPageHelper
	{
        /// <summary>
        /// PageDefinition ==> InterviewPageFilled
        /// </summary>
        /// <param name="pageDefinition">The page definition.</param>
        /// <param name="validatedFields">The validated fields.</param>
        /// <param name="interviewState">The interview state.</param>
        /// <param name="definitionResolver"></param>
        /// <param name="datamodelTextFills">The data model text fills.</param>
        /// <param name="validatedParallels">The validated parallels.</param>
        /// <returns>A RenderState.</returns>
        internal static RenderState FillPageDefinition(CustomPageDefinition pageDefinition, InterviewState interviewState, IEnumerable<IValidatedField2> validatedFields = null, IEnumerable<RoleTextFills> datamodelTextFills = null, DefinitionResolver definitionResolver = null, IEnumerable<ValidatedParallel2> validatedParallels = null)
        {
            // The interview state is checked before the page definition, so when both are null the
            // exception names interviewState.
            if (interviewState == null) throw new ArgumentNullException("interviewState");
            if (pageDefinition == null) throw new ArgumentNullException("pageDefinition");

            RenderState result;
            if (validatedFields != null)
            {
                // Field names are matched case-insensitively, and the first field with a given
                // name wins. For example, if "Age" and then "AGE" arrive, only the "Age" entry is
                // kept; null entries are skipped.
                var validatedFieldDictionary = new Dictionary<string, IValidatedField2>(StringComparer.OrdinalIgnoreCase);
                foreach (var validatedField in validatedFields)
                {
                    if ((validatedField != null) && (!validatedFieldDictionary.ContainsKey(validatedField.FieldDefinition.Name)))
                    {
                        validatedFieldDictionary.Add(validatedField.FieldDefinition.Name, validatedField);
                    }
                }
                result = GetRenderState(pageDefinition, validatedFieldDictionary, datamodelTextFills, interviewState, definitionResolver, validatedParallels);
            }
            else
            {
                // Without validated fields, the render state comes from the data model alone, with
                // no route items.
                result = GetRenderState(interviewState, pageDefinition);
            }
            // The function context is built from the render state's data model functions, so it
            // can only be set after the render state exists.
            pageDefinition.Control.TypeContextProvider = new FunctionContextProvider(interviewState.InstrumentId, result.Page.Datamodel.Functions);
            TemplateExpander.BindDataObject(pageDefinition.Control, result);

            InterviewPageHelper.GetResourceSetName(interviewState, pageDefinition.Datamodel);

            // Resources are looked up by the page definition's resource set name together with the
            // interview's style name.
            var resource = ResponseTransformer.GetResources(pageDefinition.ResourceSetName, interviewState.StyleName, interviewState, false);

            // Rich text is expanded against the bound render state and the resources loaded above.
            RichTextExpander.ExpandRichtext(result, pageDefinition.Control, pageDefinition.ResourceSetName, interviewState.StyleName, resource);

            // The resource style is applied to the control last, after binding and rich text
            // expansion.
            pageDefinition.Control.ApplyStyle(resource.Style);
            
            return result;
        }

        internal static void CreateInstrumentSettings(CustomPageDefinition pageDefinition, InterviewState state,  IPageResponse pageResponse)
        {
            // Instrument settings are created only when a page definition with a data model is
            // given; otherwise the method does nothing.
            if (pageDefinition != null && pageDefinition.Datamodel != null && pageDefinition.Datamodel !=null)
            {
                InterviewPageHelper.CreateInstrumentSettings(pageDefinition.Datamodel, state, pageResponse);
            }            
        }

        /// <summary>
        /// Fills the InterviewPage from the FilledPageDefinition.
        /// </summary>
        /// <param name="interviewPage"></param>
        /// <param name="filledPageDefinition">The filled page definition.</param>
        internal static void FillInterviewPage(IInterviewPage interviewPage, CustomPageDefinition filledPageDefinition)
        {
            if (interviewPage == null)
            {
                throw new ArgumentNullException("interviewPage");
            }

            // The checks run from the newest page format down, and only the first match is
            // converted. Pages of the 201606, 201603 and 201511 formats keep a control that is
            // already set, while the older formats are always overwritten.
            if (interviewPage is InterviewPage201606)            
            {
                var page201606 = interviewPage as InterviewPage201606;
                if (page201606.Control == null)
                {
                    page201606.Control = ResponseTransformer.Convert201606(filledPageDefinition.Control);
                }
            }
            else if (interviewPage is InterviewPage201603)
            {
                var page201603 = interviewPage as InterviewPage201603;
                if (page201603.Control == null)
                {
                    page201603.Control = ResponseTransformer.Convert201603(filledPageDefinition.Control);
                }
            }
            else if (interviewPage is InterviewPage201511)
            {
                var pageControl201511 = interviewPage as InterviewPage201511;
                if (pageControl201511.Control == null)
                    pageControl201511.Control = ResponseTransformer.Convert201511(filledPageDefinition.Control);
            }
            else if (interviewPage is InterviewPage8)
            {
                (interviewPage as InterviewPage8).Control = ResponseTransformer.Convert8(filledPageDefinition.Control);
            }
            else if (interviewPage is InterviewPage7)
            {
                (interviewPage as InterviewPage7).Control = ResponseTransformer.Convert7(filledPageDefinition.Control);
            }
            else if (interviewPage is InterviewPage6)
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
            
            // Every custom page gets page index -1, whatever its format.
            interviewPage.PageIndex = -1;
            // The 201603 shortcut interface is checked first, so a page that implements both
            // interfaces gets only the 201603 form.
            if (interviewPage is IHasShortcuts201603)
            {
                (interviewPage as IHasShortcuts201603).Shortcuts = InterviewPageHelper.ConvertShortcuts201603(filledPageDefinition.Shortcuts);
            }
            else if (interviewPage is IHasShortcuts)
            {
                (interviewPage as IHasShortcuts).Shortcuts = InterviewPageHelper.ConvertShortcuts(filledPageDefinition.Shortcuts);
            }
        }

        /// <summary>
        /// Creates the custom error page.
        /// </summary>
        /// <param name="pageDefinition"></param>
        /// <param name="interviewState">The interview state.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns>An InterviewPage for handling error messages.</returns>
        public static InterviewPage CreateErrorPage(CustomPageDefinition pageDefinition, InterviewState interviewState, string errorMessage)
        {
            // The error page uses the plain InterviewPage type.
            var result = new InterviewPage();
            FillErrorPage(result, pageDefinition, interviewState, errorMessage);
            return result;
        }

        /// <summary>
        /// Fills the interview page with the error page: every system error text of the page shows
        /// the error message, whose text markup is then expanded with the rest of the page.
        /// </summary>
        /// <param name="interviewPage">The page to fill.</param>
        /// <param name="pageDefinition">The error page definition.</param>
        /// <param name="interviewState">The interview state.</param>
        /// <param name="errorMessage">The error message.</param>
        internal static void FillErrorPage(IInterviewPage interviewPage, CustomPageDefinition pageDefinition, InterviewState interviewState, string errorMessage)
        {
            // A null error message becomes empty rich text. The texts are set before
            // FillPageDefinition so that they take part in the rich text expansion that follows.
            foreach (var control in pageDefinition.Control.GetControls(c => c.Kind == ControlKind.SystemErrorText, true))
            {
                (control as SystemErrorText).Text.SetTypedExplicit(new PritaNor.Blaise.Layout.TextMarkup.RichText(errorMessage ?? string.Empty));
            }
            // No validated fields are passed, so the error page's render state is built from the
            // data model only.
            FillPageDefinition(pageDefinition, interviewState);
            FillInterviewPage(interviewPage, pageDefinition);
        }

        /// <summary>
        /// Fills the interview page, page definition and interview state.
        /// </summary>
        /// <param name="filledPageDefinition">The filled page definition.</param>
        /// <param name="response">The response.</param>
        /// <param name="renderState"></param>
        public static void FillInterviewPage(CustomPageDefinition filledPageDefinition, IPageResponse response, RenderState renderState)
        {
            // The response's page is filled first; the interview state built next replaces any
            // state the response already had.
            FillInterviewPage(response.PageItf, filledPageDefinition);

            // A fresh interview state is filled from the render state's layout model state, and
            // the instrument settings below are created from this new state.
            var interviewState = new InterviewState();
            InterviewPageHelper.CopyModelState(renderState.LayoutModelState, interviewState);
            response.InterviewState = interviewState;

            CreateInstrumentSettings(filledPageDefinition, interviewState, response);

            InterviewPageHelper.SetParallels(response, renderState);
        }

        /// <summary>
        /// The culture info returned by AddDatamodel is reused for every route item. Route items
        /// are appended to renderState.RouteItems in the order of pageDefinition.Fields.
        /// </summary>
        internal static RenderState GetRenderState(CustomPageDefinition pageDefinition, IDictionary<string, IValidatedField2> validatedFieldDictionary, IEnumerable<RoleTextFills> datamodelTextFills, InterviewState state, DefinitionResolver definitionResolver, IEnumerable<ValidatedParallel2> validatedParallels)
        {
            var renderState = InterviewPageHelper.GetRenderState(state);
            var cultureInfo = InterviewPageHelper.AddDatamodel(renderState, pageDefinition.Datamodel, datamodelTextFills, state, definitionResolver, validatedParallels);

            foreach (var field in pageDefinition.Fields)
            {
                InterviewPageHelper.AddRouteItem(renderState, field, validatedFieldDictionary, null, state, definitionResolver, cultureInfo, renderState.RouteItems);
            }


            return renderState;
        }

        /// <summary>
        /// This variant adds the data model without text fills, a definition resolver or parallels.
        /// </summary>
        internal static RenderState GetRenderState(InterviewState state, CustomPageDefinition pageDefinition)
        {
            var renderState = InterviewPageHelper.GetRenderState(state);

            InterviewPageHelper.AddDatamodel(renderState, pageDefinition.Datamodel, null, state, null, null);

            return renderState;
        }
    }
}
