/*
 * Carries a role's numeric identifier and name as plain settable properties, with no checks.
 */
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Administer.Deploy.DataLayer.DataObjects
{
    public class Role
    {
        /// <summary>
        /// ID
        /// </summary>
        public long Id {get; set;}


        /// <summary>
        /// Name
        /// </summary>
        public string Name {get; set;}

    }
}
