/*
 * Pairs a data field with its column position in a text file and lazily builds the list of special
 * answers that field allows. The list is computed on the first read of SpecialAnswers and then
 * cached. For a multi-mode prepared datamodel it gathers the allowed answers from each mode's
 * settings; otherwise it uses the definition's single settings.
 */
using PritaNor.Blaise.Data.DataStructure;
using System.Collections.Generic;
using DataModel = PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Data.TextFileUtils
{
    public class TextDataField : ITextDataField
    {
        IField _field;
        int _columnIndex;

        /// <summary>
        /// Null until SpecialAnswers is first read, then holds the cached list.
        /// </summary>
        IList<string> _specialAnswers;

        #region ITextDataField Members

        public TextDataField(IField field, int columnIndex)
        {
            _field = field;
            _columnIndex = columnIndex;
            _specialAnswers = null;
        }

        public IField Field
        {
            get { return _field; }
        }

        public int ColumnIndex
        {
            get { return _columnIndex; }
        }

        public IList<string> SpecialAnswers
        {
            get 
            {
                if (_specialAnswers == null)
                {
                    _specialAnswers = new List<string>();

                    DataModel.IPreparedDatamodel prepDMOwner = _field.Definition.MetaEntity as DataModel.IPreparedDatamodel;
                    // Multi-mode models keep special answer settings per mode, so each mode's
                    // collection is read. If the definition offers no per-mode settings, the list
                    // stays empty.
                    if (prepDMOwner != null && prepDMOwner.ModeBehaviour == DataModel.ModeBehaviour.MultiMode)
                    {
                        DataModel.IHasGetSpecialAnswerSettings GetSASettings = _field.Definition as PritaNor.Blaise.Meta.Runtime.IHasGetSpecialAnswerSettings;
                        if (GetSASettings != null)
                        {
                            foreach (DataModel.IMode mode in (prepDMOwner as DataModel.IMultiModePreparedDatamodel).Modes)
                            {
                                AddSpecialAnswers(GetSASettings.GetSpecialAnswerSettings(mode.Name));
                            }
                        }
                    }
                    else
                        AddSpecialAnswers(_field.Definition.SpecialAnswerSettings);
                }
                return _specialAnswers; 
            }
        }

        void AddSpecialAnswers(DataModel.ISpecialAnswerCollection coll)
        {
            // A null collection adds nothing, and only names that the collection marks as allowed
            // are kept.
            if (coll != null)
            {
                foreach (string saName in coll)
                {
                    if (coll.IsAllowed(saName))
                    {
                        _specialAnswers.Add(saName);
                    }
                }
            }
        }
        #endregion
    }
}
