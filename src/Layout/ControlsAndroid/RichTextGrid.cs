/*
 * Grid control that adds to BlaiseGrid only a list of action controls, created empty and handed
 * out by reference for others to fill; rows, columns and rendering come from BlaiseGrid.
 */
using Android.App;
using Android.Content;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using System.Collections.Generic;
using IActionsControl = PritaNor.Blaise.Layout.Actions.IActionsControl;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
	public class RichTextGrid : BlaiseGrid
	{
		protected List<IActionsControl> _actionControls;

		public RichTextGrid(Context context, IBaseControl baseControl, Pool<Measurement.MeasuredColumn> columnPool, Pool<Measurement.MeasuredRow> rowPool, RenderState state = null) : base(context, baseControl, columnPool, rowPool, state, null)
		{
			_actionControls = new List<IActionsControl>();
		}
		/// <summary>
		/// Returns the live list, so controls added by callers are held by this grid.
		/// </summary>
		public List<IActionsControl> ActionControls
		{
			get { return _actionControls; }
		}
	   

	}
}
