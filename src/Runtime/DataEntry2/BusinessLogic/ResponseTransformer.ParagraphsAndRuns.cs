/*
 * Converts layout paragraphs and their runs into the paragraph and run contract types of each
 * response format, with one overload pair per format suffix. Each paragraph converter copies
 * alignment and indent level, then converts its runs in order through the run converter with the
 * same suffix; each run converter sets a font and collects its elements through the element
 * converter with the same suffix. The 201606, 201603, 201511, 8 and 7 converters prefer a
 * non-empty SimpleText over runs or elements, and set a run font only when the run's font is not
 * marked current. The 6 and lower converters always build runs and elements, always assign a font,
 * and take the alignment from the caller. The 4 and lower paragraph converters also copy TabCount.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using LayoutParagraph = PritaNor.Blaise.Layout.TextMarkup.Paragraph;
using LayoutRun = PritaNor.Blaise.Layout.TextMarkup.Run;
using LayoutElementKind = PritaNor.Blaise.Layout.TextMarkup.ElementKind;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    public static partial class ResponseTransformer
    {
        /// <summary>
        /// Builds the 201606 paragraph: a non-empty SimpleText is copied and Runs is left unset;
        /// otherwise Runs receives one converted run per layout run, in the same order. This method
        /// never sets both SimpleText and Runs.
        /// </summary>
        private static Paragraph201606 Convert201606(this LayoutParagraph paragraph)
        {
            var result = new Paragraph201606
            {
                Alignment = TypesConvert.Convert(paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel
            };

            // An empty string counts as no text, so SimpleText "" takes the runs branch. A
            // paragraph with null SimpleText and no runs yields an empty Runs list, not null.
            if (!string.IsNullOrEmpty(paragraph.SimpleText))
            {
                result.SimpleText = paragraph.SimpleText;
            }
            else
            {
                var runs = new List<Run201606>();
                foreach (var run in paragraph.Runs)
                {
                    // Resolves to the LayoutRun overload below, because run is a LayoutRun and not
                    // a LayoutParagraph.
                    runs.Add(Convert201606(run));
                }
                result.Runs = runs;
            }

            return result;
        }

        /// <summary>
        /// Same shape as the 201606 paragraph converter, producing 201603 contract types; runs go
        /// through the 201603 run converter.
        /// </summary>
        private static Paragraph201603 Convert201603(this LayoutParagraph paragraph)
        {
            var result = new Paragraph201603
            {
                Alignment = TypesConvert.Convert(paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel
            };

            if (!string.IsNullOrEmpty(paragraph.SimpleText))
            {
                result.SimpleText = paragraph.SimpleText;
            }
            else
            {
                var runs = new List<Run201603>();
                foreach (var run in paragraph.Runs)
                {
                    runs.Add(Convert201603(run));
                }
                result.Runs = runs;
            }

            return result;
        }

        /// <summary>
        /// Same shape as the 201606 paragraph converter, producing 201511 contract types.
        /// </summary>
        private static Paragraph201511 Convert201511(this LayoutParagraph paragraph)
        {
            var result = new Paragraph201511
            {
                Alignment = TypesConvert.Convert(paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel
            };

            if (!string.IsNullOrEmpty(paragraph.SimpleText))
            {
                result.SimpleText = paragraph.SimpleText;
            }
            else
            {
                var runs = new List<Run201511>();
                foreach (var run in paragraph.Runs)
                {
                    runs.Add(Convert201511(run));
                }
                result.Runs = runs;
            }

            return result;
        }

        /// <summary>
        /// Same SimpleText-or-runs choice as the newer converters, producing format 8 types.
        /// </summary>
        private static Paragraph8 Convert8(this LayoutParagraph paragraph)
        {
            var result = new Paragraph8
            {
                Alignment = TypesConvert.Convert(paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel
            };

            if (!string.IsNullOrEmpty(paragraph.SimpleText))
            {
                result.SimpleText = paragraph.SimpleText;
            }
            else
            {
                var runs = new List<Run8>();
                foreach (var run in paragraph.Runs)
                {
                    runs.Add(Convert8(run));
                }
                result.Runs = runs;
            }

            return result;
        }

        /// <summary>
        /// Same SimpleText-or-runs choice, producing format 7 types; this is the lowest format here
        /// that reads SimpleText.
        /// </summary>
        private static Paragraph7 Convert7(this LayoutParagraph paragraph)
        {
            var result = new Paragraph7
            {
                Alignment = TypesConvert.Convert(paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel
            };

            if (!string.IsNullOrEmpty(paragraph.SimpleText))
            {
                result.SimpleText = paragraph.SimpleText;
            }
            else
            {
                var runs = new List<Run7>();
                foreach (var run in paragraph.Runs)
                {
                    runs.Add(Convert7(run));
                }
                result.Runs = runs;
            }

            return result;
        }

        /// <summary>
        /// Format 6 paragraph: the alignment comes from the caller's alignment combined with the
        /// paragraph's own in TypesConvert.Convert(alignment, paragraph.Alignment). SimpleText is
        /// never read, so text reaches the result only through Runs. The caller's fontDefinition is
        /// passed unchanged to every run.
        /// </summary>
        private static Paragraph6 Convert6(this LayoutParagraph paragraph, StyleableFontDefinition fontDefinition, HorizontalAlignment alignment)
        {
            var result = new Paragraph6
            {
                Alignment = TypesConvert.Convert(alignment, paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel
            };

            // Runs is always assigned, even when the paragraph has no runs; then it is an empty
            // list.
            var runs = new List<Run6>();
            foreach (var run in paragraph.Runs)
            {
                runs.Add(Convert6(run, fontDefinition));
            }
            result.Runs = runs;

            return result;
        }

        /// <summary>
        /// Format 5 paragraph: alignment is resolved as in format 6, and fontDefinition is
        /// forwarded to each run, where it reaches only the element converters and not the run
        /// font.
        /// </summary>
        private static Paragraph5 Convert5(this LayoutParagraph paragraph, StyleableFontDefinition fontDefinition, HorizontalAlignment alignment)
        {
            var result = new Paragraph5
            {
                Alignment = TypesConvert.Convert(alignment, paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel
            };

            var runs = new List<Run5>();
            foreach (var run in paragraph.Runs)
            {
                runs.Add(Convert5(run, fontDefinition));
            }
            result.Runs = runs;

            return result;
        }

        /// <summary>
        /// Format 4 paragraph: it takes no font parameter and, unlike formats 5 and above, also
        /// copies TabCount. Runs are always built from paragraph.Runs.
        /// </summary>
        private static Paragraph4 Convert4(this LayoutParagraph paragraph, HorizontalAlignment alignment)
        {
            var result = new Paragraph4
            {
                Alignment = TypesConvert.Convert(alignment, paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel,
                TabCount = paragraph.TabCount
            };

            var runs = new List<Run4>();
            foreach (var run in paragraph.Runs)
            {
                runs.Add(Convert4(run));
            }
            result.Runs = runs;

            return result;
        }

        /// <summary>
        /// Format 3 paragraph: same fields and steps as format 4, with format 3 run types.
        /// </summary>
        private static Paragraph3 Convert3(this LayoutParagraph paragraph, HorizontalAlignment alignment)
        {
            var result = new Paragraph3
            {
                Alignment = TypesConvert.Convert(alignment, paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel,
                TabCount = paragraph.TabCount
            };

            var runs = new List<Run3>();
            foreach (var run in paragraph.Runs)
            {
                runs.Add(Convert3(run));
            }
            result.Runs = runs;

            return result;
        }

        /// <summary>
        /// Format 2 paragraph: same fields and steps as format 4, with format 2 run types.
        /// </summary>
        private static Paragraph2 Convert2(this LayoutParagraph paragraph, HorizontalAlignment alignment)
        {
            var result = new Paragraph2
            {
                Alignment = TypesConvert.Convert(alignment, paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel,
                TabCount = paragraph.TabCount
            };

            var runs = new List<Run2>();
            foreach (var run in paragraph.Runs)
            {
                runs.Add(Convert2(run));
            }
            result.Runs = runs;

            return result;
        }

        /// <summary>
        /// Paragraph for the oldest, unsuffixed format: same fields and steps as format 4; its runs
        /// go through the converter that filters out hyperlinks.
        /// </summary>
        private static Paragraph Convert(this LayoutParagraph paragraph, HorizontalAlignment alignment)
        {
            var result = new Paragraph
            {
                Alignment = TypesConvert.Convert(alignment, paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel,
                TabCount = paragraph.TabCount
            };

            var runs = new List<Run>();
            foreach (var run in paragraph.Runs)
            {
                runs.Add(Convert(run));
            }
            result.Runs = runs;

            return result;
        }

        /// <summary>
        /// Builds the 201606 run. Font is assigned only when the run has a font definition that is
        /// not marked current; otherwise Font keeps its default. For example, a null font and a
        /// current font both leave Font unset.
        /// </summary>
        private static Run201606 Convert201606(LayoutRun run)
        {
            var result = new Run201606();
            if (run.FontDefinition != null && !run.FontDefinition.IsCurrent)
            {
                result.Font = TypesConvert.ConvertCurrentable(run.FontDefinition);
            }

            // As with paragraphs, a non-empty SimpleText wins and Elements stays unset; an empty
            // or null SimpleText leads to element conversion.
            if (!string.IsNullOrEmpty(run.SimpleText))
            {
                result.SimpleText = run.SimpleText;
            }
            else
            {
                var elements = new List<RunElement201606>();
                foreach (var element in run.Elements)
                {
                    // The element converter may return null for an element, and those nulls are
                    // dropped. Three layout elements with one null result give two contract
                    // elements, in their original order.
                    var c = Convert201606(element);
                    if (c != null)
                    {
                        elements.Add(c);
                    }
                }
                result.Elements = elements;
            }

            return result;
        }

        /// <summary>
        /// Same font and SimpleText-or-elements logic as the 201606 run, producing 201603 types.
        /// </summary>
        private static Run201603 Convert201603(LayoutRun run)
        {
            var result = new Run201603();
            if (run.FontDefinition != null && !run.FontDefinition.IsCurrent)
            {
                result.Font = TypesConvert.ConvertCurrentable(run.FontDefinition);
            }

            if (!string.IsNullOrEmpty(run.SimpleText))
            {
                result.SimpleText = run.SimpleText;
            }
            else
            {
                var elements = new List<RunElement201603>();
                foreach (var element in run.Elements)
                {
                    var c = Convert201603(element);
                    if (c != null)
                    {
                        elements.Add(c);
                    }
                }
                result.Elements = elements;
            }

            return result;
        }

        /// <summary>
        /// Same font and SimpleText-or-elements logic as the 201606 run, producing 201511 types.
        /// </summary>
        private static Run201511 Convert201511(LayoutRun run)
        {
            var result = new Run201511();
            if (run.FontDefinition != null && !run.FontDefinition.IsCurrent)
            {
                result.Font = TypesConvert.ConvertCurrentable(run.FontDefinition);
            }

            if (!string.IsNullOrEmpty(run.SimpleText))
            {
                result.SimpleText = run.SimpleText;
            }
            else
            {
                var elements = new List<RunElement201511>();
                foreach (var element in run.Elements)
                {
                    var c = Convert201511(element);
                    if (c != null)
                    {
                        elements.Add(c);
                    }
                }
                result.Elements = elements;
            }

            return result;
        }

        /// <summary>
        /// Same font and SimpleText-or-elements logic, producing format 8 types.
        /// </summary>
        private static Run8 Convert8(LayoutRun run)
        {
            var result = new Run8();
            if (run.FontDefinition != null && !run.FontDefinition.IsCurrent)
            {
                result.Font = TypesConvert.ConvertCurrentable(run.FontDefinition);
            }

            if (!string.IsNullOrEmpty(run.SimpleText))
            {
                result.SimpleText = run.SimpleText;
            }
            else
            {
                var elements = new List<RunElement8>();
                foreach (var element in run.Elements)
                {
                    var c = Convert8(element);
                    if (c != null)
                    {
                        elements.Add(c);
                    }
                }
                result.Elements = elements;
            }

            return result;
        }

        /// <summary>
        /// Same font and SimpleText-or-elements logic, producing format 7 types.
        /// </summary>
        private static Run7 Convert7(LayoutRun run)
        {
            var result = new Run7();
            if (run.FontDefinition != null && !run.FontDefinition.IsCurrent)
            {
                result.Font = TypesConvert.ConvertCurrentable(run.FontDefinition);
            }

            if (!string.IsNullOrEmpty(run.SimpleText))
            {
                result.SimpleText = run.SimpleText;
            }
            else
            {
                var elements = new List<RunElement7>();
                foreach (var element in run.Elements)
                {
                    var c = Convert7(element);
                    if (c != null)
                    {
                        elements.Add(c);
                    }
                }
                result.Elements = elements;
            }

            return result;
        }

        /// <summary>
        /// Format 6 run: the font is always assigned from TypesConvert.Convert(fontDefinition,
        /// run.FontDefinition), which combines the caller's font definition with the run's own. No
        /// IsCurrent check applies. SimpleText is not read, so only Elements carries the content.
        /// </summary>
        private static Run6 Convert6(LayoutRun run, StyleableFontDefinition fontDefinition)
        {
            var result = new Run6 { Font = TypesConvert.Convert(fontDefinition, run.FontDefinition) };

            var elements = new List<RunElement6>();
            foreach (var element in run.Elements)
            {
                // The caller's fontDefinition is forwarded to each element. Null results are
                // dropped, as in the newer run converters.
                var c = Convert6(element, fontDefinition);
                if (c != null)
                {
                    elements.Add(c);
                }
            }
            result.Elements = elements;

            return result;
        }

        /// <summary>
        /// Format 5 run: unlike format 6, the font comes from the run's own definition alone;
        /// fontDefinition is used only by the element converters.
        /// </summary>
        private static Run5 Convert5(LayoutRun run, StyleableFontDefinition fontDefinition)
        {
            var result = new Run5 { Font = TypesConvert.Convert(run.FontDefinition) };

            var elements = new List<RunElement5>();
            foreach (var element in run.Elements)
            {
                // Null element results are skipped, so Elements may hold fewer entries than
                // run.Elements.
                var c = Convert5(element, fontDefinition);
                if (c != null)
                {
                    elements.Add(c);
                }
            }
            result.Elements = elements;

            return result;
        }

        /// <summary>
        /// Format 4 run: the font comes from the run's definition and each layout element gives
        /// exactly one entry. There is no null check, so the Elements count equals the run.Elements
        /// count.
        /// </summary>
        private static Run4 Convert4(LayoutRun run)
        {
            var result = new Run4 { Font = TypesConvert.Convert(run.FontDefinition) };

            var elements = new List<RunElement4>();
            foreach (var element in run.Elements)
            {
                // Whatever the format 4 element converter returns is added as is, in source order.
                elements.Add(Convert4(element));
            }
            result.Elements = elements;

            return result;
        }

        /// <summary>
        /// Format 3 run: same steps as format 4, with format 3 element types and no null filtering.
        /// </summary>
        private static Run3 Convert3(LayoutRun run)
        {
            var result = new Run3 { Font = TypesConvert.Convert(run.FontDefinition) };

            var elements = new List<RunElement3>();
            foreach (var element in run.Elements)
            {
                elements.Add(Convert3(element));
            }
            result.Elements = elements;

            return result;
        }

        /// <summary>
        /// Format 2 run: same steps as format 4, with format 2 element types.
        /// </summary>
        private static Run2 Convert2(LayoutRun run)
        {
            var result = new Run2 { Font = TypesConvert.Convert(run.FontDefinition) };

            var elements = new List<RunElement2>();
            foreach (var element in run.Elements)
            {
                elements.Add(Convert2(element));
            }
            result.Elements = elements;

            return result;
        }

        /// <summary>
        /// Run for the oldest format: the font comes from the run's definition, and elements are
        /// filtered by kind before conversion instead of by a null result afterwards.
        /// </summary>
        private static Run Convert(LayoutRun run)
        {
            var result = new Run { Font = TypesConvert.Convert(run.FontDefinition) };

            var elements = new List<RunElement>();
            foreach (var element in run.Elements)
            {
                // Hyperlink elements are skipped in the oldest format; in the newer ones, which
                // elements are dropped is decided by their element converters.
                if (element.Kind != LayoutElementKind.Hyperlink)
                {
                    // Each element that is not a hyperlink gives exactly one entry. A run with
                    // text, hyperlink and text elements yields two elements.
                    elements.Add(Convert(element));
                }
            }
            result.Elements = elements;

            return result;
        }
    }
}
