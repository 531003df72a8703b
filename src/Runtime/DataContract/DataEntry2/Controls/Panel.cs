/*
 * Data contract for a bordered panel that holds one child control, with border width and colour, a
 * scroll bar setting and an update-panel flag. GetChild exposes the child through IBaseControl,
 * and the ...Defined methods tell a reader whether an optional border setting is present.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

	[DataContract(Namespace = DataEntry.DataNamespace201303)]
	public class Panel : ControlContainer, IPanelExplicit
	{
		[DataMember]
		public Thickness BorderWidth { get; set; }

		[DataMember]
		public ScrollBars ScrollBars { get; set; }

		[DataMember]
		public Color BorderColor { get; set; }

		[DataMember]
		public override ControlKind Kind
		{
			get { return ControlKind.Panel; }
			set {  }
		}

		[DataMember]
		public BaseControl Child { get; set; }

		public IBaseControl GetChild()
		{
			return Child;
		}

		[DataMember]
		public bool IsUpdatePanel { get; set; }

		/// <summary>
		/// Returns true only when BorderColor is non-null. The out value is filled either way, so a
		/// null colour comes back as null with false.
		/// </summary>
		public bool BorderColorDefined(out Color borderColor)
		{
			borderColor = BorderColor;
			return borderColor != null;
		}

		/// <summary>
		/// Same null test for the border width: an unset Thickness returns false and hands back
		/// null.
		/// </summary>
		public bool BorderWidthDefined(out Thickness borderWidth)
		{
			borderWidth = BorderWidth;
			return borderWidth != null;
		}
	}
}
