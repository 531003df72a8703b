using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;


namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// The root of a structural model object graph.
    /// </summary>
    public class Datamodel : IDataObject, IText, IHasRoleTexts
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Datamodel"/> class.
        /// </summary>
        internal Datamodel(RenderState renderState)
        {
            // Text and the info lists are read through this render state on every access.
            _renderState = renderState;
            // Role keys are compared ordinal and case-insensitive.
            _roleTexts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            _functions = new List<FunctionDefinition>();
        }

        /// <summary>
        /// Gets the text for the Datamodel
        /// </summary>
        public string Text
        {
            // The title comes from the render state, not from the role texts.
            get { return _renderState.InstrumentTitle; }
        }

        /// <summary>
        /// Gets the text collection of the object.
        /// </summary>
        [DisallowInExpression]
        public Dictionary<string, string> RoleTexts
        {
            get
            {
                return _roleTexts;
            }
        }

        /// <summary>
        /// Gets the text for role.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <returns>The role text if it exists; string.Empty otherwise.</returns>
        [AllowInExpression]
        public string GetRoleText(string role)
        {
            string result = String.Empty;
            // A null or empty role returns String.Empty without a lookup.
            if (!String.IsNullOrEmpty(role) && this.RoleTexts.ContainsKey(role))
                result = this.RoleTexts[role];
            return result;
        }

        /// <summary>
        /// Returns a value indicating whether role text exists.
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        [AllowInExpression]
        public bool RoleTextExists(string role)
        {
            return (!String.IsNullOrEmpty(role) && this.RoleTexts.ContainsKey(role));
        }

        /// <summary>
        /// The shortcut to state with the manipulated values.
        /// </summary>

        private LayoutModelState State
        {
            get
            {
                // Parallels, Languages, LayoutSetGroups and DataEntrySettings are all read through
                // here on each access. They reflect the current layout model state.
                return _renderState.LayoutModelState;
            }
        }

        /// <summary>
        /// The defined parallels.
        /// </summary>
        /// <remarks>
        /// When no parallels are defined, the collection will be empty;
        /// </remarks>

        public List<ParallelInfo> Parallels
        {
            get { return State.ParallelInfo ; }
        }

        /// <summary>
        /// The defined languages.
        /// </summary>
        /// <remarks>
        /// When no languages are defined, the collection will be empty;
        /// </remarks>

        public List<LanguageInfo> Languages
        {
            get { return State.LanguageInfo ; }
        }

        /// <summary>
        /// The defined layoutsetgroups.
        /// </summary>
        /// <remarks>
        /// When no layoutsetgroups are defined, the collection will be empty;
        /// </remarks>

        public List<LayoutSetGroupInfo> LayoutSetGroups
        {
            get { return State.LayoutSetGroupInfo; }
        }

        /// <summary>
        /// The defined DataEntrySettings.
        /// </summary>
        /// <remarks>
        /// When no DataEntrySettings are defined, the collection will be empty;
        /// </remarks>

        public List<DataEntrySettingsInfo> DataEntrySettings
        {
            get { return State.DataEntrySettingsInfo; }
        }

        /// <summary>
        /// Gets the structure kind.
        /// </summary>
        [DisallowInExpression]
        public DataKind Kind
        {
            get { return DataKind.Datamodel; }
        }

        /// <summary>
        /// The list is created empty in the constructor and exposed directly, so callers add to it
        /// and it is never null.
        /// </summary>
        public List<FunctionDefinition> Functions
        {
            get
            {
                return _functions;
            }
        }

        #region DataMembers

        private RenderState _renderState;

        /// <summary>
        /// The roletexts of the instruments
        /// </summary>
        private Dictionary<string, string> _roleTexts;

        /// <summary>
        /// The functions of the instruments
        /// </summary>
        private List<FunctionDefinition> _functions;

        #endregion
    }
}
