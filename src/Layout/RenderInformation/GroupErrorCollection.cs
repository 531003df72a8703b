/*
 * Gathers the error collections of a route item collection's children into one flat list when it
 * is constructed. A nested group contributes its own GroupErrorCollection, built recursively with
 * the same flag, when group errors are included. A data field contributes only when its origin is
 * the route. Each child's change notification is forwarded as a FirstRelevant change.
 * GetFirstRelevant asks the children in list order and returns the first error found. The list is
 * built once, so items added to the route items afterwards are not included.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    public class GroupErrorCollection : ErrorCollectionBase
    {
        private RouteItemCollection _routeItems;
        private bool _includeGroupErrors;
        private List<ErrorCollectionBase> _errors;
        /// <summary>
        /// -1 means no relevant position is tracked; while it holds, every child change is
        /// forwarded.
        /// </summary>
        private int _relevantIndex = -1;

        public GroupErrorCollection(RouteItemCollection routeItems, bool includeGroupErrors = true)
        {
            _routeItems = routeItems;
            _includeGroupErrors = includeGroupErrors;

            _errors = new List<ErrorCollectionBase>();

            // Counts only children actually added, so Index is the position in _errors. For
            // example, with [route field A, group B, non-route field C] and group errors included,
            // A gets 0, B gets 1 and C is skipped.
            int iError = 0;
            foreach (var item in _routeItems)
            {
                ErrorCollectionBase errorCollection = null;
                if (includeGroupErrors)
                {
                    var group = item as Group;
                    if (group != null)
                    {
                        // Passing the flag down makes the recursion uniform; with true this
                        // returns the nested group's cached Errors.
                        errorCollection = group.RouteItems.GetErrors(_includeGroupErrors);
                    }
                }
                // When group errors are excluded, groups reach this point but are not DataFields,
                // so they contribute nothing.
                if (errorCollection == null)
                {
                    var field = item as DataField;
                    // Layout -> errorcollection hidden fields must be skipped, this way expressions using Errors/NonGroupErrors won't take hidden field errors into account.
                    if (field != null && field.Origin == ObjectDefinitions.FieldOrigin.Route)
                    {
                        errorCollection = item.GetErrors();
                    }
                }                

                if (errorCollection != null)
                {
                    errorCollection.Index = iError;
                    // Nested groups subscribe in the same way, so a change deep in the tree
                    // bubbles up level by level.
                    errorCollection.PropertyChanged += GroupErrorCollection_PropertyChanged;

                    _errors.Add(errorCollection);
                    iError++;
                }
            }
        }

        void GroupErrorCollection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var collection = sender as ErrorCollectionBase;
            if (_relevantIndex == -1 || _relevantIndex >= collection.Index)
            {
                base.NotifyChanged("FirstRelevant");
            }
        }

        public override Error GetFirstRelevant(bool allowSuppressed)
        {
            // Earlier route items take precedence; allowSuppressed is passed unchanged to every
            // child.
            for (int i = 0; i < _errors.Count; i++)
            {
                var error = _errors[i].GetFirstRelevant(allowSuppressed);
                if (error != null)
                {
                    return error;
                }
            }

            _relevantIndex = -1;
            return null;
        }
    }
}
