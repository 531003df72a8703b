/*
 * Presents a composed type through a prepared datamodel view. The member type comes from the
 * wrapped composed type, while MetaEntity is the datamodel view, so local member types resolve in
 * the view's context. The checksum update follows the same name-or-resolved-type choice as
 * ComposedType, but it first adds the type structure for the Data and Rules kinds.
 */
using System;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal abstract class ComposedTypeView: IComposedType, IUpdateChecksum
	{
		private IComposedType _composedType;
		private PreparedDatamodelView _datamodelView;

		#region Implementation of IComposedType

		public IBaseTypeName MemberType
		{
			get
			{
				return this._composedType.MemberType;
			}
		}

		#endregion

		#region Implementation of IBaseType

		public abstract TypeStructure TypeStructure
		{
			get;
		}

		#endregion

		#region Implementation of IMetaEntityItem

		public IBasePreparedMetaEntity MetaEntity
		{
			get
			{
				return this._datamodelView;
			}
		}
			
		#endregion

		#region IUpdateChecksum Members

		public virtual void UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
		{
			if (kind == ChecksumKind.Data || 
				kind == ChecksumKind.Rules)
			{
				checksum.Next((UInt32)this.TypeStructure);
			}

			// The member type is taken as a BaseTypeName for the locality test and for the
			// name-based checksum.
			BaseTypeName typeName = this.MemberType as BaseTypeName;
			if (PritaNor.Blaise.Meta.Runtime.Types.ComposedType.IsLibraryChecksum(kind) || !typeName.IsLocalTypeName(this.MetaEntity))
			{
				typeName.UpdateChecksum(checksum, kind, hasSpecialAnswers);
			}
			else
			{
				// The lookup goes through the datamodel view. A local member type is therefore
				// resolved there, not in the wrapped type's own meta entity.
				var update = this.MetaEntity.GetType(this.MemberType) as IUpdateChecksum;
			    if (update != null)
			    {
			        update.UpdateChecksum(checksum, kind, false, hasSpecialAnswers);
			    }
			}
		}
		#endregion

		#region Constructor

		internal ComposedTypeView(IComposedType composedType, PreparedDatamodelView datamodelView)
		{
			this._composedType = composedType;
			this._datamodelView = datamodelView;
		}
		#endregion

		protected IComposedType ComposedType
		{
			get
			{
				return this._composedType;
			}
		}
	}
}
