/*
 * Supplies field information for a member of a collection expression. Name and BlaiseType come
 * from the member itself. Role texts, special answers, field kind, tag and owner are read from the
 * field information of the collection expression the member belongs to.
 */
namespace PritaNor.Blaise.Meta.Model
{
	using PritaNor.Blaise.Meta.Identification;

	using PritaNor.Blaise.Shared.Util;
	using PritaNor.Blaise.Shared.Resources.Exceptions;
	using PritaNor.Blaise.Meta.ValueTypes;
	using PritaNor.Blaise.Shared.Resources;


	/// <exclude />
	internal class CollectionMemberFieldInformation : IBaseFieldInformation
	{		
		CollectionMember _collectionMember;

		internal CollectionMemberFieldInformation(CollectionMember collectionMember)
		{
			_collectionMember = collectionMember;
		}

		/// <summary>
		/// Casts the member's collection directly to IHasFieldInformation; a collection that does
		/// not implement it throws InvalidCastException.
		/// </summary>
		internal IBaseFieldInformation collectionInfo
		{
			get { return ((IHasFieldInformation)_collectionMember.Collection).FieldInformation; }
		}


		#region IBaseFieldInformation Members

		public IBlaiseType BlaiseType
		{
			get { return _collectionMember.BlaiseType; }
		}

		public IRoleTextsCollection RoleTextsCollection
		{
			// Role texts exist only on IFieldInformation, so the collection's information is
			// as-cast to that interface before the property is read.
			get { return (collectionInfo as IFieldInformation).RoleTextsCollection; }
		}

		public ISpecialAnswerSettingCollection SpecialAnswerSettings
		{
			get { return collectionInfo.SpecialAnswerSettings; }
		}

		public FieldKind FieldKind
		{
			get { return collectionInfo.FieldKind; }
		}

		public string Tag
		{
			get	{ return collectionInfo.Tag; }
		}


		public string Name
		{
			get	{ return _collectionMember.ToString(); }
		}

		public IBaseNameScope DefinitionOwner
		{
			get { return collectionInfo.DefinitionOwner; }		
		}


		#endregion
	}


}
