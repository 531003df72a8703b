/*
 * Holds the measured controls placed in one grid cell, in a list created empty.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Measurement
{
	public class MeasuredGridCell
	{
		private List<IMeasuredControl> _controls;
		
		public MeasuredGridCell()
		{
			_controls = new List<IMeasuredControl>();
		}
		
		public List<IMeasuredControl> Controls
		{
			get { return _controls; }
		}
	}
}
