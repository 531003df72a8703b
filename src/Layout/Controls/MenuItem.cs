/*
 * Holds one node of a menu tree: a description, its actions, its child items and an orientation,
 * plus a parent link that only the two-argument constructor sets. The other constructors chain
 * into the parameterless one, so a newly built item starts with non-null Items and Actions and a
 * Horizontal orientation.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
     public class MenuItem
	{
		private int _level;
        
		private MenuItem _parent;
        
		
		public MenuItem() 
        {
            this.Description = "";
            this.Items = new List<MenuItem>();
            this.Actions = new ActionCollection();
            this.Orientation = Types.Orientation.Horizontal; 
            this._parent = null;
        }
		public MenuItem(MenuItem parent, string description) : this()
		{
			this._parent = parent;
			this.Description = description;
		} 
        /// <summary>
        /// Creates a top-level item: it passes null as the parent, so _parent stays unset.
        /// </summary>
        public MenuItem(string description) : this(null, description) 
        {
        }
        public string Description
        {
            get;
            set;
        }

        public ActionCollection Actions
        {
            get;
            set;
        }

        public List<MenuItem> Items
        {
            get;
            set;
        }
        
        public Orientation Orientation
        {
            get;
            set;
        }
	}
}
