/*
 * Result of a routing step, holding the name of the reached field and a language name that
 * internal code sets later.
 */
using System;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    internal class RouteResult : IRouteResult
    {
        private String _fieldName;
        private String _languageName;


        internal RouteResult(IRouteDataField field)
        {
            // A null field gives an empty FieldName, so callers never see null here.
            if (field != null)
                _fieldName = field.FullName;
            else
                _fieldName = string.Empty;
        }

        public String FieldName
        {
            get { return _fieldName; }
        }

        public String LanguageName
        {
            get { return _languageName; }
            internal set { _languageName = value; }
        }
    }
}
