/*
 * Wraps a set type, forwarding cardinality, data type, validation and key formatting to the
 * original. It supplies the original's own special-answer settings to WrappedComposedType for
 * merging. Its settings definitions combine the wrapper's keyed set with the original's
 * definitions, built once and cached.
 */
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class WrappedSetType : WrappedComposedType, ISetType
	{
		private SpecialAnswerSettingDefinitionCollection _specialAnswerSettingDefinitions;


		internal WrappedSetType(ISetType original, ISpecialAnswerSettingCollection firstSettings, IBaseTypeName typeName, IBasePreparedMetaEntity entity, string specialAnswerSetId):
			base(original, firstSettings, typeName, entity, specialAnswerSetId)
		{
		}


        /// <summary>
        /// Read from the base constructor; see WrappedComposedType.OriginalSettings.
        /// </summary>
        protected override ISpecialAnswerSettingCollection OriginalSettings { get { return OriginalSetType.SpecialAnswerSettings; } }


		private ISetType OriginalSetType { get { return Original as ISetType; } }


		#region ISetType Members


		public int? Cardinality { get { return OriginalSetType.Cardinality; } }


		public bool IsValid(int[] value)
		{
			return OriginalSetType.IsValid(value);
		}


		public DataType DataType { get { return OriginalSetType.DataType; } }


		public string ToKeyValue(int[] value)
		{
			return OriginalSetType.ToKeyValue(value);
		}

		#endregion

		#region IHasSpecialAnswerSettingDefinitions Members


		/// <summary>
		/// Built on first use and cached. Later changes to the settings or the dictionary are not
		/// reflected. The wrapper's own definition, if relevant, comes before the original's
		/// definitions.
		/// </summary>
		public ISpecialAnswerSettingDefinitionCollection SpecialAnswerSettingDefinitions
		{
			get
			{
				if (_specialAnswerSettingDefinitions == null)
				{
					SpecialAnswerSettingDefinitionCollection settings = new SpecialAnswerSettingDefinitionCollection();
					if (SpecialAnswerSettingDefinition.IsRelevant(this.SpecialAnswerSetName, SpecialAnswerSettings))
					{
						SpecialAnswerSettingDefinition def = new SpecialAnswerSettingDefinition(SpecialAnswerSetName, SpecialAnswerSettings as SpecialAnswerSettingCollection);
						settings.Add(def);
					}
					if (OriginalSetType != null)
						settings.Add(OriginalSetType.SpecialAnswerSettingDefinitions);
					_specialAnswerSettingDefinitions = settings;
				}
				return _specialAnswerSettingDefinitions;
			}
		}

		#endregion
	}
	
}
