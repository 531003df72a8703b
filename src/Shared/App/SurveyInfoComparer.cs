/*
 * Sorts surveys by RunMode first, then by Name without regard to case.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Shared.App
{
    public class SurveyInfoComparer:IComparer<SurveyInfo>
    {
        #region IComparer<SurveyInfo> Members

        int IComparer<SurveyInfo>.Compare(SurveyInfo x, SurveyInfo y)
        {
            if (x.RunMode == y.RunMode)
            {
                return string.Compare(x.Name, y.Name, true);
            }

            if (x.RunMode == y.RunMode)
                return 0;

            // Different run modes compare by their integer values, so the lower value sorts first.
            if ((int)x.RunMode < (int)y.RunMode)
                return -1;

            return 1;
        }

        #endregion
    }
}
