using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// The current page view over a RenderState; fields, groups and route items are those of the
    /// render state.
    /// </summary>
    public class Page : IDataObject
    {
        Datamodel _datamodel;
        RenderState _renderState;
        SectionCollection _sections;

        internal Page(RenderState renderState)
        {
            _renderState = renderState;
            _datamodel = new Datamodel(renderState);
            _sections = new SectionCollection();
        }

        /// <summary>
        /// One-based, from DisplayPageIndex.
        /// </summary>
        public int Index
        {
            get
            {
                return _renderState.LayoutModelState.DisplayPageIndex;
            }
        }

        [DisallowInExpression]
        public Datamodel Datamodel
        {
            get { return _datamodel; }
        }

        public FieldCollection Fields
        {
            get { return _renderState.Fields; }
        }

        public GroupCollection Groups
        {
            get { return _renderState.Groups; }
        }

        public RouteItemCollection RouteItems
        {
            get { return _renderState.RouteItems; }
        }

        public SectionCollection Sections
        {
            get { return _sections; }
        }

        /// <summary>
        /// The DataField targetted for interview. If there is no active field, ActiveField returns null.
        /// </summary>
        public DataField ActiveField
        {
            get
            {
                // Looked up on each read by the active field name, so it follows changes to
                // LayoutModelState.
                return Fields.GetField(_renderState.LayoutModelState.ActiveFieldName);
            }
        }
        
        /// <summary>
        /// Collection of all relevant errors in the page, including errors from each group of the page.
        /// </summary>
        public GroupErrorCollection Errors
        {
            get
            {
                return RouteItems.Errors;
            }
        }

        /// <summary>
        /// Collection of all page relevant errors, without any errors from groups.
        /// </summary>
        public GroupErrorCollection NonGroupErrors
        {
            get
            {
                return RouteItems.NonGroupErrors;
            }
        }

        /// <summary>
        /// Collection of all page relevant errors, including or not errors from groups depending 
        /// on the provided boolean.
        /// </summary>
        [AllowInExpression]
        public GroupErrorCollection GetErrors(bool includeGroupErrors)
        {
            return RouteItems.GetErrors(includeGroupErrors);
        }

        [DisallowInExpression]
        public DataKind Kind
        {
            get { return DataKind.Page; }
        }
    }

}
