using System;

namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// Links a data model item (a field) to its item ID and to the columns that store it.
    /// </summary>
    public class ItemMapping
    {
        public enum ItemTypeEnum
        {
            Field = 0
        }

        #region Private fields

        private Columns _columns = new Columns(null, null);

        #endregion Private fields

        #region Constructors

        public ItemMapping(string name, string itemID, ItemTypeEnum itemType)
        {
            Name = name;
            ItemID = itemID;
            ItemType = itemType;
        }

        #endregion Constructors

        #region Properties

        public string Name { get; set; }

        public string ItemID { get; set; }

        public ItemTypeEnum ItemType { get; set; }

        /// <summary>
        /// The ID of the block instance the item is in, for items stored per block instance.
        /// </summary>
        public string BlockInstanceID { get; set; }

        /// <summary>
        /// The columns that store the item, by their fully qualified names.
        /// </summary>
        public Columns Columns
        {
            get { return _columns; }
        }

        #endregion Properties
    }
}
