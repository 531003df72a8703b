/*
 * Renders an interview into a PDF and returns it as a stream response. The print action's paper
 * settings size the PDF creator. The interview is then routed, and its layout, style, language and
 * culture options are applied to the shared InterviewState. Pages are gathered per parallel by
 * walking the route backwards from its last field. AddParallelPages, ExecuteRouteAction and
 * GetPageDef all read and change that same InterviewState, so the field and parallel names set
 * before each call decide which pages come out. After the document is built, a file name and an
 * optional localised success message are added to the response.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic;
using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions;
using PritaNor.Blaise.Shared.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using BaseControl = PritaNor.Blaise.Layout.Controls.BaseControl;
using ParallelInfo = PritaNor.Blaise.Layout.RenderInformation.ParallelInfo;
using NavigationDirection = PritaNor.Blaise.Layout.Shared.NavigationDirection;

#endregion

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.DoActions.StreamDoActions
{
  internal class PrintDoAction : BaseDoAction<StreamResponseAction, StreamResponse>, IDoAction2<IStreamResponse>
  {
    public PrintDoAction(StreamResponseAction action)
      : base(action) {}

    /// <summary>
    /// Wraps the shared implementation: a fresh response with an empty ActionResult is filled by
    /// the interface overload and then returned.
    /// </summary>
    public override StreamResponse ExecuteAction()
    {
      var result = new StreamResponse {Result = new DataContract.Common.ActionResult.ActionResult()};

      ExecuteAction(result);
      return result;
    }

    public void ExecuteAction(IStreamResponse response)
    {
      var printAction = Action as PrintAction;
      var creator = new PdfCreator();
      // Dimensions come back in millimetres in portrait form, and landscape swaps them below, so
      // A4 landscape becomes 297 wide by 210 high.
      var paperDimensions = GetDimensions(printAction.PaperSize);

      switch (printAction.Orientation)
      {
        case PaperOrientation.Landscape:
        {
          creator.Settings.SetSizeMm(paperDimensions.Height, paperDimensions.Width);
          break;
        }
        default:
        {
          creator.Settings.SetSizeMm(paperDimensions.Width, paperDimensions.Height);
          break;
        }
      }
      InterviewState interviewState = this.Action.State;
      CheckInterviewState(interviewState, false);
      bool endOfInterview = false;
      PageKind pageKind;
      // The custom page name is parsed case-insensitively. An End or Summary page marks the
      // session as finished, which lets routing accept a finished session and makes GetBasePageDef
      // use the custom page.
      if (!string.IsNullOrEmpty(interviewState.CustomPageName) && Enum.TryParse(interviewState.CustomPageName, true, out pageKind))
      {
        if (pageKind == PageKind.End || pageKind == PageKind.Summary)
        {
          endOfInterview = true;
        }
      }
      if (Action.InterviewData != null)
      {
        //perform route to first field of the print action interviewdata, allow finished session
        RouteAction3 routeAction;
        // With a current field, routing to that same field re-evaluates the route with the
        // submitted field values. Without one, the route is run to its last field.
        if (!string.IsNullOrEmpty(interviewState.CurrentFieldName))
        {
          routeAction = new GoToFieldAction3
          {
            CurrentFieldName = interviewState.CurrentFieldName,
            TargetFieldName = interviewState.CurrentFieldName
          };
        }
        else
        {
          routeAction = new LastFieldOnRouteAction3();
        }
        routeAction.Fields = this.Action.InterviewData.Fields;
        routeAction.SuppressedChecks = Action.InterviewData.SuppressedChecks;
        FieldNameResponse routeResponse = ExecuteRouteAction(interviewState, routeAction, endOfInterview);
        // A failed route is passed back unchanged and no PDF is built.
        if (!routeResponse.Result.IsSucceeded)
        {
          response.GetResult().SetResult(routeResponse.Result);
          return;
        }
      }

      string parallel = null;

      // Printing the main parallel or other parallels starts from the main form. The active
      // parallel name is therefore kept for later and cleared, and every page is printed.
      if (printAction.IncludeMainParallel || printAction.IncludeParallels)
      {
        parallel = interviewState.ParallelName;
        interviewState.ParallelName = string.Empty;
        printAction.PageRange = PageRange.AllPages;
      }

      // Data entry settings from the action are applied only when the whole interview is printed.
      if (printAction.PageRange == PageRange.AllPages && !string.IsNullOrEmpty(printAction.DataEntrySettings))
      {
        interviewState.DataEntrySettingsName = printAction.DataEntrySettings;
      }

      if (!string.IsNullOrEmpty(printAction.LayoutSet) || !string.IsNullOrEmpty(printAction.LayoutSetGroup))
      {
        // The client size is taken from the creator's target size, read after SetSizeMm above, and
        // the device marks the layout as document output.
        var clientFeatures = new ClientFeatures
        {
          Height = Convert.ToInt32(creator.Settings.TargetHeight), Width = Convert.ToInt32(creator.Settings.TargetWidth),
          Device = Device.DocumentCreator
        };

        InitLayoutSet(interviewState, printAction.LayoutSetGroup, printAction.LayoutSet, clientFeatures.ToDictionary());
      }
      if (!string.IsNullOrEmpty(printAction.Style))
      {
        interviewState.StyleName = printAction.Style;
      }
      RenderState renderState;
      BasePageDefinition basePageDefinition = GetBasePageDef(interviewState, endOfInterview, out renderState);

      // Without both a page definition and a render state there is nothing to lay out, so the call
      // ends with an error.
      if (basePageDefinition == null || renderState == null)
      {
        response.GetResult().SetResult(DataContract.Common.ActionResult.ResultCode.Error);
        response.GetResult().ErrorMessage = "invalid state";
        return;
      }

      // Printing other parallels without the main one starts at the first parallel after the
      // current one that can be active. Finding none is an error.
      if (printAction.IncludeParallels && !printAction.IncludeMainParallel)
      {
        ParallelInfo activeParallel = FindNextParallel(renderState.LayoutModelState);

        if (activeParallel != null)
        {
          interviewState.ParallelName = activeParallel.Name;
        }
        else
        {
          response.GetResult().SetResult(DataContract.Common.ActionResult.ResultCode.Error);
          response.GetResult().ErrorMessage = "No parallels found";
          return;
        }
      }

      // The language is switched only when it differs from the current one and the layout lists
      // it. Both the interview state and the layout state are updated, so routing and rendering
      // agree.
      if (!string.IsNullOrEmpty(printAction.Language) &&
          !printAction.Language.Equals(interviewState.LanguageName, StringComparison.InvariantCulture) &&
          renderState != null && renderState.LayoutModelState.LanguageInfo.Any(li => li.Name.Equals(printAction.Language, StringComparison.InvariantCulture)))
      {
        interviewState.LanguageName = printAction.Language;
        renderState.LayoutModelState.LanguageName = printAction.Language;
      }
      var currentDataEntrySettings = renderState.LayoutModelState.CurrentDataEntrySettings;
      string cultureToUse = null;
      if (currentDataEntrySettings != null && currentDataEntrySettings.RuntimeSettings != null)
      {
        // Client takes the culture sent with the action, and DatamodelLanguage takes the layout's
        // active culture. Any other source leaves the creator's culture as it is.
        switch (currentDataEntrySettings.RuntimeSettings.CultureSource)
        {
          case CultureSource.Client:
          {
            cultureToUse = printAction.CultureID;
            break;
          }
          case CultureSource.DatamodelLanguage:
          {
            cultureToUse = renderState.LayoutModelState.ActiveCultureId;
            break;
          }
        }
        if (!string.IsNullOrEmpty(cultureToUse))
        {
          // An unknown culture name falls back to the current thread's culture instead of failing
          // the print.
          CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
          try
          {
            cultureInfo = CultureInfo.GetCultureInfo(cultureToUse);
          }
          catch (CultureNotFoundException)
          {
          }
          creator.Settings.Culture = cultureInfo;
        }
      }

      int insertIndex = 0;

      // Pages are collected by routing unless only the current page is wanted and no current field
      // is known.
      if (printAction.PageRange == PageRange.AllPages || !string.IsNullOrEmpty(interviewState.CurrentFieldName))
      {
        bool stop = false;

        while (!stop)
        {
          // Each pass prints one parallel. A failed route or a current-page print ends the loop
          // after that pass.
          stop = !AddParallelPages(creator, interviewState, insertIndex, endOfInterview, out renderState) ||
                 printAction.PageRange == PageRange.CurrentPage;

          if (!stop && printAction.IncludeParallels && renderState != null)
          {
            ParallelInfo activeParallel = FindNextParallel(renderState.LayoutModelState);

            if (activeParallel != null)
            {
              interviewState.ParallelName = activeParallel.Name;
              // The next parallel's pages go after all pages gathered so far.
              insertIndex = creator.PageCount;
            }
            else
            {
              stop = true;
            }
          }
          else
          {
            stop = true;
          }
        }

        // Key parallel pages are inserted at index 0, so they come before everything printed
        // earlier. They are added only when a parallel named PRIMARY exists.
        if (printAction.IncludeKeyParallel && renderState != null &&
            renderState.LayoutModelState.ParallelInfo.Any(pi => pi.Name.Equals("PRIMARY", StringComparison.InvariantCulture)))
        {
          interviewState.ParallelName = "PRIMARY";
          AddParallelPages(creator, interviewState, 0, endOfInterview, out renderState);
        }

        // The parallel that was active at the start is set only when the main form or parallels
        // were requested. It is printed again at the end unless another option already covered it:
        // PRIMARY by IncludeKeyParallel, the empty-named main parallel by IncludeMainParallel, any
        // other by IncludeParallels. For example, starting in parallel X with IncludeParallels off
        // adds X's pages last.
        if (printAction.IncludeCurrentParallel && printAction.PageRange == PageRange.AllPages && parallel != null)
        {
          bool add = !printAction.IncludeParallels;
          if (parallel.Equals("PRIMARY", StringComparison.InvariantCulture))
          {
            add = !printAction.IncludeKeyParallel;
          }
          else if (parallel.Equals("", StringComparison.InvariantCulture))
          {
            add = !printAction.IncludeMainParallel;
          }
          if (add)
          {
            interviewState.ParallelName = parallel;
            AddParallelPages(creator, interviewState, creator.PageCount, endOfInterview, out renderState);
          }
        }
      }
      else if (basePageDefinition != null && basePageDefinition.Control != null)
      {
        creator.AddPage(ResponseTransformer.Convert201606(basePageDefinition.Control), renderState);
      }

      // if no pages are added, return.
      if (creator.PageCount == 0)
      {
        response.GetResult().SetResult(DataContract.Common.ActionResult.ResultCode.Error);
        response.GetResult().ErrorMessage = "No pages created";
        return;
      }

      // create pdf document.
      creator.CreateDocument();

      // copy result
      response.StreamData = creator.SaveToStream().ToArray();

      // create valid filename
      response.OutputFileName = printAction.OutputFileName;
      // The file name is the action's name, or else the instrument title, with invalid file name
      // characters removed, or else print. A missing extension gets .pdf, so A/B becomes AB.pdf.
      if (string.IsNullOrEmpty(response.OutputFileName) && (renderState != null))
      {
        response.OutputFileName = renderState.InstrumentTitle;
      }
      if (!string.IsNullOrEmpty(response.OutputFileName))
      {
        foreach (char ch in Path.GetInvalidFileNameChars())
        {
          response.OutputFileName = response.OutputFileName.Replace(new string(ch, 1), string.Empty);
        }
      }
      if (string.IsNullOrEmpty(response.OutputFileName))
      {
        response.OutputFileName = "print";
      }
      if (string.IsNullOrEmpty(Path.GetExtension(response.OutputFileName)))
      {
        response.OutputFileName += ".pdf";
      }
      // The success text is looked up for the layout's resource language, first under key|language
      // and then under the bare key. It is set only if the lookup reports success.
      if (!string.IsNullOrEmpty(printAction.SuccessMessageKey) && renderState != null)
      {
        // Any failure while looking up the text is ignored, so the PDF is still returned, just
        // without a message.
        try
        {
          string resourceLanguage = renderState.LayoutModelState.ResourceLanguageName;
          var textResourceElements = new Dictionary<string, string>();
          textResourceElements[printAction.SuccessMessageKey] = resourceLanguage;
          var systemTexts = RichTextExpander.GetSystemTexts(renderState.LayoutModelState, textResourceElements, resourceLanguage);
          if (systemTexts != null)
          {
            string s = string.IsNullOrEmpty(resourceLanguage) ? string.Empty : printAction.SuccessMessageKey + "|" + resourceLanguage;
            TextResourceElement textResourceElement = null;
            if (!string.IsNullOrEmpty(s) && systemTexts.ContainsKey(s))
            {
              textResourceElement = systemTexts[s];
            }
            else if (systemTexts.ContainsKey(printAction.SuccessMessageKey))
            {
              textResourceElement = systemTexts[printAction.SuccessMessageKey];
            }
            if (textResourceElement != null && textResourceElement.Result.Result == DataContract.Common.ResourceResult.ResultCode.Success)
            {
              response.SuccessMessage = textResourceElement.Content;
            }
          }
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Adds the pages of the current parallel to the creator at insertIndex. It returns false only
    /// when routing to the last field fails, and any other stop returns true. For whole prints it
    /// walks the route backwards one page at a time, leaving the last fetched render state in
    /// renderState, or null when that route fails.
    /// </summary>
    private bool AddParallelPages(PdfCreator creator, InterviewState interviewState, int insertIndex,
                                  bool sessionIsFinished, out RenderState renderState)
    {
      var action = Action as PrintAction;
      bool result = true;
      if (action.PageRange == PageRange.AllPages)
      {
        // perform route to the last field of this interview
        FieldNameResponse result2 = ExecuteRouteAction(interviewState, new LastFieldOnRouteAction3(), sessionIsFinished);

        if (result2.Result.IsSucceeded)
        {
          interviewState.CurrentFieldName = result2.FieldName;
        }
        else
        {
          result = false;
        }
      }

      renderState = null;

      if (result)
      {
        bool exit = false;
        int lastPage = -1;
        // A negative index means appending after the existing pages.
        if (insertIndex < 0)
        {
          insertIndex = creator.PageCount;
        }
        while (!exit)
        {
          // Fetches the page shown for the current field held in the shared state.
          PageDefinition pageDefinition = GetPageDef(interviewState, sessionIsFinished, out renderState);
          if (pageDefinition != null && pageDefinition.Control != null && pageDefinition.PageObjects != null)
          {
            // Only insert a new page if it's really a new page to print
            if (pageDefinition.PageObjects.PageIndex != lastPage)
            {
              BaseControl201606 page = ResponseTransformer.Convert201606(pageDefinition.Control);
              lastPage = pageDefinition.PageObjects.PageIndex;
              // Every page goes in at the same index, so pages found later on the backward walk
              // land in front. With pages 3, 2, 1 found in that order at index 0, the PDF reads 1,
              // 2, 3.
              creator.InsertPage(page, renderState, insertIndex);

              // handleiteration
              if (action.PageRange == PageRange.CurrentPage)
              {
                exit = true;
                result = true;
              }
              else
              {
                // get first field of this page
                string fieldname = GetFirstFieldName(pageDefinition);

                // Stepping to the field before the page's first field lands on the previous page.
                // A page without fields, or a route error, ends the walk.
                if (!string.IsNullOrEmpty(fieldname))
                {
                  // go to previous field
                  FieldNameResponse result2 = ExecuteRouteAction(interviewState,
                                                                 new PreviousFieldOnRouteAction3
                                                                 {
                                                                   CurrentFieldName = fieldname
                                                                 },
                                                                 sessionIsFinished);
                  if (result2.Result.Result == DataContract.Common.ActionResult.ResultCode.Error)
                  {
                    exit = true;
                  }
                  else
                  {
                    interviewState.CurrentFieldName = result2.FieldName;
                  }
                }
                else
                {
                  exit = true;
                }
              }
            }
            else
            {
              // The same page index again means stepping back did not reach an earlier page, so
              // the walk ends.
              exit = true;
              result = true;
            }
          }
          else
          {
            exit = true;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Returns the portrait paper size in millimetres. Letter is 8.5 by 11 inches, Tabloid is
    /// rounded to whole millimetres, and A4 serves for A4 and any size not listed.
    /// </summary>
    private static PaperDimensions GetDimensions(PaperSize papersize)
    {
      var result = new PaperDimensions();

      switch (papersize)
      {
        case PaperSize.A5:
        {
          result.Height = 210;
          result.Width = 148;
          break;
        }
        case PaperSize.A3:
        {
          result.Height = 420;
          result.Width = 297;
          break;
        }
        case PaperSize.Letter:
        {
          result.Height = 279.4f;
          result.Width = 215.9f;
          break;
        }
        case PaperSize.Tabloid:
        {
          result.Height = 432; // 17 inches
          result.Width = 279; // 11 inches
          break;
        }
        default:
        {
          // A4
          result.Height = 297;
          result.Width = 210;
          break;
        }
      }
      return result;
    }

    /// <summary>
    /// Finds the position of the layout state's active parallel name, using an exact,
    /// case-sensitive comparison.
    /// </summary>
    private int GetParallelIndex(LayoutModelState state)
    {
      if (state != null && state.ParallelInfo != null)
      {
        string name = state.ParallelName;
        // Every entry is checked; a name not found returns -1.
        for (int i = 0; i < state.ParallelInfo.Count; i++)
        {
          if (state.ParallelInfo[i].Name.Equals(name, StringComparison.InvariantCulture))
          {
            return i;
          }
        }
      }
      return -1;
    }

    /// <summary>
    /// Returns the first parallel after the active one whose CanBeActive is set. It returns null
    /// when the active name is not found or nothing activatable follows it.
    /// </summary>
    private ParallelInfo FindNextParallel(LayoutModelState state)
    {
      int index = GetParallelIndex(state);
      if (index >= 0)
      {
        // Also includes the last entry, matching GetParallelIndex.
        for (int i = index + 1; i < state.ParallelInfo.Count; i++)
        {
          if (state.ParallelInfo[i].CanBeActive)
          {
            return state.ParallelInfo[i];
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Paper size in millimetres, with Height as the long side in portrait.
    /// </summary>
    internal struct PaperDimensions
    {
      public float Height;
      public float Width;
    }
    /// <summary>
    /// Builds a fresh rules proxy and rules state from the current interview state on every call.
    /// Changes to the field or parallel name made before the call are therefore used by the route.
    /// </summary>
    private FieldNameResponse ExecuteRouteAction(InterviewState interviewState, RouteAction3 action, bool sessionIsFinished)
    {
      // create proxy
      var rules = CreateRulesProxy();
      action.State = CreateRulesState(interviewState);
      action.AllowFinishedSession = sessionIsFinished;

      // route
      return rules.ExecuteRouteAction3(action);
    }


    /// <summary>
    /// A finished session prints the custom page named in the state, such as the End or Summary
    /// page. Otherwise the regular page for the current field is used.
    /// </summary>
    private BasePageDefinition GetBasePageDef(PritaNor.Blaise.Runtime.DataContract.Common.State.InterviewState interviewState, bool sessionIsFinished, out PritaNor.Blaise.Layout.RenderInformation.RenderState renderState)
    {
      BasePageDefinition basePageDefinition;

      if (sessionIsFinished)
      {
        string customPageType;
        basePageDefinition = GetFilledCustomPageDefinition(interviewState, interviewState.CustomPageName, out customPageType, out renderState, sessionIsFinished, null);
      }
      else
      {
        basePageDefinition = this.GetPageDef(interviewState, sessionIsFinished, out renderState);
      }

      return basePageDefinition;
    }

    /// <summary>
    /// Fetches the filled page definition for the state, passing 0 and a forward direction, and
    /// keeps only the render state from the extra outputs.
    /// </summary>
    private PageDefinition GetPageDef(PritaNor.Blaise.Runtime.DataContract.Common.State.InterviewState interviewState, bool sessionIsFinished, out RenderState renderState)
    {
      DefinitionResolver resolver;
      Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2> data;
      ActionResult2 result2;
      return GetFilledPageDefinition(interviewState, 0, NavigationDirection.Forward, out renderState, out resolver, out data, out result2, null, sessionIsFinished);
    }
  }
}
