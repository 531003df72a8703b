/*
 * Converts layout actions into several numbered message formats and reads any of them back into
 * layout actions. Each format has a single-action method that switches on the action's kind, a
 * list overload that keeps one output slot per input, and an event handler overload that wraps the
 * list. Conditional actions recurse into the same format's methods for their then and else
 * branches, passing rootID and rootPrefix down unchanged. The reverse path first maps any format's
 * kind onto the newest kind enum by member name, then builds layout actions through the newest
 * format's interfaces, with ConvertActions, CopyDict and FillCustomPropertyDefinition as helpers.
 * The class keeps no state, and every DC alias names the same namespace, so the formats' types are
 * told apart only by their suffixes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B4 = PritaNor.Blaise.Layout.Actions;
using DC_3 = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using DC_4 = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using DC_5 = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using DC_6 = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using DC_201511 = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using DC_201603 = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using DC_201606 = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using DC2 = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using DC = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;

namespace PritaNor.Blaise.Runtime.DataConversion
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of conversions. Every public method is
    /// virtual, and the list, handler and branch conversions call the single-action methods through
    /// this, so a subclass that overrides one format's single-action method also changes how that
    /// format's lists, handlers and nested branches are built.
    /// </summary>
    internal class ActionDataContractConvertStaticImplementation
    {
        /// <summary>
        /// Returns the value text to send for an assignment. If the action has a non-default value
        /// that yields a data value, that value's untyped string replaces the raw ValueAsString
        /// text. Otherwise the raw text is used.
        /// </summary>
        internal string GetValueAsString(B4.AssignValueAction assignFieldAction)
        {
            // The raw text is read first so that it is the result whenever the conversion below is
            // skipped or yields nothing. Callers pass both AssignFieldAction and
            // AssignFieldPropertyAction, so both share this base type and these rules.
            var valueAsString = assignFieldAction.ValueAsString.TypedValue;
            // A default value keeps the literal text. Only an explicitly set value goes through
            // the data value conversion.
            if (!assignFieldAction.Value.HasDefaultValue)
            {
                // The data value is produced by the action itself from its explicitly set Value.
                // Only that value is converted, and ValueAsString is not consulted again on this
                // path.
                var dataValue = assignFieldAction.GetDataValue();
                // A null data value keeps the raw text instead of sending nothing.
                if (dataValue != null)
                {
                    // The untyped string of the data value replaces the raw text completely. The
                    // two are not combined, so whatever ValueAsString held is not sent on this
                    // path.
                    valueAsString = Blaise.Data.DataValues.Convert.ToUntypedString(dataValue);
                }
            }
            // The result is never built from both sources. It is the converted data value when one
            // exists, and otherwise the raw ValueAsString text, which may itself be null or empty.
            return valueAsString;
        }

		/// <summary>
		/// Converts a layout action to the newest message format. A null action, or a kind this
		/// format does not list, returns null. rootID and rootPrefix are passed down unchanged into
		/// nested conditional branches.
		/// </summary>
		public virtual DC_201606.Action201606 Convert201606(B4.Action action, string rootID, string rootPrefix)
		{
			// Returning null here lets the list overloads pass null entries straight through, so a
			// null slot in the input stays a null slot in the output.
			if (action == null)
				return null;
			// Each case casts with as to the class that belongs to the kind. The code expects Kind
			// and the runtime class to agree. If they differ, the cast yields null and the next
			// member read throws NullReferenceException.
			switch (action.Kind)
			{
				case B4.ActionKind.AssignField:
					// The cast gives access to FieldName, Value and ValueAsString, which
					// GetValueAsString reads through the shared base type.
					var assignFieldAction = action as B4.AssignFieldAction;
					// FieldName.TypedValue carries the plain name text even when the name is
					// expression based. When UseExpression is true, the check below expects
					// PropertyValue to be an ExpressionPropertyValue, whose Definition is then
					// converted.
					DC_201606.AssignFieldAction201606 newAssignFieldAction = new DC_201606.AssignFieldAction201606 ()
					{
						FieldName = assignFieldAction.FieldName.TypedValue,
						ValueAsString = GetValueAsString (assignFieldAction)
					};
					// The expression form is filled only when the name is both client side and
					// expression based. FieldName still carries the plain text, so readers without
					// the expression keep working.
					if (assignFieldAction.IsClientSideFieldName && assignFieldAction.FieldName.UseExpression)
						newAssignFieldAction.FieldNameAsExpression = PritaNor.Blaise.Runtime.DataConversion.ExpressionDataContractConvert.ConvertExpression201606(((assignFieldAction.FieldName.PropertyValue as PritaNor.Blaise.Layout.Types.ExpressionPropertyValue).Definition));
					// The same object is returned whether or not the expression was attached. When
					// the name is not client side or not expression based, FieldNameAsExpression
					// is simply never assigned.
					return newAssignFieldAction;
				// Each simple setter copies one TypedValue into the field of the same meaning. No
				// value is checked or normalised here, so empty or null names are passed through
				// as they are.
				case B4.ActionKind.SetDataEntrySettings:
					return new DC_201606.SetDataEntrySettingsAction201606()
					{
						DataEntrySettings = (action as B4.SetDataEntrySettingsAction).DataEntrySettings.TypedValue
					};
				case B4.ActionKind.SetLanguage:
					return new DC_201606.SetLanguageAction201606()
					{
						Language = (action as B4.SetLanguageAction).Language.TypedValue
					};
				case B4.ActionKind.SetLayoutSetGroup:
					return new DC_201606.SetLayoutSetGroupAction201606()
					{
						LayoutSetGroupName = (action as B4.SetLayoutSetGroupAction).LayoutSetGroupName.TypedValue
					};
				case B4.ActionKind.SetLayoutSet:
					return new DC_201606.SetLayoutSetAction201606()
					{
						LayoutSetName = (action as B4.SetLayoutSetAction).LayoutSetName.TypedValue
					};
				case B4.ActionKind.SetStyle:
					return new DC_201606.SetStyleAction201606()
					{
						StyleName = (action as B4.SetStyleAction).StyleName.TypedValue
					};
				// Features is read as a plain member rather than through TypedValue, so the
				// action's own Features object is assigned to the message.
				case B4.ActionKind.SetDeviceFeatures:
					return new DC_201606.SetDeviceFeaturesAction201606()
					{
						Features = (action as B4.SetDeviceFeaturesAction).Features
					};
				case B4.ActionKind.SetParallel:
					return new DC_201606.SetParallelAction201606()
					{
						Parallel = (action as B4.SetParallelAction).Parallel.TypedValue
					};
				case B4.ActionKind.GotoField:
					return new DC_201606.GotoFieldAction201606()
					{
						FieldName = (action as B4.GotoFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.SuppressSignal:
					return new DC_201606.SuppressSignalAction201606()
					{
						CheckName = (action as B4.SuppressSignalAction).CheckName.TypedValue
					};
				// The navigation and session kinds carry no data, so a fresh empty message object
				// is all the receiver gets for each of them.
				case B4.ActionKind.NextPage:
					return new DC_201606.NextPageAction201606();
				case B4.ActionKind.PreviousPage:
					return new DC_201606.PreviousPageAction201606();
				case B4.ActionKind.FirstPage:
					return new DC_201606.FirstPageAction201606();
				case B4.ActionKind.LastPage:
					return new DC_201606.LastPageAction201606();
				case B4.ActionKind.CurrentPage:
					return new DC_201606.CurrentPageAction201606();
				case B4.ActionKind.NextField:
					return new DC_201606.NextFieldAction201606();
				case B4.ActionKind.Save:
					return new DC_201606.SaveAction201606();
				case B4.ActionKind.Quit:
					return new DC_201606.QuitAction201606();
				// PageKindName is copied as text. Which page it names is decided by the receiver,
				// not here.
				case B4.ActionKind.ShowCustomPage:
					return new DC_201606.ShowCustomPageAction201606()
					{
						PageKindName = (action as B4.ShowCustomPageAction).PageKindName.TypedValue
					};
				// Control ids are resolved against a root. An action with its own root id keeps
				// its control name as written. Otherwise the caller's prefix is put in front and
				// the caller's root is used, for example prefix "P1." and control "Btn" give
				// "P1.Btn".
				case B4.ActionKind.ToggleVisibility:
					// The toggle needs the control name, the action's own root id and the
					// invisible value, all read from this cast.
					var tva = action as B4.ToggleVisibilityAction;
					// ControlNameProperty is the bare control name. A prefix is added below only
					// when the action has no root id of its own.
					var controlId = tva.ControlNameProperty;
					// GetRootID returns the action's own root. Both null and an empty string count
					// as having no root, because of the IsNullOrEmpty test.
					var actionRootId = tva.GetRootID();
					if (String.IsNullOrEmpty(actionRootId))
					{
						// An empty prefix leaves the control name unchanged.
						if (!String.IsNullOrEmpty(rootPrefix))
							controlId = rootPrefix + controlId;
						// Example with action root empty, rootID "R", prefix "P1." and control
						// "Btn": ControlID becomes "P1.Btn" and RootID "R". With action root "X",
						// ControlID stays "Btn" and RootID is "X", whatever the caller passed.
						actionRootId = rootID;
					}
					// InvisibleValue goes through TypesConvert.Convert, which turns the layout
					// type into the data contract type that this message field expects.
					return new DC_201606.ToggleVisibilityAction201606()
					{
						ControlID = controlId,
						RootID = actionRootId,
						InvisibleValue = TypesConvert.Convert(tva.InvisibleValue.TypedValue)
					};
				// GotoBlockField and GotoField both send only a field name. They differ only in
				// the message type that is created.
				case B4.ActionKind.GotoBlockField:
					return new DC_201606.GotoBlockFieldAction201606()
					{
						FieldName = (action as B4.GotoBlockFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.GotoGroup:
					return new DC_201606.GotoGroupAction201606()
					{
						GroupName = (action as B4.GotoGroupAction).GroupName.TypedValue
					};
				// The argument list is flattened to strings. Any other property of an argument
				// object is not part of the message.
				case B4.ActionKind.GotoUri:
					var gotoUriAction = action as B4.GotoUriAction;
					// Arguments.TypedValue is enumerated without a null check, so it must be a
					// non-null collection.
					var arguments = new List<string>();
					// Only each argument's text is sent. Order is kept, and an empty list gives an
					// empty array, not null.
					foreach (var a in gotoUriAction.Arguments.TypedValue)
					{
						arguments.Add(a.ValueAsString.TypedValue);
					}
					// Example: arguments whose texts are "a" and "b" give Arguments ["a", "b"].
					// With no arguments the field is an empty array.
					return new DC_201606.GotoUriAction201606()
					{
						Uri = gotoUriAction.Uri.TypedValue,
						Arguments = arguments.ToArray()
					};
				// A survey start carries the instrument id, an ordered key and two name to value
				// maps.
				case B4.ActionKind.StartSurvey:
					var startInstrumentAction = action as B4.StartSurveyAction;
					var startInstrumentKeyValue = new List<string>();
					// Key values are sent in order as plain strings.
					foreach (var a in startInstrumentAction.KeyValue.TypedValue)
					{
						startInstrumentKeyValue.Add(a.ValueAsString.TypedValue);
					}
					// The key stays an ordered array because position matters. RuntimeParameters
					// and Fields become dictionaries, which drop nameless entries and keep the
					// last value of a repeated name.
					return new DC_201606.StartSurveyAction201606()
					{
						InstrumentID = startInstrumentAction.InstrumentID.TypedValue,
						KeyValue = startInstrumentKeyValue.ToArray(),
						RuntimeParameters = ConvertToDict(startInstrumentAction.RuntimeParameters),
						Fields = ConvertToDict(startInstrumentAction.Fields)
					};
				// The procedure call's expression is converted with the newest expression
				// converter. No client-side test applies here, unlike conditions and field names.
				case B4.ActionKind.ProcedureCall:
					var pca = action as B4.ProcedureCallAction;
					return new DC_201606.ProcedureCallAction201606()
					{
						Expression = ExpressionDataContractConvert.ConvertExpression201606(pca.Expression.TypedValue)
					};
				// A conditional becomes one message that holds its branches as nested arrays of
				// messages of this same format.
				case B4.ActionKind.Conditional:
					var condAction = action as B4.ConditionalAction;
					// Condition is always set from TypedValue, which gives the condition text even
					// when an expression is attached below.
					var condResult = new DC_201606.ConditionalAction201606
					{
						Condition = condAction.Condition.TypedValue
					};
					// The condition text is always sent. The compiled expression is added only for
					// client-side expression conditions.
					if (condAction.IsClientSideCondition && condAction.Condition.UseExpression)
						condResult.ConditionAsExpression = PritaNor.Blaise.Runtime.DataConversion.ExpressionDataContractConvert.ConvertExpression201606(((condAction.Condition.PropertyValue as PritaNor.Blaise.Layout.Types.ExpressionPropertyValue).Definition));
					// Branches are converted recursively with the same root, so nested toggles
					// resolve ids like top-level ones. Branch entries of kinds this format does
					// not cover become null array elements.
					condResult.ThenBranch = Convert201606(condAction.ThenBranch.TypedValue, rootID, rootPrefix).ToArray();
					// Both branch collections must be non-null, because the list overload returns
					// null for a null input and ToArray is then called on that null list.
					condResult.ElseBranch = Convert201606(condAction.ElseBranch.TypedValue, rootID, rootPrefix).ToArray();
					// The result can hold nulls inside ThenBranch or ElseBranch, so receivers of
					// this format have to skip null branch entries.
					return condResult;
				// The property value goes through the constant converter for this format. Its
				// result is cast explicitly, so a result of any other type throws
				// InvalidCastException.
				case B4.ActionKind.SetControlProperty:
					var scpa = action as B4.SetControlPropertyAction;
					return new DC_201606.SetControlPropertyAction201606()
					{
						ControlID = scpa.ControlName.TypedValue,
						PropertyName = scpa.PropertyName.TypedValue,
						Value = (DataContract.DataEntry2.ComputablePropertyDefinitions.PropertyValue201606)PropertyValueConvert.ConvertConstantPropertyValue201606(scpa.ValueProperty)
					};
				// Custom properties are handed to TypesConvert.Convert2 as a whole collection.
				// Their order and content are decided there.
				case B4.ActionKind.Custom:
					var ca = action as B4.CustomAction;
					return new DC_201606.CustomAction201606()
					{
						CustomProperties = TypesConvert.Convert2(ca.CustomProperties)
					};
				// PreviousField carries no data, like the other navigation kinds above.
				case B4.ActionKind.PreviousField:
					return new DC_201606.PreviousFieldAction201606();
				// The three enums are carried by member name through ToString and Enum.Parse. A
				// layout member whose name is missing from the contract enum makes Enum.Parse
				// throw ArgumentException, while the numeric values of the two enums may differ
				// freely.
				case B4.ActionKind.Print:
					var printAction = action as B4.PrintAction;
					return new DC_201606.PrintAction201606()
					{
						LayoutSetGroup = printAction.LayoutSetGroup.TypedValue,
						LayoutSet = printAction.LayoutSet.TypedValue,
						Language = printAction.Language.TypedValue,
						Style = printAction.Style.TypedValue,
						DataEntrySettings = printAction.DataEntrySettings.TypedValue,
						Orientation = (Runtime.DataContract.Layout.Types.PaperOrientation) Enum.Parse(typeof (Runtime.DataContract.Layout.Types.PaperOrientation), printAction.Orientation.TypedValue.ToString()),
						PaperSize = (Runtime.DataContract.Layout.Types.PaperSize) Enum.Parse(typeof(Runtime.DataContract.Layout.Types.PaperSize), printAction.PaperSize.TypedValue.ToString()),
						IncludeKeyParallel = printAction.IncludeKeyParallel.TypedValue,
						IncludeMainParallel = printAction.IncludeMainParallel.TypedValue,
						IncludeParallels = printAction.IncludeParallels.TypedValue,
						IncludeCurrentParallel = printAction.IncludeCurrentParallel.TypedValue,
						PageRange = (Runtime.DataContract.Layout.Types.PageRange) Enum.Parse(typeof(Runtime.DataContract.Layout.Types.PageRange), printAction.PageRange.TypedValue.ToString()),
						OutputFileName = printAction.OutputFileName.TypedValue,
						SuccessMessageKey = printAction.SuccessMessageKey.TypedValue
					};

				// Finish carries no data.
				case B4.ActionKind.Finish:
					return new DC_201606.FinishAction201606();
				// This mirrors AssignField, but with FieldPropertyName added. The value text
				// follows the same GetValueAsString rules.
				case B4.ActionKind.AssignFieldProperty:
					var assignFieldPropertyAction = action as B4.AssignFieldPropertyAction;
					var newAssignFieldPropertyAction = new DC_201606.AssignFieldPropertyAction201606()
					{
						FieldName = assignFieldPropertyAction.FieldName.TypedValue,
						FieldPropertyName = assignFieldPropertyAction.FieldPropertyName.TypedValue,
						ValueAsString = GetValueAsString(assignFieldPropertyAction)
					};
					// As for AssignField, the expression form is attached only for client-side,
					// expression-based names, and the plain FieldName text is always kept.
					if (assignFieldPropertyAction.IsClientSideFieldName && assignFieldPropertyAction.FieldName.UseExpression)
						newAssignFieldPropertyAction.FieldNameAsExpression = PritaNor.Blaise.Runtime.DataConversion.ExpressionDataContractConvert.ConvertExpression201606(((assignFieldPropertyAction.FieldName.PropertyValue as PritaNor.Blaise.Layout.Types.ExpressionPropertyValue).Definition));
					return newAssignFieldPropertyAction;
				// GotoParallelEnd carries no data.
				case B4.ActionKind.GotoParallelEnd:
					return new DC_201606.GotoParallelEndAction201606();
				// Number, Interviewer and AdditionalInfo are copied as TypedValue without checks.
				case B4.ActionKind.DialNumber:
					var dialNumberAction = action as B4.DialNumberAction;
					return new DC_201606.DialNumberAction201606()
					{
						Number = dialNumberAction.Number.TypedValue,
						Interviewer = dialNumberAction.Interviewer.TypedValue,
						AdditionalInfo = dialNumberAction.AdditionalInfo.TypedValue
					};
				// Any kind that has no case above ends up here, and so does a kind value outside
				// the enum.
				default:
					break;
			}
			// A null result here keeps its slot in list output, and the first-format handler is
			// the only caller that drops it.
			return null;
		}

		/// <summary>
		/// Same mapping for an older format. This format has no expression-based field names on
		/// assignments and no dialling. Expressions go through ConvertExpression2 instead of the
		/// newest converter.
		/// </summary>
		public virtual DC_201603.Action201603 Convert201603(B4.Action action, string rootID, string rootPrefix)
		{
			// As in every format, a null action gives null, so it keeps its place in a list.
			if (action == null)
				return null;
			// The cases match the newest format except where this format lacks a field. The
			// field-name expression is never attached, and expressions use ConvertExpression2.
			switch (action.Kind)
			{
				// Only the plain name text is sent, even for an expression-based client-side name,
				// because this message type has no expression slot.
				case B4.ActionKind.AssignField:
					var assignFieldAction = action as B4.AssignFieldAction;
					return new DC_201603.AssignFieldAction201603()
					{
						FieldName = assignFieldAction.FieldName.TypedValue,
						ValueAsString = GetValueAsString(assignFieldAction)
					};
				case B4.ActionKind.SetDataEntrySettings:
					return new DC_201603.SetDataEntrySettingsAction201603()
					{
						DataEntrySettings = (action as B4.SetDataEntrySettingsAction).DataEntrySettings.TypedValue
					};
				case B4.ActionKind.SetLanguage:
					return new DC_201603.SetLanguageAction201603()
					{
						Language = (action as B4.SetLanguageAction).Language.TypedValue
					};
				case B4.ActionKind.SetLayoutSetGroup:
					return new DC_201603.SetLayoutSetGroupAction201603()
					{
						LayoutSetGroupName = (action as B4.SetLayoutSetGroupAction).LayoutSetGroupName.TypedValue
					};
				case B4.ActionKind.SetLayoutSet:
					return new DC_201603.SetLayoutSetAction201603()
					{
						LayoutSetName = (action as B4.SetLayoutSetAction).LayoutSetName.TypedValue
					};
				case B4.ActionKind.SetStyle:
					return new DC_201603.SetStyleAction201603()
					{
						StyleName = (action as B4.SetStyleAction).StyleName.TypedValue
					};
				case B4.ActionKind.SetDeviceFeatures:
					return new DC_201603.SetDeviceFeaturesAction201603()
					{
						Features = (action as B4.SetDeviceFeaturesAction).Features
					};
				case B4.ActionKind.SetParallel:
					return new DC_201603.SetParallelAction201603()
					{
						Parallel = (action as B4.SetParallelAction).Parallel.TypedValue
					};
				case B4.ActionKind.GotoField:
					return new DC_201603.GotoFieldAction201603()
					{
						FieldName = (action as B4.GotoFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.SuppressSignal:
					return new DC_201603.SuppressSignalAction201603()
					{
						CheckName = (action as B4.SuppressSignalAction).CheckName.TypedValue
					};
				case B4.ActionKind.NextPage:
					return new DC_201603.NextPageAction201603();
				case B4.ActionKind.PreviousPage:
					return new DC_201603.PreviousPageAction201603();
				case B4.ActionKind.FirstPage:
					return new DC_201603.FirstPageAction201603();
				case B4.ActionKind.LastPage:
					return new DC_201603.LastPageAction201603();
				case B4.ActionKind.CurrentPage:
					return new DC_201603.CurrentPageAction201603();
				case B4.ActionKind.NextField:
					return new DC_201603.NextFieldAction201603();
				case B4.ActionKind.Save:
					return new DC_201603.SaveAction201603();
				case B4.ActionKind.Quit:
					return new DC_201603.QuitAction201603();
				case B4.ActionKind.ShowCustomPage:
					return new DC_201603.ShowCustomPageAction201603()
					{
						PageKindName = (action as B4.ShowCustomPageAction).PageKindName.TypedValue
					};
				// Root and prefix resolution matches the newest format: the action's own root id
				// wins, and the caller's prefix and root are used only when that id is empty.
				case B4.ActionKind.ToggleVisibility:
					var tva = action as B4.ToggleVisibilityAction;
					var controlId = tva.ControlNameProperty;
					var actionRootId = tva.GetRootID();
					if (String.IsNullOrEmpty(actionRootId))
					{
						if (!String.IsNullOrEmpty(rootPrefix))
							controlId = rootPrefix + controlId;
						actionRootId = rootID;
					}
					return new DC_201603.ToggleVisibilityAction201603()
					{
						ControlID = controlId,
						RootID = actionRootId,
						InvisibleValue = TypesConvert.Convert(tva.InvisibleValue.TypedValue)
					};
				case B4.ActionKind.GotoBlockField:
					return new DC_201603.GotoBlockFieldAction201603()
					{
						FieldName = (action as B4.GotoBlockFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.GotoGroup:
					return new DC_201603.GotoGroupAction201603()
					{
						GroupName = (action as B4.GotoGroupAction).GroupName.TypedValue
					};
				case B4.ActionKind.GotoUri:
					var gotoUriAction = action as B4.GotoUriAction;
					var arguments = new List<string>();
					// Argument texts are sent in order, as in the newest format. A null Arguments
					// collection would throw here.
					foreach (var a in gotoUriAction.Arguments.TypedValue)
					{
						arguments.Add(a.ValueAsString.TypedValue);
					}
					return new DC_201603.GotoUriAction201603()
					{
						Uri = gotoUriAction.Uri.TypedValue,
						Arguments = arguments.ToArray()
					};
				case B4.ActionKind.StartSurvey:
					var startInstrumentAction = action as B4.StartSurveyAction;
					var startInstrumentKeyValue = new List<string>();
					foreach (var a in startInstrumentAction.KeyValue.TypedValue)
					{
						startInstrumentKeyValue.Add(a.ValueAsString.TypedValue);
					}
					return new DC_201603.StartSurveyAction201603()
					{
						InstrumentID = startInstrumentAction.InstrumentID.TypedValue,
						KeyValue = startInstrumentKeyValue.ToArray(),
						RuntimeParameters = ConvertToDict(startInstrumentAction.RuntimeParameters),
						Fields = ConvertToDict(startInstrumentAction.Fields)
					};
				// The expression goes through ConvertExpression2, the converter shared by formats
				// 201603 down to 4.
				case B4.ActionKind.ProcedureCall:
					var pca = action as B4.ProcedureCallAction;
					return new DC_201603.ProcedureCallAction201603()
					{
						Expression = ExpressionDataContractConvert.ConvertExpression2(pca.Expression.TypedValue)
					};
				// The condition text is always sent, and the compiled expression is added only for
				// client-side expression conditions, using ConvertExpression2.
				case B4.ActionKind.Conditional:
					var condAction = action as B4.ConditionalAction;
					var condResult = new DC_201603.ConditionalAction201603
					{
						Condition = condAction.Condition.TypedValue
					};
					if (condAction.IsClientSideCondition && condAction.Condition.UseExpression)
						condResult.ConditionAsExpression = PritaNor.Blaise.Runtime.DataConversion.ExpressionDataContractConvert.ConvertExpression2(((condAction.Condition.PropertyValue as PritaNor.Blaise.Layout.Types.ExpressionPropertyValue).Definition));
					// Branches recurse into this format's own list overload, so nested actions
					// follow the same coverage and use the same root and prefix.
					condResult.ThenBranch = Convert201603(condAction.ThenBranch.TypedValue, rootID, rootPrefix).ToArray();
					condResult.ElseBranch = Convert201603(condAction.ElseBranch.TypedValue, rootID, rootPrefix).ToArray();
					return condResult;
				// The value converter is the 201603 one, and its result is cast explicitly to
				// PropertyValue201603.
				case B4.ActionKind.SetControlProperty:
					var scpa = action as B4.SetControlPropertyAction;
					return new DC_201603.SetControlPropertyAction201603()
					{
						ControlID = scpa.ControlName.TypedValue,
						PropertyName = scpa.PropertyName.TypedValue,
						Value = (DataContract.DataEntry2.ComputablePropertyDefinitions.PropertyValue201603)PropertyValueConvert.ConvertConstantPropertyValue201603(scpa.ValueProperty)

					};
				case B4.ActionKind.Custom:
					var ca = action as B4.CustomAction;
					return new DC_201603.CustomAction201603()
					{
						CustomProperties = TypesConvert.Convert2(ca.CustomProperties)
					};
				case B4.ActionKind.PreviousField:
					return new DC_201603.PreviousFieldAction201603();
				// The paper enums are mapped by member name, just as in the newest format.
				case B4.ActionKind.Print:
					var printAction = action as B4.PrintAction;
					return new DC_201603.PrintAction201603()
					{
						LayoutSetGroup = printAction.LayoutSetGroup.TypedValue,
						LayoutSet = printAction.LayoutSet.TypedValue,
						Language = printAction.Language.TypedValue,
						Style = printAction.Style.TypedValue,
						DataEntrySettings = printAction.DataEntrySettings.TypedValue,
						Orientation = (Runtime.DataContract.Layout.Types.PaperOrientation) Enum.Parse(typeof (Runtime.DataContract.Layout.Types.PaperOrientation), printAction.Orientation.TypedValue.ToString()),
						PaperSize = (Runtime.DataContract.Layout.Types.PaperSize) Enum.Parse(typeof(Runtime.DataContract.Layout.Types.PaperSize), printAction.PaperSize.TypedValue.ToString()),
						IncludeKeyParallel = printAction.IncludeKeyParallel.TypedValue,
						IncludeMainParallel = printAction.IncludeMainParallel.TypedValue,
						IncludeParallels = printAction.IncludeParallels.TypedValue,
						IncludeCurrentParallel = printAction.IncludeCurrentParallel.TypedValue,
						PageRange = (Runtime.DataContract.Layout.Types.PageRange) Enum.Parse(typeof(Runtime.DataContract.Layout.Types.PageRange), printAction.PageRange.TypedValue.ToString()),
						OutputFileName = printAction.OutputFileName.TypedValue,
						SuccessMessageKey = printAction.SuccessMessageKey.TypedValue
					};
				case B4.ActionKind.Finish:
					return new DC_201603.FinishAction201603();
				// Unlike the newest format, the field name is always sent as plain text here.
				case B4.ActionKind.AssignFieldProperty:
					var assignFieldPropertyAction = action as B4.AssignFieldPropertyAction;
					return new DC_201603.AssignFieldPropertyAction201603()
					{
						FieldName = assignFieldPropertyAction.FieldName.TypedValue,
						FieldPropertyName = assignFieldPropertyAction.FieldPropertyName.TypedValue,
						ValueAsString = GetValueAsString(assignFieldPropertyAction)
					};
				case B4.ActionKind.GotoParallelEnd:
					return new DC_201603.GotoParallelEndAction201603();
				// DialNumber has no case in this format, so it lands here and gives null.
				default:
					break;
			}
			// The null result still takes a slot in list output and in conditional branches.
			return null;
		}

		/// <summary>
		/// This format has none of AssignFieldProperty, GotoParallelEnd or DialNumber, so those
		/// kinds return null.
		/// </summary>
		public virtual DC_201511.Action201511 Convert201511(B4.Action action, string rootID, string rootPrefix)
		{
			// Null in gives null out, so list positions are kept.
			if (action == null)
				return null;
			// Apart from the kinds listed in the summary, the cases produce the same content as
			// the 201603 format.
			switch (action.Kind)
			{
				case B4.ActionKind.AssignField:
					var assignFieldAction = action as B4.AssignFieldAction;
					return new DC_201511.AssignFieldAction201511()
					{
						FieldName = assignFieldAction.FieldName.TypedValue,
						ValueAsString = GetValueAsString(assignFieldAction)
					};
				case B4.ActionKind.SetDataEntrySettings:
					return new DC_201511.SetDataEntrySettingsAction201511()
					{
						DataEntrySettings = (action as B4.SetDataEntrySettingsAction).DataEntrySettings.TypedValue
					};
				case B4.ActionKind.SetLanguage:
					return new DC_201511.SetLanguageAction201511()
					{
						Language = (action as B4.SetLanguageAction).Language.TypedValue
					};
				case B4.ActionKind.SetLayoutSetGroup:
					return new DC_201511.SetLayoutSetGroupAction201511()
					{
						LayoutSetGroupName = (action as B4.SetLayoutSetGroupAction).LayoutSetGroupName.TypedValue
					};
				case B4.ActionKind.SetLayoutSet:
					return new DC_201511.SetLayoutSetAction201511()
					{
						LayoutSetName = (action as B4.SetLayoutSetAction).LayoutSetName.TypedValue
					};
				case B4.ActionKind.SetStyle:
					return new DC_201511.SetStyleAction201511()
					{
						StyleName = (action as B4.SetStyleAction).StyleName.TypedValue
					};
				case B4.ActionKind.SetDeviceFeatures:
					return new DC_201511.SetDeviceFeaturesAction201511()
					{
						Features = (action as B4.SetDeviceFeaturesAction).Features
					};
				case B4.ActionKind.SetParallel:
					return new DC_201511.SetParallelAction201511()
					{
						Parallel = (action as B4.SetParallelAction).Parallel.TypedValue
					};
				case B4.ActionKind.GotoField:
					return new DC_201511.GotoFieldAction201511()
					{
						FieldName = (action as B4.GotoFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.SuppressSignal:
					return new DC_201511.SuppressSignalAction201511()
					{
						CheckName = (action as B4.SuppressSignalAction).CheckName.TypedValue
					};
				case B4.ActionKind.NextPage:
					return new DC_201511.NextPageAction201511();
				case B4.ActionKind.PreviousPage:
					return new DC_201511.PreviousPageAction201511();
				case B4.ActionKind.FirstPage:
					return new DC_201511.FirstPageAction201511();
				case B4.ActionKind.LastPage:
					return new DC_201511.LastPageAction201511();
				case B4.ActionKind.CurrentPage:
					return new DC_201511.CurrentPageAction201511();
				case B4.ActionKind.NextField:
					return new DC_201511.NextFieldAction201511();
				case B4.ActionKind.Save:
					return new DC_201511.SaveAction201511();
				case B4.ActionKind.Quit:
					return new DC_201511.QuitAction201511();
				case B4.ActionKind.ShowCustomPage:
					return new DC_201511.ShowCustomPageAction201511()
					{
						PageKindName = (action as B4.ShowCustomPageAction).PageKindName.TypedValue
					};
				// The toggle uses the same root and prefix rule as the newer formats, including
				// the invisible value.
				case B4.ActionKind.ToggleVisibility:
					var tva = action as B4.ToggleVisibilityAction;
					var controlId = tva.ControlNameProperty;
					var actionRootId = tva.GetRootID();
					if (String.IsNullOrEmpty(actionRootId))
					{
						if (!String.IsNullOrEmpty(rootPrefix))
							controlId = rootPrefix + controlId;
						actionRootId = rootID;
					}
					return new DC_201511.ToggleVisibilityAction201511()
					{
						ControlID = controlId,
						RootID = actionRootId,
						InvisibleValue = TypesConvert.Convert(tva.InvisibleValue.TypedValue)
					};
				case B4.ActionKind.GotoBlockField:
					return new DC_201511.GotoBlockFieldAction201511()
					{
						FieldName = (action as B4.GotoBlockFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.GotoGroup:
					return new DC_201511.GotoGroupAction201511()
					{
						GroupName = (action as B4.GotoGroupAction).GroupName.TypedValue
					};
				case B4.ActionKind.GotoUri:
					var gotoUriAction = action as B4.GotoUriAction;
					var arguments = new List<string>();
					foreach (var a in gotoUriAction.Arguments.TypedValue)
					{
						arguments.Add(a.ValueAsString.TypedValue);
					}
					return new DC_201511.GotoUriAction201511()
					{
						Uri = gotoUriAction.Uri.TypedValue,
						Arguments = arguments.ToArray()
					};
				case B4.ActionKind.StartSurvey:
					var startInstrumentAction = action as B4.StartSurveyAction;
					var startInstrumentKeyValue = new List<string>();
					foreach (var a in startInstrumentAction.KeyValue.TypedValue)
					{
						startInstrumentKeyValue.Add(a.ValueAsString.TypedValue);
					}
					return new DC_201511.StartSurveyAction201511()
					{
						InstrumentID = startInstrumentAction.InstrumentID.TypedValue,
						KeyValue = startInstrumentKeyValue.ToArray(),
						RuntimeParameters = ConvertToDict(startInstrumentAction.RuntimeParameters),
						Fields = ConvertToDict(startInstrumentAction.Fields)
					};
				// ConvertExpression2 is used for the procedure call expression here as well.
				case B4.ActionKind.ProcedureCall:
					var pca = action as B4.ProcedureCallAction;
					return new DC_201511.ProcedureCallAction201511()
					{
						Expression = ExpressionDataContractConvert.ConvertExpression2(pca.Expression.TypedValue)
					};
				// The condition expression is attached under the same client-side rule, through
				// ConvertExpression2.
				case B4.ActionKind.Conditional:
					var condAction = action as B4.ConditionalAction;
					var condResult = new DC_201511.ConditionalAction201511
					{
						Condition = condAction.Condition.TypedValue
					};
					if (condAction.IsClientSideCondition && condAction.Condition.UseExpression)
						condResult.ConditionAsExpression = PritaNor.Blaise.Runtime.DataConversion.ExpressionDataContractConvert.ConvertExpression2(((condAction.Condition.PropertyValue as PritaNor.Blaise.Layout.Types.ExpressionPropertyValue).Definition));
					// Branches recurse into this format, so a branch action of an unsupported kind
					// becomes a null array element.
					condResult.ThenBranch = Convert201511(condAction.ThenBranch.TypedValue, rootID, rootPrefix).ToArray();
					condResult.ElseBranch = Convert201511(condAction.ElseBranch.TypedValue, rootID, rootPrefix).ToArray();
					return condResult;
				// The property value converter and the explicit cast are the 201511 ones.
				case B4.ActionKind.SetControlProperty:
					var scpa = action as B4.SetControlPropertyAction;
					return new DC_201511.SetControlPropertyAction201511()
					{
						ControlID = scpa.ControlName.TypedValue,
						PropertyName = scpa.PropertyName.TypedValue,
						Value = (DataContract.DataEntry2.ComputablePropertyDefinitions.PropertyValue201511)PropertyValueConvert.ConvertConstantPropertyValue201511(scpa.ValueProperty)
					};
				case B4.ActionKind.Custom:
					var ca = action as B4.CustomAction;
					return new DC_201511.CustomAction201511()
					{
						CustomProperties = TypesConvert.Convert2(ca.CustomProperties)
					};
				case B4.ActionKind.PreviousField:
					return new DC_201511.PreviousFieldAction201511();
				// Print is still covered in this format, with the same enum mapping by name.
				case B4.ActionKind.Print:
					var printAction = action as B4.PrintAction;
					return new DC_201511.PrintAction201511()
					{
						LayoutSetGroup = printAction.LayoutSetGroup.TypedValue,
						LayoutSet = printAction.LayoutSet.TypedValue,
						Language = printAction.Language.TypedValue,
						Style = printAction.Style.TypedValue,
						DataEntrySettings = printAction.DataEntrySettings.TypedValue,
						Orientation = (Runtime.DataContract.Layout.Types.PaperOrientation) Enum.Parse(typeof (Runtime.DataContract.Layout.Types.PaperOrientation), printAction.Orientation.TypedValue.ToString()),
						PaperSize = (Runtime.DataContract.Layout.Types.PaperSize) Enum.Parse(typeof(Runtime.DataContract.Layout.Types.PaperSize), printAction.PaperSize.TypedValue.ToString()),
						IncludeKeyParallel = printAction.IncludeKeyParallel.TypedValue,
						IncludeMainParallel = printAction.IncludeMainParallel.TypedValue,
						IncludeParallels = printAction.IncludeParallels.TypedValue,
						IncludeCurrentParallel = printAction.IncludeCurrentParallel.TypedValue,
						PageRange = (Runtime.DataContract.Layout.Types.PageRange) Enum.Parse(typeof(Runtime.DataContract.Layout.Types.PageRange), printAction.PageRange.TypedValue.ToString()),
						OutputFileName = printAction.OutputFileName.TypedValue,
						SuccessMessageKey = printAction.SuccessMessageKey.TypedValue
					};
				// Finish is the last kind this format covers.
				case B4.ActionKind.Finish:
					return new DC_201511.FinishAction201511();

				// The kinds named in the summary fall through to here.
				default:
					break;
			}
			return null;
		}

		/// <summary>
		/// In this format GotoUri carries only the URI, so arguments are not sent.
		/// </summary>
		public virtual DC_6.Action6 Convert6(B4.Action action, string rootID, string rootPrefix)
		{
			// Null in gives null out.
			if (action == null)
				return null;
			// From here down, each older format covers fewer kinds or carries fewer fields than
			// the one above it.
			switch (action.Kind)
			{
				case B4.ActionKind.AssignField:
					var assignFieldAction = action as B4.AssignFieldAction;
					return new DC_6.AssignFieldAction6()
					{
						FieldName = assignFieldAction.FieldName.TypedValue,
						ValueAsString = GetValueAsString(assignFieldAction)
					};
				case B4.ActionKind.SetDataEntrySettings:
					return new DC_6.SetDataEntrySettingsAction6()
					{
						DataEntrySettings = (action as B4.SetDataEntrySettingsAction).DataEntrySettings.TypedValue
					};
				case B4.ActionKind.SetLanguage:
					return new DC_6.SetLanguageAction6()
					{
						Language = (action as B4.SetLanguageAction).Language.TypedValue
					};
				case B4.ActionKind.SetLayoutSetGroup:
					return new DC_6.SetLayoutSetGroupAction6()
					{
						LayoutSetGroupName = (action as B4.SetLayoutSetGroupAction).LayoutSetGroupName.TypedValue
					};
				case B4.ActionKind.SetLayoutSet:
					return new DC_6.SetLayoutSetAction6()
					{
						LayoutSetName = (action as B4.SetLayoutSetAction).LayoutSetName.TypedValue
					};
				case B4.ActionKind.SetStyle:
					return new DC_6.SetStyleAction6()
					{
						StyleName = (action as B4.SetStyleAction).StyleName.TypedValue
					};
				case B4.ActionKind.SetDeviceFeatures:
					return new DC_6.SetDeviceFeaturesAction6()
					{
						Features = (action as B4.SetDeviceFeaturesAction).Features
					};
				case B4.ActionKind.SetParallel:
					return new DC_6.SetParallelAction6()
					{
						Parallel = (action as B4.SetParallelAction).Parallel.TypedValue
					};
				case B4.ActionKind.GotoField:
					return new DC_6.GotoFieldAction6()
					{
						FieldName = (action as B4.GotoFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.SuppressSignal:
					return new DC_6.SuppressSignalAction6()
					{
						CheckName = (action as B4.SuppressSignalAction).CheckName.TypedValue
					};
				case B4.ActionKind.NextPage:
					return new DC_6.NextPageAction6();
				case B4.ActionKind.PreviousPage:
					return new DC_6.PreviousPageAction6();
				case B4.ActionKind.FirstPage:
					return new DC_6.FirstPageAction6();
				case B4.ActionKind.LastPage:
					return new DC_6.LastPageAction6();
				case B4.ActionKind.CurrentPage:
					return new DC_6.CurrentPageAction6();
				case B4.ActionKind.NextField:
					return new DC_6.NextFieldAction6();
				case B4.ActionKind.Save:
					return new DC_6.SaveAction6();
				case B4.ActionKind.Quit:
					return new DC_6.QuitAction6();
				case B4.ActionKind.ShowCustomPage:
					return new DC_6.ShowCustomPageAction6()
					{
						PageKindName = (action as B4.ShowCustomPageAction).PageKindName.TypedValue
					};
				case B4.ActionKind.ToggleVisibility:
					var tva = action as B4.ToggleVisibilityAction;
					var controlId = tva.ControlNameProperty;
					var actionRootId = tva.GetRootID();
					if (String.IsNullOrEmpty(actionRootId))
					{
						if (!String.IsNullOrEmpty(rootPrefix))
							controlId = rootPrefix + controlId;
						actionRootId = rootID;
					}
					return new DC_6.ToggleVisibilityAction6()
					{
						ControlID = controlId,
						RootID = actionRootId,
						InvisibleValue = TypesConvert.Convert(tva.InvisibleValue.TypedValue)
					};
				case B4.ActionKind.GotoBlockField:
					return new DC_6.GotoBlockFieldAction6()
					{
						FieldName = (action as B4.GotoBlockFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.GotoGroup:
					return new DC_6.GotoGroupAction6()
					{
						GroupName = (action as B4.GotoGroupAction).GroupName.TypedValue
					};
				// Only Uri is read, so the action's Arguments are not touched and are not sent.
				case B4.ActionKind.GotoUri:
					return new DC_6.GotoUriAction6()
					{
						Uri = (action as B4.GotoUriAction).Uri.TypedValue
					};
				// The survey start is still complete in this format: key array plus both
				// dictionaries.
				case B4.ActionKind.StartSurvey:
					var startInstrumentAction = action as B4.StartSurveyAction;
					var startInstrumentKeyValue = new List<string>();
					foreach (var a in startInstrumentAction.KeyValue.TypedValue)
					{
						startInstrumentKeyValue.Add(a.ValueAsString.TypedValue);
					}
					return new DC_6.StartSurveyAction6()
					{
						InstrumentID = startInstrumentAction.InstrumentID.TypedValue,
						KeyValue = startInstrumentKeyValue.ToArray(),
						RuntimeParameters = ConvertToDict(startInstrumentAction.RuntimeParameters),
						Fields = ConvertToDict(startInstrumentAction.Fields)
					};
				case B4.ActionKind.ProcedureCall:
					var pca = action as B4.ProcedureCallAction;
					return new DC_6.ProcedureCallAction6()
					{
						Expression = ExpressionDataContractConvert.ConvertExpression2(pca.Expression.TypedValue)
					};
				// The conditional still carries the expression form under the client-side rule,
				// using ConvertExpression2.
				case B4.ActionKind.Conditional:
					var condAction = action as B4.ConditionalAction;
					var condResult = new DC_6.ConditionalAction6
					{
						Condition = condAction.Condition.TypedValue
					};
					if (condAction.IsClientSideCondition && condAction.Condition.UseExpression)
						condResult.ConditionAsExpression = PritaNor.Blaise.Runtime.DataConversion.ExpressionDataContractConvert.ConvertExpression2(((condAction.Condition.PropertyValue as PritaNor.Blaise.Layout.Types.ExpressionPropertyValue).Definition));
					// Branches recurse into Convert6, so branch content follows this format's
					// coverage.
					condResult.ThenBranch = Convert6(condAction.ThenBranch.TypedValue, rootID, rootPrefix).ToArray();
					condResult.ElseBranch = Convert6(condAction.ElseBranch.TypedValue, rootID, rootPrefix).ToArray();
					return condResult;
				// The property value uses ConvertConstantPropertyValue8 and is cast to
				// PropertyValue8.
				case B4.ActionKind.SetControlProperty:
					var scpa = action as B4.SetControlPropertyAction;
					return new DC_6.SetControlPropertyAction6()
					{
						ControlID = scpa.ControlName.TypedValue,
						PropertyName = scpa.PropertyName.TypedValue,
						Value = (DataContract.DataEntry2.ComputablePropertyDefinitions.PropertyValue8)PropertyValueConvert.ConvertConstantPropertyValue8(scpa.ValueProperty)
					};
				case B4.ActionKind.Custom:
					var ca = action as B4.CustomAction;
					return new DC_6.CustomAction6()
					{
						CustomProperties = TypesConvert.Convert2(ca.CustomProperties)
					};
				// This case creates a type without a numeric suffix. Because the method returns
				// DC_6.Action6, that type must be assignable to Action6.
				case B4.ActionKind.PreviousField:
					return new DC.PreviousFieldAction();
				// Print also uses the unsuffixed type, which must be an Action6 as well. Its
				// fields follow the same name-based enum mapping.
				case B4.ActionKind.Print:
					var printAction = action as B4.PrintAction;
					return new DC.PrintAction()
					{
						LayoutSetGroup = printAction.LayoutSetGroup.TypedValue,
						LayoutSet = printAction.LayoutSet.TypedValue,
						Language = printAction.Language.TypedValue,
						Style = printAction.Style.TypedValue,
						DataEntrySettings = printAction.DataEntrySettings.TypedValue,

						Orientation = (Runtime.DataContract.Layout.Types.PaperOrientation) Enum.Parse(typeof (Runtime.DataContract.Layout.Types.PaperOrientation), printAction.Orientation.TypedValue.ToString()),
						PaperSize = (Runtime.DataContract.Layout.Types.PaperSize) Enum.Parse(typeof(Runtime.DataContract.Layout.Types.PaperSize), printAction.PaperSize.TypedValue.ToString()),
						IncludeKeyParallel = printAction.IncludeKeyParallel.TypedValue,
						IncludeMainParallel = printAction.IncludeMainParallel.TypedValue,
						IncludeParallels = printAction.IncludeParallels.TypedValue,
						IncludeCurrentParallel = printAction.IncludeCurrentParallel.TypedValue,
						PageRange = (Runtime.DataContract.Layout.Types.PageRange) Enum.Parse(typeof(Runtime.DataContract.Layout.Types.PageRange), printAction.PageRange.TypedValue.ToString()),
						OutputFileName = printAction.OutputFileName.TypedValue,
						SuccessMessageKey = printAction.SuccessMessageKey.TypedValue
					};

				// Finish and every later kind give null in this format.
				default:
					break;
			}
			return null;
		}

		/// <summary>
		/// In this format, conditions send only their text, and kinds from Print onward return
		/// null.
		/// </summary>
		public virtual DC_5.Action5 Convert5(B4.Action action, string rootID, string rootPrefix)
		{
			// Null in gives null out.
			if (action == null)
				return null;
			// Toggle, survey, procedure call and conditional cases are covered, but without the
			// later fields.
			switch (action.Kind)
			{
				case B4.ActionKind.AssignField:
					var assignFieldAction = action as B4.AssignFieldAction;
					return new DC_5.AssignFieldAction5()
					{
						FieldName = assignFieldAction.FieldName.TypedValue,
						ValueAsString = GetValueAsString(assignFieldAction)
					};
				case B4.ActionKind.SetDataEntrySettings:
					return new DC_5.SetDataEntrySettingsAction5()
					{
						DataEntrySettings = (action as B4.SetDataEntrySettingsAction).DataEntrySettings.TypedValue
					};
				case B4.ActionKind.SetLanguage:
					return new DC_5.SetLanguageAction5()
					{
						Language = (action as B4.SetLanguageAction).Language.TypedValue
					};
				case B4.ActionKind.SetLayoutSetGroup:
					return new DC_5.SetLayoutSetGroupAction5()
					{
						LayoutSetGroupName = (action as B4.SetLayoutSetGroupAction).LayoutSetGroupName.TypedValue
					};
				case B4.ActionKind.SetLayoutSet:
					return new DC_5.SetLayoutSetAction5()
					{
						LayoutSetName = (action as B4.SetLayoutSetAction).LayoutSetName.TypedValue
					};
				case B4.ActionKind.SetStyle:
					return new DC_5.SetStyleAction5()
					{
						StyleName = (action as B4.SetStyleAction).StyleName.TypedValue
					};
				case B4.ActionKind.SetDeviceFeatures:
					return new DC_5.SetDeviceFeaturesAction5()
					{
						Features = (action as B4.SetDeviceFeaturesAction).Features
					};
				case B4.ActionKind.SetParallel:
					return new DC_5.SetParallelAction5()
					{
						Parallel = (action as B4.SetParallelAction).Parallel.TypedValue
					};
				case B4.ActionKind.GotoField:
					return new DC_5.GotoFieldAction5()
					{
						FieldName = (action as B4.GotoFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.SuppressSignal:
					return new DC_5.SuppressSignalAction5()
					{
						CheckName = (action as B4.SuppressSignalAction).CheckName.TypedValue
					};
				case B4.ActionKind.NextPage:
					return new DC_5.NextPageAction5();
				case B4.ActionKind.PreviousPage:
					return new DC_5.PreviousPageAction5();
				case B4.ActionKind.FirstPage:
					return new DC_5.FirstPageAction5();
				case B4.ActionKind.LastPage:
					return new DC_5.LastPageAction5();
				case B4.ActionKind.CurrentPage:
					return new DC_5.CurrentPageAction5();
				case B4.ActionKind.NextField:
					return new DC_5.NextFieldAction5();
				case B4.ActionKind.Save:
					return new DC_5.SaveAction5();
				case B4.ActionKind.Quit:
					return new DC_5.QuitAction5();
				case B4.ActionKind.ShowCustomPage:
					return new DC_5.ShowCustomPageAction5()
					{
						PageKindName = (action as B4.ShowCustomPageAction).PageKindName.TypedValue
					};
				// The toggle resolves its root as the newer formats do and still sends the
				// invisible value.
				case B4.ActionKind.ToggleVisibility:
					var tva = action as B4.ToggleVisibilityAction;
					var controlId = tva.ControlNameProperty;
					var actionRootId = tva.GetRootID();
					if (String.IsNullOrEmpty(actionRootId))
					{
						if (!String.IsNullOrEmpty(rootPrefix))
							controlId = rootPrefix + controlId;
						actionRootId = rootID;
					};
					return new DC_5.ToggleVisibilityAction5()
					{
						ControlID = controlId,
						RootID = actionRootId,
						InvisibleValue = TypesConvert.Convert(tva.InvisibleValue.TypedValue)
					};
				case B4.ActionKind.GotoBlockField:
					return new DC_5.GotoBlockFieldAction5()
					{
						FieldName = (action as B4.GotoBlockFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.GotoGroup:
					return new DC_5.GotoGroupAction5()
					{
						GroupName = (action as B4.GotoGroupAction).GroupName.TypedValue
					};
				// GotoUri sends only the URI here.
				case B4.ActionKind.GotoUri:
					return new DC_5.GotoUriAction5()
					{
						Uri = (action as B4.GotoUriAction).Uri.TypedValue
					};
				case B4.ActionKind.StartSurvey:
					var startInstrumentAction = action as B4.StartSurveyAction;
					var startInstrumentKeyValue = new List<string>();
					foreach (var a in startInstrumentAction.KeyValue.TypedValue)
					{
						startInstrumentKeyValue.Add(a.ValueAsString.TypedValue);
					}
					return new DC_5.StartSurveyAction5()
					{
						InstrumentID = startInstrumentAction.InstrumentID.TypedValue,
						KeyValue = startInstrumentKeyValue.ToArray(),
						RuntimeParameters = ConvertToDict(startInstrumentAction.RuntimeParameters),
						Fields = ConvertToDict(startInstrumentAction.Fields)
					};
				// Expressions go through ConvertExpression2.
				case B4.ActionKind.ProcedureCall:
					var pca = action as B4.ProcedureCallAction;
					return new DC_5.ProcedureCallAction5()
					{
						Expression = ExpressionDataContractConvert.ConvertExpression2(pca.Expression.TypedValue)
					};
				// No ConditionAsExpression is set, so a client-side expression condition arrives
				// only as its text.
				case B4.ActionKind.Conditional:
					var condAction = action as B4.ConditionalAction;
					return new DC_5.ConditionalAction5()
					{
						Condition = condAction.Condition.TypedValue,
						ThenBranch = Convert5(condAction.ThenBranch.TypedValue, rootID, rootPrefix).ToArray(),
						ElseBranch = Convert5(condAction.ElseBranch.TypedValue, rootID, rootPrefix).ToArray()
					};
				// This case uses an unsuffixed SetControlPropertyAction type from the same
				// namespace, with the PropertyValue4 converter and cast.
				case B4.ActionKind.SetControlProperty:
					var scpa = action as B4.SetControlPropertyAction;
					return new DC_5.SetControlPropertyAction()
					{
						ControlID = scpa.ControlName.TypedValue,
						PropertyName = scpa.PropertyName.TypedValue,
						Value = (DataContract.DataEntry2.ComputablePropertyDefinitions.PropertyValue4)PropertyValueConvert.ConvertConstantPropertyValue4(scpa.ValueProperty)
					};
				// Custom properties are converted with TypesConvert.Convert2, as in the newer
				// formats.
				case B4.ActionKind.Custom:
					var ca = action as B4.CustomAction;
					return new DC_5.CustomAction()
					{
						CustomProperties = TypesConvert.Convert2(ca.CustomProperties)
					};
				// PreviousField, Print, Finish and every later kind give null.
				default:
					break;
			}
			// A null result is kept in list and branch positions.
			return null;
		}

		/// <summary>
		/// This format sends the raw ValueAsString text without data value conversion, and the
		/// toggle action has no invisible value.
		/// </summary>
		public virtual DC_4.Action4 Convert4(B4.Action action, string rootID, string rootPrefix)
		{
			// Null in gives null out.
			if (action == null)
				return null;
			// Assignments here skip GetValueAsString entirely, so an explicitly set Value is not
			// reflected in the text.
			switch (action.Kind)
			{
				case B4.ActionKind.AssignField:
					var assignFieldAction = action as B4.AssignFieldAction;
					return new DC_4.AssignFieldAction4()
					{
						FieldName = assignFieldAction.FieldName.TypedValue,
						ValueAsString = assignFieldAction.ValueAsString.TypedValue
					};
				case B4.ActionKind.SetDataEntrySettings:
					return new DC_4.SetDataEntrySettingsAction4()
					{
						DataEntrySettings = (action as B4.SetDataEntrySettingsAction).DataEntrySettings.TypedValue
					};
				case B4.ActionKind.SetLanguage:
					return new DC_4.SetLanguageAction4()
					{
						Language = (action as B4.SetLanguageAction).Language.TypedValue
					};
				case B4.ActionKind.SetLayoutSetGroup:
					return new DC_4.SetLayoutSetGroupAction4()
					{
						LayoutSetGroupName = (action as B4.SetLayoutSetGroupAction).LayoutSetGroupName.TypedValue
					};
				case B4.ActionKind.SetLayoutSet:
					return new DC_4.SetLayoutSetAction4()
					{
						LayoutSetName = (action as B4.SetLayoutSetAction).LayoutSetName.TypedValue
					};
				case B4.ActionKind.SetStyle:
					return new DC_4.SetStyleAction4()
					{
						StyleName = (action as B4.SetStyleAction).StyleName.TypedValue
					};
				case B4.ActionKind.SetDeviceFeatures:
					return new DC_4.SetDeviceFeaturesAction4()
					{
						Features = (action as B4.SetDeviceFeaturesAction).Features
					};
				case B4.ActionKind.SetParallel:
					return new DC_4.SetParallelAction4()
					{
						Parallel = (action as B4.SetParallelAction).Parallel.TypedValue
					};
				case B4.ActionKind.GotoField:
					return new DC_4.GotoFieldAction4()
					{
						FieldName = (action as B4.GotoFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.SuppressSignal:
					return new DC_4.SuppressSignalAction4()
					{
						CheckName = (action as B4.SuppressSignalAction).CheckName.TypedValue
					};
				case B4.ActionKind.NextPage:
					return new DC_4.NextPageAction4();
				case B4.ActionKind.PreviousPage:
					return new DC_4.PreviousPageAction4();
				case B4.ActionKind.FirstPage:
					return new DC_4.FirstPageAction4();
				case B4.ActionKind.LastPage:
					return new DC_4.LastPageAction4();
				case B4.ActionKind.CurrentPage:
					return new DC_4.CurrentPageAction4();
				case B4.ActionKind.NextField:
					return new DC_4.NextFieldAction4();
				case B4.ActionKind.Save:
					return new DC_4.SaveAction4();
				case B4.ActionKind.Quit:
					return new DC_4.QuitAction4();
				case B4.ActionKind.ShowCustomPage:
					return new DC_4.ShowCustomPageAction4()
					{
						PageKindName = (action as B4.ShowCustomPageAction).PageKindName.TypedValue
					};
				// The root rule is the same as in the newer formats, but the message has no
				// InvisibleValue field, so that setting is lost.
				case B4.ActionKind.ToggleVisibility:
					var tva = action as B4.ToggleVisibilityAction;
					var controlId = tva.ControlNameProperty;
					var actionRootId = tva.GetRootID();
					if (String.IsNullOrEmpty(actionRootId))
					{
						if (!String.IsNullOrEmpty(rootPrefix))
							controlId = rootPrefix + controlId;
						actionRootId = rootID;
					}
					return new DC_4.ToggleVisibilityAction4()
					{
						ControlID = controlId,
						RootID = actionRootId
					};
				case B4.ActionKind.GotoBlockField:
					return new DC_4.GotoBlockFieldAction4()
					{
						FieldName = (action as B4.GotoBlockFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.GotoGroup:
					return new DC_4.GotoGroupAction4()
					{
						GroupName = (action as B4.GotoGroupAction).GroupName.TypedValue
					};
				case B4.ActionKind.GotoUri:
					return new DC_4.GotoUriAction4()
					{
						Uri = (action as B4.GotoUriAction).Uri.TypedValue
					};
				case B4.ActionKind.StartSurvey:
					var startInstrumentAction = action as B4.StartSurveyAction;
					var startInstrumentKeyValue = new List<string>();
					foreach (var a in startInstrumentAction.KeyValue.TypedValue)
					{
						startInstrumentKeyValue.Add(a.ValueAsString.TypedValue);
					}
					return new DC_4.StartSurveyAction4()
					{
						InstrumentID = startInstrumentAction.InstrumentID.TypedValue,
						KeyValue = startInstrumentKeyValue.ToArray(),
						RuntimeParameters = ConvertToDict(startInstrumentAction.RuntimeParameters),
						Fields = ConvertToDict(startInstrumentAction.Fields)
					};
				// Expressions still go through ConvertExpression2.
				case B4.ActionKind.ProcedureCall:
					var pca = action as B4.ProcedureCallAction;
					return new DC_4.ProcedureCallAction4()
					{
						Expression = ExpressionDataContractConvert.ConvertExpression2(pca.Expression.TypedValue)
					};
				// Branches recurse into Convert4. The condition is sent only as text.
				case B4.ActionKind.Conditional:
					var condAction = action as B4.ConditionalAction;
					return new DC_4.ConditionalAction4()
					{
						Condition = condAction.Condition.TypedValue,
						ThenBranch = Convert4(condAction.ThenBranch.TypedValue, rootID, rootPrefix).ToArray(),
						ElseBranch = Convert4(condAction.ElseBranch.TypedValue, rootID, rootPrefix).ToArray()
					};
				// SetControlProperty, Custom and every later kind give null.
				default:
					break;
			}
			return null;
		}

		/// <summary>
		/// Toggle ids here always use the caller's root and prefix. The action's own root id is
		/// ignored.
		/// </summary>
		public virtual DC_3.Action3 Convert3(B4.Action action, string rootID, string rootPrefix)
		{
			// Null in gives null out.
			if (action == null)
				return null;
			switch (action.Kind)
			{
				// The value text is sent raw, as in format 4.
				case B4.ActionKind.AssignField:
					var assignFieldAction = action as B4.AssignFieldAction;
					return new DC_3.AssignFieldAction3()
					{
						FieldName = assignFieldAction.FieldName.TypedValue,
						ValueAsString = assignFieldAction.ValueAsString.TypedValue
					};
				case B4.ActionKind.SetDataEntrySettings:
					return new DC_3.SetDataEntrySettingsAction3()
					{
						DataEntrySettings = (action as B4.SetDataEntrySettingsAction).DataEntrySettings.TypedValue
					};
				case B4.ActionKind.SetLanguage:
					return new DC_3.SetLanguageAction3()
					{
						Language = (action as B4.SetLanguageAction).Language.TypedValue
					};
				case B4.ActionKind.SetLayoutSetGroup:
					return new DC_3.SetLayoutSetGroupAction3()
					{
						LayoutSetGroupName = (action as B4.SetLayoutSetGroupAction).LayoutSetGroupName.TypedValue
					};
				case B4.ActionKind.SetLayoutSet:
					return new DC_3.SetLayoutSetAction3()
					{
						LayoutSetName = (action as B4.SetLayoutSetAction).LayoutSetName.TypedValue
					};
				case B4.ActionKind.SetStyle:
					return new DC_3.SetStyleAction3()
					{
						StyleName = (action as B4.SetStyleAction).StyleName.TypedValue
					};
				case B4.ActionKind.SetDeviceFeatures:
					return new DC_3.SetDeviceFeaturesAction3()
					{
						Features = (action as B4.SetDeviceFeaturesAction).Features
					};
				case B4.ActionKind.SetParallel:
					return new DC_3.SetParallelAction3()
					{
						Parallel = (action as B4.SetParallelAction).Parallel.TypedValue
					};
				case B4.ActionKind.GotoField:
					return new DC_3.GotoFieldAction3()
					{
						FieldName = (action as B4.GotoFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.SuppressSignal:
					return new DC_3.SuppressSignalAction3()
					{
						CheckName = (action as B4.SuppressSignalAction).CheckName.TypedValue
					};
				case B4.ActionKind.NextPage:
					return new DC_3.NextPageAction3();
				case B4.ActionKind.PreviousPage:
					return new DC_3.PreviousPageAction3();
				case B4.ActionKind.FirstPage:
					return new DC_3.FirstPageAction3();
				case B4.ActionKind.LastPage:
					return new DC_3.LastPageAction3();
				case B4.ActionKind.CurrentPage:
					return new DC_3.CurrentPageAction3();
				case B4.ActionKind.NextField:
					return new DC_3.NextFieldAction3();
				case B4.ActionKind.Save:
					return new DC_3.SaveAction3();
				case B4.ActionKind.Quit:
					return new DC_3.QuitAction3();
				case B4.ActionKind.ShowCustomPage:
					return new DC_3.ShowCustomPageAction3()
					{
						PageKindName = (action as B4.ShowCustomPageAction).PageKindName.TypedValue
					};
				// The prefix is applied whenever it is non-empty. Example: prefix "P1." and
				// control "Btn" give "P1.Btn" with RootID set to the caller's rootID, whatever
				// GetRootID would return.
				case B4.ActionKind.ToggleVisibility:
					var tva = action as B4.ToggleVisibilityAction;
					var controlId = tva.ControlNameProperty;
					if (!String.IsNullOrEmpty(rootPrefix))
						controlId = rootPrefix + controlId;
					return new DC_3.ToggleVisibilityAction3()
					{
						ControlID = controlId,
						RootID = rootID
					};
				case B4.ActionKind.GotoBlockField:
					return new DC_3.GotoBlockFieldAction3()
					{
						FieldName = (action as B4.GotoBlockFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.GotoGroup:
					return new DC_3.GotoGroupAction3()
					{
						GroupName = (action as B4.GotoGroupAction).GroupName.TypedValue
					};
				case B4.ActionKind.GotoUri:
					return new DC_3.GotoUriAction3()
					{
						Uri = (action as B4.GotoUriAction).Uri.TypedValue
					};
				// This case returns a StartSurveyAction without a suffix. Because the method
				// returns DC_3.Action3, that type must be assignable to Action3.
				case B4.ActionKind.StartSurvey:
					var startInstrumentAction = action as B4.StartSurveyAction;
					var startInstrumentKeyValue = new List<string>();
					foreach (var a in startInstrumentAction.KeyValue.TypedValue)
					{
						startInstrumentKeyValue.Add(a.ValueAsString.TypedValue);
					}
					return new DC_3.StartSurveyAction()
					{
						InstrumentID = startInstrumentAction.InstrumentID.TypedValue,
						KeyValue = startInstrumentKeyValue.ToArray(),
						RuntimeParameters = ConvertToDict(startInstrumentAction.RuntimeParameters),
						Fields = ConvertToDict(startInstrumentAction.Fields)
					};
				// ProcedureCall, Conditional and every later kind give null.
				default:
					break;
			}
			return null;
		}

		/// <summary>
		/// This format covers only kinds up to GotoUri. Everything else returns null.
		/// </summary>
		public virtual DC2.Action2 Convert2(B4.Action action, string rootID, string rootPrefix)
		{
			// Null in gives null out.
			if (action == null)
				return null;
			switch (action.Kind)
			{
				case B4.ActionKind.AssignField:
					var assignFieldAction = action as B4.AssignFieldAction;
					return new DC2.AssignFieldAction2()
					{
						FieldName = assignFieldAction.FieldName.TypedValue,
						ValueAsString = assignFieldAction.ValueAsString.TypedValue
					};
				case B4.ActionKind.SetDataEntrySettings:
					return new DC2.SetDataEntrySettingsAction2()
					{
						DataEntrySettings = (action as B4.SetDataEntrySettingsAction).DataEntrySettings.TypedValue
					};
				case B4.ActionKind.SetLanguage:
					return new DC2.SetLanguageAction2()
					{
						Language = (action as B4.SetLanguageAction).Language.TypedValue
					};
				case B4.ActionKind.SetLayoutSetGroup:
					return new DC2.SetLayoutSetGroupAction2()
					{
						LayoutSetGroupName = (action as B4.SetLayoutSetGroupAction).LayoutSetGroupName.TypedValue
					};
				case B4.ActionKind.SetLayoutSet:
					return new DC2.SetLayoutSetAction2()
					{
						LayoutSetName = (action as B4.SetLayoutSetAction).LayoutSetName.TypedValue
					};
				case B4.ActionKind.SetStyle:
					return new DC2.SetStyleAction2()
					{
						StyleName = (action as B4.SetStyleAction).StyleName.TypedValue
					};
				case B4.ActionKind.SetDeviceFeatures:
					return new DC2.SetDeviceFeaturesAction2()
					{
						Features = (action as B4.SetDeviceFeaturesAction).Features
					};
				case B4.ActionKind.SetParallel:
					return new DC2.SetParallelAction2()
					{
						Parallel = (action as B4.SetParallelAction).Parallel.TypedValue
					};
				case B4.ActionKind.GotoField:
					return new DC2.GotoFieldAction2()
					{
						FieldName = (action as B4.GotoFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.SuppressSignal:
					return new DC2.SuppressSignalAction2()
					{
						CheckName = (action as B4.SuppressSignalAction).CheckName.TypedValue
					};
				case B4.ActionKind.NextPage:
					return new DC2.NextPageAction2();
				case B4.ActionKind.PreviousPage:
					return new DC2.PreviousPageAction2();
				case B4.ActionKind.FirstPage:
					return new DC2.FirstPageAction2();
				case B4.ActionKind.LastPage:
					return new DC2.LastPageAction2();
				case B4.ActionKind.CurrentPage:
					return new DC2.CurrentPageAction2();
				case B4.ActionKind.NextField:
					return new DC2.NextFieldAction2();
				case B4.ActionKind.Save:
					return new DC2.SaveAction2();
				case B4.ActionKind.Quit:
					return new DC2.QuitAction2();
				case B4.ActionKind.ShowCustomPage:
					return new DC2.ShowCustomPageAction2()
					{
						PageKindName = (action as B4.ShowCustomPageAction).PageKindName.TypedValue
					};
				// The toggle uses the caller's prefix and root only, as in format 3.
				case B4.ActionKind.ToggleVisibility:
					var tva = action as B4.ToggleVisibilityAction;
					var controlId = tva.ControlNameProperty;
					if (!String.IsNullOrEmpty(rootPrefix))
						controlId = rootPrefix + controlId;
					return new DC2.ToggleVisibilityAction2()
					{
						ControlID = controlId,
						RootID = rootID
					};
				// The unsuffixed DC types for GotoBlockField, GotoGroup and GotoUri are returned
				// as Action2, so they must derive from it.
				case B4.ActionKind.GotoBlockField:
					return new DC.GotoBlockFieldAction()
					{
						FieldName = (action as B4.GotoBlockFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.GotoGroup:
					return new DC.GotoGroupAction()
					{
						GroupName = (action as B4.GotoGroupAction).GroupName.TypedValue
					};
				case B4.ActionKind.GotoUri:
					return new DC.GotoUriAction()
					{
						Uri = (action as B4.GotoUriAction).Uri.TypedValue
					};
				// StartSurvey and every later kind give null.
				default:
					break;
			}
			return null;
		}

		/// <summary>
		/// The first format. A caller-supplied rootID wins over the action's own RootID, which is
		/// used only when rootID is null. The prefix is applied in either case.
		/// </summary>
		public virtual DC.Action Convert(B4.Action action, string rootID, string rootPrefix)
		{
			// Null in gives null out.
			if (action == null)
				return null;
			// This format covers AssignField through ToggleVisibility only.
			switch (action.Kind)
			{
				case B4.ActionKind.AssignField:
					var assignFieldAction = action as B4.AssignFieldAction;
					return new DC.AssignFieldAction()
					{
						FieldName = assignFieldAction.FieldName.TypedValue,
						ValueAsString = assignFieldAction.ValueAsString.TypedValue
					};
				case B4.ActionKind.SetDataEntrySettings:
					return new DC.SetDataEntrySettingsAction()
					{
						DataEntrySettings = (action as B4.SetDataEntrySettingsAction).DataEntrySettings.TypedValue
					};
				case B4.ActionKind.SetLanguage:
					return new DC.SetLanguageAction()
					{
						Language = (action as B4.SetLanguageAction).Language.TypedValue
					};
				case B4.ActionKind.SetLayoutSetGroup:
					return new DC.SetLayoutSetGroupAction()
					{
						LayoutSetGroupName = (action as B4.SetLayoutSetGroupAction).LayoutSetGroupName.TypedValue
					};
				case B4.ActionKind.SetLayoutSet:
					return new DC.SetLayoutSetAction()
					{
						LayoutSetName = (action as B4.SetLayoutSetAction).LayoutSetName.TypedValue
					};
				case B4.ActionKind.SetStyle:
					return new DC.SetStyleAction()
					{
						StyleName = (action as B4.SetStyleAction).StyleName.TypedValue
					};
				case B4.ActionKind.SetDeviceFeatures:
					return new DC.SetDeviceFeaturesAction()
					{
						Features = (action as B4.SetDeviceFeaturesAction).Features
					};
				case B4.ActionKind.SetParallel:
					return new DC.SetParallelAction()
					{
						Parallel = (action as B4.SetParallelAction).Parallel.TypedValue
					};
				case B4.ActionKind.GotoField:
					return new DC.GotoFieldAction()
					{
						FieldName = (action as B4.GotoFieldAction).FieldName.TypedValue
					};
				case B4.ActionKind.SuppressSignal:
					return new DC.SuppressSignalAction()
					{
						CheckName = (action as B4.SuppressSignalAction).CheckName.TypedValue
					};
				case B4.ActionKind.NextPage:
					return new DC.NextPageAction();
				case B4.ActionKind.PreviousPage:
					return new DC.PreviousPageAction();
				case B4.ActionKind.FirstPage:
					return new DC.FirstPageAction();
				case B4.ActionKind.LastPage:
					return new DC.LastPageAction();
				case B4.ActionKind.CurrentPage:
					return new DC.CurrentPageAction();
				case B4.ActionKind.NextField:
					return new DC.NextFieldAction();
				case B4.ActionKind.Save:
					return new DC.SaveAction();
				case B4.ActionKind.Quit:
					return new DC.QuitAction();
				case B4.ActionKind.ShowCustomPage:
					return new DC.ShowCustomPageAction()
					{
						PageKindName = (action as B4.ShowCustomPageAction).PageKindName.TypedValue
					};
				// Unlike the versioned formats, the caller's rootID is preferred here, and the
				// action's RootID property is read directly rather than through GetRootID.
				case B4.ActionKind.ToggleVisibility:
					var tva = action as B4.ToggleVisibilityAction;
					var controlId = tva.ControlNameProperty;
					// Only null falls back to the action's root. An empty string rootID is kept as
					// given.
					var actionRootId = rootID != null ? rootID : tva.RootID.TypedValue;
					// Example: rootID null, action RootID "A", prefix "P." and control "C" give
					// ControlID "P.C" and RootID "A". With rootID "" the empty string is sent as
					// the root.
					if (!String.IsNullOrEmpty(rootPrefix))
						controlId = rootPrefix + controlId;
					return new DC.ToggleVisibilityAction()
					{
						ControlID = controlId,
						RootID = actionRootId
					};
				// GotoBlockField and every later kind give null in this format.
				default:
					break;
			}
			return null;
		}

		/// <summary>
		/// Entries with a null or empty name are dropped. When a name repeats, the later value
		/// overwrites the earlier one, for example [a=1, a=2] gives {a: 2}.
		/// </summary>
		private Dictionary<string, string> ConvertToDict(B4.CloneablePropertiesObjectListProperty<B4.FieldValueObject> source)
		{
			// A new dictionary is built on every call, so no state is shared between messages.
			var target = new Dictionary<string, string>();
			// The list is read through TypedValue, which must be non-null.
			foreach (var item in source.TypedValue)
			{
				// A nameless entry has no key to go under, so it is dropped rather than stored
				// under an empty key.
				if (!String.IsNullOrEmpty(item.NameProperty))
				{
					// The indexer overwrites on a repeated name, whereas Add would throw
					// ArgumentException. That is why a later duplicate wins.
					target[item.NameProperty] = item.ValueAsString.TypedValue;
				}
			}
			// The result is never null. An empty source gives an empty dictionary.
			return target;
		}
		/// <summary>
		/// Same rules as the field overload: nameless entries are skipped and the last duplicate
		/// wins.
		/// </summary>
		private Dictionary<string, string> ConvertToDict(B4.CloneablePropertiesObjectListProperty<B4.RuntimeParameterObject> source)
		{
			// This overload mirrors the field one for runtime parameter objects.
			var target = new Dictionary<string, string>();
			foreach (var item in source.TypedValue)
			{
				if (!String.IsNullOrEmpty(item.NameProperty))
				{
					// A repeated name keeps its last value, as in the field overload.
					target[item.NameProperty] = item.ValueAsString.TypedValue;
				}
			}
			return target;
		}


		/// <summary>
		/// Keeps positions one to one with the input, including null for kinds this format does not
		/// cover. A null input list returns null, not an empty list.
		/// </summary>
		public virtual List<DC_201606.Action201606> Convert201606(IEnumerable<B4.Action> actions, string rootID, string rootPrefix)
		{
			// A null list gives null rather than an empty list, so callers can tell a missing list
			// from an empty one.
			if (actions == null)
				return null;
			// The output is sized by the input: one element per action, in the same order.
			var dcActions = new List<DC_201606.Action201606>();
			foreach (var a in actions)
			{
				// Each element goes through the virtual single-action method, so overrides apply
				// here too.
				dcActions.Add(this.Convert201606(a, rootID, rootPrefix));
			}
			// Nulls stay in place. Example: [Save, DialNumber, null] gives [SaveAction201606,
			// DialNumberAction201606, null], while an uncovered kind gives null in its slot.
			return dcActions;
		}

		/// <summary>
		/// Handler name is copied as is. A handler with null actions gets a null Actions list
		/// through the list overload.
		/// </summary>
		public virtual DC_201606.ActionsEventHandler201606 Convert201606(B4.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
		{
			// A null handler gives null, which is separate from a handler whose Actions list is
			// null.
			if (actionsEvent == null)
				return null;
			var result = new DC_201606.ActionsEventHandler201606();
			result.Name = actionsEvent.Name;
			// The same rootID and rootPrefix reach every action, including those nested in
			// conditionals.
			result.Actions = this.Convert201606(actionsEvent.Actions, rootID, rootPrefix);
			return result;
		}

		/// <summary>
		/// Same shape as the newest list overload: one slot per input in order, nulls kept, and
		/// null for a null list.
		/// </summary>
		public virtual List<DC_201603.Action201603> Convert201603(IEnumerable<B4.Action> actions, string rootID, string rootPrefix)
		{
			if (actions == null)
				return null;
			var dcActions = new List<DC_201603.Action201603>();
			foreach (var a in actions)
			{
				dcActions.Add(this.Convert201603(a, rootID, rootPrefix));
			}
			return dcActions;
		}

		/// <summary>
		/// The handler name is copied, and the actions go through the 201603 list overload.
		/// </summary>
		public virtual DC_201603.ActionsEventHandler201603 Convert201603(B4.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
		{
			if (actionsEvent == null)
				return null;
			var result = new DC_201603.ActionsEventHandler201603();
			result.Name = actionsEvent.Name;
			result.Actions = this.Convert201603(actionsEvent.Actions, rootID, rootPrefix);
			return result;
		}

		/// <summary>
		/// One slot per input, nulls kept, and null for a null list.
		/// </summary>
		public virtual List<DC_201511.Action201511> Convert201511(IEnumerable<B4.Action> actions, string rootID, string rootPrefix)
		{
			if (actions == null)
				return null;
			var dcActions = new List<DC_201511.Action201511>();
			foreach (var a in actions)
			{
				dcActions.Add(this.Convert201511(a, rootID, rootPrefix));
			}
			return dcActions;
		}

		/// <summary>
		/// The handler name is copied, and the actions go through the 201511 list overload.
		/// </summary>
		public virtual DC_201511.ActionsEventHandler201511 Convert201511(B4.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
		{
			if (actionsEvent == null)
				return null;
			var result = new DC_201511.ActionsEventHandler201511();
			result.Name = actionsEvent.Name;
			result.Actions = this.Convert201511(actionsEvent.Actions, rootID, rootPrefix);
			return result;
		}

		/// <summary>
		/// One slot per input, nulls kept, and null for a null list.
		/// </summary>
		public virtual List<DC_6.Action6> Convert6(IEnumerable<B4.Action> actions, string rootID, string rootPrefix)
		{
			if (actions == null)
				return null;
			var dcActions = new List<DC_6.Action6>();
			foreach (var a in actions)
			{
				dcActions.Add(this.Convert6(a, rootID, rootPrefix));
			}
			return dcActions;
		}

		/// <summary>
		/// The handler name is copied, and the actions go through the format 6 list overload.
		/// </summary>
		public virtual DC_6.ActionsEventHandler6 Convert6(B4.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
		{
			if (actionsEvent == null)
				return null;
			var result = new DC_6.ActionsEventHandler6();
			result.Name = actionsEvent.Name;
			result.Actions = this.Convert6(actionsEvent.Actions, rootID, rootPrefix);
			return result;
		}

		/// <summary>
		/// One slot per input, nulls kept, and null for a null list.
		/// </summary>
		public virtual List<DC_5.Action5> Convert5(IEnumerable<B4.Action> actions, string rootID, string rootPrefix)
		{
			if (actions == null)
				return null;
			var dcActions = new List<DC_5.Action5>();
			foreach (var a in actions)
			{
				dcActions.Add(this.Convert5(a, rootID, rootPrefix));
			}
			return dcActions;
		}

		/// <summary>
		/// The handler name is copied, and the actions go through the format 5 list overload.
		/// </summary>
		public virtual DC_5.ActionsEventHandler5 Convert5(B4.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
		{
			if (actionsEvent == null)
				return null;
			var result = new DC_5.ActionsEventHandler5();
			result.Name = actionsEvent.Name;
			result.Actions = this.Convert5(actionsEvent.Actions, rootID, rootPrefix);
			return result;
		}

		/// <summary>
		/// Declared before its list overload, which it calls. A null Actions list gives a null
		/// Actions field.
		/// </summary>
		public virtual DC_4.ActionsEventHandler4 Convert4(B4.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
		{
			if (actionsEvent == null)
				return null;
			var result = new DC_4.ActionsEventHandler4();
			result.Name = actionsEvent.Name;
			result.Actions = this.Convert4(actionsEvent.Actions, rootID, rootPrefix);
			return result;
		}

		/// <summary>
		/// One slot per input, nulls kept, and null for a null list.
		/// </summary>
		public virtual List<DC_4.Action4> Convert4(IEnumerable<B4.Action> actions, string rootID, string rootPrefix)
		{
			if (actions == null)
				return null;
			var dcActions = new List<DC_4.Action4>();
			foreach (var a in actions)
			{
				dcActions.Add(this.Convert4(a, rootID, rootPrefix));
			}
			return dcActions;
		}

		/// <summary>
		/// The handler name is copied, and the actions go through the format 3 list overload.
		/// </summary>
		public virtual DC_3.ActionsEventHandler3 Convert3(B4.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
		{
			if (actionsEvent == null)
				return null;
			var result = new DC_3.ActionsEventHandler3();
			result.Name = actionsEvent.Name;
			result.Actions = this.Convert3(actionsEvent.Actions, rootID, rootPrefix);
			return result;
		}

		/// <summary>
		/// One slot per input, nulls kept, and null for a null list.
		/// </summary>
		public virtual List<DC_3.Action3> Convert3(IEnumerable<B4.Action> actions, string rootID, string rootPrefix)
		{
			if (actions == null)
				return null;
			var dcActions = new List<DC_3.Action3>();
			foreach (var a in actions)
			{
				dcActions.Add(this.Convert3(a, rootID, rootPrefix));
			}
			return dcActions;
		}

		/// <summary>
		/// The handler name is copied, and the actions go through the format 2 list overload.
		/// </summary>
		public virtual DC2.ActionsEventHandler2 Convert2(B4.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
		{
			if (actionsEvent == null)
				return null;
			var result = new DC2.ActionsEventHandler2();
			result.Name = actionsEvent.Name;
			result.Actions = this.Convert2(actionsEvent.Actions, rootID, rootPrefix);
			return result;
		}

		/// <summary>
		/// One slot per input, nulls kept, and null for a null list.
		/// </summary>
		public virtual List<DC2.Action2> Convert2(IEnumerable<B4.Action> actions, string rootID, string rootPrefix)
		{
			if (actions == null)
				return null;
			var dcActions = new List<DC2.Action2>();
			foreach (var a in actions)
			{
				dcActions.Add(this.Convert2(a, rootID, rootPrefix));
			}
			return dcActions;
		}

        /// <summary>
        /// The oldest format differs from the versioned ones: kinds it cannot represent are dropped
        /// rather than kept as null, and an empty action list leaves Actions unset.
        /// </summary>
        public virtual DC.EventHandler Convert(B4.ActionsEventHandler actionsEvent, string rootID, string rootPrefix)
        {
            // A null handler gives null, as in the versioned handler overloads.
            if (actionsEvent == null)
                return null;
            // The concrete ActionsEventHandler is returned through the EventHandler return type.
            var result = new DC.ActionsEventHandler();
            result.Name = actionsEvent.Name;
            // Actions is read without a null check here, so the handler's Actions collection must
            // be non-null.
            if (actionsEvent.Actions.Count > 0)
            {
                // Converted actions are gathered in a new list, so the source collection is not
                // changed.
                var actions = new List<DC.Action>();
                foreach (var a in actionsEvent.Actions)
                {
                    // Each action goes through the first-format Convert, which covers only the
                    // early kinds.
                    var action = this.Convert(a, rootID, rootPrefix);
                    // Example: [AssignField, Conditional, Save] gives two actions, because
                    // Conditional converts to null here and is dropped. When every action drops,
                    // Actions is set to an empty list rather than left unset.
                    if (action != null)
                        actions.Add(action);
                }
                // Actions is assigned only inside the Count check, so a handler with no actions
                // sends none.
                result.Actions = actions;
            }
            return result;
        }

        /// <summary>
        /// Maps an action from any supported message format onto the newest kind enum, so one
        /// switch can read every format. Newest-format actions return their kind directly. Older
        /// ones go through the enum member name. Any other IAction type throws ArgumentException.
        /// </summary>
        public virtual DC_201606.ActionKind201606 GetActionKind(DC_201606.IAction action)
        {
            // Newest-format actions skip the name lookup, and so cannot fail the Enum.Parse below.
            if (action is DC_201606.Action201606)
                return ((DC_201606.Action201606)action).Kind;
            // This holds the member name found in the matching format's kind enum.
            string actionKind = null;
            // The type tests run from newest to oldest and stop at the first match.
            if (action is DC_201603.Action201603)
                actionKind = Enum.GetName(typeof(DC_201603.ActionKind201603), ((DC_201603.Action201603)action).Kind);
            else if (action is DC_201511.Action201511)
                actionKind = Enum.GetName(typeof (DC_201511.ActionKind201511), ((DC_201511.Action201511) action).Kind);
            else if (action is DC_6.Action6)
                actionKind = Enum.GetName(typeof(DC_6.ActionKind6), ((DC_6.Action6)action).Kind);
            else if (action is DC_5.Action5)
                actionKind = Enum.GetName(typeof(DC_5.ActionKind5), ((DC_5.Action5)action).Kind);
            else if (action is DC_4.Action4)
                actionKind = Enum.GetName(typeof(DC_4.ActionKind4), ((DC_4.Action4)action).Kind);
            else if (action is DC_3.Action3)
                actionKind = Enum.GetName(typeof(DC_3.ActionKind3), ((DC_3.Action3)action).Kind);
            else if (action is DC2.Action2)
                actionKind = Enum.GetName(typeof(DC2.ActionKind2), ((DC2.Action2)action).Kind);
            else if (action is DC.Action)
                actionKind = Enum.GetName(typeof(DC.ActionKind), ((DC.Action)action).Kind);
            else
            {
                // A null action fails every is test and reaches this throw. Convert(IAction)
                // checks for null before calling here.
                throw new ArgumentException("Unexpected action");
            }
            // The kind is carried across formats by its enum member name, not its number, so a
            // member renamed or missing in the newest kind enum makes Enum.Parse throw here. A
            // member that exists only in the newest enum never comes from an older message.
            return (DC_201606.ActionKind201606)Enum.Parse(typeof(DC_201606.ActionKind201606), actionKind);
        }

        /// <summary>
        /// Reads an action from any message format back into a layout action. The cast interfaces
        /// come from the newest format, so an older action is handled only if its class implements
        /// the interface its kind needs. Kinds not handled in the switch return null.
        /// </summary>
        public virtual B4.Action Convert(DC_201606.IAction action)
        {
            // Null gives null, so GetActionKind is never called with null from here.
            if (action == null)
                return null;
            // Every format is read through the newest kind enum, so one switch serves all of them.
            // An unknown action type throws ArgumentException from GetActionKind.
            var actionKind = GetActionKind(action);
            // Each case casts with as to a newest-format interface. An older action whose class
            // lacks that interface gets null and throws NullReferenceException on the member read.
            switch (actionKind)
            {
                // The newest enum calls this kind AssignFieldValue, so older enums must use the
                // same member name for GetActionKind to map it.
                case DC_201606.ActionKind201606.AssignFieldValue:
                    // The plain name and value text are read through this interface.
                    var assignFieldAction = action as DC_201606.IAssignFieldAction;
                    var result = new B4.AssignFieldAction();
					// An expression-based field name takes precedence over the plain FieldName
					// string. Formats without IHasFieldNameAsExpression always fall back to the
					// string.
					var hasFieldNameAsExpression = (action as DC_201606.IHasFieldNameAsExpression);
					if (hasFieldNameAsExpression != null && hasFieldNameAsExpression.FieldNameAsExpression != null)
						result.FieldName.SetExpression(PritaNor.Blaise.Runtime.DataConversion.ExpressionDataContractConvert.ConvertExpression(hasFieldNameAsExpression.FieldNameAsExpression));
					else
						result.FieldName.SetTypedExplicit(assignFieldAction.FieldName);
					// The value text is stored as it arrives. Nothing here turns it back into a
					// typed Value.
					result.ValueAsString.SetTypedExplicit(assignFieldAction.ValueAsString);
					return result;
                // Each simple setter writes one explicit typed value into the matching layout
                // property.
                case DC_201606.ActionKind201606.SetDataEntrySettings:
                    var setDEA = new B4.SetDataEntrySettingsAction();
                    setDEA.DataEntrySettings.SetTypedExplicit((action as DC_201606.ISetDataEntrySettingsAction).DataEntrySettings);
                    return setDEA;
                case DC_201606.ActionKind201606.SetLanguage:
                    var setLA = new B4.SetLanguageAction();
                    setLA.Language.SetTypedExplicit((action as DC_201606.ISetLanguageAction).Language);
                    return setLA;
                case DC_201606.ActionKind201606.SetLayoutSetGroup:
                    var setLSGA = new B4.SetLayoutSetGroupAction();
                    setLSGA.LayoutSetGroupName.SetTypedExplicit((action as DC_201606.ISetLayoutSetGroupAction).LayoutSetGroupName);
                    return setLSGA;
                case DC_201606.ActionKind201606.SetLayoutSet:
                    var setLSA = new B4.SetLayoutSetAction();
                    setLSA.LayoutSetName.SetTypedExplicit((action as DC_201606.ISetLayoutSetAction).LayoutSetName);
                    return setLSA;
                case DC_201606.ActionKind201606.SetStyle:
                    var setStyleAction = new B4.SetStyleAction();
                    setStyleAction.StyleName.SetTypedExplicit((action as DC_201606.ISetStyleAction).StyleName);
                    return setStyleAction;
                case DC_201606.ActionKind201606.SetDeviceFeatures:
                    // Features is set directly in the initializer, without SetTypedExplicit,
                    // matching how it is read on the outgoing side.
                    return new B4.SetDeviceFeaturesAction() { Features = (action as DC_201606.ISetDeviceFeaturesAction).Features };
                case DC_201606.ActionKind201606.SetParallel:
                    var setParallelAction = new B4.SetParallelAction();
                    setParallelAction.Parallel.SetTypedExplicit((action as DC_201606.ISetParallelAction).Parallel);
                    return setParallelAction;
                // GotoField and GotoBlockField read their name through the same IHasFieldName
                // interface.
                case DC_201606.ActionKind201606.GotoField:
                    var gotoFieldAction = new B4.GotoFieldAction();
                    gotoFieldAction.FieldName.SetTypedExplicit((action as DC_201606.IHasFieldName).FieldName);
                    return gotoFieldAction;
                case DC_201606.ActionKind201606.SuppressSignal:
                    var sigAction = new B4.SuppressSignalAction();
                    sigAction.CheckName.SetTypedExplicit((action as DC_201606.ISuppressSignalAction).CheckName);
                    return sigAction;
                // The data-free kinds come back as fresh default layout actions.
                case DC_201606.ActionKind201606.NextPage:
                    return new B4.NextPageAction();
                case DC_201606.ActionKind201606.PreviousPage:
                    return new B4.PreviousPageAction();
                case DC_201606.ActionKind201606.FirstPage:
                    return new B4.FirstPageAction();
                case DC_201606.ActionKind201606.LastPage:
                    return new B4.LastPageAction();
                case DC_201606.ActionKind201606.CurrentPage:
                    return new B4.CurrentPageAction();
                case DC_201606.ActionKind201606.NextField:
                    return new B4.NextFieldAction();
                case DC_201606.ActionKind201606.Save:
                    return new B4.SaveAction();
                case DC_201606.ActionKind201606.Quit:
                    return new B4.QuitAction();
                case DC_201606.ActionKind201606.ShowCustomPage:
                    var showCustPageAction = new B4.ShowCustomPageAction();
                    showCustPageAction.PageKindName.SetTypedExplicit((action as DC_201606.IShowCustomPageAction).PageKindName);
                    return showCustPageAction;
                // ControlID is stored as it was sent, including any prefix added on the way out.
                // No prefix is removed here.
                case DC_201606.ActionKind201606.ToggleVisibility:
                    var tva = action as DC_201606.IToggleVisibilityAction;
                    var tvra = new B4.ToggleVisibilityAction();
                    tvra.ControlName.SetTypedExplicit(tva.ControlID);
                    // RootID is set explicitly even when the message carried null or an empty
                    // string.
                    tvra.RootID.SetTypedExplicit(tva.RootID);
                    // Only formats that carry an invisible value set it. Otherwise the new action
                    // keeps its own default InvisibleValue.
                    if (action is DC_201606.IHasInvisibleValue)
                        tvra.InvisibleValue.SetTypedExplicit(TypesConvert.Convert((action as DC_201606.IHasInvisibleValue).InvisibleValue));
                    // InvisibleValue is set here only for formats that carry it.
                    return tvra;
                case DC_201606.ActionKind201606.GotoBlockField:
                    var gtbfa = new B4.GotoBlockFieldAction();
                    gtbfa.FieldName.SetTypedExplicit(((action as DC_201606.IHasFieldName)).FieldName);
                    return gtbfa;
                case DC_201606.ActionKind201606.GotoGroup:
                    var gga = new B4.GotoGroupAction();
                    gga.GroupName.SetTypedExplicit((action as DC_201606.IGotoGroupAction).GroupName);
                    return gga;
                // The URI is set first, and any arguments are appended below.
                case DC_201606.ActionKind201606.GotoUri:
                    var gotoUriAction = new B4.GotoUriAction();
                    var gotoUriSourceAction = action as DC_201606.IGotoUriAction;
                    gotoUriAction.Uri.SetTypedExplicit(gotoUriSourceAction.Uri);
                    // Arguments are read through a separate interface because the older GotoUri
                    // messages carry only the URI.
                    var argSource = action as DC_201606.IHasArguments;
                    // A null or empty argument list leaves the layout action with no arguments.
                    // Formats without IHasArguments also end up here.
                    if (argSource != null && argSource.Arguments != null && argSource.Arguments.Length > 0)
                    {
                        // Each argument string becomes its own value object, in order.
                        foreach (var arg in argSource.Arguments)
                        {
                            var a = new B4.ValuePropertiesObject();
                            a.ValueAsString.SetTypedExplicit(arg);
                            // Arguments are appended to the new action's list, which starts out as
                            // the layout action's default collection.
                            gotoUriAction.Arguments.TypedValue.Add(a);
                        }
                    }
                    return gotoUriAction;
                // The survey start is rebuilt from the instrument id, the key array and both maps.
                case DC_201606.ActionKind201606.StartSurvey:
                    var instrAction = new B4.StartSurveyAction();
                    // Every format that covers StartSurvey is read through this one interface.
                    var instrSourceAction = action as DC_201606.IStartSurveyAction;
                    instrAction.InstrumentID.SetTypedExplicit(instrSourceAction.InstrumentID);
                    // A null or empty key array leaves the KeyValue list with no entries.
                    if (instrSourceAction.KeyValue != null && instrSourceAction.KeyValue.Length > 0)
                    {
                        foreach (var keyValue in instrSourceAction.KeyValue)
                        {
                            var kvo = new B4.ValuePropertiesObject();
                            kvo.ValueAsString.SetTypedExplicit(keyValue);
                            instrAction.KeyValue.TypedValue.Add(kvo);
                        }
                    }
                    // CopyDict appends one named object per pair. Example: {a: "1", b: "2"} adds
                    // two entries in the dictionary's enumeration order, and a null map adds none.
                    CopyDict(instrSourceAction.RuntimeParameters, instrAction.RuntimeParameters);
                    CopyDict(instrSourceAction.Fields, instrAction.Fields);
                    return instrAction;
                // The procedure call's expression is optional on the way in.
                case DC_201606.ActionKind201606.ProcedureCall:
                    var pcrAction = new B4.ProcedureCallAction();
                    // GetExpression is called once for the test and again for the conversion. Both
                    // calls read the same source.
                    var pcrSourceAction = action as DC_201606.IProcedureCallAction;
                    // When the message has no expression, the procedure call keeps an unset
                    // Expression rather than an empty one.
                    if (pcrSourceAction.GetExpression() != null)
                    {
                        pcrAction.Expression.SetTypedExplicit(ExpressionDataContractConvert.ConvertExpression(pcrSourceAction.GetExpression()));
                    }
                    return pcrAction;
                // The newest enum names this kind ConditionalAction, so the older enums must use
                // that member name too.
                case DC_201606.ActionKind201606.ConditionalAction:
                    var condAction = new B4.ConditionalAction();
                    // Condition text and both branches are read through this interface for every
                    // format that covers conditionals.
                    var condSourceAction = action as DC_201606.IConditionalAction;
					// As with field names, an expression condition takes precedence over the
					// condition text. Older messages without the interface keep only the text.
					var hasConditionAsExpression = (action as DC_201606.IHasGetConditionAsExpression);
					if (hasConditionAsExpression != null && hasConditionAsExpression.GetConditionAsExpression() != null)
						condAction.Condition.SetExpression(PritaNor.Blaise.Runtime.DataConversion.ExpressionDataContractConvert.ConvertExpression(hasConditionAsExpression.GetConditionAsExpression()));
					else
						condAction.Condition.SetTypedExplicit(condSourceAction.Condition);
					// Branch lists are converted through ConvertActions, which drops actions that
					// convert to null. A branch may therefore come back shorter than it was sent.
					ConvertActions(condSourceAction.GetThenBranch(), condAction.ThenBranch.TypedValue);
					// The else branch follows the same rule as the then branch: null entries are
					// dropped and a null list adds nothing.
					ConvertActions(condSourceAction.GetElseBranch(), condAction.ElseBranch.TypedValue);
                    return condAction;
                // The control id and property name are restored as plain text.
                case DC_201606.ActionKind201606.SetControlProperty:
                    var scpa = new B4.SetControlPropertyAction();
                    var scpaSource = action as DC_201606.ISetControlPropertyAction;
                    scpa.ControlName.SetTypedExplicit(scpaSource.ControlID);
                    scpa.PropertyName.SetTypedExplicit(scpaSource.PropertyName);
                    // If no value type is recognised, both ValueType and the value are left unset,
                    // so the property name arrives without a value.
                    Type valueType = PropertyValueConvert.GetValueType(scpaSource.GetValue());
                    if (valueType != null)
                    {
                        // ValueType is set before SetProperty, which writes into ValueProperty.
                        scpa.ValueType = valueType;
                        // The incoming value is read again through GetValue and written into the
                        // new action's ValueProperty.
                        PropertyValueConvert.SetProperty(scpaSource.GetValue(), scpa.ValueProperty);
                    }
                    return scpa;
                // The custom action starts empty, and each incoming property is added in order.
                case DC_201606.ActionKind201606.Custom:
                    var customAction = new B4.CustomAction();
                    // A null property list leaves the custom action with no properties.
                    var src = (action as DC_201606.ICustomAction).GetCustomProperties();
                    if (src != null)
                    {
                        // Each contract property becomes a layout definition with the same Name
                        // and Tag.
                        foreach (var item in src)
                        {
                            // ValueTypeName is the enum member name of the custom property type.
                            // FillCustomPropertyDefinition then sets the typed value.
                            var targetItem = new Layout.Types.CustomPropertyDefinition
                            {
                                Name = item.Name,
                                Tag = item.Tag,
                                ValueTypeName = Enum.GetName(typeof(Runtime.DataContract.Layout.Types.CustomPropertyType), item.GetCustomPropertyType())
                            };
                            // The item is added to the collection before its value is filled, so
                            // it is present even if filling returns early for an unhandled type.
                            customAction.CustomProperties.Add(targetItem);
                            // Filling goes by the property's type. Types without a case keep the
                            // definition's default Property.
                            FillCustomPropertyDefinition(item, targetItem);
                        }
                    }
                    return customAction;
				// Print is read through a single interface for every format that covers it.
				case DC_201606.ActionKind201606.Print:
					var printAction = new B4.PrintAction();
					// The layout set group, set, language, style and settings names are copied as
					// text.
					var printSourceAction = action as DC_201606.IPrintAction;
					printAction.LayoutSetGroup.SetTypedExplicit(printSourceAction.LayoutSetGroup);
					printAction.LayoutSet.SetTypedExplicit(printSourceAction.LayoutSet);
					printAction.Language.SetTypedExplicit(printSourceAction.Language);
					printAction.Style.SetTypedExplicit(printSourceAction.Style);
					printAction.DataEntrySettings.SetTypedExplicit(printSourceAction.DataEntrySettings);
					// The paper enums are mapped by member name between the data contract types
					// and the layout types, so both enums must keep identical member names or
					// Enum.Parse throws.
					printAction.Orientation.SetTypedExplicit((Layout.Types.PaperOrientation) Enum.Parse(typeof (Layout.Types.PaperOrientation), printSourceAction.Orientation.ToString()));
					// PaperSize and PageRange follow the same name-based rule as Orientation.
					printAction.PaperSize.SetTypedExplicit((Layout.Types.PaperSize) Enum.Parse(typeof(Layout.Types.PaperSize), printSourceAction.PaperSize.ToString()));
                    printAction.IncludeKeyParallel.SetTypedExplicit(printSourceAction.IncludeKeyParallel);
					printAction.IncludeMainParallel.SetTypedExplicit(printSourceAction.IncludeMainParallel);
					printAction.IncludeParallels.SetTypedExplicit(printSourceAction.IncludeParallels);
					printAction.IncludeCurrentParallel.SetTypedExplicit(printSourceAction.IncludeCurrentParallel);
					// A PageRange member name missing in the layout enum makes Enum.Parse throw
					// ArgumentException.
					printAction.PageRange.SetTypedExplicit((Layout.Types.PageRange) Enum.Parse(typeof(Layout.Types.PageRange), printSourceAction.PageRange.ToString()));
					printAction.OutputFileName.SetTypedExplicit(printSourceAction.OutputFileName);
					printAction.SuccessMessageKey.SetTypedExplicit(printSourceAction.SuccessMessageKey);
					return printAction;
				// PreviousField and Finish carry no data.
				case DC_201606.ActionKind201606.PreviousField:
					return new B4.PreviousFieldAction();
				case DC_201606.ActionKind201606.Finish:
					return new B4.FinishAction();
				// This mirrors AssignFieldValue: the expression name wins when present, and
				// otherwise the plain text is used.
				case DC_201606.ActionKind201606.AssignFieldPropertyValue:
					var assignFieldPropertyAction = action as DC_201606.IAssignFieldPropertyAction;
					var result2 = new B4.AssignFieldPropertyAction();
					var hasFieldNameAsExpression2 = (action as DC_201606.IHasFieldNameAsExpression);
					if (hasFieldNameAsExpression2 != null && hasFieldNameAsExpression2.FieldNameAsExpression != null)
						result2.FieldName.SetExpression(PritaNor.Blaise.Runtime.DataConversion.ExpressionDataContractConvert.ConvertExpression(hasFieldNameAsExpression2.FieldNameAsExpression));
					else
						result2.FieldName.SetTypedExplicit(assignFieldPropertyAction.FieldName);
					// FieldPropertyName and the value text are copied as sent.
					result2.FieldPropertyName.SetTypedExplicit(assignFieldPropertyAction.FieldPropertyName);
					result2.ValueAsString.SetTypedExplicit(assignFieldPropertyAction.ValueAsString);
					return result2;
				case DC_201606.ActionKind201606.GotoParallelEnd:
					return new B4.GotoParallelEndAction();
				// Dialling is read through three separate interfaces, and the action must
				// implement all of them or the member reads throw.
				case DC_201606.ActionKind201606.DialNumber:
					var action2 = new B4.DialNumberAction();
					action2.Number.SetTypedExplicit((action as DC_201606.IHasNumber).Number);
					action2.Interviewer.SetTypedExplicit((action as DC_201606.IHasInterviewer).Interviewer);
					action2.AdditionalInfo.SetTypedExplicit((action as DC_201606.IHasSettings).AdditionalInfo);
					return action2;
                // Kinds without a case fall through and give null, which ConvertActions then
                // drops.
                default:
                    break;
            }
            // A null result lets callers such as ConvertActions skip kinds they cannot rebuild.
            return null;
        }
        
		/// <summary>
		/// Copies the typed value of a custom property from the data contract into the layout
		/// definition. Enum-valued kinds are matched by member name, so each pair of enums must
		/// share member names. A type not listed here leaves target.Property untouched.
		/// </summary>
		private static void FillCustomPropertyDefinition(Runtime.DataContract.Layout.Types.ICustomProperty source, Layout.Types.CustomPropertyDefinition target)
		{
			// The property's type decides which typed interface is read and how its value is
			// converted.
			var elementType = source.GetCustomPropertyType();
			// Every case returns right after it sets the value, so there is no fall-through
			// between types.
			switch (elementType)
			{
				// String properties also carry a kind. It is mapped through two enums by member
				// name.
				case Runtime.DataContract.Layout.Types.CustomPropertyType.String:
					var customStringSource = source as Runtime.DataContract.Layout.Types.ICustomStringProperty;
					// Only string properties carry a kind. Its name comes from the
					// CustomPropertyKind2 contract enum and is parsed into the layout enum.
					target.Kind = (Blaise.Layout.Shared.CustomPropertyKind) Enum.Parse(typeof(Blaise.Layout.Shared.CustomPropertyKind), Enum.GetName(typeof(Runtime.DataContract.Layout.Types.CustomPropertyKind2), customStringSource.GetCustomPropertyKind()));
					// The string value is stored unchanged.
					target.Property.SetExplicit(customStringSource.Value);
					return;
				// Boolean, double and int values are stored as they are, without conversion.
				case Runtime.DataContract.Layout.Types.CustomPropertyType.Boolean:
					var customBooleanSource = source as Runtime.DataContract.Layout.Types.ICustomBooleanProperty;
					target.Property.SetExplicit(customBooleanSource.Value);
					return;
				// Brush, color, corner radius and thickness values go through TypesConvert.Convert
				// into layout types.
				case Runtime.DataContract.Layout.Types.CustomPropertyType.Brush:
					var customBrushSource = source as Runtime.DataContract.Layout.Types.ICustomBrushProperty;
					target.Property.SetExplicit(TypesConvert.Convert(customBrushSource.Value));
					return;
				case Runtime.DataContract.Layout.Types.CustomPropertyType.Color:
					var customColorSource = source as Runtime.DataContract.Layout.Types.ICustomColorProperty;
					target.Property.SetExplicit(TypesConvert.Convert(customColorSource.Value));
					return;
				case Runtime.DataContract.Layout.Types.CustomPropertyType.CornerRadius:
					var customCornerRadiusSource = source as Runtime.DataContract.Layout.Types.ICustomCornerRadiusProperty;
					target.Property.SetExplicit(TypesConvert.Convert(customCornerRadiusSource.Value));
					return;
				case Runtime.DataContract.Layout.Types.CustomPropertyType.Double:
					var customDoubleSource = source as Runtime.DataContract.Layout.Types.ICustomDoubleProperty;
					target.Property.SetExplicit(customDoubleSource.Value);
					return;
				// The enum-valued types are mapped by member name: the contract value gives a name
				// through Enum.GetName, and Enum.Parse reads it into the layout enum. A value with
				// no name makes GetName return null, and Enum.Parse then throws
				// ArgumentNullException.
				case Runtime.DataContract.Layout.Types.CustomPropertyType.GridType:
					var gridTypeSource = source as Runtime.DataContract.Layout.Types.ICustomGridTypeProperty;
					target.Property.SetExplicit((Layout.Types.GridType) Enum.Parse(typeof(Layout.Types.GridType), Enum.GetName(typeof(Runtime.DataContract.Layout.Types.GridType), gridTypeSource.Value)));
					return;
				case Runtime.DataContract.Layout.Types.CustomPropertyType.HorizontalAlignment:
					var horizontalAlignmentSource = source as Runtime.DataContract.Layout.Types.ICustomHorizontalAlignmentProperty;
					target.Property.SetExplicit((Layout.Types.HorizontalAlignment) Enum.Parse(typeof(Layout.Types.HorizontalAlignment), Enum.GetName(typeof(Runtime.DataContract.Layout.Types.HorizontalAlignment), horizontalAlignmentSource.Value)));
					return;
				// The int value is stored without range checks.
				case Runtime.DataContract.Layout.Types.CustomPropertyType.Int:
					var intSource = source as Runtime.DataContract.Layout.Types.ICustomIntProperty;
					target.Property.SetExplicit(intSource.Value);
					return;
				case Runtime.DataContract.Layout.Types.CustomPropertyType.LineStyle:
					var lineStyleSource = source as Runtime.DataContract.Layout.Types.ICustomLineStyleProperty;
					target.Property.SetExplicit((Layout.Types.LineStyle) Enum.Parse(typeof(Layout.Types.LineStyle), Enum.GetName(typeof(Runtime.DataContract.Layout.Types.LineStyle), lineStyleSource.Value)));
					return;
				case Runtime.DataContract.Layout.Types.CustomPropertyType.Orientation:
					var orientationSource = source as Runtime.DataContract.Layout.Types.ICustomOrientationProperty;
					target.Property.SetExplicit((Layout.Types.Orientation) Enum.Parse(typeof(Layout.Types.Orientation), Enum.GetName(typeof(Runtime.DataContract.Layout.Types.Orientation), orientationSource.Value)));
					return;
				case Runtime.DataContract.Layout.Types.CustomPropertyType.ScrollBarVisibility:
					var scrollBarVisibilitySource = source as Runtime.DataContract.Layout.Types.ICustomScrollBarVisibilityProperty;
					target.Property.SetExplicit((Layout.Types.ScrollBarVisibility) Enum.Parse(typeof(Layout.Types.ScrollBarVisibility), Enum.GetName(typeof(Runtime.DataContract.Layout.Types.ScrollBarVisibility), scrollBarVisibilitySource.Value)));
					return;
				case Runtime.DataContract.Layout.Types.CustomPropertyType.Thickness:
					var customThicknessTargetSource = source as Runtime.DataContract.Layout.Types.ICustomThicknessProperty;
					target.Property.SetExplicit(TypesConvert.Convert(customThicknessTargetSource.Value));
					return;
				case Runtime.DataContract.Layout.Types.CustomPropertyType.TickPlacement:
					var tickPlacementSource = source as Runtime.DataContract.Layout.Types.ICustomTickPlacementProperty;
					target.Property.SetExplicit((Layout.Types.TickPlacement) Enum.Parse(typeof(Layout.Types.TickPlacement), Enum.GetName(typeof(Runtime.DataContract.Layout.Types.TickPlacement), tickPlacementSource.Value)));
					return;
				// Unit values go through TypesConvert.Convert like the other structured types.
				case Runtime.DataContract.Layout.Types.CustomPropertyType.Unit:
					// Unlike the other cases, this casts to the concrete CustomUnitProperty class,
					// so any other implementation of the unit interface yields null here.
					var customUnitTargetSource = source as Runtime.DataContract.Layout.Types.CustomUnitProperty;
					// A null customUnitTargetSource would throw NullReferenceException when its
					// Value is read.
					target.Property.SetExplicit(TypesConvert.Convert(customUnitTargetSource.Value));
					return;
				case Runtime.DataContract.Layout.Types.CustomPropertyType.VerticalAlignment:
					var verticalAlignmentSource = source as Runtime.DataContract.Layout.Types.ICustomVerticalAlignmentProperty;
					target.Property.SetExplicit((Layout.Types.VerticalAlignment) Enum.Parse(typeof(Layout.Types.VerticalAlignment), Enum.GetName(typeof(Runtime.DataContract.Layout.Types.VerticalAlignment), verticalAlignmentSource.Value)));
					return;
				case Runtime.DataContract.Layout.Types.CustomPropertyType.Visibility:
					var visibilitySource = source as Runtime.DataContract.Layout.Types.ICustomVisibilityProperty;
					target.Property.SetExplicit((Layout.Types.Visibility) Enum.Parse(typeof(Layout.Types.Visibility), Enum.GetName(typeof(Runtime.DataContract.Layout.Types.Visibility), visibilitySource.Value)));
					return;
			}
		}

		/// <summary>
		/// Appends converted actions to an existing collection and skips nulls. A null source
		/// leaves the target as it was.
		/// </summary>
		private void ConvertActions(IEnumerable<DC_201606.IAction> source, Layout.Actions.ActionCollection target)
		{
			// A missing branch list is treated as empty and does not touch the target.
			if (source == null)
				return;
			// Source order is kept in the target.
			foreach (var a in source)
			{
				// Each element goes through the full reverse conversion, so a nested conditional
				// converts its own branches recursively.
				var action = this.Convert(a);
				// Nulls from uncovered kinds are dropped, so the target can be shorter than the
				// source.
				if (action != null)
					target.Add(action);
			}
		}

		/// <summary>
		/// Writes each dictionary pair as a named value object. Pairs are appended, so anything
		/// already in the target is kept. A null or empty source adds nothing.
		/// </summary>
		private void CopyDict(Dictionary<string, string> source, B4.CloneablePropertiesObjectListProperty<B4.FieldValueObject> target)
		{
			// A null or empty dictionary adds nothing, and the target keeps whatever it already
			// had.
			if (source != null && source.Count > 0)
			{
				foreach (var kv in source)
				{
					// One new value object is made per pair, so no object is shared between
					// entries.
					var o = new B4.FieldValueObject();
					((B4.NamedValuePropertiesObject)o).Name.SetTypedExplicit(kv.Key);
					((B4.ValuePropertiesObject)o).ValueAsString.SetTypedExplicit(kv.Value);
					// Pairs are appended after any existing entries. A key that is already present
					// is not merged.
					target.TypedValue.Add(o);
				}
			}
		}

		/// <summary>
		/// Same as the field overload, but for runtime parameters.
		/// </summary>
		private void CopyDict(Dictionary<string, string> source, B4.CloneablePropertiesObjectListProperty<B4.RuntimeParameterObject> target)
		{
			// The same null and empty handling applies to runtime parameters.
			if (source != null && source.Count > 0)
			{
				foreach (var kv in source)
				{
					// Name and ValueAsString are set through the same two base types as in the
					// field overload.
					var o = new B4.RuntimeParameterObject();
					((B4.NamedValuePropertiesObject)o).Name.SetTypedExplicit(kv.Key);
					((B4.ValuePropertiesObject)o).ValueAsString.SetTypedExplicit(kv.Value);
					// Each pair is appended, and duplicates are not merged.
					target.TypedValue.Add(o);
				}
			}
		}

	}
}
