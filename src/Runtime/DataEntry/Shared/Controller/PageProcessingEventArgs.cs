/*
 * Event arguments that give page processing handlers the computable property definitions, local
 * rules and shortcut definitions. These are the same three values DataEntryState holds as settable
 * properties, but here they are fixed at construction and exposed read-only.
 */
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class PageProcessingEventArgs : EventArgs
    {
        private IList<IComputablePropertyDefinition> _propertyDefinitions;
        private IRulesContainer _localRules;
        private IShortcutsContainer _shortcutDefinitions;

        /// <summary>
        /// The references are stored as given, with no null checks and no copy made here. A handler
        /// that edits the PropertyDefinitions list therefore edits the list passed to this
        /// constructor.
        /// </summary>
        internal PageProcessingEventArgs(IList<IComputablePropertyDefinition> propertyDefinitions, IRulesContainer localRules, IShortcutsContainer shortcutDefinitions)
        {
            _propertyDefinitions = propertyDefinitions;
            _localRules = localRules;
            _shortcutDefinitions = shortcutDefinitions;
        }

        public IRulesContainer LocalRules
        {
            get { return _localRules; }
        }

        public IList<IComputablePropertyDefinition> PropertyDefinitions
        {
            get { return _propertyDefinitions; }
        }

        public IShortcutsContainer ShortcutDefinitions
        {
            get { return _shortcutDefinitions; }
        }
    }
}
