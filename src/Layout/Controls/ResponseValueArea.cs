/*
 * Placeholder control that reports its kind as a response value area.
 */
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Controls
{
	public class ResponseValueArea : Placeholder
	{
		public override ControlKind Kind
		{
			get { return ControlKind.ResponseValueArea; }
		}
	}
}
