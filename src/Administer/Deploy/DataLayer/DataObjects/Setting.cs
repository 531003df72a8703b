namespace PritaNor.Blaise.Administer.Deploy.DataLayer.DataObjects
{
    /// <summary>
    /// Key and value pair; the key is what GetSetting and UpdateSetting use to find the row.
    /// </summary>
    public class Setting
    {
        /// <summary>
        /// Key
        /// </summary>
        public string Key {get; set;}


        /// <summary>
        /// Value
        /// </summary>
        public string Value {get; set;}

    }
}
