/*
 * Read-only adapter that shows a data field as an involved field of a rules-engine error. Its full
 * name, required flag and visited flag are read from the field on each access.
 */
using System;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Runtime.RulesEngine;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    internal class InvolvedField : RulesEngine.IInvolvedField
    {
        private IDataField _field;

        internal InvolvedField(IDataField field)
        {
            _field = field;
        }
        #region IInvolvedField Members

        public String Name
        {
            get { return _field.FullName; }
        }

        public Boolean IsRequired
        {
            get { return _field.IsRequired; }
        }

        public Boolean IsVisited
        {
            get { return _field.IsVisited; }
        }
        #endregion
    }
}
