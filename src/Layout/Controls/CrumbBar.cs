/*
 * A control that binds to a render state. When its DataObject is a RenderState data object it
 * keeps that state, and for null or any other kind of data it collapses itself.
 */
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Actions;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Controls
{
    public class CrumbBar : BaseControl, IBindToDataObject
    {
        /// <summary>
        /// Holds the last RenderState assigned through State; stays null until one is set.
        /// </summary>
        private RenderState _state;

        public CrumbBar()
        {
        }

        public override ControlKind Kind
        {
            get { return ControlKind.CrumbBar; }
        }

        public RenderInformation.RenderState State
        {
            set
            {
                // Null values, and values that are not a RenderState after the cast, are ignored,
                // so the previously stored state is kept.
                if (value != null)
                {
                    RenderState state = value as RenderState;
                    if (state != null)
                    {
                        _state = state;
                    }
                }
            }
        }

        public DataKind DataKind
        {
            get { return DataKind.RenderState; }
        }

        public virtual IDataObject DataObject
        {
            set
            {
                // Anything other than a non-null object of kind RenderState collapses the control.
                // A later valid object stores the state but does not restore visibility here.
                if (value != null && value.Kind == DataKind.RenderState)
                {
                    State = value as RenderState;
                }
                else
                {
                    Visibility.SetTypedExplicit(Types.Visibility.Collapsed);
                }
            }
        }
    }
}
