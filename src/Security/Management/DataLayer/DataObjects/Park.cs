namespace PritaNor.Blaise.Security.Management.DataLayer.DataObjects
{
    /// <summary>
    /// Server park record; users are linked to parks through Member rows.
    /// </summary>
    public class Park
    {
        /// <summary>
        /// Id
        /// </summary>
        public long Id {get; set;}


        /// <summary>
        /// Name
        /// </summary>
        public string Name {get; set;}

    }
}
