/*
 * Builds an Android index control: a bordered host grid with ten tab sub-grids, one per row in
 * column 0, and one navigation button per page section that is active or can become active. All
 * work happens in the constructor, and only when a display-name dictionary is passed. It first
 * counts those sections to size each sub-grid's columns, then creates the sub-grids through
 * CreateGrid, and finally calls CreateIndexButtons. For each section that method chooses a goto
 * action, asks CreateButton for a button description matching the host control's version, and
 * wraps the result in a BlaiseActionsButton. GetColumnCount and GetVisibleSections share one
 * section filter, which keeps the column count and the button count equal.
 */
using System.Collections.Generic;
using Android.Content;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;


namespace PritaNor.Blaise.Layout.ControlsAndroid
{
  /// <summary>
  /// A BlaiseGrid whose measured grid holds the tab sub-grids. Each button is added to the measured
  /// layout of the first sub-grid and is also kept in IndexButtons.
  /// </summary>
  public class BlaiseIndexControl : BlaiseGrid, IHasMeasuredControl
  {
    //all possible control childs cause if we will create this when neccessary you will
    //never know what child we are using 
    private int TabRows = 10;

    /// <summary>
    /// Render state handed to the base grid and to every sub-grid. Its Page.Sections decides both
    /// the column count and which buttons are made.
    /// </summary>
    private RenderState _state = null;
    /// <summary>
    /// Stays null until CreateIndexButtons runs, so it remains null when the constructor receives
    /// no display names.
    /// </summary>
    private List<BlaiseActionsButton> _indexButtons = null;
    /// <summary>
    /// Maps a section name to the rich-text object used as that section's button text. When it is
    /// null, no sub-grids and no buttons are built.
    /// </summary>
    private Dictionary<string, object> _displayNames = null;

    /// <summary>
    /// Constructor
    /// </summary>
    public BlaiseIndexControl(Context context, IBaseControl baseControl, Pool<MeasuredColumn> columnPool, Pool<MeasuredRow> rowPool, RenderState state, Dictionary<string, object> displayNames)
      : base(context, baseControl, columnPool, rowPool, state, null)
    {
      _state = state;
      _displayNames = displayNames;

      // Everything below depends on the dictionary, because CreateButton reads it without a null
      // check; this guard is what makes that read valid.
      if (_displayNames != null)
      {
        //Here we need to create a sub grid for every tab :( so we can filter the output
        int columnCount = GetColumnCount(_state.LayoutModelState);

        // One sub-grid is built per tab row, ten in all, whatever the number of sections.
        for (int i = 0; i < TabRows; i++)
        {
          // The sub-grid description gets RowIndex i and ColumnIndex 0, so the tabs stack
          // vertically in the host's first column.
          IGrid grid = CreateGrid(i);

          // Each sub-grid gets one auto-sized column per counted section. With 3 visible sections,
          // every sub-grid has 3 Auto columns, and buttons later land in columns 0, 1 and 2.
          List<GridUnit> columns = new List<GridUnit>();
          for (int j = 0; j < columnCount; j++)
            columns.Add(new GridUnit() { UnitType = GridUnitType.Auto });

          grid.Columns = columns.ToArray();

          // The sub-grid shares the host's column and row pools and render state, so its measuring
          // uses the same resources.
          BlaiseGrid childGrid = new BlaiseGrid(Context, grid, columnPool, rowPool, _state, null);
          MeasuredGridCell cell = new PritaNor.Blaise.Layout.Measurement.MeasuredGridCell();
          // The cell wraps the sub-grid's measured control. CreateIndexButtons later finds it as
          // Controls[0] of cell [0, 0].
          cell.Controls.Add(childGrid.MeasuredControl);

          // The cell is stored at index [0, i], matching the sub-grid's ColumnIndex 0 and RowIndex
          // i.
          MeasuredGrid.Cells[0, i] = cell;

          // The sub-grid's measured control is linked back to the host's measured grid as its
          // parent.
          childGrid.MeasuredControl.Parent = MeasuredGrid;
        }

        // This must run after the loop, because it reads the sub-grid in cell [0, 0] that the loop
        // stored.
        CreateIndexButtons();
      }
    }
    /// <summary>
    /// Creates the grid for tab
    /// </summary>
    private IGrid CreateGrid(int rowIndex)
    {
      // Describes one tab sub-grid as a single cell at the given row.
      Grid6 grid = new Grid6();
      grid.RowIndex = rowIndex;
      grid.ColumnIndex = 0;
      grid.ColSpan = 1;
      grid.RowSpan = 1;

      // The border is 1 unit on every side, in opaque black (alpha 255, RGB 0).
      grid.BorderWidth = new Thickness();
      grid.BorderWidth.Bottom = 1;
      grid.BorderWidth.Left = 1;
      grid.BorderWidth.Top = 1;
      grid.BorderWidth.Right = 1;

      grid.BorderColor = new Color();
      grid.BorderColor.A = 255;
      grid.BorderColor.R = 0;
      grid.BorderColor.G = 0;
      grid.BorderColor.B = 0;

      // Width uses pixel units with no value assigned here; height sizes to its content.
      grid.Width = new Unit();
      grid.Width.UnitType = UnitType.Pixel;
      grid.Height = new Unit();
      grid.Height.UnitType = UnitType.Auto;

      // The host control's background is copied when one is defined. The cast to Brush2 throws
      // InvalidCastException if the brush is another type.
      IBrush background = null;
      if (MeasuredControl.BaseControl.BackgroundDefined(out background))
        grid.Background = (Brush2)background;

      // Left and right margins are zero, so the tab sub-grids sit flush in the host column.
      grid.Margin = new Thickness();
      grid.Margin.Left = 0;
      grid.Margin.Right = 0;

      grid.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible;

      // The ID is the host ID followed by the row index. For example, host "Idx" with row 3 gives
      // "Idx3".
      grid.ID = string.Format("{0}{1}", MeasuredControl.BaseControl.ID, rowIndex);
      return grid;
    }

    /// <summary>
    /// Get the visible sections
    /// </summary>
    private List<Section> GetVisibleSections()
    {
      // Keeps sections that are active now or can become active. This is the same test
      // GetColumnCount uses.
      List<Section> sections = new List<Section>();

      foreach (Section section in _state.Page.Sections)
      {
        // If this filter changes, change GetColumnCount to match; otherwise button column indices
        // and the column count would no longer agree.
        if (section.IsActive || section.CanBeActive)
          sections.Add(section);
      }

      return sections;
    }

    /// <summary>
    /// Returns the columncount
    /// </summary>
    private int GetColumnCount(LayoutModelState state)
    {
      // Counts sections from _state.Page.Sections with the same active-or-can-be-active test as
      // GetVisibleSections. Zero matching sections gives sub-grids with no columns.
      int count = 0;
      foreach (Section section in _state.Page.Sections)
      {
        if (section.IsActive || section.CanBeActive)
          count++;
      }

      return count;
    }

    #region IHasChildren members 
    public List<BlaiseActionsButton> IndexButtons
    {
      // Returns null when the control was built without display names.
      get { return _indexButtons; }
    }

    /// <summary>
    /// Create the index buttons based on groups and blockfields in a datamodel
    /// </summary>
    private void CreateIndexButtons()
    {
      // The buttons all go into the sub-grid created for row 0. The as-cast yields null if that
      // cell's first control is not a MeasuredGrid.
      MeasuredGrid grid = MeasuredGrid.Cells[0, 0].Controls[0] as MeasuredGrid;
      _indexButtons = new List<BlaiseActionsButton>();

      // tabIndex is both the button's column in the sub-grid and the first index of its cell,
      // starting at 0 and increasing by one per section.
      int tabIndex = 0;

      foreach (Section section in GetVisibleSections())
      {
        ActionsEventHandler eventHandler = new ActionsEventHandler();

        PritaNor.Blaise.Layout.Actions.Action action = null;

        // Block-field sections get a goto-block-field action and every other structure gets a
        // goto-group action, each naming the section.
        if (section.ObjectStructure == ObjectStructure.BlockField)
        {
          action = new GotoBlockFieldAction();
          (action as GotoBlockFieldAction).FieldName.SetTypedExplicit(section.Name);

        }
        else
        {
          action = new GotoGroupAction();
          (action as GotoGroupAction).GroupName.SetTypedExplicit(section.Name);

        }

        if (action != null)
        {
          // The handler carries a collection that holds only this section's goto action.
          ActionCollection actions = new ActionCollection();
          actions.Add(action);
          eventHandler.Actions = actions;
        }

        // The data-contract description is built first, because the Android button and its text
        // and background are all derived from it.
        IIndexItemButton button = CreateButton(section, tabIndex);
        BlaiseActionsButton androidButton = new BlaiseActionsButton(this.Context, eventHandler, button);

        // Rich text and the background drawable are taken from the description and applied to the
        // Android view.
        AndroidConverter.SetRichText(androidButton, button);
        Android.Graphics.Drawables.Drawable background = AndroidConverter.GetBackgroundDrawable(button);
        androidButton.SetBackgroundDrawable(background);
        // The button's measured control is parented to the row-0 sub-grid it is placed into.
        androidButton.MeasuredControl.Parent = grid;

        // The cell at [tabIndex, 0] is created only when empty. With 3 sections, cells [0,0],
        // [1,0] and [2,0] each receive one button.
        MeasuredGridCell cellHeader = grid.Cells[tabIndex, 0];

        if (cellHeader == null)
        {
          cellHeader = new PritaNor.Blaise.Layout.Measurement.MeasuredGridCell();
          grid.Cells[tabIndex, 0] = cellHeader;
        }
        cellHeader.Controls.Add(androidButton.MeasuredControl);

        _indexButtons.Add(androidButton);
        // Moves to the next column for the next visible section.
        tabIndex++;
      }

    }

    /// <summary>
    /// Creates the index item button for a section, matching the version of the index control
    /// </summary>
    private IIndexItemButton CreateButton(Section section, int tabIndex)
    {
      // Stays null when the host control matches none of the version checks below, and that null
      // is what the method returns.
      IIndexItemButton button = null;

      // The type checks run from newest to oldest and the first match wins. Each branch builds the
      // matching IndexItemButton version.
      if (MeasuredControl.BaseControl is PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IndexControl201606)
      {
        IndexItemButton201606 newButton = new IndexItemButton201606();
        newButton.RowIndex = 0;
        newButton.ColumnIndex = tabIndex;
        newButton.ColSpan = 1;
        newButton.RowSpan = 1;

        // This version takes its border, size, background and margin as named PropertyStyle
        // entries in StylableProperties, not as direct properties.
        List<PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle> propertyStyles = new List<PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle>();

        ThicknessPropertyValue201606 borderWidthPropertyValue = new ThicknessPropertyValue201606();
        borderWidthPropertyValue.Value = new Thickness();
        borderWidthPropertyValue.Value.Bottom = 1;
        borderWidthPropertyValue.Value.Left = 1;
        borderWidthPropertyValue.Value.Top = 1;
        borderWidthPropertyValue.Value.Right = 1;
        PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle borderWidthpropertyStyle = new PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle();
        borderWidthpropertyStyle.Name = "BorderWidth";
        borderWidthpropertyStyle.Value = borderWidthPropertyValue;
        propertyStyles.Add(borderWidthpropertyStyle);


        // The border color is opaque black, the same as the tab sub-grid border.
        ColorPropertyValue201606 borderColorPropertyValue = new ColorPropertyValue201606();
        borderColorPropertyValue.Value = new Color();
        borderColorPropertyValue.Value.A = 255;
        borderColorPropertyValue.Value.R = 0;
        borderColorPropertyValue.Value.G = 0;
        borderColorPropertyValue.Value.B = 0;
        PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle borderColorpropertyStyle = new PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle();
        borderColorpropertyStyle.Name = "BorderColor";
        borderColorpropertyStyle.Value = borderColorPropertyValue;
        propertyStyles.Add(borderColorpropertyStyle);

        // Width and Height are both Auto, so each button sizes to its text.
        UnitPropertyValue201606 widthPropertyValue = new UnitPropertyValue201606();
        widthPropertyValue.Value = new Unit();
        widthPropertyValue.Value.UnitType = UnitType.Auto;
        PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle widthpropertyStyle = new PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle();
        widthpropertyStyle.Name = "Width";
        widthpropertyStyle.Value = widthPropertyValue;
        propertyStyles.Add(widthpropertyStyle);

        UnitPropertyValue201606 heightPropertyValue = new UnitPropertyValue201606();
        heightPropertyValue.Value = new Unit();
        heightPropertyValue.Value.UnitType = UnitType.Auto;
        PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle heightpropertyStyle = new PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle();
        heightpropertyStyle.Name = "Height";
        heightpropertyStyle.Value = heightPropertyValue;
        propertyStyles.Add(heightpropertyStyle);

        // A Background entry is added only when the host defines a background; otherwise the list
        // has no such entry.
        IBrush background = null;
        if (MeasuredControl.BaseControl.BackgroundDefined(out background))
        {
          PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions.BrushPropertyValue201606 backgroundPropertyValue = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions.BrushPropertyValue201606();
          backgroundPropertyValue.Value = (PritaNor.Blaise.Runtime.DataContract.Layout.Types.Brush2)background;
          PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle backgroundpropertyStyle = new PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle();
          backgroundpropertyStyle.Name = "Background";
          backgroundpropertyStyle.Value = backgroundPropertyValue;
          propertyStyles.Add(backgroundpropertyStyle);
        }

        // A margin of 2 on the left and right spaces neighbouring buttons.
        ThicknessPropertyValue201606 marginPropertyValue = new ThicknessPropertyValue201606();
        marginPropertyValue.Value = new Thickness();
        marginPropertyValue.Value.Left = 2;
        marginPropertyValue.Value.Right = 2;
        PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle marginpropertyStyle = new PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle();
        marginpropertyStyle.Name = "Margin";
        marginpropertyStyle.Value = marginPropertyValue;
        propertyStyles.Add(marginpropertyStyle);

        newButton.StylableProperties = propertyStyles.ToArray();

        newButton.Font = (MeasuredControl.BaseControl as IndexControl201606).Font;
        newButton.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible;
        // The ID is the host ID followed by the section name. For example, "Idx" and section
        // "Person" give "IdxPerson".
        newButton.ID = string.Format("{0}{1}", MeasuredControl.BaseControl.ID, section.Name);

        // The as-cast leaves Text null when the stored object is not a RichText201606.
        if (_displayNames.ContainsKey(section.Name))
          newButton.Text = _displayNames[section.Name] as PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText201606;

        // Only when the host also passes the IndexControl8 check do rich-text items replace the
        // text. Names match ignoring case, and a later match overwrites an earlier one.
        if (MeasuredControl.BaseControl is IndexControl8)
        {
          foreach (RichTextItem201606 item in (MeasuredControl.BaseControl as IndexControl201606).RichTextItems)
          {
            if (string.Compare(item.Name, section.Name, true) == 0)
              newButton.Text = item.Text;
          }
        }

        button = newButton;

      }
      else if (MeasuredControl.BaseControl is IndexControl201603)
      {
        // Older versions set border, color, size, background, corner radius and margin as direct
        // properties, with the same values as the newer branch.
        IndexItemButton201603 newButton = new IndexItemButton201603();

        newButton.RowIndex = 0;
        newButton.ColumnIndex = tabIndex;
        newButton.ColSpan = 1;
        newButton.RowSpan = 1;
        newButton.BorderWidth = new Thickness();
        newButton.BorderWidth.Bottom = 1;
        newButton.BorderWidth.Left = 1;
        newButton.BorderWidth.Top = 1;
        newButton.BorderWidth.Right = 1;

        newButton.BorderColor = new Color();
        newButton.BorderColor.A = 255;
        newButton.BorderColor.R = 0;
        newButton.BorderColor.G = 0;
        newButton.BorderColor.B = 0;

        newButton.Width = new Unit();
        newButton.Width.UnitType = UnitType.Auto;
        newButton.Height = new Unit();
        newButton.Height.UnitType = UnitType.Auto;

        IBrush background = null;
        if (MeasuredControl.BaseControl.BackgroundDefined(out background))
          newButton.Background = (Brush2)background;

        //The control is capable of rounding the corners of a bind button, but we do not use this feature for an index button.
        newButton.CornerRadius = new CornerRadius();

        newButton.Margin = new Thickness();
        newButton.Margin.Left = 2;
        newButton.Margin.Right = 2;

        newButton.Font = (MeasuredControl.BaseControl as IndexControl201603).Font;
        newButton.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible;
        newButton.ID = string.Format("{0}{1}", MeasuredControl.BaseControl.ID, section.Name);

        // Display-name lookup as above, with the RichText201603 type; a mismatched type leaves
        // Text null.
        if (_displayNames.ContainsKey(section.Name))
          newButton.Text = _displayNames[section.Name] as PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText201603;

        // Rich-text overrides are applied under the IndexControl8 check, matching names
        // case-insensitively, with the last match winning.
        if (MeasuredControl.BaseControl is IndexControl8)
        {
          foreach (RichTextItem201603 item in (MeasuredControl.BaseControl as IndexControl201603).RichTextItems)
          {
            if (string.Compare(item.Name, section.Name, true) == 0)
              newButton.Text = item.Text;
          }
        }

        button = newButton;

      }
      else if (MeasuredControl.BaseControl is IndexControl201511)
      {

        // Same layout as the 201603 branch, using the 201511 button and rich-text types.
        IndexItemButton201511 newButton = new IndexItemButton201511();

        newButton.RowIndex = 0;
        newButton.ColumnIndex = tabIndex;
        newButton.ColSpan = 1;
        newButton.RowSpan = 1;
        newButton.BorderWidth = new Thickness();
        newButton.BorderWidth.Bottom = 1;
        newButton.BorderWidth.Left = 1;
        newButton.BorderWidth.Top = 1;
        newButton.BorderWidth.Right = 1;

        newButton.BorderColor = new Color();
        newButton.BorderColor.A = 255;
        newButton.BorderColor.R = 0;
        newButton.BorderColor.G = 0;
        newButton.BorderColor.B = 0;

        newButton.Width = new Unit();
        newButton.Width.UnitType = UnitType.Auto;
        newButton.Height = new Unit();
        newButton.Height.UnitType = UnitType.Auto;

        IBrush background = null;
        if (MeasuredControl.BaseControl.BackgroundDefined(out background))
          newButton.Background = (Brush2)background;

        newButton.CornerRadius = new CornerRadius();

        newButton.Margin = new Thickness();
        newButton.Margin.Left = 2;
        newButton.Margin.Right = 2;

        newButton.Font = (MeasuredControl.BaseControl as IndexControl201511).Font;
        newButton.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible;
        newButton.ID = string.Format("{0}{1}", MeasuredControl.BaseControl.ID, section.Name);

        if (_displayNames.ContainsKey(section.Name))
          newButton.Text = _displayNames[section.Name] as PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText201511;

        if (MeasuredControl.BaseControl is IndexControl8)
        {
          foreach (RichTextItem201511 item in (MeasuredControl.BaseControl as IndexControl201511).RichTextItems)
          {
            if (string.Compare(item.Name, section.Name, true) == 0)
              newButton.Text = item.Text;
          }
        }

        button = newButton;

      }
      else if (MeasuredControl.BaseControl is IndexControl8)
      {
        // IndexControl8 host: the IndexControl8 check just below always passes here, so rich-text
        // items always get the chance to override the display name.
        IndexItemButton8 newButton = new IndexItemButton8();

        newButton.RowIndex = 0;
        newButton.ColumnIndex = tabIndex;
        newButton.ColSpan = 1;
        newButton.RowSpan = 1;
        newButton.BorderWidth = new Thickness();
        newButton.BorderWidth.Bottom = 1;
        newButton.BorderWidth.Left = 1;
        newButton.BorderWidth.Top = 1;
        newButton.BorderWidth.Right = 1;

        newButton.BorderColor = new Color();
        newButton.BorderColor.A = 255;
        newButton.BorderColor.R = 0;
        newButton.BorderColor.G = 0;
        newButton.BorderColor.B = 0;

        newButton.Width = new Unit();
        newButton.Width.UnitType = UnitType.Auto;
        newButton.Height = new Unit();
        newButton.Height.UnitType = UnitType.Auto;

        IBrush background = null;
        if (MeasuredControl.BaseControl.BackgroundDefined(out background))
          newButton.Background = (Brush2)background;

        newButton.CornerRadius = new CornerRadius();

        newButton.Margin = new Thickness();
        newButton.Margin.Left = 2;
        newButton.Margin.Right = 2;

        newButton.Font = (MeasuredControl.BaseControl as IndexControl8).Font;
        newButton.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible;
        newButton.ID = string.Format("{0}{1}", MeasuredControl.BaseControl.ID, section.Name);

        if (_displayNames.ContainsKey(section.Name))
          newButton.Text = _displayNames[section.Name] as PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText8;

        if (MeasuredControl.BaseControl is IndexControl8)
        {
          foreach (RichTextItem8 item in (MeasuredControl.BaseControl as IndexControl8).RichTextItems)
          {
            if (string.Compare(item.Name, section.Name, true) == 0)
              newButton.Text = item.Text;
          }
        }

        button = newButton;

      }
      else if (MeasuredControl.BaseControl is IndexControl7)
      {

        // IndexControl7 host: its own rich-text items, checked against IndexControl7, can override
        // the display-name text.
        IndexItemButton7 newButton = new IndexItemButton7();

        newButton.RowIndex = 0;
        newButton.ColumnIndex = tabIndex;
        newButton.ColSpan = 1;
        newButton.RowSpan = 1;
        newButton.BorderWidth = new Thickness();
        newButton.BorderWidth.Bottom = 1;
        newButton.BorderWidth.Left = 1;
        newButton.BorderWidth.Top = 1;
        newButton.BorderWidth.Right = 1;

        newButton.BorderColor = new Color();
        newButton.BorderColor.A = 255;
        newButton.BorderColor.R = 0;
        newButton.BorderColor.G = 0;
        newButton.BorderColor.B = 0;

        newButton.Width = new Unit();
        newButton.Width.UnitType = UnitType.Auto;
        newButton.Height = new Unit();
        newButton.Height.UnitType = UnitType.Auto;

        IBrush background = null;
        if (MeasuredControl.BaseControl.BackgroundDefined(out background))
          newButton.Background = (Brush2)background;

        newButton.CornerRadius = new CornerRadius();

        newButton.Margin = new Thickness();
        newButton.Margin.Left = 2;
        newButton.Margin.Right = 2;

        newButton.Font = (MeasuredControl.BaseControl as IndexControl7).Font;
        newButton.Visibility = Runtime.DataContract.Layout.Types.Visibility.Visible;
        newButton.ID = string.Format("{0}{1}", MeasuredControl.BaseControl.ID, section.Name);

        if (_displayNames.ContainsKey(section.Name))
          newButton.Text = _displayNames[section.Name] as PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText7;

        if (MeasuredControl.BaseControl is IndexControl7)
        {
          foreach (RichTextItem7 item in (MeasuredControl.BaseControl as IndexControl7).RichTextItems)
          {
            if (string.Compare(item.Name, section.Name, true) == 0)
              newButton.Text = item.Text;
          }
        }

        button = newButton;

      }

      // The caller passes the result straight to BlaiseActionsButton and AndroidConverter,
      // including the null case when no version matched.
      return button;
    }
    #endregion
  }
}
