using System;

namespace PritaNor.Blaise.Layout.Shared
{
	/// <summary>
	/// Represents a validation error that is to be displayed in the Validation Window.
	/// </summary>
	public class ResourceError
	{
		#region Construction

		/// <summary>
		/// Constructs a new ResourceError.
		/// </summary>
		public ResourceError()
		{
			// Strings start empty rather than null. ResourceElementType defaults to Template, as
			// in ResourceDifference and ResourceReference.
			ResourceSet = "";
			ResourceElementType = ResourceElementType.Template;
			ResourceElementSubType = "";
			ResourceElementName = "";
			ControlName = "";
			PropertyName = "";
			Error = "";
			// New errors carry severity 2 until the caller sets another value. The setter enforces
			// no range.
			Severity = 2;
			Index = 0;
        }

		#endregion

		#region Interface

		/// <summary>
		/// Gets or sets the Layout Set.
		/// </summary>
		public string ResourceSet
		{
			get;
			set;
        }

		/// <summary>
		/// Gets or sets the Resource Element Type.
		/// </summary>
		public ResourceElementType ResourceElementType
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the Resource Element sub Type. For instance the type of a Template like e.g. Block.
		/// </summary>
		public string ResourceElementSubType
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the Resource Element Name (if available).
		/// </summary>
		public string ResourceElementName
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the Control Name (if available).
		/// </summary>
		public string ControlName
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the Control Property Name (if available).
		/// </summary>
		public string PropertyName
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the Error text.
		/// </summary>
		public string Error
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the severity.
		/// </summary>
		public int Severity
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the index
		/// </summary>
		public int Index
        {
            get;
            set;
        }

        #endregion
	}
}
