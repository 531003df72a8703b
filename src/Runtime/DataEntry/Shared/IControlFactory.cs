/*
 * Declares the loading and access mode enumerations and the control factory contract. An
 * implementation turns a control definition, together with the grid-line settings of its parent
 * grid, into a view object. It also exposes a placeholder, a context object, a render state and
 * creation events that callers can subscribe to.
 */
using System;

using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataEntry.Shared.Controller;
using PritaNor.Blaise.Runtime.DataEntry.Shared.View;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared
{
    public enum LoadingMode { Eager, Lazy, LazyExpanding };

    public enum AccessMode
    {
        FIFO,
        LIFO,
        Circular
    }

    public interface IControlFactory
    {
        IPlaceHolder PlaceHolder { get; set; }
        object Context { get; set; }
        void Validate();

        object CreateControl(IBaseControl control, IHasGridLinesDefined parentGrid);

        /// <summary>
        /// Takes the same inputs as the overload above and also hands back an IHasFieldPropertyName
        /// through its out parameter.
        /// </summary>
        object CreateControl(IBaseControl control, IHasGridLinesDefined parentGrid, out IHasFieldPropertyName hasFieldPropertyName);

        RenderState RenderState { get; set; }
        event EventHandler<InputControlEventArgs> OnCreateInputControl;
        event EventHandler<CategoryControlEventArgs> OnCreateCategoryControl;
        event EventHandler<SpecialAnswerControlEventArgs> OnCreateSpecialAnswerControl;
        event EventHandler<ActionsControlEventArgs> OnCreateActionsControl;
        event EventHandler<ErrorControlEventArgs> OnCreateErrorControl;
        event EventHandler<ControlCreatedEventArgs> OnControlCreated;
        event EventHandler<FieldPropertyControlEventArgs> OnCreateFieldPropertyControl;
        event EventHandler<FieldPropertyCategoryControlEventArgs> OnCreateFieldPropertyCategoryControl;
        event EventHandler<TextControlEventArgs> OnCreateTextControl;
    }
}

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// Declared in the Controller namespace even though it sits in this file, so users import that
    /// namespace to reach it.
    /// </summary>
    public enum ControlAction { Create, Update }
}
