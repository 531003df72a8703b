/*
 * Wraps an ISetType for a datamodel view: cardinality, validation, key text and special answer
 * settings are read from the wrapped type, while TypeStructure and DataType are fixed to Set here.
 * The wrapped type and the view are handed to the ComposedTypeView base, and the SetType property
 * reads it back from there.
 */
using System;
using PritaNor.Blaise.Meta.ValueTypes;
using SI = PritaNor.Blaise.Instrument.Settings;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Datamodel view that forwards every member to the wrapped set type.
    /// </summary>
    internal class SetTypeView : ComposedTypeView, ISetType
    {
        internal SetTypeView(ISetType setType, PreparedDatamodelView datamodelView)
            : base(setType, datamodelView) { }

        /// <summary>
        /// The "as" cast yields null when the composed type is not an ISetType, and the forwarding
        /// members below would then throw.
        /// </summary>
        internal ISetType SetType
        { get { return ComposedType as ISetType; } }

        #region ISetType Members

        #region IValueType<int[]> Members

        #region ISetTypeView Members

        /// <summary>
        /// Returned as a constant rather than read from the wrapped type.
        /// </summary>
        public override TypeStructure TypeStructure
        {
            get { return TypeStructure.Set; }
        }

        public Nullable<int> Cardinality
        {
            get { return SetType.Cardinality; }
        }

        #endregion

        public bool IsValid(int[] value)
        {
            return SetType.IsValid(value);
        }

        public string ToKeyValue(int[] value)
        {
            return SetType.ToKeyValue(value);
        }

        public DataType DataType
        {
            get { return DataType.Set; }
        }

        #endregion

        #region IHasSpecialAnswerSettingDefinitions Members
		
        public ISpecialAnswerSettingCollection SpecialAnswerSettings
        {
            get { return SetType.SpecialAnswerSettings; }
        }

        public string SpecialAnswerSetName
        {
            get { return SetType.SpecialAnswerSetName; }
        }

        public ISpecialAnswerSettingDefinitionCollection SpecialAnswerSettingDefinitions
        {
            get { return SetType.SpecialAnswerSettingDefinitions; }
        }

        #endregion

        #endregion

        /// <summary>
        /// Adds Cardinality after the base data, in the same order as SetType.
        /// </summary>
        public override void UpdateChecksum(Checksum checksum, ChecksumKind kind,
            bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            base.UpdateChecksum(checksum, kind, isInsideWrappedType, hasSpecialAnswers);

            // A null cardinality adds nothing, so the checksum then matches what the base call
            // alone produced.
            if (Cardinality.HasValue)
                checksum.Next((uint)Cardinality.Value);
        }

    }
}
