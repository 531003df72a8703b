/*
 * Presents an enumeration type through a prepared datamodel view. Most members forward to the
 * wrapped type, while MetaEntity is the view and the text type follows the view's current mode.
 * The categories are wrapped lazily, once, in a category collection view bound to the same
 * datamodel view. Checksum updates go straight to the wrapped type when it supports them.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class EnumerationTypeView : IEnumerationType, IUpdateChecksum
	{
		#region private fields

		private IMultiModeEnumerationType _enumerationType;
		private PreparedDatamodelView _datamodelView;
		private CategoryCollectionView _categoriesView = null;

		#endregion

		#region Constructor

		internal EnumerationTypeView(IMultiModeEnumerationType enumerationType, PreparedDatamodelView datamodelView)
		{
			this._enumerationType = enumerationType;
			this._datamodelView = datamodelView;
		}

		#endregion

		#region Implementation of IEnumerationType

		public ICategoryCollection Categories
		{
			get
			{
				if (this._categoriesView == null)
				{
                    // Built on first access and cached. If Categories is not a CategoryCollection,
                    // the cast yields null, and that null is passed to the category view.
                    this._categoriesView = new CategoryCollectionView(this._enumerationType.Categories as CategoryCollection, this._datamodelView);
				}
				return this._categoriesView;
			}
		}

		public EnumTextType TextType
		{
			get
			{
				// The mode name is read on every call, not cached, so a change of mode in the view
				// shows up at once. Modes without their own entry get the default text type.
				return this._enumerationType.GetTextType(this._datamodelView.Mode.Name);
			}
		}
		#endregion

		#region IApiMetaEntity Members

		public int KeyLength
		{
			get
			{
				return this._enumerationType.KeyLength;
			}
		}

		public bool IsValid(int value)
		{
            return this._enumerationType.IsValid(value);
		}

		public string ToKeyValue(int value)
		{
            return this._enumerationType.ToKeyValue(value);
		}
		#endregion				

		#region Implementation of IValueType

		public DataType DataType
		{
			get
			{
				return this._enumerationType.DataType;
			}
		}

		public ISpecialAnswerSettingCollection SpecialAnswerSettings
		{
			get
			{
				return this._enumerationType.SpecialAnswerSettings;
			}
		}

		public string SpecialAnswerSetName
		{
			get
			{
				return this._enumerationType.SpecialAnswerSetName;
			}
		}

		#endregion

		#region Implementation of IBaseType

		public TypeStructure TypeStructure
		{
			get
			{
                return this._enumerationType.TypeStructure;
			}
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

		#region Implementation of ISpecialAnswerSetting

		public ISpecialAnswerSettingDefinitionCollection SpecialAnswerSettingDefinitions
		{
			get
			{
				return this._enumerationType.SpecialAnswerSettingDefinitions;
			}
		}

		#endregion

		#region Implementation of IUpdateChecksum

		public void UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
		{
            // A wrapped type that does not implement IUpdateChecksum leaves the checksum
            // unchanged.
            var update = this._enumerationType as IUpdateChecksum;
            if (update != null)
            {
                update.UpdateChecksum(checksum, kind, isInsideWrappedType, hasSpecialAnswers);
            }
		}

		#endregion
	}
}
