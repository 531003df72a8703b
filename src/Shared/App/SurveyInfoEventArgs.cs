/*
 * Carries one SurveyInfo to event handlers through a public field.
 */
using System;

namespace PritaNor.Blaise.Shared.App
{
    public class SurveyInfoEventArgs :EventArgs
    {
        public SurveyInfo SurveyInfo;
    }
}
