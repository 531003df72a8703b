using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderDefinition;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Refers to a group by an <see cref="ObjectDefinitionKind"/> and an expression.
	/// </summary>
	/// <unittest>LayoutUITest.GroupExpressionReference.Constructor</unittest>
	public abstract class GroupExpressionReference : DefinitionExpressionReference
	{             
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see langword="class"/>.
		/// </summary>
		/// <param name="kind">Definition kind.</param>
		/// <importance requirement="mlrq3.0_br_req_iqr_026">Must</importance> 
		protected GroupExpressionReference(ObjectDefinitionKind kind)
			: base(kind)
		{                        
		}
		#endregion Constructors

		/// <summary>
		/// Gets or the object reference from the specified definition of type <see cref="ObjectDefinition"/>.
		/// </summary>
		/// <param name="definition"><see cref="ObjectDefinition"/>.</param>
		/// <unittest>LayoutUITest.GroupReference.GetObjectReference</unittest>
		protected override ObjectReference GetObjectReference(ObjectDefinition definition)
		{
			// The cast assumes the definition is a GroupDefinition; another kind yields null and
			// the Name access throws.
			return new GroupReference { GroupName = (definition as GroupDefinition).Name };
		}

		#region Properties      
        
		/// <summary>
		/// Gets the name.
		/// </summary>
		public override string Name
		{
			// The reference is named after its definition kind, such as Section or Block.
			get { return Enum.GetName(typeof(ObjectDefinitionKind), this.DefinitionKind);}
		}
		#endregion Properties   
	}
}
