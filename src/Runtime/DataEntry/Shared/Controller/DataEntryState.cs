/*
 * Bundles the state of one data entry step: the root control, an Update flag, and the computable
 * property definitions, local rules and shortcut definitions. These last three are the same values
 * PageProcessingEventArgs exposes read-only. Every member is a settable property with no checks.
 */
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Layout.Controls.Common;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Layout.RenderInformation;
using static PritaNor.Blaise.Constants.WebDataEntryClients;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class DataEntryState
    {
        public IBaseControl Control { get; set; }
        /// <summary>
        /// Nothing in this class reads or sets Update; its value depends entirely on the code that
        /// fills the state.
        /// </summary>
        public bool Update { get; set; }
        public IList<IComputablePropertyDefinition> PropertyDefinitions { get; set; }
        public IRulesContainer LocalRules { get; set; }
        public IShortcutsContainer ShortcutDefinitions { get; set; }
    }
}
