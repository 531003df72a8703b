/*
 * Holds the sizing state of one grid row: a GridUnit height that starts as Auto, plus desired,
 * actual, minimum and maximum heights as floats, and it can hand itself back to an optional pool.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataEntry.Shared;

namespace PritaNor.Blaise.Layout.Measurement
{
	public class MeasuredRow : IPoolable
	{
		private GridUnit _height;
		
		private float _desiredHeight;
		private float _actualHeight;
		private float _minHeight;
		private float _maxHeight;
			
		private Pool<MeasuredRow> _pool;
		
		public MeasuredRow(Pool<MeasuredRow> pool = null)
		{
			_height = new GridUnit();
			_height.UnitType = GridUnitType.Auto;
			_pool = pool;
		}
		
		public void SetBaseControl(IBaseControl baseControl)
		{
		}
		
		/// <summary>
		/// Only the unit type goes back to Auto; the float heights keep their last values.
		/// </summary>
		public void Reset()
		{
			_height.UnitType = GridUnitType.Auto;
		}
		
		public void Release() 
		{
			if(_pool != null)
			{
				_pool.Release (this);
			}
		}
		
		/// <summary>
		/// True whenever a pool was passed to the constructor.
		/// </summary>
		public bool IsInPool
		{
			get { return _pool != null; }
		}
		
		public GridUnit Height
		{
			get { return _height; }
			set { _height = value; }
		}
		
		public float DesiredHeight
		{
			get { return _desiredHeight; }
			set { _desiredHeight = value; }
		}

		public float ActualHeight
		{
			get { return _actualHeight; }
			// Negative values are clamped, so setting -3.5 stores 0.
			set { _actualHeight = Math.Max(value, 0.0f); }
		}
		
		public float MaxHeight
		{
			get { return _maxHeight; }
			set { _maxHeight = value; }
		}
		
		public float MinHeight
		{
			get { return _minHeight; }
			set { _minHeight = value; }
		}
	}
}
