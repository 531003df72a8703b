/*
 * Abstract base for controls that hold child controls. Subclasses supply the children through
 * GetChildren, along with row and column counts and Replace. Most overrides here first run the
 * base behaviour on the container and then forward the same call to each child, so one call on the
 * root reaches the whole tree. Two text-source properties pick whether screen reader text and
 * tooltip come from a system text key, a literal, or nothing. InitializeDefinition clears those
 * definitions and prepares system text, and FinalizeDefinition later fills whatever is still
 * empty, so the two are called in that order. Static helpers search the tree with predicates and
 * can also collect actions elements from rich text.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Controls.Functions;
using PritaNor.Blaise.Layout.Controls.Common;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Shared.Collections;
using System.Xml.Serialization;
using System.ComponentModel;

namespace PritaNor.Blaise.Layout.Controls
{
    public abstract class ControlContainer : BaseControl
    {
        /// <summary>
        /// These names key the properties registered in InitProperties, are looked up by the
        /// getters, and serve as the XML attribute names.
        /// </summary>
        internal const string ScreenReaderTextSourceName = "ScreenReaderTextSource";
        internal const string ToolTipTextSourceName = "ToolTipTextSource";

        /// <summary>
        /// Every forwarding method below enumerates this afresh, so each call walks the children as
        /// they are at that moment.
        /// </summary>
        public abstract IEnumerable<BaseControl> GetChildren();

        public abstract int GetColumnCount();

        public abstract int GetRowCount();

        public abstract void Replace(BaseControl placeholder, BaseControl newChild);

        public ControlContainer()
            :
            base()
        {
        }

        protected override void InitProperties()
        {
            base.InitProperties();

            // Both sources default to None and can be neither styled nor given a conditional
            // value, so only an explicit SetTypedExplicit through the XML wrappers or the property
            // itself changes them.
            AddProperty(ScreenReaderTextSourceName, new Property<GeneralTextSource>(GeneralTextSource.None){IsStyleable = false, IsConditionalValueAllowed = false});
            AddProperty(ToolTipTextSourceName, new Property<GeneralTextSource>(GeneralTextSource.None){IsStyleable = false, IsConditionalValueAllowed = false});
        }

        [Description("With the ScreenReaderTextSource property you can set whether there should be a screen reader text and if so which bound element should be its source")]
        [SizeProperty]
        public Property<GeneralTextSource> ScreenReaderTextSource
        {
            // The stored property is fetched by name and cast with "as", which gives null if the
            // stored object is not a Property<GeneralTextSource>.
            get { return GetProperty(ScreenReaderTextSourceName, true) as Property<GeneralTextSource>; }
        }

        /// <summary>
        /// Plain enum wrapper so XML serialization can read and write the source as an attribute;
        /// the setter marks the value as explicitly set rather than assigning it silently.
        /// </summary>
        [XmlAttribute(ScreenReaderTextSourceName)]
        public GeneralTextSource ScreenReaderTextSourceProperty
        {
            get { return ScreenReaderTextSource.TypedValue; }
            set { this.ScreenReaderTextSource.SetTypedExplicit(value); }
        }

        /// <summary>
        /// Returns false for the default None, so the value is only reported as worth serializing
        /// once a source has been chosen.
        /// </summary>
        public virtual bool ShouldSerializeScreenReaderTextSourceProperty()
        {
          return ScreenReaderTextSource.TypedValue != GeneralTextSource.None;
        }
        /// <summary>
        /// The literal screen reader text can be edited only when the source is Literal; for System
        /// or None it is read-only.
        /// </summary>
        public override bool IsScreenReaderTextReadOnly()
        {
            return ScreenReaderTextSource.TypedValue != GeneralTextSource.Literal;
        }

        /// <summary>
        /// The screen reader text key can be edited only when the source is System, since that key
        /// is what InitializeDefinition turns into a SystemText.
        /// </summary>
        public override bool IsScreenReaderTextKeyReadOnly()
        {
            return ScreenReaderTextSource.TypedValue != GeneralTextSource.System;
        }

        [SizeProperty]
        [Description("With the ToolTip text source property you can set whether there should be a tooltip and if so which bound element should be its source")]
        public Property<GeneralTextSource> ToolTipTextSource
        {
            get { return GetProperty(ToolTipTextSourceName, true) as Property<GeneralTextSource>; }
        }

        [XmlAttribute(ToolTipTextSourceName)]
        public GeneralTextSource ToolTipTextSourceProperty
        {
            get { return ToolTipTextSource.TypedValue; }
            set { this.ToolTipTextSource.SetTypedExplicit(value); }
        }

        /// <summary>
        /// Same rule as for the screen reader source: the default None is not reported as worth
        /// serializing.
        /// </summary>
        public virtual bool ShouldSerializeToolTipTextSourceProperty()
        {
            return ToolTipTextSource.TypedValue != GeneralTextSource.None;
        }

        /// <summary>
        /// Mirrors the screen reader rules: tooltip text is editable only for Literal, and the key
        /// only for System.
        /// </summary>
        public override bool IsToolTipTextReadOnly()
        {
            return ToolTipTextSource.TypedValue != GeneralTextSource.Literal;
        }
        public override bool IsToolTipKeyReadOnly()
        {
            return ToolTipTextSource.TypedValue != GeneralTextSource.System;
        }

        /// <summary>
        /// First half of building the text definitions. Each definition is cleared, then a System
        /// source creates a SystemText carrying the key so its text can be fetched before
        /// FinalizeDefinition runs, and a Literal source sets the definition directly. None leaves
        /// the definition null.
        /// </summary>
        public override void InitializeDefinition()
        {
            ScreenReaderTextDefinition = null;
            // No default branch: a None source leaves ScreenReaderTextDefinition null here, and
            // FinalizeDefinition decides what to put there.
            switch (ScreenReaderTextSource.TypedValue)
            {
                case GeneralTextSource.System:
                    ScreenReaderSystemText = new SystemText() { Key = ScreenReaderTextKey.TypedValue };
                    break;
                case GeneralTextSource.Literal:
                    SetLiteralScreenReaderTextDefinition();
                    break;
            }

            ToolTipDefinition = null;
            switch (ToolTipTextSource.TypedValue)
            {
                case GeneralTextSource.System:
                    ToolTipSystemText = new SystemText() { Key = ToolTipKey.TypedValue };
                    break;
                case GeneralTextSource.Literal:
                    SetLiteralToolTipDefinition();
                    break;
            }
        }

        /// <summary>
        /// Fills each definition only if it is still null after InitializeDefinition. A SystemText
        /// is checked first, so if one exists its fetched text wins even when the source is not
        /// System. Otherwise a Literal source falls back to the literal property value. With
        /// neither, the definition stays null.
        /// </summary>
        public override void FinalizeDefinition()
        {
            // if there is no source, we take the fetched old screen reader
            if (ScreenReaderTextDefinition == null)
            {
                if (ScreenReaderSystemText != null)
                {
                    ScreenReaderTextDefinition = ScreenReaderSystemText.Text;
                }
                else if (ScreenReaderTextSource.TypedValue == GeneralTextSource.Literal)
                {
                    ScreenReaderTextDefinition = ScreenReaderText.TypedValue;
                }
            }

            if (ToolTipDefinition == null)
            {
                // if there is no source, we take the fetched old tooltip
                if (ToolTipSystemText != null)
                {
                    // The tooltip needs rich text, so a RichText is built from the fetched string
                    // and then given one paragraph whose single run holds the SystemText element
                    // itself. The result therefore carries the system text element as well as its
                    // fetched string.
                    this.ToolTipDefinition = new RichText(ToolTipSystemText.Text);

                    Run run = new Run();
                    run.Elements.Add(ToolTipSystemText);
                    Paragraph paragraph = new Paragraph();
                    paragraph.Runs.Add(run);
                    this.ToolTipDefinition.ParagraphsProperty.Add(paragraph);
                }
                else if (ToolTipTextSource.TypedValue == GeneralTextSource.Literal)
                {
                    // For a Literal source the tooltip text property is used as is, without
                    // wrapping it in a new paragraph.
                    ToolTipDefinition = ToolTipText.TypedValue;
                }
            }
        }

        /// <summary>
        /// Base variables are added first. Date and time values and the DATE, TIME, CORNERRADIUS,
        /// THICKNESS and GRIDUNIT functions are registered only when this container has no
        /// ContextProvider, so a container with a provider adds nothing beyond the base.
        /// </summary>
        internal override void AddVariables(NestedContext context)
        {
            base.AddVariables(context);
            if (ContextProvider == null)
            {
                context.AddVariable("SysDate", new Date());
                context.AddVariable("SysTime", new Time());
                context.Add("DATE", new DateFunction());
                context.Add("TIME", new TimeFunction());
                
                context.Add("CORNERRADIUS", new CornerRadiusFunction());
                context.Add("THICKNESS", new ThicknessFunction());
                context.Add("GRIDUNIT", new GridUnitFunction());
            }
        }

        /// <summary>
        /// Entry point for numbering a whole tree. The counter starts at 1 and is passed by ref, so
        /// whatever each control's SetTabIndex does to it carries on to the next control and into
        /// nested containers.
        /// </summary>
        public void SetTabIndexes()
        {
            int tabIndex = 1;
            SetTabIndex(ref tabIndex);
        }

        /// <summary>
        /// Builds the ordered list before assigning anything, so controls are numbered in tab-index
        /// order rather than child order. A nested container that was put in the list is itself a
        /// ControlContainer, so its own children are numbered at that point with the same counter.
        /// </summary>
        internal override void SetTabIndex(ref int tabIndex)
        {
            List<BaseControl> tabIndexControls = new List<BaseControl>();
            AddTabIndexControls(tabIndexControls);
            foreach(BaseControl control in tabIndexControls)
            {
                control.SetTabIndex(ref tabIndex);
            }
        }

        // fill in a list of controls sorted by tab index; controls with a negative tab index are skipped, nested containers with one are searched
        internal void AddTabIndexControls(List<BaseControl> result)
        {
            // Children are taken in GetChildren order, and among equal tab indexes the insertion
            // rule below keeps that order.
            foreach(BaseControl control in GetChildren())
            {
                int tabIndex = control.GetTabIndex();
                // A control with a negative index is left out. If it is a container, its children
                // are merged into this same list and sorted among the outer controls. A container
                // with a non-negative index is inserted as one entry, and its children are ordered
                // later by its own SetTabIndex.
                if (tabIndex >= 0) // only if allowed
                {
                    // BinarySearch may hit any one of several entries with the same tab index, so
                    // a non-negative result is walked forward to the end of that run. Example:
                    // entries with indexes 1,3,3,5 and a new control with 3: the search returns 1
                    // or 2, the loop stops at 3, and the control goes before the 5, after the
                    // other 3s.
                    int insertIndex = result.BinarySearch(control, new TabIndexComparer()); 
                    if (insertIndex >= 0)
                    {
                        // skip all controls with the same index: (use the first position after them so we find all control with the same index
                        while(insertIndex < result.Count && result[insertIndex].GetTabIndex() == tabIndex)
                        {
                            insertIndex ++;
                        }
                    }
                    else
                    {
                        // A negative BinarySearch result is the bitwise complement of the position
                        // of the first larger entry, so ~ turns it into the insertion point. For
                        // entries 1,5 and a new 3, this gives 1.
                        insertIndex = ~insertIndex;
                    }

                    result.Insert(insertIndex, control);
                }
                else if (control is ControlContainer)
                {
                    (control as ControlContainer).AddTabIndexControls(result);
                }
            }
        }

        /// <summary>
        /// Gets all controls in a container using a predicate.
        /// </summary>
        /// <param name="predicate">A predicate deciding whether a control should be added.</param>
        /// <param name="recursively">Determines whether nested containers should also be searched.</param>
        /// <returns>All controls in the container that match the <paramref name="predicate"/>.</returns>
        public List<BaseControl> GetControls(Predicate<BaseControl> predicate, bool recursively)
        {
            // Only descendants are tested; the container itself is never matched against the
            // predicate.
            return GetControls(predicate, recursively, this.GetChildren());
        }

        public List<BaseControl> GetControlsAndRunElements(Predicate<BaseControl> controlPredicate, Predicate<ActionsElement> textElementPredicate, bool recursively, out List<ActionsElement> foundTextElements)
        {
            // A fresh list is created on each call, so the out parameter never holds results from
            // an earlier search.
            foundTextElements = new List<ActionsElement>();
          return GetControlsAndRunElements(controlPredicate, textElementPredicate, recursively, this.GetChildren(), foundTextElements);
        }

        /// <summary>
        /// Gets all controls in a part of the visual tree using a predicate.
        /// </summary>
        /// <param name="predicate">A predicate deciding whether a control should be added.</param>
        /// <param name="recursively">Determines whether nested containers should also be searched.</param>
        /// <returns>All controls in the container that match the <paramref name="predicate"/>.</returns>
        public static List<BaseControl> GetControls(Predicate<BaseControl> predicate, bool recursively, IEnumerable<BaseControl> controls)
        {
            // Returns an empty list when controls is empty or nothing matches.
            List<BaseControl> result = new List<BaseControl>();
            AddControls(predicate, recursively, controls, result);
            return result;
        }

        public static List<BaseControl> GetControlsAndRunElements(Predicate<BaseControl> controlPredicate, Predicate<ActionsElement> textElementPredicate, bool recursively, IEnumerable<BaseControl> controls, List<ActionsElement> foundTextElements)
        {
            List<BaseControl> result = new List<BaseControl>();
            AddControlsAndRunElements(controlPredicate, textElementPredicate, recursively, controls, result, foundTextElements);
            return result;
        }

        /// <summary>
        /// Pre-order walk: a control is tested before its children, so a parent appears in the
        /// result ahead of its descendants. A container is descended into whether or not it matched
        /// the predicate itself.
        /// </summary>
        internal static void AddControls(Predicate<BaseControl> predicate, bool recursively, IEnumerable<BaseControl> controls, IList<BaseControl> result)
        {
            foreach(BaseControl control in controls)
            {
                if (predicate(control))
                {
                    result.Add(control);
                }

                if (recursively && control is ControlContainer)
                {
                    AddControls(predicate, recursively, (control as ControlContainer).GetChildren(), result);
                }
            }
        }

        /// <summary>
        /// Same pre-order walk as AddControls, but with recursively set it also looks inside text
        /// controls. Matching actions elements go to foundTextElements, while matching controls go
        /// to result. With recursively false, only the given controls are tested and no rich text
        /// is searched.
        /// </summary>
        internal static void AddControlsAndRunElements(Predicate<BaseControl> controlPredicate, Predicate<ActionsElement> textElementPredicate, bool recursively, IEnumerable<BaseControl> controls, IList<BaseControl> result, List<ActionsElement> foundTextElements)
        {
            foreach(BaseControl control in controls)
            {
                if (controlPredicate(control))
                {
                    result.Add(control);
                }

                if (recursively)
                {
                    if (control is ControlContainer)
                    {
                        AddControlsAndRunElements(controlPredicate, textElementPredicate, recursively, (control as ControlContainer).GetChildren(), result, foundTextElements);
                    }
                    else if (control is TextControl)
                    {
                        TextControl textControl = control as TextControl;
                        // Simple text has no rich structure to search, so only text that is not
                        // simple is scanned for actions elements.
                        if(!textControl.Text.TypedValue.IsSimpleText)
                        {
                            RichText richText = textControl.Text.TypedValue;
                            AddRichTextElements(textElementPredicate, recursively, richText, foundTextElements);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works in two passes. It first collects paragraphs from the top-level elements and from
        /// each cell of top-level tables; only the cells' paragraphs are taken. It then scans every
        /// run element of those paragraphs for actions elements. Other element kinds are skipped,
        /// and a null element list adds nothing. The recursively argument is not used here.
        /// </summary>
        internal static void AddRichTextElements(Predicate<ActionsElement> predicate, bool recursively, RichText richText, List<ActionsElement> result)
        {
            IList<RichTextElement> elements = richText.RichTextElements;
            List<Paragraph> paragraphs = new List<Paragraph>();
            if(elements != null)
            {
                foreach(RichTextElement element in elements)
                {
                    if(element is Paragraph)
                    {
                        paragraphs.Add(element as Paragraph);
                    }
                    else if(element is Table)
                    {
                        foreach(TextMarkup.TableRow row in (element as Table).Rows)
                        {
                            foreach(TableCell cell in row.Cells)
                            {
                                foreach(Paragraph paragraph in cell.Paragraphs)
                                {
                                    paragraphs.Add(paragraph);
                                }
                            }
                        }
                    }
                }
            }

            foreach(Paragraph paragraph in paragraphs)
            {
                foreach(Run run in paragraph.Runs)
                {
                    foreach(RunElement element in run.Elements)
                    {
                        if(element is ActionsElement)
                        {
                            ActionsElement actionsElement = element as ActionsElement;
                            if (predicate(actionsElement))
                            {
                                result.Add(actionsElement);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The container is reset before its children, and each child container repeats this on its
        /// own subtree.
        /// </summary>
        public override void ResetId()
        {
            base.ResetId();
            foreach(BaseControl control in GetChildren())
            {
                control.ResetId();
            }
        }

        /// <summary>
        /// Texts are appended into the caller's list: the container's own first, then each child's
        /// in GetChildren order.
        /// </summary>
        public override void AddSystemtexts(IList<ISystemText> texts)
        {
            base.AddSystemtexts(texts);
            foreach(BaseControl control in GetChildren())
            {
                control.AddSystemtexts(texts);
            }
        }

        /// <summary>
        /// Stops at the first match, so children after one that has the resource are not queried.
        /// </summary>
        public override bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            if(base.HasResource(resourceKind, resourceName, resourceInfo))
            {
                return true;
            }
            foreach(BaseControl control in GetChildren())
            {
                if (control.HasResource(resourceKind, resourceName, resourceInfo))
                {
                    return true;
                }
            }
            return false;
        }

        #region resource references and renaming

        /// <summary>
        /// Sums references across the subtree. Example: a container with 1 reference and two
        /// children reporting 2 and 0 returns 3; a nested container's figure already includes its
        /// own descendants.
        /// </summary>
        public override int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            int result = base.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
            foreach(BaseControl control in GetChildren())
            {
                result += control.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
            }
            return result;
        } 
        
        /// <summary>
        /// The container passes the caller's control, property and event names to its base. Each
        /// child instead gets its own Name as the control name and empty property and event names,
        /// so its references are attributed to the child itself.
        /// </summary>
        public override void GetResourceReferences(
                        string resourceSetName, ResourceElementType resourceElementType,
                        string resourceElementSubType, string resourceElementName,
                        string controlName, string propertyName, string eventName,
                        ResourceKind resourceKind, string resourceName, object resourceInfo, List<ResourceReference> result)
        {
            base.GetResourceReferences(
                                resourceSetName, resourceElementType, resourceElementSubType,
                                resourceElementName, controlName, propertyName, eventName,
                                resourceKind, resourceName, resourceInfo, result);
            foreach(BaseControl control in GetChildren())
            {
                control.GetResourceReferences(
                                resourceSetName, resourceElementType, resourceElementSubType,
                                resourceElementName, control.Name.TypedValue, "", "",
                                resourceKind, resourceName, resourceInfo, result);
            }
        }

        /// <summary>
        /// The rename is applied to the container and then pushed down the whole tree, so every
        /// reference in the subtree uses the new name.
        /// </summary>
        public override void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo)
        {
            base.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
            foreach(BaseControl control in GetChildren())
            {
                control.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
            }
        }

        /// <summary>
        /// The delete runs on the container first and then recursively on each child.
        /// </summary>
        public override void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
        {
            base.DeleteResource(resourceKind, resourceName, resourceInfo);
            foreach(BaseControl control in GetChildren())
            {
                control.DeleteResource(resourceKind, resourceName, resourceInfo);
            }
        }

        #endregion

        /// <summary>
        /// The same style goes to the container and then to every descendant in tree order.
        /// </summary>
        public override void ApplyStyle(Style style)
        {
            base.ApplyStyle(style);
            foreach(BaseControl control in GetChildren())
            {
                control.ApplyStyle(style);
            }
        }

        /// <summary>
        /// The clearControlStyle flag is passed unchanged to every descendant, so clearing applies
        /// to the whole subtree.
        /// </summary>
        public override void ApplyControlStyle(bool clearControlStyle = false)
        {
            base.ApplyControlStyle(clearControlStyle);
            foreach(BaseControl control in GetChildren())
            {
                control.ApplyControlStyle(clearControlStyle);
            }
        }

        public override void DeleteCombinedFonts()
        {
            base.DeleteCombinedFonts();
            foreach(BaseControl control in GetChildren())
            {
                control.DeleteCombinedFonts();
            }
        }

        /// <summary>
        /// The same parser and flags are used for the container and each descendant, so all of them
        /// are parsed under one set of settings.
        /// </summary>
        public override void Parse(PritaNor.Blaise.Layout.TextMarkup.Parser parser, bool allowExpressionFonts, bool parseCombinedFonts = false)
        {
            base.Parse(parser, allowExpressionFonts, parseCombinedFonts);
            foreach(BaseControl control in GetChildren())
            {
                control.Parse(parser, allowExpressionFonts, parseCombinedFonts);
            }
        }

        /// <summary>
        /// Simplification, like the other forwarding calls here, runs on the parent before its
        /// children.
        /// </summary>
        public override void Simplify()
        {
            base.Simplify();
            foreach(BaseControl control in GetChildren())
            {
                control.Simplify();
            }
        }

        /// <summary>
        /// Resetting the parsed state here reaches the whole subtree, so a later Parse call
        /// processes every descendant again.
        /// </summary>
        public override void ResetIsParsed()
        {
            base.ResetIsParsed();
            foreach(BaseControl control in GetChildren())
            {
                control.ResetIsParsed();
            }
        }

        /// <summary>
        /// Valid only if the container itself and every child are valid, where each child container
        /// checks its own subtree. The check stops at the first invalid control, and a container
        /// with no children is valid exactly when its base is.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (!base.IsValid)
                    return false;
                foreach (BaseControl control in GetChildren())
                {
                    if (!control.IsValid)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Initialize Containers Properties.
        /// </summary>
        public override void ExplicitInitProperties()
        {
            // Properties are initialized on the container before its children, recursively through
            // the subtree.
            base.ExplicitInitProperties();
            foreach (BaseControl control in GetChildren())
            {
                control.ExplicitInitProperties();
            }
        }

        /// <summary>
        /// determines if a control of a certain kind can be added
        /// </summary>
        public virtual bool CanAddControl(ControlKind kind, bool recursively = false)
        {
          // The base accepts any kind and ignores both arguments; subclasses override it to
          // restrict which kinds they accept.
          return true;
        }
    }
}
