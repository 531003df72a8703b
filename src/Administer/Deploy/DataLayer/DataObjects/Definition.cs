namespace PritaNor.Blaise.Administer.Deploy.DataLayer.DataObjects
{
    /// <summary>
    /// Link row tying one park, one machine and one role together by their ids.
    /// </summary>
    public class Definition
    {
        /// <summary>
        /// DefinitionID
        /// </summary>
        public long Id {get; set;}


        /// <summary>
        /// ParkID
        /// </summary>
        public long ParkId {get; set;}


        /// <summary>
        /// MachineID
        /// </summary>
        public long MachineId {get; set;}


        /// <summary>
        /// RoleID
        /// </summary>
        public long RoleId {get; set;}

    }
}
