using System;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	/// <summary>
	/// Local name expression views: including views for array members and atomic name expressions
	/// </summary>
	internal abstract class LocalNameExpressionView : NameExpressionView, ILocalNameExpression
	{
		#region Constructor
		/// <summary>
		/// Initializes a new local name expression view.
		/// </summary>
		/// <param name="localName">The local name expression</param>
		/// <param name="datamodelView">The dataview</param>
		/// <param name="scope">The scope of the expression</param>
		internal LocalNameExpressionView(LocalNameExpression localName, PreparedDatamodelView datamodelView, IObjectScope scope)
			:base(localName,datamodelView, scope)
		{
		}
		#endregion Constructor

        #region Factory creation
        /// <summary>
        /// Creates a new view for a local name expression
        /// </summary>
        /// <param name="localName">The local name expression</param>
        /// <param name="datamodelView">The dataview</param>
		/// <param name="scope">The scope of the expression</param>
		internal static LocalNameExpressionView Create(LocalNameExpression localName, PreparedDatamodelView datamodelView, IObjectScope scope)
        {
          // Only atomic and array member names have local views. Any other structure throws.
          switch (localName.NameStructure)
          {
            case NameStructure.Atomic:
			  return new AtomicNameExpressionView(localName as AtomicNameExpression, datamodelView, scope);
            case NameStructure.ArrayMember:
              return new ArrayMemberExpressionView(localName as ArrayMemberExpression, datamodelView, scope);
            default:
              throw new ArgumentException("Unexpected localName");
          }
        }
        #endregion factory creation

	}
}
