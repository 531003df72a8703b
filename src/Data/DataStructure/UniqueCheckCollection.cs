namespace PritaNor.Blaise.Data.DataStructure
{
    // A collection of uniquely identifiable objects, that means objects that can only be included once.
    internal class UniqueCheckCollection : UniqueCollection<IBaseCheck>, IBaseCheckCollection
    {
        /// <summary>
        /// Gives base checks the duplicate-rejecting AddNewItem.
        /// </summary>
        public UniqueCheckCollection()
        {
        }
    }
}
