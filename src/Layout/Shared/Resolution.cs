using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Shared
{
	/// <summary>
	/// Contains a screen resolution and an optional description of the resolution. Resolution is defined by width and height.
	/// </summary>
	public class Resolution
	{
        #region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="Resolution"/> class. This constructor is used for the deserialization process.
        /// Please use constructor with a parameters for usual creation.
		/// </summary>
		public Resolution()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="Resolution"/> class.
        /// </summary>
        /// <param name="resolution">The resolution</param>
        public Resolution(string resolution)
        {
            // Expects "width,height", so "1024,768" gives a width of 1024 and a height of 768. Any
            // parts after the second are ignored.
            string[] resparts = resolution.Split(",".ToCharArray());

            // Fewer than two parts throws IndexOutOfRangeException, and a non-numeric part throws
            // FormatException. Convert.ToInt32 accepts surrounding spaces, so "1024, 768" also
            // works.
            Width = Convert.ToInt32(resparts[0]);
            Height = Convert.ToInt32(resparts[1]);
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="Resolution"/> class.
		/// </summary>
		/// <param name="width">The width in pixels.</param>
		/// <param name="height">The height in pixels.</param>
        public Resolution(int width, int height)
		{
			Width = width;
			Height = height;
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="Resolution"/> class.
		/// </summary>
		/// <param name="width">The width in pixels.</param>
		/// <param name="height">The height in pixels.</param>
		/// <param name="description">A description of the resolution.</param>
        public Resolution(int width, int height, string description)
            : this(width, height)
        {
            Description = description;
        }

        #endregion

        #region Methods

		/// <summary>
		/// Returns the resolution as a string, using the format &quot;width * height&quot;.
		/// </summary>
		public string GetResolutionAsString()
        {
            // A width of 1024 and a height of 768 give "1024 * 768".
            return string.Format("{0} * {1}", Width, Height);
        }

		/// <summary>
		/// Returns the resolution as a string, which can be displayed e.g. to annotate a control.
		/// </summary>
		public string GetToolTip()
        {
			// With a description the result is "1024 * 768 (Tablet)". An empty or null description
			// gives the bare size.
			if (!string.IsNullOrEmpty(Description))
            {
                return string.Format("{0} ({1})", GetResolutionAsString(), Description);
            }

            return GetResolutionAsString();

        }

        #endregion

        #region Properties

		/// <summary>
		/// Gets or sets an optional description of the resolution.
		/// </summary>
        [XmlAttribute]
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the height in pixels.
		/// </summary>
        [XmlAttribute]
		public int Height { get; set; }

		/// <summary>
		/// Gets or sets the width in pixels.
		/// </summary>
        [XmlAttribute]
		public int Width { get; set; }
        #endregion
	}
}
