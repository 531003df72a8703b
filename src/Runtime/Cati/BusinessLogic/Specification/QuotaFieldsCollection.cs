/*
 * Holds quota fields together with a count and a comma-separated string of limits, and reads one
 * limit by its position in that string.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
    public class QuotaFieldsCollection
    {
        public int Count { get; set; }

        public string Values { get; set; }

        public List<QuotaField> QuotaFields { get; set; }

        /// <summary>
        /// Gives -1 for a negative index, null or empty Values, or an index past the last entry; an
        /// entry that is present but unparsable gives 0, because TryParse sets its output to 0 on
        /// failure. Example: Values "10,20,x" gives 20 for index 1, 0 for index 2 and -1 for index
        /// 3.
        /// </summary>
        public int GetQuotaLimit(int index)
        {
            int quotaLimit = -1;

            if (index >= 0 && !string.IsNullOrEmpty(Values))
            {
                string[] valuesArray = Values.Split(',');
                if (index < valuesArray.Length)
                {
                    int.TryParse(valuesArray[index], out quotaLimit);
                }
            }

            return quotaLimit;
        }
    }
}
