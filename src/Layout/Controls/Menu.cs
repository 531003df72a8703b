/*
 * Defines a menu control that keeps its orientation as a named property and holds a list of menu
 * items. InitProperties registers the orientation with a Horizontal default. The string-typed
 * OrientationProperty is the form the XML serializer reads and writes. Receiving a layout model
 * state through DataObject or State starts the item list afresh.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
	public class Menu : BaseControl, IBindToDataObject
	{
		public const string OrientationName = "Orientation";
		#region Construction
		private List<MenuItem> _menuItems; 
		public Menu()
		{
			_menuItems = new List<MenuItem>(); 
		}
		#endregion
		
		protected override void InitProperties()
		{
			base.InitProperties();
			// Horizontal here is the value ShouldSerializeOrientationProperty compares against, so
			// the default and that check must change together.
			AddProperty(OrientationName, new Property<Orientation>(Types.Orientation.Horizontal));
		}
		
		public override ControlKind Kind 
		{
			get { return ControlKind.Menu; }
		}
		
		[Description("Orientation determines whether the menu will be drawn in horizontal or vertical direction")]
		public Property<Orientation> Orientation
		{
			get { return GetProperty(OrientationName) as Property<Orientation>; }
		}
				
		[XmlAttribute(AttributeName = OrientationName)]
		public string OrientationProperty
		{
			get { return GetProperty(OrientationName).ToString(); }
			set { 	GetProperty(OrientationName).SetValue(value); }
		}
		
		/// <summary>
		/// The XML serializer calls this to decide whether to write the attribute. A Horizontal
		/// menu omits it, and on reading it comes back as Horizontal from the registered default.
		/// </summary>
		public bool ShouldSerializeOrientationProperty()
		{        
            return GetOrientation() != Types.Orientation.Horizontal;
		}
		public Types.Orientation GetOrientation()
        {
            return (Types.Orientation) Orientation.Value;
        }
        
        #region IBindToDataObject implementation

		public DataKind DataKind
		{
			get { return DataKind.LayoutModelState; }
		}

        /// <summary>
        /// A value that is not a LayoutModelState casts to null, and the State setter ignores null.
        /// So only a real state reaches the item reset; a null argument is skipped before the cast.
        /// </summary>
        public IDataObject DataObject
        {
            set
            {
                if (value != null)
                {
                    State = value as LayoutModelState;
                }
            }
        }

		[XmlIgnore]
        public ObjectReference Reference { get; set; }
		public List<MenuItem> MenuItems
        {
            get
            {
                return _menuItems;
            }
        	set
        	{
        		this._menuItems = value;
        	}
        }
		/// <summary>
		/// Any non-null state swaps in a new empty list, which drops the items held before. Null
		/// leaves the list untouched.
		/// </summary>
		public LayoutModelState State
		{
			set
			{
				if (value != null)
				{
					_menuItems = new List<MenuItem>();
				}
			}
		}

        #endregion
	}	
}
