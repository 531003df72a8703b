/*
 * Describes a panel control for the 2014/06 data-entry contract: one child control, border width,
 * border color, corner radius, separate horizontal and vertical scroll-bar visibility, and a
 * rebuild flag. Border and corner checks copy the stored value out and return true only when it is
 * non-null. The scroll-bar checks differ: they always return true, so the stored visibility is
 * always treated as defined at this level. GetChild lets interface-based code reach the
 * BaseControl5 child without the versioned type.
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
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// report version 2014/06
	/// This is a control that contains a child baseControl
	/// </summary>
	[DataContract(Namespace = "http://www.survey-schema.example/dataentry/2014/06")]
	public class Panel5 : ControlContainer5, IPanelExplicit, IHasBorderWidth2, IHasBorderColor, IHasCornerRadius, IHasScrollBarVisibility
	{
		[DataMember]
		public BaseControl5 Child { get; set; }


		/// <summary>
		/// Hands back Child as IBaseControl for callers using IPanelExplicit; null when the panel
		/// is empty.
		/// </summary>
		public IBaseControl GetChild()
		{
			return Child;
		}

		[DataMember]
		public Thickness BorderWidth { get; set; }
		[DataMember]
		public Color BorderColor { get; set; }
		[DataMember]
		public CornerRadius CornerRadius { get; set; }

		[DataMember]
		public ScrollBarVisibility HorizontalScrollBar { get; set; }

		[DataMember]
		public ScrollBarVisibility VerticalScrollBar { get; set; }

		/// <summary>
		/// Indicates that Panel must be rebuilt each question
		/// </summary>
		[DataMember]
		public bool IsUpdatePanel { get; set; }

		/// <summary>
		/// Reports the Panel value from ControlKind4, the same kind set the 2014/03 panel uses;
		/// there is no setter.
		/// </summary>
		public override ControlKind4 Kind { get { return ControlKind4.Panel; } }

		/// <summary>
		/// Get the effective Border color defined on this level
		/// </summary>
		public bool BorderColorDefined(out Color borderColor)
		{
			// A null BorderColor returns false and a null out value, marking the color as not set
			// here.
			borderColor = this.BorderColor;
			return borderColor != null;
		}

		/// <summary>
		/// Get the effective Border width defined on this level
		/// </summary>
		/// <value>The border width.</value>
		public bool BorderWidthDefined(out Thickness borderWidth)
		{
			// False with a null out value when BorderWidth is missing.
			borderWidth = this.BorderWidth;
			return borderWidth != null;
		}

		public bool CornerRadiusDefined(out CornerRadius cornerRadius)
		{
			// Same null test as the border checks: a null CornerRadius returns false.
			cornerRadius = this.CornerRadius;
			return cornerRadius != null;
		}

		public bool HorizontalScrollBarDefined(out ScrollBarVisibility horizontalScrollBar)
		{
			// Returns true unconditionally, so callers always receive the stored
			// HorizontalScrollBar, even when it was never assigned.
			horizontalScrollBar = this.HorizontalScrollBar;
			return true;
		}

		public bool VerticalScrollBarDefined(out ScrollBarVisibility verticalScrollBar)
		{
			// Like the horizontal check, always returns true with whatever VerticalScrollBar
			// holds.
			verticalScrollBar = this.VerticalScrollBar;
			return true;
		}
	}
}
