using System;

namespace PritaNor.Blaise.Shared.App
{
    /// <summary>
    /// Flags enum of the actions the UI offers for a survey (see SurveyInfo.GetAvailableSurveyActions);
    /// None must remain zero so "no bits set" tests work.
    /// </summary>
    [Flags]
    public enum AvailableSurveyActions
    {
        None = 0,
        ShowDetails = 1 << 0,
        Start = 1 << 1,
        Install = 1 << 2,
        Remove = 1 << 3,
        UploadData = 1 << 4,
        DeleteData = 1 << 5,
        DownloadCases = 1 << 6,
        BrowseData = 1 << 7
    }
}
