using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Layout;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// This is a control that contains a child BaseControl
	/// </summary>
	[DataContract(Namespace = "http://www.survey-schema.example/dataentry/2016/06")]
	public class Panel201606 : ControlContainer201606, IPanel, IHasBorderColorDefined, IHasBorderWidthDefined, IHasScrollBarVisibilityDefined, IHasCornerRadiusDefined
	{
		/// <summary>
		/// Serialized but fixed: the empty setter throws away the value read back, so the kind is
		/// always Panel.
		/// </summary>
		[DataMember]
		public override ControlKind201606 Kind { get { return ControlKind201606.Panel; } set { } }

		/// <summary>
		/// The one control this panel holds; it may be null. Border, radius and scrolling are no
		/// longer fields here but style properties.
		/// </summary>
		[DataMember]
		public BaseControl201606 Child { get; set; }

		/// <summary>
		/// Forms the return value of the <see cref="GetChild"/> method (see <see cref="IPanel"/>).
		/// </summary>
		/// <remarks>
		/// Conceptually equivalent to the <see cref="Child"/> property. However, the latter's return type is malleable, making it useful
		/// in a data contract, whereas <see cref="GetChild"/> can play nicely with implementations of polymorphic interfaces (e.g. <see
		/// cref="IPanel"/>).
		/// </remarks>
		public IBaseControl GetChild()
		{
			return this.Child;
		}

		/// <summary>
		/// Indicates that Panel must be rebuilt each question.
		/// </summary>
		[DataMember]
		public bool IsUpdatePanel { get; set; }

		/// <summary>
		/// Makes the control big enough to occupy some space on all layouts.
		/// </summary>
		public override void Maximize()
		{
			// The panel's own maximizing runs first, then the call is passed down to its child.
			base.Maximize();
			// A panel without a child is allowed, and then only the panel itself is maximized.
			if (this.Child != null)
			{
				this.Child.Maximize();
			}
		}

		/// <summary>
		/// Get the effective Border color defined on this level.
		/// </summary>
		public bool BorderColorDefined(out Color borderColor)
		{
			// Null is set first so that every path returning false also leaves the out value null.
			borderColor = null;
			// The property name must match the style key exactly; any other name is treated as not
			// defined.
			PropertyStyle prop = this.GetProperty("BorderColor");
			if (prop != null)
			{
				// A property stored under this name with a value of another type counts as not
				// defined, not as an error.
				ColorPropertyValue201606 cp = prop.Value as ColorPropertyValue201606;

				if (cp != null)
				{
					borderColor = cp.Value;
					// A colour property that holds null still returns false.
					return borderColor != null;
				}
			}
			return false;
		}

		/// <summary>
		/// Get the effective Border width defined on this level.
		/// </summary>
		/// <value>The border width.</value>
		public bool BorderWidthDefined(out Thickness borderWidth)
		{
			// Null is set first so that every path returning false leaves the out value null.
			borderWidth = null;
			PropertyStyle prop = this.GetProperty("BorderWidth");
			if (prop != null)
			{
				// A value of another type counts as not defined.
				ThicknessPropertyValue201606 tp = prop.Value as ThicknessPropertyValue201606;

				if (tp != null)
				{
					borderWidth = tp.Value;
					// A thickness property that holds null still returns false.
					return borderWidth != null;
				}
			}
			return false;
		}

		public bool CornerRadiusDefined(out CornerRadius cornerRadius)
		{
			// Null is set first so that every path returning false leaves the out value null.
			cornerRadius = null;
			PropertyStyle prop = this.GetProperty("CornerRadius");
			if (prop != null)
			{
				// A value of another type counts as not defined.
				CornerRadiusPropertyValue201606 crp = prop.Value as CornerRadiusPropertyValue201606;

				if (crp != null)
				{
					cornerRadius = crp.Value;
					return cornerRadius != null;
				}
			}
			return false;
		}

		public bool HorizontalScrollBarDefined(out ScrollBarVisibility horizontalScrollBar)
		{
			// Unlike older versions, this can return false; the out value is then the enum
			// default.
			horizontalScrollBar = default(ScrollBarVisibility);
			PropertyStyle prop = this.GetProperty("HorizontalScrollBar");
			if (prop != null)
			{
				// A value of another type counts as not defined.
				ScrollBarVisibilityPropertyValue201606 ta = prop.Value as ScrollBarVisibilityPropertyValue201606;

				if (ta != null)
				{
					horizontalScrollBar = ta.Value;
					// True as soon as a typed value exists, because an enum value cannot be null.
					return true;
				}
			}
			return false;
		}

		public bool VerticalScrollBarDefined(out ScrollBarVisibility verticalScrollBar)
		{
			// Returns false with the enum default when no VerticalScrollBar style is set.
			verticalScrollBar = default(ScrollBarVisibility);
			PropertyStyle prop = this.GetProperty("VerticalScrollBar");
			if (prop != null)
			{
				ScrollBarVisibilityPropertyValue201606 ta = prop.Value as ScrollBarVisibilityPropertyValue201606;

				if (ta != null)
				{
					verticalScrollBar = ta.Value;
					return true;
				}
			}
			return false;
		}
	}
}
