/*
 * Base wrapper for simple value types. It gives one use of a type its own special-answer settings
 * and forwards data type, structure and meta entity to the original. The settings are either a key
 * into the prepared datamodel's special-answer dictionary or a collection held directly. The
 * directly held collection is the given settings as they are, or a merge with the original's
 * settings when the original is not in a prepared datamodel. Create picks the typed wrapper from
 * the original's structure, and the checksum adds keyed settings after the original's.
 */
using System;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class WrappedValueType : IValueType, IUpdateChecksum
	{
		private SpecialAnswerSettingCollection _settings;
		private IValueType _original;
		private string _settingsKey;
		private SpecialAnswerSettingDefinitionCollection _specialAnswerSettingDefinitions;


		internal WrappedValueType(IValueType original, ISpecialAnswerSettingCollection firstSettings, string specialAnswerSetId)
		{
			_original = original;
			// With a key, _settings stays null here unless the merge below replaces it.
			if (specialAnswerSetId != null)
				_settingsKey = specialAnswerSetId;
			else
				_settings = firstSettings as SpecialAnswerSettingCollection;
			// Runs whether or not a key was given, so outside a prepared datamodel the wrapper
			// holds both the key and merged settings.
			if (!(original.MetaEntity is BasePreparedDatamodel))
			{
				var settings = new SpecialAnswerSettingCollection();
				settings.Init(firstSettings, original.SpecialAnswerSettings);
				_settings = settings;
			}
		}


		protected IValueType Original { get { return _original; } }


		#region IValueType Members

		public DataType DataType { get { return _original.DataType; } }

		private bool IsInsideDatamodel { get { return this.MetaEntity != null && this.MetaEntity.EntityStructure == EntityStructure.Datamodel; } }

		/// <summary>
		/// Keyed settings are read from the dictionary only when the original's entity is a
		/// PreparedDatamodel; otherwise the directly held collection, possibly null, is returned.
		/// </summary>
		public ISpecialAnswerSettingCollection SpecialAnswerSettings
		{
			get
			{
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

		#endregion

		#region IBaseType Members

		public TypeStructure TypeStructure { get { return _original.TypeStructure; } }


		/// <summary>
		/// Taken from the original, so IsInsideDatamodel and the dictionary lookup depend on where
		/// the original lives.
		/// </summary>
		public IBasePreparedMetaEntity MetaEntity { get { return _original.MetaEntity; } }


		#endregion

		/// <summary>
		/// Dispatches on the original's TypeStructure and casts it to the matching interface. Any
		/// structure not listed, including composed structures, throws ArgumentException.
		/// </summary>
		internal static IValueType Create(IValueType original, ISpecialAnswerSettingCollection firstSettings, string specialAnswerSetId)
		{
			switch (original.TypeStructure)
			{
				case TypeStructure.Classification:
					return new WrappedClassificationType(original as IClassificationType, firstSettings, specialAnswerSetId);
				case TypeStructure.Date:
					return new WrappedDateType(original as IDateType, firstSettings, specialAnswerSetId);
				case TypeStructure.Enumeration:
					return new WrappedEnumerationType(original as IEnumerationType, firstSettings, specialAnswerSetId);
				case TypeStructure.Integer:
					return new WrappedIntegerType(original as IIntegerType, firstSettings, specialAnswerSetId);
				case TypeStructure.Real:
					return new WrappedRealType(original as IRealType, firstSettings, specialAnswerSetId);
				case TypeStructure.String:
					return new WrappedStringType(original as IStringType, firstSettings, specialAnswerSetId);
				case TypeStructure.Time:
					return new WrappedTimeType(original as ITimeType, firstSettings, specialAnswerSetId);
				default:
					throw new ArgumentException("unexpected original type in WrappedValueType.Create");
			}
		}


		#region IUpdateChecksum Members

		/// <summary>
		/// The original goes first with isInsideWrappedType set to true. After it, only keyed
		/// settings found through the given dictionary are added. Unlike WrappedComposedType, there
		/// is no fallback to SpecialAnswerSettings, so an unkeyed wrapper adds nothing beyond the
		/// original's checksum.
		/// </summary>
		void IUpdateChecksum.UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
		{
			(_original as IUpdateChecksum).UpdateChecksum(checksum, kind, true, hasSpecialAnswers);
			if (hasSpecialAnswers != null && _settingsKey != null)
			{
				SpecialAnswerSettingCollection settings = hasSpecialAnswers.SpecialAnswerDictionary.GetSettings(_settingsKey) as SpecialAnswerSettingCollection;
				if (settings != null)
			    settings.UpdateChecksum(checksum, kind);
			}
		}

		#endregion

		#region IHasSpecialAnswerType Members

		public string SpecialAnswerSetName { get { return _settingsKey; } }

		#endregion

		#region IHasSpecialAnswerSettingDefinitions Members

		/// <summary>
		/// Built on first use from the key and the directly held _settings, not from the
		/// SpecialAnswerSettings lookup, and then cached. The wrapper's own definition, if
		/// relevant, comes before the original's.
		/// </summary>
		public ISpecialAnswerSettingDefinitionCollection SpecialAnswerSettingDefinitions
		{
			get
			{
				if (_specialAnswerSettingDefinitions == null)
				{
					SpecialAnswerSettingDefinitionCollection settings = new SpecialAnswerSettingDefinitionCollection();
					if (SpecialAnswerSettingDefinition.IsRelevant(this._settingsKey, _settings))
					{
						SpecialAnswerSettingDefinition def = new SpecialAnswerSettingDefinition(this._settingsKey, _settings);
						settings.Add(def);
					}
					if (Original != null)
						settings.Add(Original.SpecialAnswerSettingDefinitions);
					_specialAnswerSettingDefinitions = settings;
				}
				return _specialAnswerSettingDefinitions;
			}
		}

		#endregion
	}
}
