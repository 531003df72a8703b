namespace PritaNor.Blaise.Layout.Controls
{
    #region Using Directives

    using System.Xml.Serialization;
    using PritaNor.Blaise.Layout.RenderInformation;
    using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
    using PritaNor.Blaise.Layout.Shared;
    using PritaNor.Blaise.Layout.Types;

    #endregion

    /// <summary>
    /// Runtime container that lays out its items according to a PlaceholderArrangement. Both the
    /// fill order and the number of fill groups are derived from that arrangement.
    /// </summary>
    public class RuntimeGrid : RuntimeControlContainer
    {
        internal const string NumberOfFillGroupsName = "NumberOfFillGroups";
        internal const string FillOrderName = "FillOrder";
        internal const string ReserveSpaceName = "ReserveSpace";
        internal const string ArrangementName = "Arrangement";

        public RuntimeGrid()
        {
        }

        protected override void InitProperties()
        {
            base.InitProperties();

            // Neither property is styleable. ReserveSpace defaults to false.
            this.AddProperty(ArrangementName, new Property<PlaceholderArrangement>(new PlaceholderArrangement()) { IsStyleable = false });
            this.AddProperty(ReserveSpaceName, new Property<bool>(false) { IsStyleable = false });
        }

        public override ControlKind Kind
        {
            get { return ControlKind.RuntimeGrid; }
        }

        /// <summary>
        /// The arrangement's Value is the group count. For example, an arrangement with value 3
        /// gives three fill groups.
        /// </summary>
        public int GetNumberOfFillGroups()
        {
            return GetArrangement().Value;
        }

        /// <summary>
        /// Only ColumnText fills horizontally. RowText, AvailableColumns, AvailableRows and every
        /// other type give Vertical.
        /// </summary>
        public Orientation GetFillOrder()
        {
            PlaceholderArrangementType arrangementType = GetArrangement().ArrangementType;
            if (arrangementType == PlaceholderArrangementType.ColumnText)
            {
                return Orientation.Horizontal;
            }
            else
            {
                return Orientation.Vertical;
            }
        }

        /// <summary>
        /// This value indicates the arrangement type: 
        /// PlaceholderArrangementType.RowText: lays down fields starting from the very left, using what fields it is told (using the row fields)
        /// PlaceholderArrangementType.ColumnText: lays down fields starting from the very top, using what fields it is told (using the column fields)
        /// PlaceholderArrangementType.AvailableColumns: arrange from the top into a number of columns, using what fields it is told
        /// PlaceholderArrangementType.AvailableRows: arrange from the left into a number of rows, using what fields it is told
        /// </summary>
        public Property<PlaceholderArrangement> Arrangement
        {
            get { return this.GetProperty(ArrangementName, true) as Property<PlaceholderArrangement>; }
        }

        /// <summary>
        /// This value indicates the arrangement type: 
        /// PlaceholderArrangementType.RowText: lays down fields starting from the very left, using what fields it is told (using the row fields)
        /// PlaceholderArrangementType.ColumnText: lays down fields starting from the very top, using what fields it is told (using the column fields)
        /// PlaceholderArrangementType.AvailableColumns: arrange from the top into a number of columns, using what fields it is told
        /// PlaceholderArrangementType.AvailableRows: arrange from the left into a number of rows, using what fields it is told
        /// </summary>
        [XmlAttribute(AttributeName = "Arrangement")]
        public string ArrangementProperty
        {
            // Written in the arrangement's string form. Setting the property parses the string
            // through Arrangement.SetValue.
            get { return this.GetArrangement().ToString(); }
            set { Arrangement.SetValue(value); }
        }

        public PlaceholderArrangement GetArrangement()
        {
            return this.Arrangement.TypedValue;
        }

        /// <summary>
        /// Written only when the arrangement asks to be written. The method is virtual so a
        /// subclass can apply a different default.
        /// </summary>
        public virtual bool ShouldSerializeArrangementProperty()
        {
            return this.GetArrangement().ShouldSerializeValueAsString();
        }

        /// <summary>
        /// This value indicates whether the control should reserve a space for the grid, 
        /// even when there are no items presented.
        /// </summary>
        public Property<bool> ReserveSpace
        {
            get { return this.GetProperty(ReserveSpaceName, true) as Property<bool>; }
        }

        /// <summary>
        /// This value indicates whether the control should reserve a space for the grid, 
        /// even when there are no items presented.
        /// </summary>
        [XmlAttribute(AttributeName = "ReserveSpace")]
        public bool ReserveSpaceProperty
        {
            get { return this.ReserveSpace.TypedValue; }
            // A value loaded from XML is stored as an explicit value.
            set { this.ReserveSpace.SetTypedExplicit(value); }
        }

        /// <summary>
        /// Written only when it is true, so the false default is left out.
        /// </summary>
        public virtual bool ShouldSerializeReserveSpaceProperty()
        {
            return this.ReserveSpaceProperty;
        }
    }
}
