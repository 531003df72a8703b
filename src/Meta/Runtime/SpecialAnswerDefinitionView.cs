/*
 * Read-only view of a special answer definition as seen from one mode's datamodel view. Name and
 * Key come from the shared definition. Role texts are chosen by the view's mode, and MetaEntity is
 * the datamodel view rather than the shared model.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Meta.Runtime
{
    internal class SpecialAnswerDefinitionView : ISpecialAnswerDefinition, Shared.Collections.IIdentifiableObject
    {
        #region Private fields

        private SpecialAnswerDefinition _definition;
        private PreparedDatamodelView _datamodelView;

        #endregion


        internal SpecialAnswerDefinitionView(SpecialAnswerDefinition definition, PreparedDatamodelView datamodelView)
        {
            _definition = definition;
            _datamodelView = datamodelView;
        }

        #region ISpecialAnswerDefinition Members

        public string Name
        {
            get { return _definition.Name; }
        }

        public ISimpleRoleTextsCollection RoleTexts
        {
            get 
            {
                // Looks up mode texts by the view's mode name: if the definition has an entry for
                // that mode, its texts are returned; if not (IndexOf is negative), the plain role
                // texts are used.
                int modeIx = _definition.ModeRoleTexts.IndexOf(_datamodelView.Mode.Name);
                if (modeIx >= 0)
                {
                    return (_definition.ModeRoleTexts[modeIx]).RoleTexts;
                }
                else
                {
                    return _definition.RoleTexts;
                }
            }
        }

        public IBasePreparedMetaEntity MetaEntity
        {
            // Returns the mode view, so callers resolve against that mode and not against the
            // multi-mode datamodel.
            get { return _datamodelView; }
        }

        public string Key
        {
            get { return Name; }
        }

        public void SetKey(string value)
        {
            // The key always follows the definition's Name and cannot be set through the view.
            throw new NotImplementedException();
        }

        #endregion
    }
}
