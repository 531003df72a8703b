/*
 * Turns a layout tree into platform controls through a control factory, files each created control
 * by field, field property and pane, and then drives focus, range checks, audit events, lookup
 * searches and field-to-field navigation for the page. ProcessRootControl builds the tree and
 * registers controls, FinalizeControls attaches action handlers and focuses one control, and
 * ForgetControls detaches the handlers and empties the registries before the next page.
 * `_activeControl` is the shared state: build, focus and navigation methods read it, replace it or
 * clear it. Platform-specific work is left to abstract members: placing children, finding
 * containers, focusing, tracking value changes and showing search results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Controls.Common;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.AuditTrail.Events;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using IInputControl = PritaNor.Blaise.Layout.Controls.Common.IInputControl;
using IActionsControl = PritaNor.Blaise.Layout.Actions.IActionsControl;
using FieldOrigin = PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.FieldOrigin;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// Abstract page controller. A subclass supplies the root container, child placement, container
    /// lookup, focusing and change tracking. This base class keeps the registries those members are
    /// looked up in.
    /// </summary>
    public abstract class DepController : PritaNor.Blaise.Runtime.DataEntry.Shared.Controller.BaseDepController
    {
        /// <summary>
        /// May be null. When it is, ProcessControl creates nothing and returns null, and
        /// SetRenderState does not forward the state.
        /// </summary>
        protected PritaNor.Blaise.Runtime.DataEntry.Shared.IControlFactory _controlFactory;
        /// <summary>
        /// Holds controls that are neither input nor field-property controls: the default case of
        /// ProcessControl and every text element. GetControl searches it first, and SetEvents wires
        /// it last.
        /// </summary>
        protected List<object> _controls;
        /// <summary>
        /// Holds input controls keyed by field name, and several controls can share one name.
        /// Whether a field has an entry here decides IsAsked unless the page was built only from
        /// custom controls.
        /// </summary>
        protected InputControlCollection _inputControls;
        /// <summary>
        /// Holds field-property controls keyed by field name and then by property name, each entry
        /// being a list of controls.
        /// </summary>
        protected FieldPropertyControlCollection _fieldPropertyControls;
        /// <summary>
        /// Holds controls keyed by control or pane ID, with an optional field name. It lets
        /// GetFieldNameForPane map a pane back to a field, and it gives text elements their
        /// position.
        /// </summary>
        protected PageControlCollection _pageControls;
        /// <summary>
        /// Set only in ProcessRootControl. When true, IsAsked falls back to route status and
        /// GetAskedFieldNames returns null.
        /// </summary>
        private bool _hasOnlyCustomControls;
        /// <summary>
        /// The control that should receive focus. ProcessRootControl and ExecuteActions reset it to
        /// null. It is then filled by SetActiveControl during the build, by FindControlToFocus, by
        /// the focus handlers or by GotoNextField.
        /// </summary>
        protected object _activeControl;

        /// <summary>
        /// The collections are created empty here, so Clear and the lookups work even before the
        /// first page is processed. A null factory is accepted.
        /// </summary>
        public DepController(PritaNor.Blaise.Runtime.DataEntry.Shared.IControlFactory controlFactory)
            : base(false)
        {
            this._controlFactory = controlFactory;
            this._controls = new List<object>();
            this._inputControls = new InputControlCollection();
            this._fieldPropertyControls = new FieldPropertyControlCollection();
            this._pageControls = new PageControlCollection();
        }

        public PritaNor.Blaise.Runtime.DataEntry.Shared.IControlFactory ControlFactory
        {
            get
            {
                return this._controlFactory;
            }
        }

        /// <summary>
        /// Builds an expression equal to calling GetField on Page.Fields, with the field name
        /// passed as a serialized argument.
        /// </summary>
        private static MethodCallExpression GetFieldFromPage(string fieldName)
        {
            var getFieldExpression = new MethodCallExpression();
            getFieldExpression.Arguments.Add(new SerializedValue(fieldName));
            getFieldExpression.MethodName = "GetField";
            getFieldExpression.ObjectName = new ComposedNameExpression(
                new AtomicNameExpression { Name = "Page" },
                "Fields"
                );
            return getFieldExpression;
        }

        /// <summary>
        /// The base state is set first, and then the same state is handed to the factory so the
        /// controls it creates read the current render state.
        /// </summary>
        public override void SetRenderState(RenderState value, string keyValue)
        {
            base.SetRenderState(value, keyValue);

            if (this._controlFactory != null)
            {
                this._controlFactory.RenderState = value;
            }
        }

        /// <summary>
        /// Walks the input registry, then the field-property registry, then the flat list, with the
        /// same add flag for each. FinalizeControls calls it with true. ForgetControls calls it
        /// with false before clearing, because cleared controls can no longer be reached to detach
        /// their handlers.
        /// </summary>
        protected virtual void SetEvents(bool add)
        {
            foreach (string fieldName in this._inputControls.GetFieldNames())
            {
                this.SetEvents(this._inputControls.GetControls(fieldName), add);
            }

            foreach (string fieldName in this._fieldPropertyControls.GetFieldNames())
            {
                foreach (List<object> fieldPropertyControls in this._fieldPropertyControls.GetFieldPropertyControls(fieldName).Values)
                {
                    this.SetEvents(fieldPropertyControls, add);
                }
            }

            this.SetEvents(this._controls, add);
        }

        /// <summary>
        /// OnSetEvents is raised for each control before the controller wires its own handler, so
        /// subscribers can attach or detach extra handlers in step with the controller.
        /// </summary>
        protected void SetEvents(IEnumerable<object> controls, bool add)
        {
            foreach (object control in controls)
            {
                if (this.OnSetEvents != null)
                {
                    this.OnSetEvents(this, new SetEventEventArgs(control, add));
                }

                this.SetEvents(control, add);
            }
        }

        /// <summary>
        /// The base wiring covers only controls that raise StartActions. An override can hook more
        /// events, but it must handle add and remove symmetrically, since each attach is undone
        /// only by the matching detach in ForgetControls.
        /// </summary>
        protected virtual void SetEvents(object control, bool add)
        {
            if (control is IActionsControl)
            {
                var actionsControl = control as IActionsControl;

                if (add)
                {
                    actionsControl.StartActions += this.actionsControl_StartActions;
                }
                else
                {
                    actionsControl.StartActions -= this.actionsControl_StartActions;
                }
            }
        }

        /// <summary>
        /// Ignores events with no relevant actions and events that arrive while a server update is
        /// pending. The active control is left first so its value is range-checked. On a range
        /// error the actions are dropped and the page is refreshed for the still-active field with
        /// changed set to false, which brings focus back to it.
        /// </summary>
        protected virtual void actionsControl_StartActions(object sender, ActionsEventArgs e)
        {
            if (e.Event != null && e.Event.Actions != null && e.Event.Actions.IsRelevant && !this.AwaitingServerUpdate)
            {
                bool hasRangeError;
                this.LeaveActiveControl(out hasRangeError);

                if (!hasRangeError)
                {
                    this.ExecuteActions(sender, e.Event);
                }
                else
                {
                    // restore focus
                    string fieldName = this.RenderState.LayoutModelState.ActiveFieldName;
                    if (!string.IsNullOrEmpty(fieldName))
                    {
                        this.LocalPageUpdate(fieldName, false);
                    }
                }
            }
        }

        /// <summary>
        /// Handlers are detached before the collections are cleared. Clearing first would leave the
        /// old controls still calling this controller.
        /// </summary>
        protected override void ForgetControls()
        {
            this.SetEvents(false);

            this._controls.Clear();
            this._inputControls.Clear();
            this._fieldPropertyControls.Clear();
            this._pageControls.Clear();
        }

        /// <summary>
        /// A null control means no controls were built (for example, a custom-controls-only page),
        /// so no events are wired and nothing is focused.
        /// </summary>
        protected override void FinalizeControls(object control, bool setFocus)
        {
            if (control != null)
            {
                this.SetEvents(true);

                if (setFocus)
                {
                    this.FocusActiveControl();
                }
            }
        }

        /// <summary>
        /// The active control is cleared first so SetActiveControl can choose again while the new
        /// tree is built. If NotifyCreatePageControls reports that custom code built the page,
        /// nothing is created and null is returned. Otherwise the tree is built recursively under
        /// the container from GetRootControl.
        /// </summary>
        protected override object ProcessRootControl(IBaseControl newPage)
        {
            this._activeControl = null;

            if (this.NotifyCreatePageControls(newPage, ControlAction.Create))
            {
                this._hasOnlyCustomControls = true;
                return null;
            }
            else
            {
                this._hasOnlyCustomControls = false;
                return this.ProcessControl(newPage, this.GetRootControl());
            }
        }

        /// <summary>
        /// Default answer for the base. With false, ControlGotFocus treats every non-null control
        /// as one that needs its field worked out from its pane.
        /// </summary>
        protected virtual bool IsBlaiseInputControl(object control)
        {
            return false;
        }

        /// <summary>
        /// Default answer for the base. With false, the first scan in GetTextElementPosition stops
        /// only on an exact ID match.
        /// </summary>
        protected virtual bool IsTextElementControl(object control)
        {
            return false;
        }

        /// <summary>
        /// Default returns an empty name. Subclasses override it for their control types.
        /// </summary>
        protected virtual string GetFieldName(object control, string parentControlId = "")
        {
            return string.Empty;
        }

        /// <summary>
        /// Default returns an empty ID, which makes the ID comparisons in GetTextElementPosition
        /// and ControlGotFocus find nothing useful until it is overridden.
        /// </summary>
        protected virtual string GetId(object control)
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns a field name only when exactly one field is registered for the pane. With zero
        /// or several fields, or an unknown pane, it returns an empty string, so ControlGotFocus
        /// leaves the active field alone.
        /// </summary>
        public string GetFieldNameForPane(string paneId)
        {
            var fieldName = string.Empty;
            var tempInfo = this._pageControls.GetInfo(paneId);
            if (tempInfo != null)
            {
                if (tempInfo.FieldNames.Count == 1)
                {
                    fieldName = tempInfo.FieldNames[0];
                }
            }

            return fieldName;
        }

        /// <summary>
        /// Finds where a new text element goes among a pane's controls. The first scan stops at the
        /// first text element or at the control whose ID equals the parent ID. If one is found, the
        /// index moves past every following ID that starts with the parent ID. For example, IDs P1,
        /// P1_a, P1_b, Q with parent P1 give 3. If none is found, the fallback is the first ID not
        /// sorting before the parent. An unknown or empty pane gives 0.
        /// </summary>
        public int GetTextElementPosition(string paneId, string parentTextControlId, string textElementId)
        {
            var curIndex = 0;
            if (this._pageControls.ContainsPaneId(paneId))
            {
                var paneControls = this._pageControls.GetControls(paneId);
                if (paneControls.Count > 0)
                {
                    while (curIndex < paneControls.Count && !IsTextElementControl(paneControls[curIndex])
                        && !GetId(paneControls[curIndex]).Equals(parentTextControlId, StringComparison.OrdinalIgnoreCase))
                    {
                        curIndex++;
                    }

                    if (curIndex < paneControls.Count)
                    {
                        while (curIndex < paneControls.Count && GetId(paneControls[curIndex]).StartsWith(parentTextControlId, StringComparison.OrdinalIgnoreCase))
                        {
                            curIndex++;
                        }
                    }
                    else
                    {
                        curIndex = 0;
                        // String.CompareTo compares using the current culture, so this fallback
                        // order follows culture rules, not ordinal order.
                        while (curIndex < paneControls.Count && GetId(paneControls[curIndex]).CompareTo(parentTextControlId) < 0)
                        {
                            curIndex++;
                        }
                    }
                }

                return curIndex;
            }

            return 0;
        }

        /// <summary>
        /// GetParentControl
        /// </summary>
        /// <param name="containerControl">the container for a control</param>
        /// <returns>the control that contains the pane of the control that needs to be positioned</returns>
        protected abstract object GetParentControl(object containerControl);

        /// <summary>
        /// Called once for each non-null control ProcessControl creates, after that control's own
        /// children are added. The recursive calls in ProcessControl and ProcessGrid leave rowIndex
        /// null, so only outside callers supply a row.
        /// </summary>
        protected abstract void AddChildControl(object parentControl, object childControl, IBaseControl control, int? rowIndex);

        /// <summary>
        /// Puts the control in the flat list and in the page registry under its ID, with no field
        /// name, so GetFieldNameForPane never maps to it.
        /// </summary>
        protected virtual void AddControl(string controlId, object control)
        {
            this._controls.Add(control);
            this._pageControls.AddControl(controlId, control);
        }

        /// <summary>
        /// Convenience overload that uses the layout definition's ID as the page-registry key.
        /// </summary>
        protected virtual void AddFieldPropertyControl(string fieldName, string fieldPropertyName, object control, IBaseControl definition)
        {
            this.AddFieldPropertyControl(fieldName, fieldPropertyName, definition.ID, control);
        }

        /// <summary>
        /// Registers the control under both its field and property names, and stores the field name
        /// with the page entry so the pane can be mapped back to the field.
        /// </summary>
        protected virtual void AddFieldPropertyControl(string fieldName, string fieldPropertyName, string ID, object control)
        {
            this._fieldPropertyControls.AddControl(fieldName, fieldPropertyName, control);
            this._pageControls.AddControl(ID, control, fieldName);
        }

        /// <summary>
        /// AddTextElementControl
        /// </summary>
        /// <param name="textElementId">the textElementId</param>
        /// <param name="control">the control</param>
        protected virtual void AddTextElementControl(string textElementId, object control)
        {
            this._controls.Add(control);

            // The element is always added to the flat list above, so it gets event wiring and can
            // be found by ID. It is placed in a pane only when a parent ID and a container ID can
            // both be derived. Its position is computed before insertion, so it is measured
            // against the controls already in the pane.
            var parentTextElementId = ControlCollectionHelper.GetParentTextElementId(textElementId);
            if (!string.IsNullOrEmpty(parentTextElementId))
            {
                var containerBlockId = PageControlCollection.GetContainerID(parentTextElementId);
                if (!string.IsNullOrEmpty(containerBlockId))
                {
                    var textElementPosition = this.GetTextElementPosition(containerBlockId, parentTextElementId, textElementId);
                    this._pageControls.AddTextElementControl(containerBlockId, textElementPosition, control);
                }
            }
        }

        /// <summary>
        /// Returns null when the definition cannot supply a reference, and also when the reference
        /// it supplies is not a field-property reference. A null result means the control binds to
        /// the field itself.
        /// </summary>
        protected IFieldPropertyReference BindsToFieldProperty(IBaseControl control)
        {
            IHasGetDataValueReference referenceProvider = control as IHasGetDataValueReference;
            return referenceProvider != null
                ? referenceProvider.GetDataValueReference() as IFieldPropertyReference
                : null;
        }

        /// <summary>
        /// Matches the reference's field name against the field's name, ignoring case. A control
        /// without a reference, or a null control, gives false. The field must not be null; both
        /// callers check it first.
        /// </summary>
        protected bool HasFieldReference(PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IInputControl control, DataField field)
        {
            IHasFieldReference referenceProvider = control as IHasFieldReference;
            return referenceProvider != null && referenceProvider.Reference != null &&
                   String.Equals(referenceProvider.Reference.FieldName, field.Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Same pattern as BindsToFieldProperty, but for category references. Null means the
        /// control is not tied to a field property's category.
        /// </summary>
        protected IFieldPropertyCategoryReference BindsToFieldPropertyCategory(IBaseControl control)
        {
            IHasGetCategoryReference referenceProvider = control as IHasGetCategoryReference;
            return referenceProvider != null
                ? referenceProvider.GetCategoryReference() as IFieldPropertyCategoryReference
                : null;
        }

        /// <summary>
        /// A layout input control is keyed by its own FieldName. A bound control is keyed by the
        /// field that the abstract GetField resolves. If neither yields a field, the control is not
        /// registered anywhere, so SetEvents and GetControl never see it, though it is still added
        /// to the tree.
        /// </summary>
        protected virtual void AddInputControl(IBaseControl definition, object control)
        {
            if (control is IInputControl)
            {
                string controlName = (control as IInputControl).FieldName;
                if (!string.IsNullOrEmpty(controlName))
                {
                    this._inputControls.AddControl(controlName, control);
                    this._pageControls.AddControl(definition.ID, control, controlName);
                }
            }
            else if (control is IBindToDataObject)
            {
                var field = this.GetField(control as IBindToDataObject);
                if (field != null)
                {
                    this._inputControls.AddControl(field.Name, control);
                    this._pageControls.AddControl(definition.ID, control, field.Name);
                }
            }
        }

        /// <summary>
        /// Builds one layout node and its descendants, registering each created control by kind.
        /// Container kinds process their children into the container returned by GetParentControl
        /// before the container itself is attached to parentControl. The return value is the
        /// factory's object, which may wrap the control that ExtractActualControl unwraps for the
        /// registries.
        /// </summary>
        protected object ProcessControl(IBaseControl control, object parentControl, IHasGridLinesDefined parentGrid = null, int? rowIndex = null)
        {
            object createdControl = null;

            if (this._controlFactory != null)
            {
                // The kind comes from the factory's static classifier, so switch dispatch and
                // factory creation agree on the node type.
                ControlKind201606 controlKind = GetControlKind(control);

                switch (controlKind)
                {
                    case ControlKind201606.Grid:
                        var gridControl = (IGrid)control;
                        // Grid rows pass the grid down as parentGrid, so cells can be created with
                        // knowledge of its grid lines.
                        createdControl = this.ProcessGrid(gridControl, parentControl, parentGrid);
                        break;

                    case ControlKind201606.ClassificationControl:
                    case ControlKind201606.EnumerationTextBox:
                    case ControlKind201606.SetTextBox:
                        createdControl = this.CreateControl(control, parentGrid);
                        // Category-style text boxes that point at a field property's category are
                        // registered as field-property controls. These are never candidates for
                        // the active control. All others can become active and are registered as
                        // input controls.
                        IFieldPropertyCategoryReference fieldPropertyCategoryReference = this.BindsToFieldPropertyCategory(control);
                        if (fieldPropertyCategoryReference == null)
                        {
                            // SetActiveControl runs before registration. The first control built
                            // that matches the active field's value wins, and later ones are
                            // ignored.
                            this.SetActiveControl(control, this.ExtractActualControl(createdControl));
                            this.AddInputControl(control, this.ExtractActualControl(createdControl));
                        }
                        else
                        {
                            if (createdControl != null)
                            {
                                this.AddFieldPropertyControl(
                                    fieldPropertyCategoryReference.FieldName,
                                    fieldPropertyCategoryReference.FieldPropertyName,
                                    this.ExtractActualControl(createdControl), control);
                            }
                        }
                        break;

                    case ControlKind201606.Response:
                    case ControlKind201606.CategoryRadioButton:
                    case ControlKind201606.SpecialAnswerCheckBox:
                    case ControlKind201606.NumberTextBox:
                    case ControlKind201606.StringTextBox:
                    case ControlKind201606.CategoryCheckBox:
                    case ControlKind201606.DropDownList:
                    case ControlKind201606.TimeControl:
                    case ControlKind201606.CategoryButton:
                    case ControlKind201606.SpecialAnswerRadioButton:
                    case ControlKind201606.NumberSlider:
                        createdControl = this.CreateControl(control, parentGrid);
                        // Same split as the category case, but decided by a field-property value
                        // reference. A null created control is still passed to SetActiveControl
                        // and AddInputControl, and both do nothing with it.
                        var fieldPropertyReference = this.BindsToFieldProperty(control);
                        if (fieldPropertyReference == null)
                        {
                            this.SetActiveControl(control, this.ExtractActualControl(createdControl));
                            this.AddInputControl(control, this.ExtractActualControl(createdControl));
                        }
                        else
                        {
                            if (createdControl != null)
                            {
                                this.AddFieldPropertyControl(
                                    fieldPropertyReference.FieldName,
                                    fieldPropertyReference.FieldPropertyName,
                                    this.ExtractActualControl(createdControl), control);
                            }
                        }
                        break;

                    case ControlKind201606.LookupTextBox:
                    case ControlKind201606.LookupControl:
                    case ControlKind201606.DateControl:
                    case ControlKind201606.ImageControl:
                        // These kinds are registered as input controls, but SetActiveControl is
                        // not called for them during the build. FindControlToFocus can still
                        // choose them afterwards.
                        createdControl = this.CreateControl(control, parentGrid);
                        this.AddInputControl(control, this.ExtractActualControl(createdControl));
                        break;

                    case ControlKind201606.Panel:
                        var panelControl = (IPanel)control;

                        createdControl = this.CreateControl(control, parentGrid);

                        // A panel has at most one child. That child is built with no grid context.
                        if (panelControl.GetChild() != null)
                        {
                            var newParent = this.GetParentControl(createdControl);
                            this.ProcessControl(panelControl.GetChild(), newParent);
                        }
                        break;

                    case ControlKind201606.TableControl:
                        createdControl = this.CreateControl(control, parentGrid);
                        var containerParentForRows = this.GetParentControl(createdControl);
                        ITableControl tableControl = control as ITableControl;
                        var children = tableControl.GetChildren();

                        // The table is passed as the grid context for its rows. If the table
                        // yields no row container, or has no children, the rows are skipped, but
                        // the table itself is still attached.
                        if (containerParentForRows != null && children != null)
                        {
                            foreach (var child in children)
                            {
                                this.ProcessControl(child, containerParentForRows, tableControl);
                            }
                        }
                        break;

                    case ControlKind201606.TableRowControl:          // only child of a Table block (ControlKind201606.Table)
                        createdControl = this.CreateControl(control, parentGrid);
                        // Columns of a row are built without a grid context, unlike the rows of a
                        // table.
                        var containerParentForColumns = this.GetParentControl(createdControl);
                        var rowChildren = (control as ITableRowControl).GetChildren();
                        if (containerParentForColumns != null && rowChildren != null)
                        {
                            foreach (var child in rowChildren)
                            {
                                this.ProcessControl(child, containerParentForColumns);
                            }
                        }
                        break;

                    default:
                        // Any other kind is kept in the flat list and the page registry by its
                        // definition ID, and is not tied to a field.
                        createdControl = this.CreateControl(control, parentGrid);
                        if (createdControl != null)
                        {
                            this.AddControl(control.ID, this.ExtractActualControl(createdControl));
                        }
                        break;
                }

                // The wrapper, not the unwrapped control, goes into the parent, so the visual tree
                // keeps what the factory returned.
                if (createdControl != null)
                {
                    this.AddChildControl(parentControl, createdControl, control, rowIndex);
                }
            }

            return createdControl;
        }

        /// <summary>
        /// Only reached through ProcessControl and ProcessGrid. ProcessControl checks the factory
        /// for null before calling it, and ProcessGrid is called only from there.
        /// </summary>
        private object CreateControl(IBaseControl control, IHasGridLinesDefined parentGrid)
        {
            return this._controlFactory.CreateControl(control, parentGrid);
        }

        /// <summary>
        /// Hook for factories that wrap controls. The registries and the active control hold the
        /// unwrapped object, while AddChildControl receives the wrapper. The default returns the
        /// object unchanged.
        /// </summary>
        protected virtual object ExtractActualControl(object control)
        {
            return control;
        }

        /// <summary>
        /// SetActiveControl passes the layout definition, not the created control, to these type
        /// checks. Overrides should therefore expect definitions here.
        /// </summary>
        protected virtual bool IsCategoryControl(object instance)
        {
            return instance is ICategoryControl;
        }

        protected virtual bool IsEnumerationTextBox(object instance)
        {
            return instance is IEnumerationTextBox;
        }

        protected virtual bool IsSetTextBox(object instance)
        {
            return instance is ISetTextBox;
        }

        protected virtual bool IsSpecialAnswerControl(object instance)
        {
            return instance is ISpecialAnswerControl;
        }

        /// <summary>
        /// Returns -1 for anything that is not a category control, so it never matches a
        /// non-negative enumeration code.
        /// </summary>
        protected virtual int GetEnumerationCode(object instance)
        {
            if (instance is ICategoryControl)
            {
                return ((ICategoryControl)instance).GetCategoryReference().Code;
            }

            return -1;
        }

        /// <summary>
        /// Returns an empty string for non-special-answer controls. HasSpecialAnswerValue then
        /// rejects them through its type check before comparing names.
        /// </summary>
        protected virtual string GetSpecialAnswerName(object instance)
        {
            if (instance is ISpecialAnswerControl)
            {
                return ((ISpecialAnswerControl)instance).Reference.SpecialAnswer;
            }

            return string.Empty;
        }

        /// <summary>
        /// HasEnumerationValue
        /// </summary>
        /// <param name="enumerationValue">enumerationValue</param>
        /// <param name="instance">instance</param>
        /// <returns>has enumeration</returns>
        protected bool HasEnumerationValue(EnumerationValue enumerationValue, object instance)
        {
            // True when the control stands for the category currently chosen. For example, a value
            // of 3 matches the radio button whose category code is 3.
            return enumerationValue != null &&
                   IsCategoryControl(instance) &&
                   GetEnumerationCode(instance) == enumerationValue.Value;
        }

        /// <summary>
        /// An enumeration text box bound to the field itself matches whatever value the field
        /// holds, because it shows the whole field, not one category.
        /// </summary>
        protected bool IsEnumerationTextBoxForField(DataField field, object instance)
        {
            return field != null &&
                   IsEnumerationTextBox(instance) &&
                   HasFieldReference(instance as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IInputControl, field);
        }

        /// <summary>
        /// Set counterpart of IsEnumerationTextBoxForField: a set text box bound to the field
        /// matches any set value.
        /// </summary>
        protected bool IsSetTextBoxForField(DataField field, object instance)
        {
            return field != null &&
                   IsSetTextBox(instance) &&
                   this.HasFieldReference(instance as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IInputControl, field);
        }

        /// <summary>
        /// IsInSetValue
        /// </summary>
        /// <param name="setValue">setValue</param>
        /// <param name="instance">instance</param>
        /// <returns>is contains value</returns>
        protected bool IsInSetValue(SetValue setValue, object instance)
        {
            // A set can hold several codes. With {1, 4}, the check boxes for 1 and 4 both match,
            // and whichever is built first becomes active.
            return
                setValue != null &&
                IsCategoryControl(instance) &&
                setValue.Value.Contains(GetEnumerationCode(instance));
        }

        /// <summary>
        /// Names are compared without case. A null special answer never matches.
        /// </summary>
        protected bool HasSpecialAnswerValue(string specialAnswer, object instance)
        {
            return specialAnswer != null &&
                   this.IsSpecialAnswerControl(instance) &&
                   StringComparer.OrdinalIgnoreCase.Equals(this.GetSpecialAnswerName(instance), specialAnswer);
        }

        /// <summary>
        /// Does nothing once an active control is chosen. Only controls bound to the field named as
        /// active are considered. With a response, an enumeration or set field picks the control
        /// for the chosen category or its text box, and any other type picks its first control. A
        /// special answer picks that answer's control. Any other status picks the first control of
        /// the field.
        /// </summary>
        protected virtual void SetActiveControl(IBaseControl control, object instance)
        {
            if (this._activeControl == null)
            {
                IInputControl inputControl = instance as IInputControl;
                DataField field = null;

                if (inputControl != null)
                {
                    if (StringComparer.OrdinalIgnoreCase.Equals(inputControl.FieldName, this.RenderState.LayoutModelState.ActiveFieldName))
                    {
                        field = this.GetField(inputControl);
                    }
                }
                else if (instance is IBindToDataObject)
                {
                    field = this.GetField(instance as IBindToDataObject);
                    
                    // A bound control whose field is not the active one is dropped here, so it
                    // cannot become active.
                    if (field != null && !StringComparer.OrdinalIgnoreCase.Equals(field.Name, this.RenderState.LayoutModelState.ActiveFieldName))
                    {
                        field = null;
                    }
                }

                if (field != null)
                {
                    // If a response or special answer matches none of the controls seen so far,
                    // the method breaks without choosing. A later control of the same field can
                    // still match.
                    switch (field.DataValue.AnswerStatus)
                    {
                        case AnswerStatus.Response:
                            if (field.DataType == DataType.Enumeration)
                            {
                                var enumerationValue = field.DataValue as EnumerationValue;
                                if (this.HasEnumerationValue(enumerationValue, control) || this.IsEnumerationTextBoxForField(field, control))
                                {
                                    this._activeControl = instance;
                                    return;
                                }
                            }
                            else if (field.DataType == DataType.Set)
                            {
                                var setValue = field.DataValue as SetValue;
                                if (this.IsInSetValue(setValue, control) || this.IsSetTextBoxForField(field, control))
                                {
                                    this._activeControl = instance;
                                    return;
                                }
                            }
                            else
                            {
                                this._activeControl = instance;
                                return;
                            }

                            break;

                        case AnswerStatus.SpecialAnswer:
                            if (this.HasSpecialAnswerValue(field.DataValue.SpecialAnswer, control))
                            {
                                this._activeControl = instance;
                                return;
                            }

                            break;

                        default:
                            this._activeControl = instance;
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Picks a control only if none is set, then focuses it through the abstract FocusControl.
        /// If nothing is found, nothing is focused.
        /// </summary>
        protected virtual void FocusActiveControl()
        {
            this.FindControlToFocus();

            if (this._activeControl != null)
            {
                this.FocusControl(this._activeControl);
            }
        }

        /// <summary>
        /// Scans asked fields that have a focusable input control. The loop keeps going while
        /// nothing is found or the index is at or before the active field. For fields A, B, C, D
        /// with C active and A, C, D asked, the result is C. With only D asked, it is D. With no
        /// active name the first match wins. The active field name is then set to the chosen field.
        /// </summary>
        protected virtual void FindControlToFocus()
        {
            if (this._activeControl == null)
            {
                object focusControl = null;
                string fieldName = null;
                int activeFieldIndex = string.IsNullOrEmpty(this.RenderState.LayoutModelState.ActiveFieldName) ? -1 :
                   this.RenderState.Fields.IndexOf(this.RenderState.LayoutModelState.ActiveFieldName);

                for (int index = 0; (focusControl == null || index <= activeFieldIndex) && index < this.RenderState.Fields.Count; index++)
                {
                    if (this.RenderState.Fields[index].RouteStatus == RouteStatus.Ask)
                    {
                        object inputControl = this.FindInputControl(this.RenderState.Fields[index].Name);
                        if (inputControl != null)
                        {
                            focusControl = inputControl;
                            fieldName = this.RenderState.Fields[index].Name;
                        }
                    }
                }

                if (focusControl != null)
                {
                    this._activeControl = focusControl;
                    this.RenderState.LayoutModelState.ActiveFieldName = fieldName;
                }
            }
        }

        /// <summary>
        /// Delegates to the factory's classifier so the controller and the factory dispatch on the
        /// same kind.
        /// </summary>
        protected internal static ControlKind201606 GetControlKind(IBaseControl control)
        {
            return PritaNor.Blaise.Runtime.DataEntry.Shared.ControlFactory.GetControlKind(control);
        }

        /// <summary>
        /// The grid itself is not put into any registry. Only its children are, and each child
        /// receives the grid as its parentGrid. ProcessControl attaches the returned grid to its
        /// parent.
        /// </summary>
        protected virtual object ProcessGrid(IGrid control, object parentControl, IHasGridLinesDefined parentGrid)
        {
            var createdControl = this.CreateControl(control, parentGrid);

            var containerParentControl = this.GetParentControl(createdControl);

            foreach (var child in control.GetChildren())
            {
                this.ProcessControl(child, containerParentControl, control as IHasGridLinesDefined);
            }

            return createdControl;
        }

        /// <summary>
        /// On a custom-controls-only page the registries are empty, so route status decides.
        /// Otherwise a field counts as asked only if this page built an input control for it.
        /// </summary>
        protected override bool IsAsked(DataField field)
        {
            return this.HasOnlyCustomControls
                ? field.RouteStatus == PritaNor.Blaise.Data.DataValues.RouteStatus.Ask
                : this._inputControls.ContainsField(field.Name);
        }

        /// <summary>
        /// Null, not an empty list, signals a custom-controls-only page to the base controller.
        /// </summary>
        protected override IEnumerable<string> GetAskedFieldNames()
        {
            return this.HasOnlyCustomControls ? null : this._inputControls.GetFieldNames();
        }

        /// <summary>
        /// BeforeCallServer
        /// </summary>
        protected override void BeforeCallServer()
        {
            // Change flags are cleared before the server call, so HaveInputControlValuesChanged
            // afterwards reflects only edits made after this call.
            this.ClearInputControlValuesChanged();
        }

        /// <summary>
        /// The active control is cleared before the actions run, so the next focus pass chooses
        /// afresh for the resulting state.
        /// </summary>
        public override void ExecuteActions(object sender, IEnumerable<Layout.Actions.Action> actions, string controlID = null)
        {
            this._activeControl = null;
            base.ExecuteActions(sender, actions, controlID);
        }

        /// <summary>
        /// Callers that pass a typed IBindToDataObject, IInputControl or IInputControl2 bind at
        /// compile time to the specific overloads. This object overload is reached only with other
        /// static types and returns null by default.
        /// </summary>
        protected virtual DataField GetField(object control)
        {
            return null;
        }

        /// <summary>
        /// Looks the field up in the render state by the control's field name. An empty name or a
        /// null control gives null.
        /// </summary>
        protected DataField GetField(IInputControl inputControl)
        {
            if (inputControl != null && !string.IsNullOrEmpty(inputControl.FieldName))
            {
                return this.RenderState.Fields.GetField(inputControl.FieldName);
            }

            return null;
        }

        protected DataField GetField(IInputControl2 inputControl)
        {
            if (inputControl != null && !string.IsNullOrEmpty(inputControl.FieldName))
            {
                return this.RenderState.Fields.GetField(inputControl.FieldName);
            }

            return null;
        }

        /// <summary>
        /// Null when the control's field is not in the render state. Otherwise the property is
        /// looked up by the control's property name on that field.
        /// </summary>
        protected FieldProperty GetFieldProperty(IInputControl2 inputControl)
        {
            var field = this.GetField(inputControl);
            if (field != null)
            {
                return field.FieldProperties.GetProperty(inputControl.FieldPropertyName);
            }

            return null;
        }

        /// <summary>
        /// The lookup control travels in UserState. The page index is the start index divided by
        /// the page size, which reverses RequestSearch. With a page size of 20, page 2 is sent as
        /// start 41, and 41 / 20 gives back 2. On cancellation or error, a null result and page 0
        /// are passed on with the flags.
        /// </summary>
        protected override void SetSearchResult(object sender, GetDataEntryResponseCompletedEventArgs e)
        {
            var classificationControl = e.UserState as IBindToDataObject;
            ISearchResult searchResult = null;
            int pageIndex = 0;
            if (!e.Cancelled && e.Error == null)
            {
                searchResult = e.SearchResult;
                pageIndex = searchResult.StartIndex.HasValue ? searchResult.StartIndex.Value / this.LookupPageSize : 0;
            }

            this.SetSearchResult(classificationControl, searchResult, pageIndex, e.Cancelled, e.Error);
        }

        protected void RequestChildItems(string code, IBindToDataObject classificationControl, object userState)
        {
            // Turns the classification control into its field for the base request. The control
            // itself is passed as userState by the caller.
            base.RequestChildItems(code, this.GetField(classificationControl), userState);
        }

        protected void RequestAncestorItems(string code, IBindToDataObject classificationControl, object userState)
        {
            base.RequestAncestorItems(code, this.GetField(classificationControl), userState);
        }

        /// <summary>
        /// Page 0 sends no start index. Page n sends the one-based start LookupPageSize × n + 1, so
        /// page 1 with a page size of 20 starts at 21.
        /// </summary>
        protected void RequestSearch(
                    IBindToDataObject lookupControl,
                    string searchTerm,
                    string activeKey,
                    int pageIndex = 0,
                    int? maximumResultCount = null)
        {
            int? startIndex = null;
            if (pageIndex > 0)
            {
                startIndex = this.LookupPageSize * pageIndex + 1;
            }

            this.RequestSearchFromStartIndex(lookupControl, searchTerm, activeKey, startIndex, maximumResultCount);
        }

        protected void RequestSearchFromStartIndex(
                            IBindToDataObject lookupControl,
                            string searchTerm,
                            string activeKey,
                            int? startIndex = null,
                            int? maximumResultCount = null)
        {
            // An empty search term sends nothing, and so does a field without lookup information.
            // The maximum result count defaults to one page.
            if (!string.IsNullOrEmpty(searchTerm))
            {
                var lookupField = this.GetField(lookupControl);

                if (lookupField != null && lookupField.LookupInformation != null)
                {
                    var maxRes = maximumResultCount.HasValue ? maximumResultCount.Value : this.LookupPageSize;

                    this.RequestSearchFromStartIndex(
                        lookupField,
                        searchTerm,
                        activeKey,
                        maxRes,
                        lookupControl,
                        startIndex);
                }
            }
        }

        /// <summary>
        /// Only controls that implement IControl and have a non-empty ID can match. IDs are
        /// compared without case.
        /// </summary>
        private static bool HasID(object control, string id)
        {
            var mycontrol = control as IControl;
            return mycontrol != null && !string.IsNullOrEmpty(mycontrol.ID) && mycontrol.ID.Equals(id, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Searches the flat list first, then input controls, then field-property controls, and
        /// returns the first match. The loops keep running after a match but do no further lookups.
        /// </summary>
        public object GetControl(string id)
        {
            object foundObject = this._controls.FirstOrDefault(o => HasID(o, id));

            if (foundObject == null)
            {
                foreach (string fieldName in this._inputControls.GetFieldNames())
                {
                    if (foundObject == null)
                    {
                        foundObject = this.GetControl(this._inputControls.GetControls(fieldName), id);
                    }
                }
            }

            if (foundObject == null)
            {
                foreach (string fieldName in this._fieldPropertyControls.GetFieldNames())
                {
                    if (foundObject == null)
                    {
                        foreach (List<object> fieldPropertyControls in this._fieldPropertyControls.GetFieldPropertyControls(fieldName).Values)
                        {
                            if (foundObject == null)
                            {
                                foundObject = this.GetControl(fieldPropertyControls, id);
                            }
                        }
                    }
                }
            }

            return foundObject;
        }

        private object GetControl(List<object> controls, string id)
        {
            return controls.FirstOrDefault(o => HasID(o, id));
        }

        /// <summary>
        /// A control's own change flag is used when it has one; otherwise the subclass is asked.
        /// Any changed control for the field makes the result true.
        /// </summary>
        protected bool HasValueChanged(string fieldName)
        {
            foreach (object control in this._inputControls.GetControls(fieldName))
            {
                var hasIsValueChanged = control as IHasIsValueChanged;
                if (hasIsValueChanged != null)
                {
                    if (hasIsValueChanged.IsValueChanged)
                    {
                        return true;
                    }
                }
                else
                {
                    var bindToDataObject = control as IBindToDataObject;
                    if (bindToDataObject != null && this.HasInputControlValueChanged(bindToDataObject))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True as soon as any registered field reports a change. With no input controls it is
        /// false.
        /// </summary>
        protected bool HaveInputControlValuesChanged
        {
            get
            {
                foreach (string fieldName in this._inputControls.GetFieldNames())
                {
                    if (this.HasValueChanged(fieldName))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Mirrors HasValueChanged: own flag first, subclass otherwise. This keeps flag tracking
        /// and clearing in step for each control type.
        /// </summary>
        protected void ClearInputControlValuesChanged()
        {
            foreach (string fieldName in this._inputControls.GetFieldNames())
            {
                foreach (object control in this._inputControls.GetControls(fieldName))
                {
                    var hasIsValueChanged = control as IHasIsValueChanged;
                    if (hasIsValueChanged != null)
                    {
                        hasIsValueChanged.ClearValueChanged();
                    }
                    else
                    {
                        var bindToDataObject = control as IBindToDataObject;
                        if (bindToDataObject != null)
                        {
                            this.ClearInputControlValueChanged(bindToDataObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hook for subclasses. The base does nothing.
        /// </summary>
        protected virtual void ExecuteClick(object control)
        {
        }

        /// <summary>
        /// Hook for subclasses. The base returns false.
        /// </summary>
        protected virtual bool ShouldExecuteClickFirst(object control)
        {
            return false;
        }

        /// <summary>
        /// A server call is needed when a critical field changed, when the page has no input
        /// controls, or when refresh is OnDataChanged and something changed. It is never made while
        /// an update is pending. For example, a critical change while awaiting a server update
        /// still returns false.
        /// </summary>
        protected bool ShouldCallServer(bool criticalFieldIsChanged)
        {
            return ((criticalFieldIsChanged || this._inputControls.IsEmpty ||
                    (this.RefreshMode == PritaNor.Blaise.Layout.RenderInformation.RefreshMode.OnDataChanged &&
                    this.HaveInputControlValuesChanged)) &&
                    !this.AwaitingServerUpdate);
        }

        /// <summary>
        /// Returns the first focusable bound control or the first layout input control. Bound
        /// controls that are not focusable are skipped, as are controls of neither type. Null is
        /// returned when the field has no usable control.
        /// </summary>
        protected object FindInputControl(string fieldName)
        {
            object inputControl = null;

            List<object> inputControls = this._inputControls.GetControls(fieldName);
            if (inputControls != null)
            {
                for (int index = 0; inputControl == null && index < inputControls.Count; index++)
                {
                    var bindToDataObject = inputControls[index] as IBindToDataObject;
                    if (bindToDataObject != null)
                    {
                        if (this.IsFocusable(bindToDataObject))
                        {
                            inputControl = bindToDataObject;
                        }
                    }
                    else
                    {
                        inputControl = inputControls[index] as IInputControl;
                    }
                }
            }

            return inputControl;
        }

        /// <summary>
        /// The base reports no range error for bound controls. Without an override, range checks
        /// for them depend only on IHasRangeErrorMessage.
        /// </summary>
        protected virtual string GetRangeErrorMessage(IBindToDataObject control)
        {
            return string.Empty;
        }

        private void FieldGotFocus(DataField newField, object control, DataKind dataKind)
        {
            this.DataValueObjectGotFocus(newField, control, dataKind);
        }

        /// <summary>
        /// Leaves the current control first, which range-checks it and may log leave events. Only
        /// then does it move to the new data object. A null target does nothing. A null control
        /// means focus came from a non-Blaise control, so the active control is refocused at the
        /// end.
        /// </summary>
        private void DataValueObjectGotFocus(IDataValueObject newDataValueObject, object control, DataKind dataKind)
        {
            if (newDataValueObject != null)
            {
                bool currentFieldHasRangeError;
                bool shouldCallServer = this.LeaveActiveControl(out currentFieldHasRangeError, newDataValueObject);

                var newField = newDataValueObject as DataField;
                if (newDataValueObject.Kind == DataKind.FieldProperty ||
                    newField != null && newField.Origin == FieldOrigin.Reference)
                {
                    // Field properties and reference-origin fields become active at once. For
                    // ordinary fields, this method leaves the active control as it was.
                    this._activeControl = control;
                }

                if (currentFieldHasRangeError || newField != null && newField.Origin == FieldOrigin.Reference)
                {
                    // last field has range error or this field is virtual: don't go to field:
                    // set focus again on last field
                    // or
                    // set focus on the virtual field -->  Blaise will jump to the last asked field
                    this.LocalPageUpdate(this.RenderState.LayoutModelState.ActiveFieldName, false);
                }
                else
                {
                    // Here the object is a field property, so navigation and the field comparison
                    // work on its owning field.
                    if (newField == null)
                    {
                        newField = (newDataValueObject as FieldProperty).Field;
                    }

                    if (!StringComparer.OrdinalIgnoreCase.Equals(this.RenderState.LayoutModelState.ActiveFieldName, newField.Name))
                    {
                        // The server is asked to move to the field only when ShouldCallServer
                        // agrees. The local page update runs either way.
                        if (this.ShouldCallServer(shouldCallServer))
                        {
                            this.GotoField(newField.Name, true);
                        }

                        this.LocalPageUpdate(newField);
                    }

                    if (this.AuditTrailLevel >= AuditTrailLevel.Field && control != null)
                    {
                        // At field level or above, entering a category, special answer or property
                        // is logged with its state. Entering a whole field is logged through
                        // LocalPageUpdate instead, and only when the field changes.
                        switch (dataKind)
                        {
                            case DataKind.Category:
                                var bindToCategoryControl = control as IBindToCategory;
                                if (bindToCategoryControl != null)
                                {
                                    int enumerationCode = bindToCategoryControl.CategoryCode;

                                    // do not add if control in not a category control (MultipleChoice +Other is of type Comment/MultiTextControl)
                                    if (enumerationCode > -1)
                                    {
                                        this.AddEvent(new CategoryEvent
                                        {
                                            Code = enumerationCode,
                                            IsSelected = bindToCategoryControl.IsSelected
                                        });
                                    }
                                }

                                break;

                            case DataKind.SpecialAnswer:
                                var bindToSpecialAnswerControl = control as IBindToSpecialAnswer;
                                if (bindToSpecialAnswerControl != null)
                                {
                                    string specialAnswer = bindToSpecialAnswerControl.SpecialAnswerName;

                                    // do not add if control in not a category control (MultipleChoice +Other is of type Comment/MultiTextControl)
                                    if (!string.IsNullOrEmpty(specialAnswer))
                                    {
                                        this.AddEvent(new SpecialAnswerEvent
                                        {
                                            Name = specialAnswer,
                                            IsSelected = bindToSpecialAnswerControl.IsSelected
                                        });
                                    }
                                }

                                break;

                            case DataKind.FieldProperty:
                                var fieldProperty = newDataValueObject as FieldProperty;
                                if (fieldProperty != null)
                                {
                                    var enterFieldPropertyEvent = new EnterFieldPropertyEvent
                                    {
                                        Name = fieldProperty.Name
                                    };
                                    enterFieldPropertyEvent.SetValue(fieldProperty.DataValue);
                                    this.AddEvent(enterFieldPropertyEvent);
                                }

                                break;
                        }
                    }
                }

                if (control == null)
                {
                    this.FocusActiveControl();
                }
            }
        }

        /// <summary>
        /// Field-property controls that target a property value or a property category are routed
        /// to that property. Every other control, including a property-kind control that is not an
        /// IInputControl2, is handled as its field.
        /// </summary>
        protected void InputControlGotFocus(IBindToDataObject control)
        {
            if (control != null)
            {
                switch (control.DataKind)
                {
                    case DataKind.FieldProperty:
                    case DataKind.FieldPropertyCategory:
                        var inputControl = control as IInputControl2;
                        if (inputControl != null)
                        {
                            switch (inputControl.Target2)
                            {
                                case InputControlTarget2.FieldPropertyValue:
                                case InputControlTarget2.FieldPropertyCategory:
                                    this.DataValueObjectGotFocus(this.GetFieldProperty(inputControl), control, control.DataKind);
                                    return;
                            }
                        }

                        break;
                }

                this.FieldGotFocus(this.GetField(control), control, control.DataKind);
            }
        }

        public object ActiveControl
        {
            get
            {
                return this._activeControl;
            }
        }

        /// <summary>
        /// Layout input controls are resolved by field name and always treated as a whole field.
        /// </summary>
        public void InputControlGotFocus(IInputControl control)
        {
            if (control != null)
            {
                var newField = this.RenderState.Fields.GetField(control.FieldName);
                this.FieldGotFocus(newField, control, DataKind.Field);
            }
        }

        /// <summary>
        /// control got focus for (non Blaise) controls
        /// </summary>
        /// <param name="control">the control</param>
        /// <param name="fieldName">fieldName</param>
        public void ControlGotFocus(object control, string fieldName = "")
        {
            // Blaise input controls are skipped here because they report focus through
            // InputControlGotFocus. When no field name is given, it is taken from the control's
            // pane. Nothing happens if that yields no field or the already active one. A null
            // control is passed on so the active control is refocused.
            if (control != null && !this.IsBlaiseInputControl(control))
            {
                if (fieldName == null || string.IsNullOrEmpty(fieldName))
                {
                    var paneId = PageControlCollection.GetContainerID(this.GetId(control));
                    fieldName = this.GetFieldNameForPane(paneId);
                }

                if (!string.IsNullOrEmpty(fieldName) && !fieldName.Equals(this.RenderState.LayoutModelState.ActiveFieldName, StringComparison.OrdinalIgnoreCase))
                {
                    this.FieldGotFocus(this.RenderState.Fields.GetField(fieldName), null, DataKind.Field);
                }
            }
        }

        protected void LocalPageUpdate(DataField newField)
        {
            // The change is measured against the field that is active before the update. The enter
            // event is then logged only when the field actually changed.
            bool changed = !StringComparer.OrdinalIgnoreCase.Equals(newField.Name, this.RenderState.LayoutModelState.ActiveFieldName);

            this.LocalPageUpdate(newField.Name, changed);
            this.AddEnterFieldEvent(newField, changed);
        }

        protected override void AddPageEvent(AuditTrailLevel level, RenderState renderState)
        {
            // On question pages, after the base page event, the field active at page start is
            // logged as entered, at the level passed in rather than the controller's own.
            base.AddPageEvent(level, renderState);

            // after start of a page add event for opening the first input field
            if (level >= AuditTrailLevel.Field && renderState != null)
            {
                var layoutModelState = renderState.LayoutModelState;
                if (layoutModelState.ActivePageKind == PageKind.Question)
                {
                    var newField = renderState.Fields.GetField(layoutModelState.ActiveFieldName);

                    if (newField != null)
                    {
                        this.AddEnterFieldEvent(newField, true, level);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the controller's current audit level.
        /// </summary>
        private void AddEnterFieldEvent(DataField newField, bool changed)
        {
            this.AddEnterFieldEvent(newField, changed, this.AuditTrailLevel);
        }

        private void AddEnterFieldEvent(DataField newField, bool changed, AuditTrailLevel level)
        {
            // Nothing is logged for an unchanged field or below field level. The event carries the
            // field's value at the moment it is entered.
            if (changed && level >= AuditTrailLevel.Field)
            {
                var enterFieldEvent = new EnterFieldEvent
                {
                    FieldName = newField.Name
                };
                enterFieldEvent.SetValue(newField.DataValue);
                this.AddEvent(enterFieldEvent);
            }
        }

        /// <summary>
        /// Leaves the active control for newDataValueObject, or for nowhere when it is null. Doing
        /// so range-checks the control, marks range errors on the field or property, and logs leave
        /// events. The output flag is set only for a range error on a field. The return value is
        /// true only when a critical field is left after its value changed.
        /// </summary>
        protected bool LeaveActiveControl(out bool currentFieldHasRangeError, IDataValueObject newDataValueObject = null)
        {
            IBindToDataObject activeBindControl = null;
            string activeFieldName = null;
            string activeFieldPropertyName = null;

            // The field name comes from an IInputControl2, an IInputControl or, failing both, the
            // field of a bound control. A property name only ever comes from an IInputControl2.
            var activeControl = this._activeControl as IInputControl2;
            if (activeControl != null)
            {
                activeFieldName = activeControl.FieldName;
                activeFieldPropertyName = activeControl.FieldPropertyName;
            }
            else
            {
                var inputControl = this._activeControl as IInputControl;
                if (inputControl != null)
                {
                    activeFieldName = inputControl.FieldName;
                }
            }

            DataField activeField = null;
            if (string.IsNullOrEmpty(activeFieldName))
            {
                activeBindControl = this._activeControl as IBindToDataObject;
                activeField = activeBindControl != null ? this.GetField(activeBindControl) : null;

                if (activeField != null)
                {
                    activeFieldName = activeField.Name;
                }
            }

            currentFieldHasRangeError = false;

            var newField = newDataValueObject as DataField;
            if (newField == null && newDataValueObject is FieldProperty)
            {
                newField = (newDataValueObject as FieldProperty).Field;
            }

            // True when a field was active and the target is nothing or a different field. Moving
            // between properties of the same field leaves it false.
            bool changedField = !string.IsNullOrEmpty(activeFieldName) &&
                    (newField == null || !StringComparer.OrdinalIgnoreCase.Equals(activeFieldName, newField.Name));
            // True when a property was active and the target is nothing, not a property, or a
            // differently named property.
            bool changedFieldProperty = !string.IsNullOrEmpty(activeFieldPropertyName) &&
                    (newDataValueObject == null ||
                     newDataValueObject.Kind != DataKind.FieldProperty ||
                     !StringComparer.OrdinalIgnoreCase.Equals(activeFieldPropertyName, (newDataValueObject as FieldProperty).Name));
            // True when a plain field was active and the target is nothing, any property, or a
            // different field.
            bool changedNewFieldProperty = string.IsNullOrEmpty(activeFieldPropertyName) &&
                     (newDataValueObject == null ||
                      newDataValueObject.Kind == DataKind.FieldProperty ||
                      !StringComparer.OrdinalIgnoreCase.Equals(activeFieldName, newField.Name));

            FieldProperty activeFieldProperty = null;

            // With none of the three flags set, for example when refocusing the same plain field,
            // nothing is checked and false is returned.
            if (changedField || changedFieldProperty || changedNewFieldProperty)
            {
                if (activeField == null)
                {
                    activeField = this.RenderState.Fields.GetField(activeFieldName);
                    if (activeField == null)
                    {
                        return false;
                    }
                }

                if (changedNewFieldProperty)
                {
                    // if going to a fieldPropertyField then the current field is then visited.
                    activeField.IsVisited = true;
                }

                string errorMessage = string.Empty;
                // A control that reports its own message takes priority. Otherwise the subclass's
                // GetRangeErrorMessage is asked.
                var rangeControl = this._activeControl as IHasRangeErrorMessage;
                if (rangeControl != null)
                {
                    errorMessage = rangeControl.ErrorMessage;
                }
                else
                {
                    if (activeBindControl == null)
                    {
                        activeBindControl = this._activeControl as IBindToDataObject;
                    }

                    if (activeBindControl != null)
                    {
                        errorMessage = this.GetRangeErrorMessage(activeBindControl);
                    }
                }

                Error error = null;
                if (changedNewFieldProperty)
                {
                    // find the current range error (if any), the current field is a normal field
                    error = activeField.Errors.Count > 0 ? activeField.Errors[0] : null;
                }

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    // A property range error only sets the property's flag. It does not set
                    // currentFieldHasRangeError, so callers still move on. changedFieldProperty
                    // implies the active control was an IInputControl2, so activeControl is not
                    // null here.
                    if (changedFieldProperty)
                    {
                        activeFieldProperty = activeField.FieldProperties.GetProperty(activeControl.FieldPropertyName);
                        if (activeFieldProperty != null)
                        {
                            activeFieldProperty.HasRangeError = true;
                        }
                    }
                    else
                    {
                        // The range error is kept as the first entry. If none is there, a new one
                        // is inserted in front. If one is there with a different message, it is
                        // replaced. An unchanged message is left as is.
                        if (error == null || error.ErrorKind != ErrorKind.RangeCheck)
                        {
                            // add error
                            activeField.Errors.Insert(
                                0,
                                new Error
                                {
                                    ErrorKind = ErrorKind.RangeCheck,
                                    Message = errorMessage
                                });
                        }
                        else if (error.ErrorKind == ErrorKind.RangeCheck && !error.Message.Equals(errorMessage))
                        {
                            activeField.Errors.RemoveAt(0);

                            activeField.Errors.Insert(
                                0,
                                new Error
                                {
                                    ErrorKind = ErrorKind.RangeCheck,
                                    Message = errorMessage
                                });
                        }

                        currentFieldHasRangeError = true;
                    }
                }
                else if (error != null && error.ErrorKind == ErrorKind.RangeCheck)
                {
                    // The stored error is read only when leaving a plain field. So a stale range
                    // error is removed only in that case, and only from the front.
                    activeField.Errors.RemoveAt(0);
                }
                else if (changedFieldProperty)
                {
                    activeFieldProperty = activeField.FieldProperties.GetProperty(activeControl.FieldPropertyName);
                    if (activeFieldProperty != null)
                    {
                        activeFieldProperty.HasRangeError = false;
                    }
                }

                // field property: event
                if (changedFieldProperty && activeFieldProperty != null && this.AuditTrailLevel >= AuditTrailLevel.Field)
                {
                    var leaveFieldPropertyEvent = new LeaveFieldPropertyEvent
                    {
                        Name = activeFieldPropertyName
                    };
                    leaveFieldPropertyEvent.SetValue(activeFieldProperty.DataValue);
                    this.AddEvent(leaveFieldPropertyEvent);
                }

                // field event
                if (changedField)
                {
                    if (this.AuditTrailLevel >= AuditTrailLevel.Field)
                    {
                        var leaveFieldEvent = new LeaveFieldEvent
                        {
                            FieldName = activeField.Name
                        };
                        leaveFieldEvent.SetValue(activeField.DataValue);
                        this.AddEvent(leaveFieldEvent);
                    }

                    // Only the field change decides this result. Leaving a property of the same
                    // field returns false.
                    return activeField.IsCritical && this.HasValueChanged(activeField.Name);
                }
            }

            return false;
        }

        /// <summary>
        /// Moves to the next asked field on the page that has a usable input control. Locally, this
        /// is done by refocusing. Otherwise the server is asked for the next field, or for the next
        /// page when the current field is the last one. A range error on the current field keeps
        /// focus where it is.
        /// </summary>
        protected void GotoNextField()
        {
            object focusControl = null;

            string focusedFieldName = this.GetFocusedFieldName();

            // If the focused field is not found, pos is negative and the scan does not run. With a
            // non-empty field list the code then issues NextFieldAction through the server.
            int pos = this.RenderState.Fields.IndexOf(focusedFieldName);
            bool fieldIsFound = false;
            // Computed from the starting position. A later field that cannot take focus does not
            // make this true, so the server is asked for the next field rather than the next page.
            var isLastFieldOnPage = (pos + 1) >= this.RenderState.Fields.Count;

            while (pos >= 0 && ((pos + 1) < this.RenderState.Fields.Count && !fieldIsFound))
            {
                pos++;
                if (this.RenderState.Fields[pos].RouteStatus == PritaNor.Blaise.Data.DataValues.RouteStatus.Ask)
                {
                    string fieldName = this.RenderState.Fields[pos].Name;
                    focusControl = this.FindInputControl(fieldName);
                    fieldIsFound = focusControl != null;
                }
            }

            bool changedField = false;
            bool currentFieldHasRangeError;

            if (focusControl != null)
            {
                // The found field is passed as the target, so leaving logs the field change and
                // runs the range check. The found control becomes active only without a range
                // error.
                changedField = this.LeaveActiveControl(out currentFieldHasRangeError, this.RenderState.Fields[pos]);
                if (!currentFieldHasRangeError)
                {
                    this._activeControl = focusControl;
                }
            }
            else
            {
                changedField = this.LeaveActiveControl(out currentFieldHasRangeError);
            }

            if (!currentFieldHasRangeError)
            {
                // current focus is not on a range error
                if (focusControl == null || this.ShouldCallServer(changedField))
                {
                    // call server, 
                    this.RenderState.LayoutModelState.ActiveFieldName = focusedFieldName; // this will force server to goto this field.
                    // With no control to move to and no later field on the page, the next page is
                    // requested unless an update is pending.
                    if (focusControl == null && isLastFieldOnPage)
                    {
                        if (!this.AwaitingServerUpdate)
                        {
                            // next page
                            this.ExecuteAction(new Layout.Actions.NextPageAction());
                        }
                    }
                    else
                    {
                        // The found control is focused before the server call and then nulled, so
                        // the final focus step below does not focus it again.
                        if (focusControl != null)
                        {
                            this.FocusControl(focusControl);
                            focusControl = null;
                        }

                        // next field
                        this.ExecuteAction(new Layout.Actions.NextFieldAction());
                    }
                }
                else
                {
                    // A local move needs no server round trip. Fields[pos] is the found field
                    // here, because focusControl is set.
                    this.LocalPageUpdate(this.RenderState.Fields[pos]);
                }
            }
            else if (!string.IsNullOrEmpty(focusedFieldName))
            {
                // restore focus
                this.LocalPageUpdate(focusedFieldName, false);
            }

            // This is reached when a local update was made. A range error keeps the old field, so
            // focus is not moved on in that case.
            if (focusControl != null && !currentFieldHasRangeError)
            {
                this.FocusControl(focusControl);
            }
        }

        protected string GetFocusedFieldName()
        {
            // The active control's own field takes priority over the render state's active name.
            // The name is used as a fallback when the control gives none.
            string focusedFieldName = this.RenderState.LayoutModelState.ActiveFieldName;

            if (this._activeControl != null)
            {
                var activeControl = this._activeControl as IInputControl2;
                if (activeControl != null)
                {
                    focusedFieldName = activeControl.FieldName;
                }
                else
                {
                    var activeInputControl = this._activeControl as IInputControl;
                    if (activeInputControl != null)
                    {
                        focusedFieldName = activeInputControl.FieldName;
                    }
                    else
                    {
                        var activeBindControl = this._activeControl as IBindToDataObject;
                        if (activeBindControl != null)
                        {
                            DataField newField = this.GetField(activeBindControl);
                            if (newField != null)
                            {
                                focusedFieldName = newField.Name;
                            }
                        }
                    }
                }
            }

            return focusedFieldName;
        }

        /// <summary>
        /// checks if the page controls were created by custom controls only.
        /// </summary>
        protected bool HasOnlyCustomControls
        {
            get
            {
                return this._hasOnlyCustomControls;
            }
        }

        public void Commit()
        {
        }

        public void Event()
        {
        }

        /// <summary>
        /// The container returned here is the parent for the root node in ProcessRootControl.
        /// </summary>
        public abstract object GetRootControl();

        public void Capability()
        {
        }

        /// <summary>
        /// Raised for every control in every SetEvents pass, both when handlers are attached and
        /// when they are detached, with the add flag in the arguments.
        /// </summary>
        public event EventHandler<SetEventEventArgs> OnSetEvents;

        /// <summary>
        /// Receives a null result and page 0 when the search was cancelled or failed.
        /// </summary>
        protected abstract void SetSearchResult(IBindToDataObject lookupControl, ISearchResult searchResult, int pageIndex, bool cancelled, Exception error);

        /// <summary>
        /// Used only for bound controls that do not implement IHasIsValueChanged.
        /// </summary>
        protected abstract bool HasInputControlValueChanged(IBindToDataObject inputControl);

        /// <summary>
        /// Counterpart of HasInputControlValueChanged, called from ClearInputControlValuesChanged
        /// for the same controls.
        /// </summary>
        protected abstract void ClearInputControlValueChanged(IBindToDataObject inputControl);

        /// <summary>
        /// Does the platform focus. FocusActiveControl and GotoNextField call it after they have
        /// chosen a control.
        /// </summary>
        protected abstract void FocusControl(object control);

        /// <summary>
        /// Resolves a bound control's field for registration, active-control selection, range
        /// checks and lookup requests. Returning null keeps the control out of the input registry.
        /// </summary>
        protected abstract DataField GetField(IBindToDataObject inputControl);

        /// <summary>
        /// FindInputControl skips bound controls for which this returns false, so such fields are
        /// passed over by focus search and next-field navigation.
        /// </summary>
        protected abstract bool IsFocusable(IBindToDataObject inputControl);
    }
}
