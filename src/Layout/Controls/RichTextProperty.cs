/*
 * Wraps a rich text property whose value can be a plain RichText, a condition with then and else
 * branches that nest, or an expression that yields rich text. Each public operation
 * (AddSystemtexts, Parse, Simplify, ResetIsParsed, ApplyStyle) checks UseConditionalValue to
 * choose between the whole PropertyValue tree and just TypedValue. It then hands off to an
 * internal overload that recurses into ThenValue and ElseValue and acts on each RichText leaf.
 * SetXmlRichText rebuilds that tree from its XML form, using the overridden factory methods for
 * nested conditional and expression values. Static helpers report whether any branch holds parsed
 * or unparsed text, and unparsed simple text also marks the property as needing evaluation.
 */
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using System;

namespace PritaNor.Blaise.Layout.Controls
{
    public class RichTextProperty : Property<RichText>
    {

        /// <summary>
        /// The default value is an empty RichText, an empty value is accepted, the property takes
        /// no style as a whole, and it is edited in the rich text dialog.
        /// </summary>
        public RichTextProperty() : base(new RichText())
        {
            IsStyleable = false;
            IsEmptyAllowed = true;
            PropertyEditor = PropertyEditor.RichTextDialog;
        }

        // XML SERIALIZATION BEGIN

        public void SetXmlRichText(XmlRichText xmlText)
        {
            // The checks run in order: simple text is always taken. Conditional text is applied
            // only if conditional values are allowed, and expression text only if expressions are
            // allowed. Any other case returns with the current value unchanged.
            if (xmlText is SimpleRichText)
            {
                SetTypedExplicit((xmlText as SimpleRichText).RichText);
                return;
            }

            if (xmlText is ConditionalRichText && this.IsConditionalValueAllowed)
            {
                var conditionalRichText = xmlText as ConditionalRichText;
                // FillConditionalValue reads PropertyValue as a
                // ConditionalPropertyValue<RichText>, so it depends on SetConditionalValue having
                // just placed one there.
                SetConditionalValue(conditionalRichText.Condition);
                FillConditionalValue(this.PropertyValue as ConditionalPropertyValue<RichText>, conditionalRichText);
                return;
            }

            if (xmlText is ExpressionRichText && this.IsExpressionAllowed)
            {
                var exp = xmlText as ExpressionRichText;
                SetExpression(exp.Definition);
            }
        }

        // XML SERIALIZATION END

        public bool HasParsedText
        {
            get
            {
                // True when any simple leaf has non-empty, parsed text. Expression leaves do not
                // count here.
                return ValueHasParsedText(this.PropertyValue);
            }
        }

        public bool HasParsedTextOrExpressionText
        {
            get
            {
                // Same as HasParsedText, but an expression leaf anywhere in the tree also makes it
                // true.
                return ValueHasParsedText(this.PropertyValue, true);
            }
        }

        public bool HasOnlyUnparsedText
        {
            get
            {
                // True when some leaf has unparsed text and no leaf has parsed text.
                return ValueHasOnlyUnparsedText(this.PropertyValue);
            }
        }

        public virtual void AddSystemtexts(IList<ISystemText> texts)
        {
            // A conditional value is walked branch by branch. Otherwise only the current typed
            // value is searched.
            if (this.UseConditionalValue)
            {
                AddSystemtexts(texts, this.PropertyValue);
                return;
            }

            AddSystemtexts(texts, this.TypedValue);
        }

        internal static void AddSystemtexts(IList<ISystemText> texts, PropertyValue value)
        {
            // The then branch is collected before the else branch, so texts are appended in that
            // order.
            if (value is ConditionalPropertyValue)
            {
                var conditionalValue = value as ConditionalPropertyValue;
                AddSystemtexts(texts, conditionalValue.ThenValue);
                AddSystemtexts(texts, conditionalValue.ElseValue);
                return;
            }

            if (value is SimplePropertyValue<RichText>)
            {
                AddSystemtexts(texts, (value as SimplePropertyValue<RichText>).TypedValue);
                return;
            }

            // An expression contributes only the RichText it has already produced. That may be
            // null, which the RichText overload ignores.
            if (value is RichTextExpressionPropertyValue)
            {
                AddSystemtexts(texts, (value as RichTextExpressionPropertyValue).RichText);
                return;
            }
        }

        internal static void AddSystemtexts(IList<ISystemText> texts, RichText richText)
        {
            // Text that is null or has no parsed elements adds nothing, so system texts are found
            // only after Parse has run.
            if (richText == null || !richText.HasParsedElements)
                return;

            foreach (var item in (richText.RichTextElements))
            {
                // Only paragraphs and tables are searched. For tables every cell's paragraphs are
                // visited in row order. Other element kinds are passed over.
                if (item is Paragraph)
                {
                    foreach (var runElement in ((item as Paragraph).Runs).SelectMany(run => run.Elements))
                    {
                        if (runElement.Kind == ElementKind.System)
                        {
                            // Every run element whose Kind is System is appended. Repeated
                            // occurrences are added again, not merged.
                            texts.Add(runElement as SystemText);
                        }
                    }
                }
                else if (item is Table)
                {
                    foreach (var cell in ((item as Table).Rows).SelectMany(row => row.Cells))
                    {
                        foreach (var paragraph in cell.Paragraphs)
                        {
                            foreach (var runElement in paragraph.Runs.SelectMany(run => run.Elements))
                            {
                                if (runElement.Kind == ElementKind.System)
                                {
                                    texts.Add(runElement as SystemText);
                                }
                            }
                        }
                    }
                }
            }
        }

        public virtual void Parse(Parser parser, HorizontalAlignment alignment, IEnumerable<string> fontNames)
        {
            // Chooses between the whole value tree and the typed value, in the same way as
            // AddSystemtexts.
            if (this.UseConditionalValue)
            {
                Parse(parser, alignment, fontNames, this.PropertyValue);
                return;
            }

            Parse(parser, alignment, fontNames, this.TypedValue);
        }

        internal void Parse(Parser parser, HorizontalAlignment alignment, IEnumerable<string> fontNames, RichText text)
        {
            // Text that is already parsed is skipped, so repeated calls do not parse it again.
            // ResetIsParsed clears the flag when a fresh parse is needed.
            if (text != null && !text.IsParsed)
            {
                text.Parse(parser, fontNames, alignment);
            }
        }

        internal void Parse(Parser parser, HorizontalAlignment alignment, IEnumerable<string> fontNames, PropertyValue value)
        {
            if (value is ConditionalPropertyValue)
            {
                var conditionalValue = value as ConditionalPropertyValue;
                Parse(parser, alignment, fontNames, conditionalValue.ThenValue);
                Parse(parser, alignment, fontNames, conditionalValue.ElseValue);
                return;
            }

            if (value is SimplePropertyValue<RichText>)
            {
                Parse(parser, alignment, fontNames, (value as SimplePropertyValue<RichText>).TypedValue);
                return;
            }

#pragma warning disable 168
            // Warning 168 is disabled because the catch variable goes unused. Any exception from
            // evaluating or parsing the expression is swallowed, leaving the expression value as
            // far as it got.
            if (value is RichTextExpressionPropertyValue)
            {
                var exp = value as RichTextExpressionPropertyValue;
                try
                {
                    // The expression is evaluated only when it has no text yet. The context comes
                    // from TypeContextProvider when it implements IProvideContext, and is null
                    // otherwise.
                    if (exp.RichText == null || string.IsNullOrEmpty(exp.RichText.Text))
                    {
                        var provider = this.TypeContextProvider as IProvideContext;
                        var context = provider == null ? null : provider.GetContext();
                        exp.SetRichText(context, new PropertiesObjectPropertyEvaluator());
                    }

                    Parse(parser, alignment, fontNames, exp.RichText);
                }
                catch (Exception ex)
                {
                }
            }
#pragma warning restore 168
        }

        public virtual void Simplify()
        {
            if (this.UseConditionalValue)
            {
                Simplify(this.PropertyValue);
                return;
            }

            // Outside conditional mode the typed value is simplified directly, with no null check.
            this.TypedValue.Simplify();
        }

        internal void Simplify(PropertyValue value)
        {
            if (value is ConditionalPropertyValue)
            {
                var conditionalValue = value as ConditionalPropertyValue;
                Simplify(conditionalValue.ThenValue);
                Simplify(conditionalValue.ElseValue);
                return;
            }

            if (value is SimplePropertyValue<RichText>)
            {
                (value as SimplePropertyValue<RichText>).TypedValue.Simplify();
                return;
            }

            if (value is RichTextExpressionPropertyValue)
            {
                var text = (value as RichTextExpressionPropertyValue).RichText;
                // An expression that has not been evaluated yet may have no RichText, so it is
                // skipped.
                if(text != null) text.Simplify();
            }
        }

        public virtual void ResetIsParsed()
        {
            if (this.UseConditionalValue)
            {
                ResetIsParsed(this.PropertyValue);
                return;
            }

            // Clears the parsed state of every leaf so that the next Parse call parses them again.
            this.TypedValue.ResetIsParsed();
        }

        internal void ResetIsParsed(PropertyValue value)
        {
            if (value is ConditionalPropertyValue)
            {
                var conditionalValue = value as ConditionalPropertyValue;
                ResetIsParsed(conditionalValue.ThenValue);
                ResetIsParsed(conditionalValue.ElseValue);
                return;
            }

            if (value is SimplePropertyValue<RichText>)
            {
                (value as SimplePropertyValue<RichText>).TypedValue.ResetIsParsed();
                return;
            }

            if (value is RichTextExpressionPropertyValue)
            {
                var text = (value as RichTextExpressionPropertyValue).RichText;
                if (text != null) text.ResetIsParsed();
            }
        }

        public override void ApplyStyle(Style style)
        {
            // The base class applies the style to the property first. Then the style is pushed
            // into each rich text leaf.
            base.ApplyStyle(style);
            if (this.UseConditionalValue)
            {
                ApplyStyle(style, this.PropertyValue);
                return;
            }

            this.TypedValue.ApplyStyle(style);
        }

        internal void ApplyStyle(Style style, PropertyValue value)
        {
            if (value is ConditionalPropertyValue)
            {
                var conditionalValue = value as ConditionalPropertyValue;
                ApplyStyle(style, conditionalValue.ThenValue);
                ApplyStyle(style, conditionalValue.ElseValue);
                return;
            }

            if (value is SimplePropertyValue<RichText>)
            {
                (value as SimplePropertyValue<RichText>).TypedValue.ApplyStyle(style);
                return;
            }

            if (value is RichTextExpressionPropertyValue)
            {
                var text = (value as RichTextExpressionPropertyValue).RichText;
                if (text != null) text.ApplyStyle(style);
            }
        }

        /// <summary>
        /// A simple branch is written into the branch object that already exists. A nested
        /// conditional or an expression replaces the branch with a newly created value, and nested
        /// conditionals recurse with the XML nesting. A branch of any other XML type keeps its
        /// current value.
        /// </summary>
        private void FillConditionalValue(ConditionalPropertyValue<RichText> value, ConditionalRichText xmlText)
        {
            // XML SERIALIZATION
            if (xmlText.ThenText is SimpleRichText)
            {
                // The existing ThenValue is cast to SimplePropertyValue<RichText> and filled in
                // place, not replaced.
                SetSimpleText(xmlText.ThenText as SimpleRichText, value.ThenValue as SimplePropertyValue<RichText>);
            }
            else if (xmlText.ThenText is ConditionalRichText)
            {
                var conditionalRichText = xmlText.ThenText as ConditionalRichText;
                value.ThenValue = CreateConditionalValue(conditionalRichText.Condition, this.TypeContextProvider);
                FillConditionalValue(value.ThenValue as ConditionalPropertyValue<RichText>, conditionalRichText);
            }
            else if (xmlText.ThenText is ExpressionRichText)
            {
                var exp = xmlText.ThenText as ExpressionRichText;
                value.ThenValue = CreateExpressionValue(exp.Definition, this.TypeContextProvider);
            }

            if (xmlText.ElseText is SimpleRichText)
            {
                SetSimpleText(xmlText.ElseText as SimpleRichText, value.ElseValue as SimplePropertyValue<RichText>);
                return;
            }

            if (xmlText.ElseText is ConditionalRichText)
            {
                var conditionalRichText = xmlText.ElseText as ConditionalRichText;
                value.ElseValue = CreateConditionalValue(conditionalRichText.Condition, this.TypeContextProvider);
                FillConditionalValue(value.ElseValue as ConditionalPropertyValue<RichText>, conditionalRichText);
                return;
            }

            if (xmlText.ElseText is ExpressionRichText)
            {
                var exp = xmlText.ElseText as ExpressionRichText;
                value.ElseValue = CreateExpressionValue(exp.Definition, this.TypeContextProvider);
                return;
            }
        }

        /// <summary>
        /// The factory overrides make the base class create rich-text-specific conditional and
        /// expression values. The Parse, Simplify, ResetIsParsed, ApplyStyle and AddSystemtexts
        /// overloads look for RichTextExpressionPropertyValue.
        /// </summary>
        protected override ConditionalPropertyValue<RichText> CreateConditionalValue(Expression condition, IProvideTypeContext typeContextProvider)
        {
            return new RichTextConditionalPropertyValue(this, typeContextProvider, condition);
        }

        protected override ConditionalPropertyValue<RichText> CreateConditionalValue(ConditionalExpression expression, IProvideTypeContext typeContextProvider)
        {
            return new RichTextConditionalPropertyValue(this, typeContextProvider, expression);
        }

        protected override ConditionalPropertyValue<RichText> CreateConditionalValue(ConditionalPropertyValue<RichText> other, IProvideTypeContext typeContextProvider)
        {
            return new RichTextConditionalPropertyValue(this, typeContextProvider, other);
        }

        protected override ExpressionPropertyValue<RichText> CreateExpressionValue(Expression definition, IProvideTypeContext typeContextProvider)
        {
            return new RichTextExpressionPropertyValue(this, typeContextProvider, definition);
        }

        /// <summary>
        /// Lets the base class accept a string as this property's value.
        /// </summary>
        protected internal override bool AllowConvertFromString { get { return true; } }

        private void SetSimpleText(SimpleRichText value, SimplePropertyValue<RichText> target)
        {
            // Throws if target is null, because SetTypedExplicit is called on it directly.
            target.SetTypedExplicit(value.RichText);
        }

        internal static bool ValueHasParsedText(PropertyValue value, bool orExpressionText = false)
        {
            // Example: a condition with then = unparsed "abc" and else = parsed "x" returns true
            // through the else branch. An expression leaf counts only when orExpressionText is
            // set.
            if (value is SimplePropertyValue<RichText>)
            {
                var richText = (value as SimplePropertyValue<RichText>).TypedValue;
                return (richText != null
                        && !string.IsNullOrEmpty(richText.Text)
                        && richText.IsParsed);
            }

            if (value is ConditionalPropertyValue)
            {
                var conditionalValue = value as ConditionalPropertyValue;
                return ValueHasParsedText(conditionalValue.ThenValue, orExpressionText)
                    || ValueHasParsedText(conditionalValue.ElseValue, orExpressionText);
            }

            return (orExpressionText && value is ExpressionPropertyValue);
        }

        /// <summary>
        /// Expression leaves never count as unparsed text, whatever their state.
        /// </summary>
        internal static bool ValueHasUnparsedText(PropertyValue value)
        {
            if (value is SimplePropertyValue<RichText>)
            {
                var richText = (value as SimplePropertyValue<RichText>).TypedValue;
                return (richText != null
                        && !string.IsNullOrEmpty(richText.Text)
                        && richText.IsParsed == false);
            }

            if (value is ConditionalPropertyValue)
            {
                var conditionalValue = value as ConditionalPropertyValue;
                return ValueHasUnparsedText(conditionalValue.ThenValue)
                    || ValueHasUnparsedText(conditionalValue.ElseValue);
            }

            return false;
        }

        internal static bool ValueHasOnlyUnparsedText(PropertyValue value)
        {
            // Example: then unparsed and else parsed gives true && !true, which is false.
            return ValueHasUnparsedText(value) && !ValueHasParsedText(value);
        }

        protected override bool IsEvaluationNeeded
        {
            // A simple value that still holds unparsed text forces evaluation even when the base
            // class would not.
            get { return base.IsEvaluationNeeded || ValueHasUnparsedText(SimpleValue); }
        }

    }
}
