using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Provides the definition type context for types derived from <see cref="Template"/>.
	/// </summary>
	internal class GroupTemplateTypeContextProvider : IProvideTypeContext
	{
		#region Internal constants
        
		/// <summary>
		/// The name of the variable to use to access the definition of the object that you want to test whether
		/// the template can be applied to.
		/// </summary>
		internal const string groupableItemVariableName = "GroupableItem";
		#endregion

		#region IProvideTypeContext implementation
   
		/// <summary>
		/// Returns the type context for the control containing this text.
		/// </summary>
		/// <returns>Type context for the control containing this text.</returns>
		/// <importance requirement="mlrq3.0_br_req_iqr_093">Must</importance>
		public ITypeContext GetTypeContext()
		{
			TypeContext typeContext = new TypeContext();
			// Expressions typed with this context can refer only to this single variable, typed as
			// an IGroupableRoleTextsItem.
			typeContext.VariableTypes.Add(groupableItemVariableName, typeof(IGroupableRoleTextsItem));                                                                    
			
			return typeContext; 
		}
		#endregion
	}
}
