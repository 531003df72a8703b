/*
 * Holds one grid column's width unit and its desired, actual, minimum and maximum widths, and can
 * hand itself back to the Pool it came from for reuse.
 */
using System;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.Measurement
{
	public class MeasuredColumn : IPoolable
	{
		protected GridUnit _width;

		public MeasuredColumn(Pool<MeasuredColumn> pool = null)
		{
		    _pool = pool;
            _width = new GridUnit {UnitType = GridUnitType.Auto};
		}

	    public void SetBaseControl(IBaseControl baseControl)
	    {
	    }
	    /// <summary>
	    /// Reset restores only the Auto unit; the width numbers keep their old values for the next
	    /// user.
	    /// </summary>
	    public void Reset()
        {
            _width.UnitType = GridUnitType.Auto;
        }

        /// <summary>
        /// Does nothing for a column made without a pool.
        /// </summary>
        public void Release()
        {
            if (_pool != null)
                _pool.Release(this);
        }

        /// <summary>
        /// True whenever a pool was given at construction, whether or not the column currently sits
        /// in it.
        /// </summary>
        public bool IsInPool { get { return _pool != null; } }
                
        public GridUnit Width { get { return _width; } set { _width = value; }}
		private float _desiredWidth;
		public float DesiredWidth { get { return _desiredWidth; } set { _desiredWidth = value; } }
		private float _actualWidth;
		/// <summary>
		/// Negative actual widths are stored as 0.
		/// </summary>
		public float ActualWidth { get { return _actualWidth; } set { _actualWidth = Math.Max(value,0); } }
	    private float _minWidth;
	    public float MinWidth { get { return _minWidth; } set { _minWidth = value; } }
        private float _maxWidth;
		public float MaxWidth { get { return _maxWidth; } set { _maxWidth = value; } }

        private Pool<MeasuredColumn> _pool;
	}
}
