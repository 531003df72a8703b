/*
 * Holds the render-time state of one interview page: fields, suppressed checks, groups, route
 * items, the page view, server variables and the layout model state. Each constructor assigns
 * _layoutModelState before calling Init, because Init registers the route items as that state's
 * active-group-name provider. A change in the suppressed checks is routed to Fields.UpdateErrors.
 * The Page is handed this object and reads fields, groups, route items and the page index back
 * through it.
 */
using System;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    public class RenderState : IDataObject, IText
    {
        FieldCollection _fields;
        CheckCollection _suppressedChecks;
        LayoutModelState _layoutModelState;
        GroupCollection _groups;
        Page _page;
        ServerVariables _serverVariables;
        RouteItemCollection _routeItems;

        /// <summary>
        /// Must run after _layoutModelState is assigned; otherwise the final call dereferences
        /// null.
        /// </summary>
        void Init()
        {
            _suppressedChecks = new CheckCollection();
            // The same check collection is then passed to the field collection, so both share one
            // set of suppressed checks.
            _suppressedChecks.ItemChanged += new EventHandler<UpdateCheckEventArgs>(_suppressedChecks_ItemChanged);
            _fields = new FieldCollection(_suppressedChecks);
            _groups = new GroupCollection();

            // Created without a parent group, so top-level route items keep a null Parent.
            _routeItems = new RouteItemCollection();

            // Created after the collections, because Page exposes them through this object.
            _page = new Page(this);
            _serverVariables = new ServerVariables();

            // ActiveGroupName on the model state then searches these route items, recursing into
            // nested groups, for the active field.
            _layoutModelState.SetActiveGroupNameProvider(_routeItems);
        }

        public RenderState()
        {
            _layoutModelState = new LayoutModelState();
            Init();
        }

        public RenderState(IInterviewState state)
        {
            _layoutModelState = new LayoutModelState(state);
            Init();
        }

        /// <summary>
        /// The given state is used directly, not copied; a null state fails inside Init.
        /// </summary>
        public RenderState(LayoutModelState state)
        {
            _layoutModelState = state;
            Init();
        }

        void _suppressedChecks_ItemChanged(object sender, UpdateCheckEventArgs e)
        {
            // Senders that are not UpdateCheck instances are ignored.
            UpdateCheck check = sender as UpdateCheck;
            if (check != null)
            {
                this.Fields.UpdateErrors(check);
            }
        }
        public string InstrumentTitle
        {
            get;
            set;
        }
        public FieldCollection Fields
        {
            get
            {
                return _fields;
            }
        }

        public CheckCollection SuppressedChecks
        {
            get
            {
                return _suppressedChecks;
            }
        }

        public LayoutModelState LayoutModelState
        {
            get
            {
                return _layoutModelState;
            }
        }

        public GroupCollection Groups
        {
            get
            {
                return _groups;
            }
        }

        public RouteItemCollection RouteItems
        {
            get
            {
                return _routeItems;
            }
        }

        public DataKind Kind
        {
            get
            {
                return DataKind.RenderState;
            }
        }

        public string Text
        {
            get
            {
                return this.InstrumentTitle;
            }
        }

        public Page Page
        {
            get
            {
                return _page;
            }
        }

        public ServerVariables ServerVariables
        {
            get
            {
                return _serverVariables;
            }
            set
            {
                // A null assignment is ignored and the previous variables are kept.
                if (value != null)
                {
                    _serverVariables = value;
                }
            }
        }
    }
}
