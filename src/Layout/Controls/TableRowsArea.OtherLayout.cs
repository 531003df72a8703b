/*
 * Declares the TableRowsArea multi-placeholder, reported as ControlKind.TableRowsArea.
 */
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
	public class TableRowsArea : MultiPlaceholder
	{
		public override ControlKind Kind { get { return ControlKind.TableRowsArea; } }
	}
}
