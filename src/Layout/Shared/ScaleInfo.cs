using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Shared
{
    /// <summary>
    /// Contains information about how a given Screen should be scaled, when it is displayed in an image of a given size.
    /// </summary>
    public class ScaleInfo
	{
		#region Constants

		/// <summary>
		/// Contains the default resize mode.
		/// </summary>
		public const ResizeMode DefaultResizeMode = ResizeMode.Auto;

		/// <summary>
		/// Contains the default X position, used for the top-left corner of a Screen.
		/// </summary>
		public const double DefaultWidth = 800.0;

		/// <summary>
		/// Contains the default y top position, used for the top-left corner of a Screen.
		/// </summary>
		public const double DefaultHeight = 600.0;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the resize mode.
        /// </summary>
        [XmlAttribute]
        public ResizeMode ResizeMode { get; set; }

        /// <summary>
        /// Gets or sets the X position, used for the top-left corner of a Screen.
        /// </summary>
        [XmlAttribute]
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the Y position, used for the top-left corner of a Screen.
        /// </summary>
        [XmlAttribute]
        public double Y { get; set; }

        /// <summary>
        /// Gets or sets the available X.
        /// </summary>
        [XmlAttribute]
        public double AvailableX { get; set; }

        /// <summary>
        /// Gets or sets the available Y.
        /// </summary>
        [XmlAttribute]
        public double AvailableY { get; set; }

        /// <summary>
        /// Determines whether [should serialize] [the resize mode].
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeResizeMode()
        {
            // XmlSerializer calls ShouldSerialize methods by property name and leaves the
            // attribute out when they return false, so default values are not written.
            return ResizeMode != ScaleInfo.DefaultResizeMode;
        }

        /// <summary>
        /// Determines whether [should serialize] [the x].
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeX()
        {
            // X defaults to DefaultWidth (800) and Y to DefaultHeight (600), and only other values
            // are written.
            return X != DefaultWidth;
        }

        /// <summary>
        /// Determines whether [should serialize] [the y].
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeY()
        {
            return Y != DefaultHeight;
        }

        /// <summary>
        /// Determines whether [should serialize] [the available X].
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeAvailableX()
        {
            // The available size defaults to 0, so it is written only after SetAvailableSize has
            // set a non-zero value.
            return AvailableX != 0;
        }

        /// <summary>
        /// Determines whether [should serialize] [the available Y].
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeAvailableY()
        {
            return AvailableY != 0;
        }

		/// <summary>
		/// Determines whether [should serialize].
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerialize()
		{
			// AvailableX and AvailableY are not part of this test, so an instance that differs
			// from the defaults only in available size returns false.
			return ShouldSerializeResizeMode() || ShouldSerializeX() || ShouldSerializeY();
		}

		/// <summary>
		/// Implements the == (equality) operator. 
		/// </summary>
		/// <param name="x">First Operand.</param>
		/// <param name="y">Second Operand.</param>
		/// <returns>Return true is the objects have the same value, false otherwise.</returns>
        public static bool operator ==(ScaleInfo x, ScaleInfo y)
        {
            // Two nulls compare equal, and a null never equals a non-null.
            if (object.Equals(x, null))
                return (object.Equals(y, null));

            if (y == null)
                return false;

            // Every stored value takes part, including the available size. Doubles are compared
            // exactly, with no tolerance.
            return (x.ActualX == y.ActualX && x.ActualY == y.ActualY && x.AvailableX == y.AvailableX && x.AvailableY == y.AvailableY && x.ResizeMode == y.ResizeMode && x.X == y.X && x.Y == y.Y);
        }

		/// <summary>
		/// Implements the != (inequality) operator.
		/// </summary>
		/// <param name="x">First Operand.</param>
		/// <param name="y">Second Operand.</param>
		/// <returns>Return true is the objects do not have the same value, false otherwise.</returns>
        public static bool operator !=(ScaleInfo x, ScaleInfo y)
        {
            if (object.Equals(x, null))
                return (!object.Equals(y, null));

            if (object.Equals(y, null))
                return true;

            // This is the exact negation of ==, so both operators must be changed together.
            return (x.ActualX != y.ActualX || x.ActualY != y.ActualY || x.AvailableX != y.AvailableX || x.AvailableY != y.AvailableY || x.ResizeMode != y.ResizeMode || x.X != y.X || x.Y != y.Y);
        }

        /// <summary>
        /// Gets the actual X.
        /// </summary>
        /// <value>The actual X.</value>
        public double ActualX
        {
            // In Auto mode the available size wins over X, so Auto with AvailableX 1024 and X 800
            // gives 1024. In Fixed mode X is used.
            get { return (ResizeMode == Shared.ResizeMode.Auto) ? AvailableX : X; }
        }

        /// <summary>
        /// Gets the actual Y.
        /// </summary>
        /// <value>The actual Y.</value>
        public double ActualY
        {
            get { return (ResizeMode == Shared.ResizeMode.Auto) ? AvailableY : Y; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ScaleInfo"/> class.
        /// </summary>
        public ScaleInfo()
        {
            // Every other constructor chains here, so each instance begins as Auto, 800 by 600,
            // with an available size of 0.
            ResizeMode = DefaultResizeMode;
			X = DefaultWidth;
			Y = DefaultHeight;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScaleInfo"/> class.
        /// </summary>
        /// <param name="resizemode">The resize mode.</param>
        /// <param name="x">The X.</param>
        /// <param name="y">The Y.</param>
        public ScaleInfo(ResizeMode resizemode, double x, double y)
            : this()
        {
            ResizeMode = resizemode;
            X = x;
            Y = y;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScaleInfo"/> class.
        /// </summary>
        /// <param name="resizemode">The resizemode.</param>
        public ScaleInfo(ResizeMode resizemode)
            : this()
        {
            ResizeMode = resizemode;
        }

        /// <summary>
        /// Sets the size of the available.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public void SetAvailableSize(double x, double y)
        {
            AvailableX = x;
            AvailableY = y;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScaleInfo"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public ScaleInfo(ScaleInfo source)
            : this()
        {
			// The available size is not copied, so the copy starts at 0 until SetAvailableSize is
			// called.
			ResizeMode = source.ResizeMode;
			X = source.X;
			Y = source.Y;
        }

        #endregion
    }
}
