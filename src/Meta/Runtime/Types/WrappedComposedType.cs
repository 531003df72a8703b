/*
 * Wraps a composed type so one use of it can carry its own special-answer settings and, for
 * external or library types, a qualified member type name. Settings are either looked up later by
 * a set key in the prepared datamodel's dictionary, or held directly. They are held as given when
 * the original belongs to a BasePreparedDatamodel, and are otherwise merged with OriginalSettings.
 * All other type facts are read from the original. WrappedSetType overrides OriginalSettings and
 * adds the set members.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class WrappedComposedType : IComposedType, IUpdateChecksum
	{
		private SpecialAnswerSettingCollection _settings;
		private IComposedType _original;
		private IBaseTypeName _typeName;
		private IBasePreparedMetaEntity _entity;
		private string _settingsKey;


		/// <summary>
		/// Called from the constructor, so an override runs before the derived constructor body. It
		/// may only use Original, which is assigned first.
		/// </summary>
		protected virtual ISpecialAnswerSettingCollection OriginalSettings { get { return null; } }


		internal WrappedComposedType(IComposedType original, ISpecialAnswerSettingCollection firstSettings, IBaseTypeName typeName, IBasePreparedMetaEntity entity, string specialAnswerSetId)
		{
			// Must be assigned before OriginalSettings is read below.
			_original = original;
			// Other type names are dropped, leaving _typeName null so MemberType returns the
			// original member type unchanged.
			if (typeName is IExternalTypeName || typeName is ILibraryTypeName)
				_typeName = typeName;
			_entity = entity;
			var datamodel = original.MetaEntity as BasePreparedDatamodel;
			// With a key, no settings are stored here; SpecialAnswerSettings and UpdateChecksum
			// look them up by key later.
			if (specialAnswerSetId != null)
				_settingsKey = specialAnswerSetId;
			else if (datamodel != null)
				_settings = firstSettings as SpecialAnswerSettingCollection;
			else
			{
				var settings = new SpecialAnswerSettingCollection();
				settings.Init(firstSettings, OriginalSettings);
				_settings = settings;
			}
		}


		protected IComposedType Original { get { return _original; } }


		protected IBaseTypeName TypeName { get { return _typeName; } }


		/// <summary>
		/// Qualifies a user-defined member type with the wrapper's type name. An external name
		/// gives an ExternalTypeName carrying its datamodel name, and a library name gives a
		/// LibraryTypeName carrying its library and the member's name and structure. Anything else
		/// returns the original member type.
		/// </summary>
		public virtual IBaseTypeName MemberType
		{
			get
			{
				IBaseTypeName result = _original.MemberType;
				if (_typeName != null)
				{
					IUserTypeName memberName = result as IUserTypeName;
					if (memberName != null)
					{
						if (_typeName is IExternalTypeName)
							return new ExternalTypeName
							{
								DatamodelName = (_typeName as IExternalTypeName).DatamodelName,
								TypeName = memberName
							};
						else
						{
							ILibraryTypeName typeName = _typeName as ILibraryTypeName;
							if (typeName != null)
								return new LibraryTypeName(result.TypeStructure)
								{
									Library = typeName.Library,
									Name = memberName.Name
								};
						}
					}
				}
				return result;
			}
		}


		public TypeStructure TypeStructure { get { return _original.TypeStructure; } }


		public IBasePreparedMetaEntity MetaEntity
		{
			get { return _entity; }
			// The value is stored with an as-cast, so an entity that is not a PreparedMetaEntity
			// is stored as null.
			set { _entity = value as PreparedMetaEntity; }
		}


		private bool IsInsideDatamodel { get { return this.MetaEntity != null && this.MetaEntity.EntityStructure == EntityStructure.Datamodel; } }

		/// <summary>
		/// A keyed wrapper outside a prepared datamodel returns _settings, which the constructor
		/// left null.
		/// </summary>
		public ISpecialAnswerSettingCollection SpecialAnswerSettings
		{
			get
			{
				// Inside a prepared datamodel keyed settings come from its shared dictionary by key,
				// not from _settings.
				if (_settingsKey != null && IsInsideDatamodel && this.MetaEntity as PreparedDatamodel != null)
				{
					return (this.MetaEntity as PreparedDatamodel).SpecialAnswerDictionary.GetSettings(_settingsKey);
				}
				else
				{
					return _settings;
				}
			}
		}


		#region IUpdateChecksum Members

		/// <summary>
		/// The original goes first with isInsideWrappedType set to true. The wrapper's settings
		/// come from the given dictionary when both it and a key exist, and from
		/// SpecialAnswerSettings otherwise. Null settings add nothing.
		/// </summary>
		void IUpdateChecksum.UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
		{
			(_original as IUpdateChecksum).UpdateChecksum(checksum, kind, true, hasSpecialAnswers);

			SpecialAnswerSettingCollection settings = null;
			if (hasSpecialAnswers != null && _settingsKey != null)
			{
				settings = hasSpecialAnswers.SpecialAnswerDictionary.GetSettings(_settingsKey) as SpecialAnswerSettingCollection;
			}
			else
			{
				settings = SpecialAnswerSettings as SpecialAnswerSettingCollection;
			}
			if (settings != null)
				settings.UpdateChecksum(checksum, kind);

		}

		#endregion


		#region IComposedType Members

		/// <summary>
		/// Null when the wrapper was built without a special-answer set key.
		/// </summary>
		public string SpecialAnswerSetName { get { return _settingsKey; } }

		#endregion
	}
	
}
