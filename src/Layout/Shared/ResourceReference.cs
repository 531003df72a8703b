using System;

namespace PritaNor.Blaise.Layout.Shared
{
	/// <summary>
	/// Represents a reference to a resource
	/// </summary>
	public class ResourceReference
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceReference"/> class.
		/// </summary>
		public ResourceReference()
		{
			// As in ResourceDifference, strings start empty rather than null. ItemName is not used
			// by Description.
			ItemName = "";
			ResourceSet = "";
			ResourceElementType = ResourceElementType.Template;
			ResourceElementSubType = "";
			ResourceElementName = "";
			ControlName = "";
			PropertyName = "";
			EventName = "";
			Index = 0;
		}

		#endregion

		#region Interface

	    /// <summary>
	    /// Gets or sets the name of the item.
	    /// </summary>
	    /// <value>The name of the item.</value>
		public string ItemName
		{
			get;
			set;
		}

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
		/// Gets or sets the Control Event Name (if available).
		/// </summary>
		public string EventName
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the index.
		/// </summary>
		public int Index
		{
			get;
			set;
		}

        /// <summary>
        /// Gets the description.
        /// </summary>
		public string Description
		{
			get
			{
				string description = "";

				switch (ResourceElementType)
				{
					case ResourceElementType.Template:
						// Gives text such as "Block Template: Main in resource set Tablet,
						// Control: Label1, Property: Text". Each optional part is appended only
						// when non-empty, in this fixed order.
						description = string.Format("{0} Template: {1}", ResourceElementSubType, ResourceElementName);
						if (!string.IsNullOrEmpty(ResourceSet))
						{
							description += string.Format(" in resource set {0}", ResourceSet);
						}
						if (!string.IsNullOrEmpty(ControlName))
						{
							description += string.Format(", Control: {0}", ControlName);
						}
						if (!string.IsNullOrEmpty(PropertyName))
						{
							description += string.Format(", Property: {0}", PropertyName);
						}
						if (!string.IsNullOrEmpty(EventName))
						{
							description += string.Format(", Event: {0}", EventName);
						}
						break;

					case ResourceElementType.FontDefinition:
						// ControlName and EventName are not shown for font definitions, even when
						// they are set.
						description = string.Format("{0} Font Definition: {1}", ResourceElementSubType, ResourceElementName);
						if (!string.IsNullOrEmpty(ResourceSet))
						{
							description += string.Format(" in resource set {0}", ResourceSet);
						}
						if (!string.IsNullOrEmpty(PropertyName))
						{
							description += string.Format(", Property: {0}", PropertyName);
						}
						break;

					case ResourceElementType.ResourceSet:
						// The property part is always written, so an empty PropertyName yields
						// "ResourceSet: Tablet, Property ". The ResourceSet property is not used
						// here.
						description = string.Format("ResourceSet: {0}, Property {1}", ResourceElementName, PropertyName);
						break;

					default:
						// Here the resource set leads instead of trailing, as in "ResourceSet:
						// Tablet, ElementType: Style, Name: Heading".
						if (!string.IsNullOrEmpty(ResourceSet))
						{
							description = string.Format("ResourceSet: {0}, ", ResourceSet);
						}

						description += string.Format("ElementType: {0}", ResourceElementType);
						if (!string.IsNullOrEmpty(ResourceElementSubType))
						{
							description += string.Format(", SubType: {0}", ResourceElementSubType);
						}
						if (!string.IsNullOrEmpty(ResourceElementName))
						{
							description += string.Format(", Name: {0}", ResourceElementName);
						}
						if (!string.IsNullOrEmpty(ControlName))
						{
							description += string.Format(", Control: {0}", ControlName);
						}
						if (!string.IsNullOrEmpty(PropertyName))
						{
							description += string.Format(", Property: {0}", PropertyName);
						}
						if (!string.IsNullOrEmpty(EventName))
						{
							description += string.Format(", Event: {0}", EventName);
						}
						break;
				}
				return description;
			}
        }

        #endregion
	}
}
