using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// expression reference of <see cref="DataKind.ServerVariables"/>
	/// </summary>
	public class ServerVariablesExpressionReference : ExpressionReference
	{
		/// <summary>
		/// This reference carries only the ServerVariables data kind and no definition kind.
		/// </summary>
		public ServerVariablesExpressionReference()
			: base(DataKind.ServerVariables)
		{
		}
	}
}
