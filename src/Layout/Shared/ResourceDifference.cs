using System;

namespace PritaNor.Blaise.Layout.Shared
{
	/// <summary>
	/// Represents a difference between two sets of layout resources, e.g. a template that has been added to a given set.
	/// </summary>
	public class ResourceDifference
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceDifference"/> class.
		/// </summary>
        public ResourceDifference()
		{
			// Strings start empty rather than null, so the IsNullOrEmpty checks in Description
			// leave those parts out. A fresh instance reads as an added, unnamed Template.
			ResourceSet = "";
			ResourceElementType = ResourceElementType.Template;
			ResourceElementSubType = "";
			ResourceElementName = "";
			DifferenceType = ResourceDifferenceType.Added;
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
		/// Gets or sets the type of difference.
		/// </summary>
		public ResourceDifferenceType DifferenceType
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
						// Enum values print by name, as in "Changed Block Template Main in
						// resource set Tablet". An empty sub type leaves a double space.
						description = string.Format("{0} {1} Template {2}", DifferenceType, ResourceElementSubType, ResourceElementName);
	                    if (!string.IsNullOrEmpty(ResourceSet))
		                {
	                        description += string.Format(" in resource set {0}", ResourceSet);
		                }
	                    break;

					case ResourceElementType.FontDefinition:
						description = string.Format("{0} {1} Font Definition {2}", DifferenceType, ResourceElementSubType, ResourceElementName);
	                    if (!string.IsNullOrEmpty(ResourceSet))
	                    {
	                        description += string.Format(" in resource set {0}", ResourceSet);
	                    }
	                    break;

					case ResourceElementType.ResourceSet:
						// The name here is the set itself, so ResourceSet and
						// ResourceElementSubType are not shown.
						description = string.Format("{0} ResourceSet {1}", DifferenceType, ResourceElementName);
	                    break;

	                default:
                        // Sub type, name and set are added only when non-empty, as in "Deleted
                        // Style Heading in resource set Tablet". The element type is always
                        // present.
                        description = string.Format("{0}", DifferenceType);
                        if (!string.IsNullOrEmpty(ResourceElementSubType))
                        {
                            description += string.Format(" {0}", ResourceElementSubType);
                        }
                        description += string.Format(" {0}", ResourceElementType);
                        if (!string.IsNullOrEmpty(ResourceElementName))
                        {
                            description += string.Format(" {0}", ResourceElementName);
                        }
                        if (!string.IsNullOrEmpty(ResourceSet))
                        {
                            description += string.Format(" in resource set {0}", ResourceSet);
                        }
                        break;
				}
				return description;
			}
		}

		#endregion
	}
}
