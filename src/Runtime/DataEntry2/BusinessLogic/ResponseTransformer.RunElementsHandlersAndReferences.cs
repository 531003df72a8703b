/*
 * Maps layout-side text-markup run elements, click event handlers, object references, error kinds
 * and local rules into the numbered data-contract types that are sent to clients. Each contract
 * version has its own overload, and C# picks among same-named overloads by parameter type, so
 * Convert4(RunElement) and Convert4(EventHandler) are separate mappings that happen to share a
 * name. A run-element converter calls the handler converter of its own version for OnClick, except
 * version 2, whose hyperlinks use the locally built Convert2 handler. Unsupported run-element
 * kinds throw, while unsupported handler types and reference kinds quietly become null. Every
 * method is static and keeps no state, so calls may come in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using PritaNor.Blaise.Runtime.Data.ClientProxy;
using PritaNor.Blaise.Runtime.DataContract.Common.Classification;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.References;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataConversion;

using DataContract = PritaNor.Blaise.Runtime.DataContract;
using Common = PritaNor.Blaise.Runtime.DataContract.Common;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    using Layout.Actions;
    using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;
    using EventHandling = DataContract.Common.EventHandling;
    using LocalRules = PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules;

    public static partial class ResponseTransformer
    {
        /// <summary>
        /// Version 4 of the run-element mapping. Literal and Italic both become a plain text element
        /// that carries only the text. Images and hyperlinks keep their click handler, converted
        /// with the matching version 4 event-handler overload.
        /// </summary>
        private static RunElement4 Convert4(PritaNor.Blaise.Layout.TextMarkup.RunElement element)
            {
                // Each case casts to the concrete layout type that matches Kind. If an element
                // reports a Kind that its runtime type does not match, the cast throws
                // InvalidCastException.
                switch (element.Kind)
                    {
                        // Italic shares this branch, so an Italic element must be a TextElement
                        // for the cast below to succeed. Any italic styling is lost, and only Text
                        // reaches the contract.
                        case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Literal:
                        case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Italic:
                        return new TextElement4() { Text = ((PritaNor.Blaise.Layout.TextMarkup.TextElement)element).Text, };
                    // A tab keeps only its Count, which is copied unchanged into the version 4 tab
                    // element.
                    case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Tab:
                        return new TabElement4()
                        {
                            Count = ((PritaNor.Blaise.Layout.TextMarkup.TabElement)element).Count,
                        };
                    // Stretch goes through TypesConvert.Convert. OnClick goes through the version
                    // 4 handler overload, chosen here because GetOnClick returns an event handler.
                    // That overload returns null for a missing or non-action handler, so an image
                    // without a click action gets a null OnClick.
                    case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Image:
                        var imageElement = (PritaNor.Blaise.Layout.TextMarkup.ImageElement)element;
                        return new ImageElement4()
                        {
                            Height = imageElement.Height,
                            Width = imageElement.Width,
                            Source = imageElement.Source,
                            Opacity = imageElement.Opacity,
                            Stretch = TypesConvert.Convert(imageElement.Stretch),
                            Uri = imageElement.Uri,
                            OnClick = Convert4(imageElement.GetOnClick()),
                        };

                    // The hyperlink background is mapped with TypesConvert.Convert, and the click
                    // handler uses the same version 4 handler overload as images.
                    case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Hyperlink:
                        var hyperlinkElement = (PritaNor.Blaise.Layout.TextMarkup.HyperlinkElement)element;
                        return new HyperlinkElement4
                        {
                            Background = TypesConvert.Convert(hyperlinkElement.GetBackground()),
                            Uri = hyperlinkElement.Uri,
                            Text = hyperlinkElement.Text,
                            OnClick = Convert4(hyperlinkElement.GetOnClick()),
                        };
                    case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Rectangle:
                        throw new NotImplementedException("Rectangle is not implemented yet");

                    case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Ellipse:
                        throw new NotImplementedException("Ellipse is not implemented yet");

                    case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Line:
                        throw new NotImplementedException("Line is not implemented yet");

                    // LineBreak, Span and Button have no case in this version, so they throw here.
                    // In versions 5 to 7, by contrast, a line break gives null rather than an
                    // exception.
                    default:
                        throw new NotImplementedException("unexpected RunElement");
                }
            }

        /// <summary>
        /// Version 3 carries the same image and hyperlink properties as version 4, including
        /// opacity, stretch, link and click handler.
        /// </summary>
        private static RunElement3 Convert3(PritaNor.Blaise.Layout.TextMarkup.RunElement element)
        {
            // Version 3 has the same text, tab, image and hyperlink cases as version 4 but no
            // shape cases. Rectangle, Ellipse and Line therefore reach the generic default and
            // throw "unexpected RunElement" instead of their own messages.
            switch (element.Kind)
            {
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Literal:
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Italic:
                    // Italic must be a TextElement here as well, and only the text is kept.
                    return new TextElement3() { Text = ((PritaNor.Blaise.Layout.TextMarkup.TextElement)element).Text, };

                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Tab:
                    return new TabElement3()
                    {
                        Count = ((PritaNor.Blaise.Layout.TextMarkup.TabElement)element).Count,
                    };

                // The image's click handler is converted with the version 3 handler overload, so
                // the element and its OnClick stay in the same contract version.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Image:
                    var imageElement = (PritaNor.Blaise.Layout.TextMarkup.ImageElement) element;
                    return new ImageElement3()
                    {
                        Height = imageElement.Height,
                        Width = imageElement.Width,
                        Source = imageElement.Source,
                        Opacity = imageElement.Opacity,
                        Stretch = TypesConvert.Convert(imageElement.Stretch),
                        Uri = imageElement.Uri,
                        OnClick = Convert3(imageElement.GetOnClick()),
                    };

                // Hyperlinks pair a TypesConvert background with a version 3 click handler, which
                // is null when there is no action handler.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Hyperlink:
                    var hyperlinkElement = (PritaNor.Blaise.Layout.TextMarkup.HyperlinkElement) element;
                    return new HyperlinkElement3
                    {
                        Background = TypesConvert.Convert(hyperlinkElement.GetBackground()),
                        Uri = hyperlinkElement.Uri,
                        Text = hyperlinkElement.Text,
                        OnClick = Convert3(hyperlinkElement.GetOnClick()),
                    };

                // Shapes, line breaks, spans and buttons all land here and throw.
                default:
                    throw new NotImplementedException("unexpected RunElement");
            }
        }

        /// <summary>
        /// Version 2 images keep only height, width and source. Opacity, stretch, link and click
        /// handler are not passed on.
        /// </summary>
        private static RunElement2 Convert2(PritaNor.Blaise.Layout.TextMarkup.RunElement element)
        {
            // Only text, tab, image and hyperlink are mapped; every other kind throws in the
            // default branch.
            switch (element.Kind)
            {
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Literal:
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Italic:
                    return new TextElement2() { Text = ((PritaNor.Blaise.Layout.TextMarkup.TextElement) element).Text, };

                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Tab:
                    return new TabElement2()
                    {
                        Count = ((PritaNor.Blaise.Layout.TextMarkup.TabElement) element).Count,
                    };

                // Only the three size and source properties are set on the version 2 image. Any
                // click action on the image is lost without error.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Image:
                    var imageElement = (PritaNor.Blaise.Layout.TextMarkup.ImageElement)element;
                    return new ImageElement2()
                    {
                        Height = imageElement.Height,
                        Width = imageElement.Width,
                        Source = imageElement.Source,
                    };

                // The click handler goes through the version 2 handler overload, which builds its
                // action list in this file instead of delegating the handler as a whole.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Hyperlink:
                    var hyperlinkElement = (PritaNor.Blaise.Layout.TextMarkup.HyperlinkElement)element;
                    return new HyperlinkElement
                    {
                        Background = TypesConvert.Convert(hyperlinkElement.GetBackground()),
                        Uri = hyperlinkElement.Uri,
                        Text = hyperlinkElement.Text,
                        OnClick = Convert2(hyperlinkElement.GetOnClick()),
                    };

                default:
                    throw new NotImplementedException("unexpected RunElement");
            }
        }

        /// <summary>
        /// The first version has no hyperlink case, so a hyperlink reaches the default branch and
        /// throws.
        /// </summary>
        private static RunElement Convert(PritaNor.Blaise.Layout.TextMarkup.RunElement element)
        {
            // This is the smallest mapping: text, tab and image only.
            switch (element.Kind)
            {
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Literal:
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Italic:
                    // Literal and Italic are cast to the shared text element type; only the text
                    // survives.
                    return new TextElement { Text = ((PritaNor.Blaise.Layout.TextMarkup.TextElement)element).Text, };

                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Tab:
                    return new TabElement
                    {
                        Count = ((PritaNor.Blaise.Layout.TextMarkup.TabElement)element).Count,
                    };

                // As in version 2, the image keeps height, width and source, and anything else on
                // it is dropped.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Image:
                    var imageElement = (PritaNor.Blaise.Layout.TextMarkup.ImageElement)element;
                    return new ImageElement
                    {
                        Height = imageElement.Height,
                        Width = imageElement.Width,
                        Source = imageElement.Source,
                    };

                // Hyperlinks, shapes, line breaks, spans and buttons all throw here.
                default:
                    throw new NotImplementedException("unexpected RunElement");
            }
        }

// ReSharper disable once InconsistentNaming
        private static Common.EventHandling.ActionsEventHandler201606 Convert201606(EventHandler eventHandler)
        {
            // A missing handler gives null, so an element with no click action simply has no
            // OnClick in the contract.
            if (eventHandler == null)
                return null;
            // The switch tests the EventHandlerType tag, not the runtime type. Only the actions
            // tag has a mapping.
            switch (eventHandler.EventHandlerType)
            {
                case EventHandlerType.ActionsEventHandler:
                    // The "as" cast relies on the type tag matching the runtime type. If they
                    // disagree, a null is passed on.
                    return ActionDataContractConvert.Convert201606(eventHandler as ActionsEventHandler, null, null);
                // Any other handler type yields null rather than an exception, unlike the
                // run-element converters, which throw on unknown kinds.
                default:
                    return null;
            }
        }

        /// <summary>
        /// This follows the same rule as the 201606 converter: null or non-action handlers give
        /// null, and action handlers are delegated with two null extra arguments.
        /// </summary>
        private static Common.EventHandling.ActionsEventHandler201603 Convert201603(EventHandler eventHandler)
        {
            if (eventHandler == null)
                return null;
            switch (eventHandler.EventHandlerType)
            {
                case EventHandlerType.ActionsEventHandler:
                    return ActionDataContractConvert.Convert201603(eventHandler as ActionsEventHandler, null, null);
                default:
                    return null;
            }
        }
        /// <summary>
        /// This uses the same null-and-tag pattern, delegating to the 201511 action conversion.
        /// </summary>
        private static Common.EventHandling.ActionsEventHandler201511 Convert201511(EventHandler eventHandler)
        {
            if (eventHandler == null)
                return null;
            switch (eventHandler.EventHandlerType)
            {
                case EventHandlerType.ActionsEventHandler:
                    return ActionDataContractConvert.Convert201511(eventHandler as ActionsEventHandler, null, null);
                default:
                    return null;
            }
        }
        /// <summary>
        /// This one-argument overload handles event handlers only. The two-argument Convert6 in the
        /// version 6 run-element mapping is a different method, chosen by its parameter types.
        /// </summary>
        private static Common.EventHandling.ActionsEventHandler6 Convert6(EventHandler eventHandler)
        {
            if (eventHandler == null)
                return null;
            switch (eventHandler.EventHandlerType)
            {
                case EventHandlerType.ActionsEventHandler:
                    return ActionDataContractConvert.Convert6(eventHandler as ActionsEventHandler, null, null);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The version 7 run-element mapping sends every OnClick through this overload, whereas
        /// versions 5 and 6 use the version 4 handler overload below.
        /// </summary>
        private static Common.EventHandling.ActionsEventHandler5 Convert5(EventHandler eventHandler)
        {
            if (eventHandler == null)
                return null;
            switch (eventHandler.EventHandlerType)
            {
                case EventHandlerType.ActionsEventHandler:
                    return ActionDataContractConvert.Convert5(eventHandler as ActionsEventHandler, null, null);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Same rule as the newer converters. A handler type not named in the switch falls through
        /// to the final null.
        /// </summary>
        private static Common.EventHandling.ActionsEventHandler4 Convert4(EventHandler eventHandler)
        {
            // When the handler is null the switch is skipped entirely and control reaches the
            // final return null.
            if (eventHandler != null)
                switch (eventHandler.EventHandlerType)
                {
                    // This converter is called for OnClick by the version 4 run elements and by
                    // the version 5 and 6 run-element mappings.
                    case EventHandlerType.ActionsEventHandler:
                        return ActionDataContractConvert.Convert4(eventHandler as ActionsEventHandler, null, null);
                }

            return null;
        }

        /// <summary>
        /// Same structure as the version 4 handler converter. It is reached only from the version 3
        /// run-element mapping.
        /// </summary>
        private static Common.EventHandling.ActionsEventHandler3 Convert3(EventHandler eventHandler)
        {
            if (eventHandler != null)
                switch (eventHandler.EventHandlerType)
                {
                    case EventHandlerType.ActionsEventHandler:
                        return ActionDataContractConvert.Convert3(eventHandler as ActionsEventHandler, null, null);
                }

            return null;
        }
        
        /// <summary>
        /// Version 2 builds the handler here and does not delegate it. Each action is converted one
        /// by one, in order.
        /// </summary>
        private static Common.EventHandling.ActionsEventHandler2 Convert2(EventHandler eventHandler)
        {
            // A null handler, or any tag other than the actions tag, falls past the switch to the
            // null at the end.
            if (eventHandler != null)
                switch (eventHandler.EventHandlerType)
                {
                    case EventHandlerType.ActionsEventHandler:
                        // A direct cast is used here rather than "as", so a handler whose tag does
                        // not match its runtime type throws InvalidCastException instead of
                        // passing null on.
                        return new EventHandling.ActionsEventHandler2
                               {
                                   Actions = Convert2(((ActionsEventHandler)eventHandler).Actions)
                               };
                }

            return null;
        }

        /// <summary>
        /// Produces one contract action per action, in the same order. An empty collection gives an
        /// empty list.
        /// </summary>
        private static List<Common.EventHandling.Action2> Convert2(ActionCollection actions)
        {
            // The list is built fresh for each call, so the returned contract list shares nothing
            // with the layout collection.
            var result = new List<Common.EventHandling.Action2>();
            // The actions collection must not be null. The foreach keeps the collection's order,
            // and each action maps to exactly one contract action.
            foreach (var action in actions)
            {
                result.Add(Convert2(action));
            }
            return result;
        }

        /// <summary>
        /// This is called once per action by the list overload. It is the only place where version
        /// 2 actions are produced.
        /// </summary>
        private static Common.EventHandling.Action2 Convert2(Action action)
        {
            // Empty strings are passed for the two extra arguments, where the newer handler
            // converters pass null.
            return ActionDataContractConvert.Convert2(action, "", "");
        }


        /// <summary>
        /// The first reference version knows only field, special answer, category and active-field
        /// references. Every other kind, and a null value, yields null.
        /// </summary>
        private static ObjectReference Convert(Layout.RenderDefinition.ObjectReference value)
        {
            // A missing reference gives null rather than throwing.
            if (value == null)
                return null;
            // Each case casts to the concrete reference type that matches ObjectKind. If the two
            // disagree, the cast throws InvalidCastException.
            switch (value.ObjectKind)
            {
                // A field reference carries only the field name.
                case Layout.RenderDefinition.ObjectKind.Field:
                    return new FieldReference { FieldName = ((Layout.RenderDefinition.FieldReference)value).FieldName };

                // A special-answer reference keeps both the field name and the special answer.
                // Each is copied as is.
                case Layout.RenderDefinition.ObjectKind.SpecialAnswer:
                    var specialAnswerReference = (Layout.RenderDefinition.SpecialAnswerReference)value;

                    return new SpecialAnswerReference
                               {
                                   FieldName = specialAnswerReference.FieldName,
                                   SpecialAnswer = specialAnswerReference.SpecialAnswer
                               };

                // A category reference pairs the field name with the category Code.
                case Layout.RenderDefinition.ObjectKind.Category:
                    var categoryReference = (Layout.RenderDefinition.CategoryReference)value;

                    return new CategoryReference
                    {
                        FieldName = categoryReference.FieldName,
                        Code = categoryReference.Code
                    };

                case Layout.RenderDefinition.ObjectKind.ActiveField:
                    // The active-field reference carries no name; the receiver resolves it to
                    // whichever field is current.
                    return new ActiveFieldReference();
            }
            // Kinds with no case here, such as Language, Section or Group, leave the switch and
            // return null. For example, a Language reference becomes null in version 1 but a
            // LanguageReference2 in version 2.
            return null;
        }

        /// <summary>
        /// Adds language, parallel and section references to the four kinds of the first version.
        /// Group and field-property references yield null in this version.
        /// </summary>
        private static ObjectReference2 Convert2(Layout.RenderDefinition.ObjectReference value)
        {
            // A null reference gives null, as in version 1.
            if (value == null)
                return null;
            switch (value.ObjectKind)
            {
                case Layout.RenderDefinition.ObjectKind.Field:
                    return new FieldReference2 { FieldName = ((Layout.RenderDefinition.FieldReference)value).FieldName };

                case Layout.RenderDefinition.ObjectKind.SpecialAnswer:
                    var specialAnswerReference = (Layout.RenderDefinition.SpecialAnswerReference)value;

                    return new SpecialAnswerReference2
                    {
                        FieldName = specialAnswerReference.FieldName,
                        SpecialAnswer = specialAnswerReference.SpecialAnswer
                    };

                case Layout.RenderDefinition.ObjectKind.Category:
                    var categoryReference = (Layout.RenderDefinition.CategoryReference)value;

                    return new CategoryReference2
                    {
                        FieldName = categoryReference.FieldName,
                        Code = categoryReference.Code
                    };

                case Layout.RenderDefinition.ObjectKind.ActiveField:
                    return new ActiveFieldReference2();
                    
                // Language, parallel and section references each carry a single name, copied from
                // the matching layout type.
                case Layout.RenderDefinition.ObjectKind.Language:
                    return new LanguageReference2() {LanguageName = ((Layout.RenderDefinition.LanguageReference) value).LanguageName};

                case Layout.RenderDefinition.ObjectKind.Parallel:
                    return new ParallelReference2() { ParallelName = ((Layout.RenderDefinition.ParallelReference)value).ParallelName };

                case Layout.RenderDefinition.ObjectKind.Section:
                    return new SectionReference2() { SectionName = ((Layout.RenderDefinition.SectionReference)value).SectionName };

            }
            // Group, FieldProperty and FieldPropertyCategory references all reach this null in
            // version 2.
            return null;
        }

        /// <summary>
        /// Adds group references to the version 2 set. The group type here has no version suffix.
        /// </summary>
        private static ObjectReference3 Convert3(this Layout.RenderDefinition.ObjectReference value)
        {
            // The method is declared as an extension, so it can also be called as
            // value.Convert3(). A null receiver is still allowed, because an extension call does
            // not dereference its receiver and the check here returns null.
            if (value == null) return null;
                switch (value.ObjectKind)
            {
                case Layout.RenderDefinition.ObjectKind.Field:
                    return new FieldReference3 { FieldName = ((Layout.RenderDefinition.FieldReference)value).FieldName };

                case Layout.RenderDefinition.ObjectKind.SpecialAnswer:
                    var specialAnswerReference = (Layout.RenderDefinition.SpecialAnswerReference)value;

                    return new SpecialAnswerReference3
                    {
                        FieldName = specialAnswerReference.FieldName,
                        SpecialAnswer = specialAnswerReference.SpecialAnswer
                    };

                case Layout.RenderDefinition.ObjectKind.Category:
                    var categoryReference = (Layout.RenderDefinition.CategoryReference)value;

                    return new CategoryReference3
                    {
                        FieldName = categoryReference.FieldName,
                        Code = categoryReference.Code
                    };

                // The active-field reference has no properties to copy in this version either.
                case Layout.RenderDefinition.ObjectKind.ActiveField:
                    return new ActiveFieldReference3();

                case Layout.RenderDefinition.ObjectKind.Language:
                    return new LanguageReference3() { LanguageName = ((Layout.RenderDefinition.LanguageReference)value).LanguageName };

                case Layout.RenderDefinition.ObjectKind.Parallel:
                    return new ParallelReference3() { ParallelName = ((Layout.RenderDefinition.ParallelReference)value).ParallelName };

                case Layout.RenderDefinition.ObjectKind.Section:
                    return new SectionReference3() { SectionName = ((Layout.RenderDefinition.SectionReference)value).SectionName };

                // Group is the only kind added over version 2. Field-property kinds still return
                // null below.
                case Layout.RenderDefinition.ObjectKind.Group:
                    return new GroupReference() { GroupName = ((Layout.RenderDefinition.GroupReference)value).GroupName };
            }
            // FieldProperty and FieldPropertyCategory, and any kind not listed, yield null in
            // version 3.
            return null;
        }

        /// <summary>
        /// This is the widest reference mapping. It adds field-property references and
        /// field-property category references to the kinds known in version 3. Unknown kinds still
        /// yield null.
        /// </summary>
        private static ObjectReference201603 Convert201603(Layout.RenderDefinition.ObjectReference value)
        {
            // A null reference gives null, matching the older versions.
            if (value == null)
                return null;
            // Kinds are matched in the same order as in version 3, followed by the two
            // field-property kinds.
            switch (value.ObjectKind)
            {
                case Layout.RenderDefinition.ObjectKind.Field:
                    return new FieldReference201603 { FieldName = ((Layout.RenderDefinition.FieldReference)value).FieldName };

                case Layout.RenderDefinition.ObjectKind.SpecialAnswer:
                    var specialAnswerReference = (Layout.RenderDefinition.SpecialAnswerReference)value;

                    return new SpecialAnswerReference201603
                               {
                                   FieldName = specialAnswerReference.FieldName,
                                   SpecialAnswer = specialAnswerReference.SpecialAnswer
                               };

                case Layout.RenderDefinition.ObjectKind.Category:
                    var categoryReference = (Layout.RenderDefinition.CategoryReference)value;

                    return new CategoryReference201603
                               {
                                   FieldName = categoryReference.FieldName,
                                   Code = categoryReference.Code
                               };

                case Layout.RenderDefinition.ObjectKind.ActiveField:
                    return new ActiveFieldReference201603();
                    
                case Layout.RenderDefinition.ObjectKind.Language:
                    return new LanguageReference201603() { LanguageName = ((Layout.RenderDefinition.LanguageReference)value).LanguageName };

                case Layout.RenderDefinition.ObjectKind.Parallel:
                    return new ParallelReference201603() { ParallelName = ((Layout.RenderDefinition.ParallelReference)value).ParallelName };

                case Layout.RenderDefinition.ObjectKind.Section:
                    return new SectionReference201603() { SectionName = ((Layout.RenderDefinition.SectionReference)value).SectionName };

                case Layout.RenderDefinition.ObjectKind.Group:
                    return new GroupReference201603() { GroupName = ((Layout.RenderDefinition.GroupReference)value).GroupName };

                // A field-property reference names both the field and the property. Both strings
                // are copied unchanged.
                case Layout.RenderDefinition.ObjectKind.FieldProperty:
                    var fieldPropertyReference = (Layout.RenderDefinition.FieldPropertyReference)value;

                    return new FieldPropertyReference
                    {
                        FieldName = fieldPropertyReference.FieldName,
                        FieldPropertyName = fieldPropertyReference.FieldPropertyName
                    };
                // Carries the field name, the category code and the property name, all three
                // together.
                case Layout.RenderDefinition.ObjectKind.FieldPropertyCategory:
                    // The cast requires the runtime type to be FieldPropertyCategoryReference when
                    // the kind says FieldPropertyCategory.
                    var fieldPropertyCategoryReference = (Layout.RenderDefinition.FieldPropertyCategoryReference)value;

                    return new FieldPropertyCategoryReference
                    {
                        FieldName = fieldPropertyCategoryReference.FieldName,
                        Code = fieldPropertyCategoryReference.Code,
                        FieldPropertyName = fieldPropertyCategoryReference.FieldPropertyName
                    };
            }
            // Only a kind outside all ten cases reaches this null.
            return null;
        }

        /// <summary>
        /// Each element of the list overload goes through this one-value mapping.
        /// </summary>
        private static Common.ErrorElement.ErrorKindFilter Convert(PritaNor.Blaise.Layout.RenderInformation.ErrorKind value)
        {
            // Maps by member name, not by numeric value. Each ErrorKind member must have a
            // same-named ErrorKindFilter member, or Enum.Parse throws ArgumentException. A value
            // with no named ErrorKind member makes Enum.GetName return null, and Enum.Parse then
            // throws ArgumentNullException. For example, ErrorKind.Hard becomes
            // ErrorKindFilter.Hard even if the two enums number their members differently.
            return (Common.ErrorElement.ErrorKindFilter) Enum.Parse(typeof (Common.ErrorElement.ErrorKindFilter), Enum.GetName(typeof (PritaNor.Blaise.Layout.RenderInformation.ErrorKind), value));
        }

        /// <summary>
        /// Returns an array of the same length and order as the list. An empty list gives an empty
        /// array. Any unmappable kind throws instead of being skipped.
        /// </summary>
        private static Common.ErrorElement.ErrorKindFilter[] Convert(this List<PritaNor.Blaise.Layout.RenderInformation.ErrorKind> value)
        {
            // The array is sized from Count before the loop, so the list must not be null. Each
            // slot is filled in order, leaving no default entries once the loop finishes.
            var result = new Common.ErrorElement.ErrorKindFilter[value.Count];

            for (int i = 0; i < value.Count; i++)
            {
                // If one kind fails to parse, the exception ends the whole conversion, and no
                // partial array is returned.
                result[i] = Convert(value[i]);
            }

            return result;
        }

        /// <summary>
        /// Only field assignments and conditional rules have local-rule forms. Any other rule type,
        /// and a null rule, yields null, which the collection overload then drops.
        /// </summary>
        internal static LocalRules.Rule Convert(Layout.Rules.Rule rule)
        {
            // A null rule gives null, which the collection overload then skips.
            if (null == rule)
                return null;

            // Type tests run in this order, and the first match wins.
            var assignment = rule as PritaNor.Blaise.Layout.Rules.FieldAssignment;

            // FieldName and PropertyName are copied unchanged. The right-hand side expression is
            // converted with ConvertExpression2.
            if (assignment != null)
                return new LocalRules.FieldAssignment() { FieldName = assignment.FieldName, PropertyName = assignment.PropertyName, RightHandSide = ExpressionDataContractConvert.ConvertExpression2(assignment.RightHandSide)};

            // Conditional rules are tested only after the assignment test fails. A type that
            // matched both tests would therefore become an assignment.
            var conditional = rule as PritaNor.Blaise.Layout.Rules.ConditionalRule;

            // Both branches go through the collection overload, so nested rules are converted
            // recursively to any depth, and unsupported rules inside a branch are dropped. Each
            // branch must be a non-null collection, because ToArray is applied straight to the
            // result.
            if (conditional != null)
                return new LocalRules.ConditionalRule()
                           {
                               Condition = ExpressionDataContractConvert.ConvertExpression2(conditional.Condition),
                               ThenBranch = Convert(conditional.ThenBranch).ToArray(),
                               ElseBranch = Convert(conditional.ElseBranch).ToArray()
                           };

            // Rules that are neither assignments nor conditionals end up here.
            return null;
        }

        /// <summary>
        /// A null collection gives null, not an empty list, so callers must tell "no rules" apart
        /// from "no convertible rules".
        /// </summary>
        internal static List<LocalRules.Rule> Convert(Layout.Rules.RuleCollection rules)
        {
            // A null collection returns before any list is created.
            if (null == rules)
                return null;

            // The result starts empty, so a collection with no rules, or with no convertible
            // rules, gives an empty list.
            var result = new List<LocalRules.Rule>();

            foreach (var rule in rules)
            {
                // Rules that convert to null are dropped, not kept as null entries. The result can
                // therefore be shorter than the input: three rules with one unsupported kind give
                // a list of two, in the original order.
                var newRule = Convert(rule);

                if (newRule != null)
                    result.Add(newRule);
            }

            // The returned list holds only non-null rules, in input order.
            return result;
        }
    }
}
