/*
 * Helpers for the layout measurement step. They copy layout properties from a base control onto
 * its measured control, walk up the measured-control parent chain to find an ancestor whose
 * applied template matches a name, and read the text direction of the current language. They also
 * decide whether rich text needs a grid layout, pull plain text or rich text out of the different
 * control and text classes, and map older versioned kind enums onto a single newer enum. Each
 * version mapping goes by member name: the older value is turned into its name with Enum.GetName
 * and then parsed in the target enum. In the multi-type methods the type checks run in a fixed
 * order and the first match wins. All methods are static and keep no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Layout.RenderInformation;


namespace PritaNor.Blaise.Layout.Measurement
{
	public static class Util
	{
		/// <summary>
		/// Copies the base control properties defined by the layout engine
		/// </summary>
		/// <param name="baseControl">The base control.</param>
		/// <param name="target">The target.</param>
		public static void CopyBaseControlProperties(IBaseControl baseControl, IMeasuredControl target)
		{
			// Apply layout properties
			if ((baseControl != null) && (target != null))
			{
				// Grid position and spans are always copied. Width and height are only set when
				// the base control defines them, so otherwise the target keeps the value it
				// already had.
				target.ColumnIndex = baseControl.ColumnIndex;
				target.RowIndex = baseControl.RowIndex;
				target.ColSpan = baseControl.ColSpan;
				target.RowSpan = baseControl.RowSpan;
				Unit width = null;

				if (baseControl.WidthDefined(out width))
				{
					// A new Unit is built from the unit type and value, so target.Width does not
					// share the base control's Unit instance.
					target.Width = new Unit { UnitType = width.UnitType, Value = width.Value };
				}

				Unit height = null;

				if (baseControl.HeightDefined(out height))
				{
					target.Height = new Unit { UnitType = height.UnitType, Value = height.Value };
				}

				// Margin is always replaced by a fresh Thickness before the check. An undefined
				// margin therefore gives a default Thickness, while a defined one is copied side
				// by side into that new object.
				target.Margin = new Thickness();
				Thickness margin = null;

				if (baseControl.MarginDefined(out margin))
				{
					target.Margin.Left = margin.Left;
					target.Margin.Right = margin.Right;
					target.Margin.Top = margin.Top;
					target.Margin.Bottom = margin.Bottom;
				}

				// Visibility is copied unconditionally, but alignments and background are only set
				// when defined.
				target.Visibility = baseControl.Visibility;

				HorizontalAlignment horizontalAlignment;

				if (baseControl.HorizontalAlignmentDefined(out horizontalAlignment))
				{
					target.HorizontalAlignment = horizontalAlignment;
				}
				
				VerticalAlignment verticalAlignment;

				if (baseControl.VerticalAlignmentDefined(out verticalAlignment))
				{
					target.VerticalAlignment = verticalAlignment;
				}
				
				IBrush background = null;

				if (baseControl.BackgroundDefined(out background))
				{
					// Unlike width, height and margin, the brush is assigned by reference, so
					// target and base control share the same brush object.
					target.Background = background;
				}
				
			}

		}

		/// <summary>
		/// Gets the parent by applied template target name.
		/// </summary>
		/// <param name="view">The view.</param>
		public static IMeasuredControl GetParentByAppliedTemplateTargetName(IMeasuredControl view, string templateTargetName)
		{
			// The search starts at view.Parent, so view itself never matches even if its own
			// template target name would. A null view, or reaching the root without a match,
			// returns null.
			if (view != null)
			{
				IMeasuredControl parent = view.Parent;
				IHasAppliedTemplateInfo parentWithAppliedTemplate = null;

				while (parent != null)
				{
					parentWithAppliedTemplate = parent.BaseControl as IHasAppliedTemplateInfo;

					// The comparison ignores case. Parents whose BaseControl lacks
					// IHasAppliedTemplateInfo are skipped, but the walk goes on above them.
					// string.Compare treats two nulls as equal, so a null name matches a parent
					// with a null TemplateTargetName.
					if ((parentWithAppliedTemplate != null)
						&& (string.Compare(parentWithAppliedTemplate.TemplateTargetName, templateTargetName, true) == 0))
					{
						return parent;
					}

					parent = parent.Parent;
				}
			}


			return null;
		}

		/// <summary>
		/// Gets the parent by applied template kind.
		/// </summary>
		/// <param name="view">The view.</param>
		/// <param name="placeholderName">Name of the placeholder.</param>
		public static IMeasuredControl GetParentByAppliedPlaceHolderKindName(IMeasuredControl view, string placeholderName)
		{
			// Same upward walk as GetParentByAppliedTemplateTargetName, but it matches on
			// PlaceholderKindName, again ignoring case and never testing view itself.
			if (view != null)
			{
				IMeasuredControl parent = view.Parent;
				IHasAppliedTemplateInfo parentWithAppliedTemplate = null;

				while (parent != null)
				{
					parentWithAppliedTemplate = parent.BaseControl as IHasAppliedTemplateInfo;

					if ((parentWithAppliedTemplate != null)
						&& (string.Compare(parentWithAppliedTemplate.PlaceholderKindName, placeholderName, true) == 0))
					{
						return parent;
					}

					parent = parent.Parent;
				}
			}


			return null;
		}

		/// <summary>
		/// Determines whether the specified language is left to right
		/// </summary>
		/// <param name="layoutModelState">The layout model state.</param>
		/// <returns>
		/// 	<c>true</c> if the specified language is left to right; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsLeftToRight(LayoutModelState layoutModelState)
		{
			// Defaults to left to right when no LanguageInfo entry matches LanguageName. Matching
			// ignores case, so LanguageName "ENG" matches an entry named "eng", and with duplicate
			// names the first entry wins.
			bool value = true;
			string languageName = layoutModelState.LanguageName;

			foreach (LanguageInfo languageInfo in layoutModelState.LanguageInfo)
			{
				if (string.Compare(languageName, languageInfo.Name, true) == 0)
				{
					value = languageInfo.IsLeftToRight;
					break;
				}
			}

			return value;
		}

		/// <summary>
		/// Determines whether a RichText instance defines a layout that needs a grid.
		/// </summary>
		/// <param name="richText">The rich text.</param>
		public static bool RichTextNeedsGrid(IRichText richText)
		{
			// A null rich text gives false. Top-level elements that are neither tables nor
			// paragraphs are ignored, and the loop stops at the first table or grid-needing
			// paragraph.
			bool needsGrid = false;

			if (richText != null)
			{
				foreach (IRichTextElement element in richText.GetTextElements())
				{
					if (element is ITable)
					{
						needsGrid = true;
						break;
					}

					if ((element is IParagraph) && ParagraphNeedsGrid(element as IParagraph))
					{
						needsGrid = true;
						break;
					}
				}
			}

			return needsGrid;
		}

		/// <summary>
		/// Determines whether a Paragraph defines a layout that needs a grid.
		/// </summary>
		/// <param name="paragraph">The paragraph.</param>
		public static bool ParagraphNeedsGrid(IParagraph paragraph)
		{
			bool needsGrid = false;

			// The paragraph is not null-checked here; RichTextNeedsGrid only calls this for
			// elements that are IParagraph.
			foreach (IRun run in paragraph.GetRuns())
			{
				if (RunNeedsGrid(run))
				{
					needsGrid = true;
					break;
				}
			}

			return needsGrid;
		}

		/// <summary>
		/// Determines whether a Run defines a layout that needs a grid.
		/// </summary>
		/// <param name="run">The run.</param>
		public static bool RunNeedsGrid(IRun run)
		{
			bool needsGrid = false;

			foreach (IRunElement element in run.GetElements())
			{
				// Only buttons, hyperlinks, rectangles, ellipses and lines force a grid. A run
				// holding only text, images or tabs does not.
				if ((element is IButtonElement) || (element is IHyperlinkElement) 
					 || (element is IRectangleElement) || (element is IEllipseElement) || (element is ILineElement))
				{
					needsGrid = true;
					break;
				}
			}

			return needsGrid;
		}

		
		public static IRichText GetText(IBaseControl control)
		{
			// IHasGetText is checked first, so GetText() is used before any Text property. The
			// IHasRichText interfaces are then tried from suffix 5 down to none. A null control
			// matches no branch and returns null.
			if (control is IHasGetText)
			{
				return (control as IHasGetText).GetText();
			}
			else if (control is IHasRichText5)
			{
				return (control as IHasRichText5).Text;
			}
			else if (control is IHasRichText4)
			{
				return (control as IHasRichText4).Text;
			}
			else if (control is IHasRichText3)
			{
				return (control as IHasRichText3).Text;
			}
			else if (control is IHasRichText2)
			{
				return (control as IHasRichText2).Text;
			}
			else if (control is IHasRichText)
			{
				return (control as IHasRichText).Text;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Mirrors the control overload but has no IHasRichText branch, so an item implementing
		/// only IHasRichText yields null.
		/// </summary>
		public static IRichText GetText(IRichTextItem item)
		{
			if (item is IHasGetText)
			{
				return (item as IHasGetText).GetText();
			}
			else if (item is IHasRichText5)
			{
				return (item as IHasRichText5).Text;
			}
			else if (item is IHasRichText4)
			{
				return (item as IHasRichText4).Text;
			}
			else if (item is IHasRichText3)
			{
				return (item as IHasRichText3).Text;
			}
			else if (item is IHasRichText2)
			{
				return (item as IHasRichText2).Text;
			}
			else
			{
				return null;
			}
		}


        

        public static bool IsSimpleText(IRichText text)
        {
            // The IHasIsSimpleText interface takes precedence over the concrete RichText classes.
            // Any other type, including null, counts as not simple.
            if (text is IHasIsSimpleText)
            {
                return (text as IHasIsSimpleText).IsSimpleText;
            }
            else if (text is RichText5)
            {
                return (text as RichText5).IsSimpleText;
            }
            else if (text is RichText4)
            {
                return (text as RichText4).IsSimpleText;
            }
            else if (text is RichText3)
            {
                return (text as RichText3).IsSimpleText;
            }
            else if (text is RichText2)
            {
                return (text as RichText2).IsSimpleText;
            }
            else
            {
                return false;
            }
        }
		/// <summary>
		/// Gets the element kind.
		/// </summary>
		/// <param name="run">The run.</param>
		public static ElementKind201606 GetElementKind(IRunElement run)
		{
			// A null run is treated as a plain text element.
			if (run == null)
			{
				return ElementKind201606.Text;
			}
			else if (run is RunElement201606)
			{
				return (run as RunElement201606).Kind;
			}
			else if (run is RunElement201603)
			{
				// Name-based conversion: the older Kind value's name is parsed as an
				// ElementKind201606 member. Enum.Parse throws ArgumentException if that name does
				// not exist in ElementKind201606. Enum.GetName returns null for an undefined
				// numeric value, which makes Enum.Parse throw ArgumentNullException.
				return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind201603), (run as RunElement201603).Kind));
			}
			else if (run is RunElement201511)
			{
				return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind201511), (run as RunElement201511).Kind));
			}
			else if (run is RunElement8)
			{
				return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind8), (run as RunElement8).Kind));
			}
			else if (run is RunElement7)
			{
				// RunElement7, RunElement6 and RunElement5 all read their Kind names through
				// ElementKind5, and RunElement3 and RunElement2 both use ElementKind2.
				return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind5), (run as RunElement7).Kind));
			}
			else if (run is RunElement6)
			{
				return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind5), (run as RunElement6).Kind));
			}
			else if (run is RunElement5)
			{
				return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind5), (run as RunElement5).Kind));
			}
			else if (run is RunElement4)
			{
				return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind4), (run as RunElement4).Kind));
			}
			else if (run is RunElement3)
			{
				return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind2), (run as RunElement3).Kind));
			}
			else if (run is RunElement2)
			{
				return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind2), (run as RunElement2).Kind));
			}
			else
			{
				// Any run not matched above is read as RunElement, with its Kind name taken from
				// ElementKind.
				return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind), (run as RunElement).Kind));
			}
		}

		/// <summary>
		/// Gets the kind of the control.
		/// </summary>
		public static ControlKind GetControlKind(ControlKind201606 controlKind)
		{
			// Only names are used, not numeric values, so the two enums may order their members
			// differently. For example, a value named Grid becomes ControlKind.Grid (0), provided
			// ControlKind has a member of the same name.
			return ((ControlKind)Enum.Parse(typeof(ControlKind), Enum.GetName(typeof(ControlKind201606), controlKind)));
		}

		/// <summary>
		/// Gets the kind of the control.
		/// </summary>
		/// <param name="controlKind">Kind of the control.</param>
		public static ControlKind GetControlKind(ControlKind201603 controlKind)
		{
			return ((ControlKind)Enum.Parse(typeof(ControlKind), Enum.GetName(typeof(ControlKind201603), controlKind)));
		}

		/// <summary>
		/// Gets the kind of the control.
		/// </summary>
		public static ControlKind GetControlKind(ControlKind201511 controlKind)
		{
			return ((ControlKind)Enum.Parse(typeof(ControlKind), Enum.GetName(typeof(ControlKind201511), controlKind)));
		}

		/// <summary>
		/// Gets the kind of the control.
		/// </summary>
		/// <param name="control">The control.</param>
		public static ControlKind201606 GetControlKind(IBaseControl control)
		{
			// The first matching class wins. BaseControl7 maps through ControlKind5, and
			// BaseControl6, BaseControl5 and BaseControl4 all map through ControlKind4, before the
			// name is parsed as ControlKind201606.
			if (control is BaseControl201606)
			{
				return (control as BaseControl201606).Kind;
			}
			else if (control is BaseControl201603)
			{
				BaseControl201603 control201603 = control as BaseControl201603;
				return ((ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind201603), control201603.Kind)));
			}
			else if (control is BaseControl201511)
			{
				BaseControl201511 control201511 = control as BaseControl201511;
				return ((ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind201511), control201511.Kind)));
			}
			else  if (control is BaseControl8)
			{
				BaseControl8 control8 = control as BaseControl8;
				return ((ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind8), control8.Kind)));
			}
			else if (control is BaseControl7)
			{
				BaseControl7 control7 = control as BaseControl7;
				return ((ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind5), control7.Kind)));
			}
			else if (control is BaseControl6)
			{
				BaseControl6 control6 = control as BaseControl6;
				return ((ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind4), control6.Kind)));
			}
			else if (control is BaseControl5)
			{
				BaseControl5 control5 = control as BaseControl5;
				return ((ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind4), control5.Kind)));
			}
			else if (control is BaseControl4)
			{
				BaseControl4 control4 = control as BaseControl4;
				return ((ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind4), control4.Kind)));
			}
			else if (control is BaseControl3)
			{
				BaseControl3 control3 = control as BaseControl3;
				return ((ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind3), control3.Kind)));
			}
			else if (control is BaseControl2)
			{
				BaseControl2 control2 = control as BaseControl2;
				return ((ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind2), control2.Kind)));
			}
			else
			{

				BaseControl control1 = control as BaseControl;

                // A control that is none of the listed classes, including null, raises
                // ArgumentException instead of producing a kind.
                if (control1 == null)
                {
                    throw new ArgumentException("GetControlKind: Unexpected BaseControl class");
                }

				return ((ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind), control1.Kind)));
			}
		}

		/// <summary>
		/// Gets the plain text from a RichText instance.
		/// </summary>
		/// <param name="richText">The rich text.</param>
		public static string GetPlainText(IRichText richText)
		{
			// Only paragraphs contribute; other top-level elements such as tables are skipped. A
			// "\n" goes before a paragraph only when the previous output ended in text or
			// hyperlink text. Example: paragraphs "A", empty, "B" give "A", then "\n" for the
			// pending break plus "\n" for the empty paragraph, then "B" with no further break, so
			// the result is "A\n\nB".
			StringBuilder text = new StringBuilder();
			
			if ((richText != null) && (richText.GetTextElements() != null))
			{
				bool newParagraphNeeded = false;

				foreach (IRichTextElement element in richText.GetTextElements())
				{
					IParagraph paragraph = element as IParagraph;

					if (paragraph != null)
					{
						if (newParagraphNeeded)
						{
							text.Append("\n");
						}

						// The runs are materialised so they can be counted before the loop; a
						// paragraph with no runs takes the else branch below.
						List<IRun> runs = paragraph.GetRuns().ToList<IRun>();

						if (runs.Count > 0)
						{
							foreach (IRun run in runs)
							{
								foreach (IRunElement subElement in run.GetElements())
								{
									if (subElement is ITextElement)
									{
										text.Append((subElement as ITextElement).Text);
										// Setting this flag makes the next paragraph start on a
										// new line.
										newParagraphNeeded = true;
									}
									else if (subElement is IHyperlinkElement)
									{
										text.Append((subElement as IHyperlinkElement).Text);
										newParagraphNeeded = true;
									}
									else if (subElement is IImageElement)
									{
										// Image, audio and video each become a single space. They
										// clear the flag, so a paragraph ending in media gets no
										// line break before the next paragraph.
										text.Append(" ");
										newParagraphNeeded = false;
									}
									else if (subElement is IAudioElement)
									{
										text.Append(" ");
										newParagraphNeeded = false;
									}
									else if (subElement is IVideoElement)
									{
										text.Append(" ");
										newParagraphNeeded = false;
									}
									else if (subElement is ITabElement)
									{
										// Count is read from the TabElement class, and each tab
										// becomes one "\t": a Count of 3 appends "\t\t\t".
										for (int i=0; i < (subElement as TabElement).Count; i++)
										{
											text.Append("\t");
										}

										newParagraphNeeded = false;
									}
									
								}
							}
						}
						else
						{
							// An empty paragraph still yields its own line break. Clearing the
							// flag keeps the next paragraph from adding a second break.
							text.Append("\n");
							newParagraphNeeded = false;
						}

					}
				}
			}

			return text.ToString();
		}
	}
}
