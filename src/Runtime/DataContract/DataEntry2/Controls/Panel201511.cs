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
using PritaNor.Blaise.Runtime.DataContract.Layout;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// This is a control that contains a child BaseControl
	/// </summary>
	[DataContract(Namespace = "http://www.survey-schema.example/dataentry/2015/11")]
	public class Panel201511 : ControlContainer201511, IPanelExplicit, IHasBorderWidth2, IHasBorderColor, IHasCornerRadius, IHasScrollBarVisibility
	{
		/// <summary>
		/// The one control this panel holds; it may be null, which Maximize allows for.
		/// </summary>
		[DataMember]
		public BaseControl201511 Child { get; set; }


		/// <summary>
		/// Exposes the child as IBaseControl for code that works with any panel version.
		/// </summary>
		public IBaseControl GetChild()
		{
			return Child;
		}

		/// <summary>
		/// Inherited from <see cref="IHasBorderWidth2"/>.
		/// </summary>
		[DataMember]
		public Thickness BorderWidth { get; set; }

		/// <summary>
		/// Inherited from <see cref="IHasBorderColor"/>.
		/// </summary>
		[DataMember]
		public Color BorderColor { get; set; }

		/// <summary>
		/// Inherited from <see cref="IHasCornerRadius"/>.
		/// </summary>
		[DataMember]
		public CornerRadius CornerRadius { get; set; }

		/// <summary>
		/// Scrolling is set per axis, and these two members are serialized.
		/// </summary>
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
		/// Fixed per type and not a data member, so it never comes from serialized data.
		/// </summary>
		public override ControlKind201511 Kind { get { return ControlKind201511.Panel; } }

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
		/// Get the effective Border color defined on this level
		/// </summary>
		public bool BorderColorDefined(out Color borderColor)
		{
			borderColor = this.BorderColor;
			// False only when the colour is null.
			return borderColor != null;
		}

		/// <summary>
		/// Get the effective Border width defined on this level
		/// </summary>
		/// <value>The border width.</value>
		public bool BorderWidthDefined(out Thickness borderWidth)
		{
			borderWidth = this.BorderWidth;
			// Null means no border width is set on this level.
			return borderWidth != null;
		}

		public bool CornerRadiusDefined(out CornerRadius cornerRadius)
		{
			cornerRadius = this.CornerRadius;
			// Null means no corner radius is set on this level.
			return cornerRadius != null;
		}

		public bool HorizontalScrollBarDefined(out ScrollBarVisibility horizontalScrollBar)
		{
			horizontalScrollBar = this.HorizontalScrollBar;
			// Always true; an unset bar reads as the enum default.
			return true;
		}

		public bool VerticalScrollBarDefined(out ScrollBarVisibility verticalScrollBar)
		{
			verticalScrollBar = this.VerticalScrollBar;
			// Always true; an unset bar reads as the enum default.
			return true;
		}
	}
}
