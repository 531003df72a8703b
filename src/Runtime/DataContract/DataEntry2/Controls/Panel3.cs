/*
 * Describes a panel control for the 2013/12 data-entry contract: a serializable container that
 * wraps a single child control and carries border width, border color, corner radius, scroll-bar
 * and rebuild settings. Its *Defined methods let layout code ask whether this level sets a style
 * value; each copies the stored property into the out parameter and returns whether it is
 * non-null.
 */
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// Version 201312
	/// </summary>
	[DataContract(Namespace = "http://www.survey-schema.example/dataentry/2013/12")]
	public class Panel3 : ControlContainer3, IPanelExplicit, IHasBorderWidth2, IHasScrollBars, IHasBorderColor, IHasCornerRadius
	{
		[DataMember]
		public BaseControl3 Child { get; set; }

		/// <summary>
		/// Exposes the version-specific Child through the shared IBaseControl type, so code working
		/// against IPanelExplicit can reach the child without knowing BaseControl3; yields null
		/// when no child is set.
		/// </summary>
		public IBaseControl GetChild()
		{
			return this.Child;
		}

		[DataMember]
		public Thickness BorderWidth { get; set; }
		[DataMember]
		public ScrollBars ScrollBars { get; set; }
		[DataMember]
		public Color BorderColor { get; set; }
		[DataMember]
		public CornerRadius CornerRadius { get; set; }
		/// <summary>
		/// Indicates that Panel must be rebuilt each question
		/// </summary>
		[DataMember]
		public bool IsUpdatePanel { get; set; }

		/// <summary>
		/// Fixed value with no setter, so each instance reports Panel.
		/// </summary>
		public override ControlKind3 Kind { get { return ControlKind3.Panel; } }

		/// <summary>
		/// Get the effective Border color defined on this level
		/// </summary>
		public bool BorderColorDefined(out Color borderColor)
		{
			// An unset BorderColor gives a null out value and false, meaning this level defines no
			// border color.
			borderColor = this.BorderColor;
			return borderColor != null;
		}

		/// <summary>
		/// Get the effective Border width defined on this level
		/// </summary>
		/// <value>The border width.</value>
		public bool BorderWidthDefined(out Thickness borderWidth)
		{
			// Same rule as the color check: a null BorderWidth returns false with a null out
			// value.
			borderWidth = this.BorderWidth;
			return borderWidth != null;
		}

		public bool CornerRadiusDefined(out CornerRadius cornerRadius)
		{
			// Follows the same null-means-undefined rule as the border checks above.
			cornerRadius = this.CornerRadius;
			return cornerRadius != null;
		}
	}
}
