/*
 * Defines the parallel-tabs control contract as one class per contract namespace, each built on a
 * BaseControl variant and carrying a Font. From ParallelTabs2 on, each class also holds rich text
 * items typed to that version's RichTextItem class. Later versions add screen-reader text,
 * tooltips and horizontal text alignment, and ParallelTabs201606 adds a tab index and a font name.
 * The Get methods hand out the version-specific arrays through the shared IRichTextItem interface,
 * so code that reads text can ignore the version. From ParallelTabs7 on, Maximize first runs the
 * base control's version and then forwards the call to the items in the non-null rich-text and
 * tooltip arrays.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
    using Types = PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
    public partial class ParallelTabs : BaseControl, IParallelTabsExplicit
    {
        /// <summary>
        /// This class serializes Kind. Its setter is empty so the DataContractSerializer can assign
        /// it while reading, but the value always stays ParallelTabs.
        /// </summary>
        [DataMember]
        public override ControlKind Kind { get { return ControlKind.ParallelTabs; } set { } }

        /// <summary>
        /// Font may be null when the payload omits it, and nothing in these classes supplies a
        /// default.
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
    public partial class ParallelTabs2 : BaseControl2, IParallelTabsExplicit, IHasRichTextItems, IHasGetRichTextItems
    {
        /// <summary>
        /// From this class on, Kind is a computed, get-only override that is not marked as a data
        /// member here, so the payload cannot change it.
        /// </summary>
        public override ControlKind2 Kind { get { return ControlKind2.ParallelTabs; } }

        [DataMember]
        public FontInfo Font { get; set; }

        #region IHasRichTextItems Members

        /// <summary>
        /// Holds this version's concrete RichTextItem elements so that they serialize with their
        /// own contract. GetRichTextItems exposes the same array through the common interface.
        /// </summary>
        [DataMember]
        public RichTextItem[] RichTextItems { get; set; }

        #endregion

        #region IHasGetRichTextItems Members

        /// <summary>
        /// Returns the RichTextItems array itself through array covariance, not a copy. Callers see
        /// later changes, a null array comes back as null, and storing an IRichTextItem of another
        /// concrete type into the result throws ArrayTypeMismatchException.
        /// </summary>
        public IRichTextItem[] GetRichTextItems()
        {
            return RichTextItems;
        }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/12")]
    public partial class ParallelTabs3 : BaseControl3, IParallelTabsExplicit, IHasRichTextItems3, IHasGetRichTextItems
    {
        public override ControlKind3 Kind { get { return ControlKind3.ParallelTabs; } }

        [DataMember]
        public FontInfo Font { get; set; }

        #region IHasRichTextItems Members

        [DataMember]
        public RichTextItem3[] RichTextItems { get; set; }

        #endregion

        #region IHasGetRichTextItems Members

        public IRichTextItem[] GetRichTextItems()
        {
            return RichTextItems;
        }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
    public partial class ParallelTabs4 : BaseControl4, IParallelTabsExplicit, IHasRichTextItems4, IHasGetRichTextItems, IHasScreenReaderTextItems, IHasToolTipItems4, IHasGetToolTipItems
    {
        /// <summary>
        /// ParallelTabs4 is the first class with screen-reader text and tooltips. It has no
        /// Maximize override, so this class does not maximize its items.
        /// </summary>
        public override ControlKind4 Kind { get { return ControlKind4.ParallelTabs; } }

        [DataMember]
        public FontInfo Font { get; set; }

        #region IHasRichTextItems Members

        [DataMember]
        public RichTextItem4[] RichTextItems { get; set; }

        #endregion

        #region IHasGetRichTextItems Members

        public IRichTextItem[] GetRichTextItems()
        {
            return RichTextItems;
        }

        #endregion

        #region IHasScreenReaderTextItems Members

        /// <summary>
        /// Screen-reader text is kept as plain StringItem entries rather than rich text, so no
        /// method here exposes it through IRichTextItem.
        /// </summary>
        [DataMember]
        public StringItem[] ScreenReaderTextItems { get; set; }

        #endregion

        #region IHasToolTipItems4 Members

        /// <summary>
        /// Tooltips use the same item type as RichTextItems, which lets GetToolTipItems return them
        /// through the same covariant conversion.
        /// </summary>
        [DataMember]
        public RichTextItem4[] ToolTipItems { get; set; }

        #endregion

        #region IHasGetToolTipItems Members

        /// <summary>
        /// Follows the same pattern as GetRichTextItems: the stored tooltip array is returned
        /// unchanged, or null if none was set.
        /// </summary>
        public IRichTextItem[] GetToolTipItems()
        {
            return ToolTipItems;
        }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/06")]
    public partial class ParallelTabs5 : BaseControl5, IParallelTabsExplicit, IHasGetRichTextItems, IHasScreenReaderTextItems, IHasGetToolTipItems
    {
        /// <summary>
        /// ParallelTabs5 and ParallelTabs6 still report Kind through ControlKind4, so they share
        /// the Kind enum with ParallelTabs4 even though their item types are new.
        /// </summary>
        public override ControlKind4 Kind { get { return ControlKind4.ParallelTabs; } }

        [DataMember]
        public FontInfo Font { get; set; }

        #region IHasRichTextItems5 Members

        /// <summary>
        /// Unlike ParallelTabs4, this class does not list IHasRichTextItems among its interfaces.
        /// The property is still a data member, and GetRichTextItems still exposes it.
        /// </summary>
        [DataMember]
        public RichTextItem5[] RichTextItems { get; set; }

        #endregion

        #region IHasScreenReaderTextItems Members

        [DataMember]
        public StringItem[] ScreenReaderTextItems { get; set; }

        #endregion

        #region IHasToolTipItems5 Members

        [DataMember]
        public RichTextItem5[] ToolTipItems { get; set; }

        #endregion

        #region IHasGetToolTipItems Members

        public IRichTextItem[] GetToolTipItems()
        {
            return ToolTipItems;
        }

        #endregion

        #region IHasGetRichTextItems Members

        public IRichTextItem[] GetRichTextItems()
        {
            return RichTextItems;
        }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
    public partial class ParallelTabs6 : BaseControl6, IParallelTabsExplicit, IHasGetRichTextItems, IHasScreenReaderTextItems, IHasGetToolTipItems
    {
        public override ControlKind4 Kind { get { return ControlKind4.ParallelTabs; } }

        [DataMember]
        public FontInfo Font { get; set; }

        #region IHasRichTextItems6 Members

        [DataMember]
        public RichTextItem6[] RichTextItems { get; set; }

        #endregion

        #region IHasScreenReaderTextItems Members

        [DataMember]
        public StringItem[] ScreenReaderTextItems { get; set; }

        #endregion

        #region IHasToolTipItems6 Members

        [DataMember]
        public RichTextItem6[] ToolTipItems { get; set; }

        #endregion

        #region IHasGetToolTipItems Members

        public IRichTextItem[] GetToolTipItems()
        {
            return ToolTipItems;
        }

        #endregion

        #region IHasGetRichTextItems Members

        public IRichTextItem[] GetRichTextItems()
        {
            return RichTextItems;
        }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    public partial class ParallelTabs7 : BaseControl7, IParallelTabsExplicit, IHasGetRichTextItems, IHasScreenReaderTextItems, IHasGetToolTipItems, IHasHorizontalTextAlignment
    {
        public override ControlKind5 Kind { get { return ControlKind5.ParallelTabs; } }

        [DataMember]
        public FontInfo Font { get; set; }

        #region IHasRichTextItems7 Members

        [DataMember]
        public RichTextItem7[] RichTextItems { get; set; }

        #endregion

        #region IHasScreenReaderTextItems Members

        [DataMember]
        public StringItem[] ScreenReaderTextItems { get; set; }

        #endregion

        #region IHasToolTipItems7 Members

        [DataMember]
        public RichTextItem7[] ToolTipItems { get; set; }

        #endregion

        #region IHasGetToolTipItems Members

        public IRichTextItem[] GetToolTipItems()
        {
            return ToolTipItems;
        }

        #endregion

        #region IHasGetRichTextItems Members

        public IRichTextItem[] GetRichTextItems()
        {
            return RichTextItems;
        }

        #endregion

        /// <summary>
        /// Runs base.Maximize first so the control's own part is handled before its text items,
        /// then each item maximizes itself.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();

            // Either array may be null when its element is missing from the payload, so each loop
            // is guarded. Elements inside a non-null array must not be null, because each one is
            // called directly.
            if (RichTextItems != null)
            {
                foreach (RichTextItem7 richTextItem in RichTextItems)
                {
                    richTextItem.Maximize();
                }
            }

            // Tooltips are maximized after the rich text items. The two guards are independent, so
            // a null RichTextItems array does not skip the tooltips.
            if (ToolTipItems != null)
            {
                foreach (RichTextItem7 tooltip in ToolTipItems)
                {
                    tooltip.Maximize();
                }
            }
        }

        #region IHasHorizontalTextAlignment
        /// <summary>
        /// Horizontal text alignment
        /// </summary>
        [DataMember]
        public Types.HorizontalAlignment HorizontalTextAlignment
        {
            get;
            set;
        }

        /// <summary>
        /// HorizontalTextAlignment is a non-nullable value type, so the nullable result always has
        /// a value here. The nullable return type comes from the method's signature, not from any
        /// unset state in this class.
        /// </summary>
        public Types.HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        /// <summary>
        /// Writes straight to HorizontalTextAlignment without checks, so any value of the type is
        /// stored as given.
        /// </summary>
        public void SetHorizontalTextAlignment(Types.HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }
        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    public partial class ParallelTabs8 : BaseControl8, IParallelTabsExplicit, IHasGetRichTextItems, IHasScreenReaderTextItems, IHasGetToolTipItems, IHasHorizontalTextAlignment
    {
        /// <summary>
        /// ParallelTabs8 repeats ParallelTabs7 with RichTextItem8 items and a ControlKind8 kind.
        /// Keep the two Maximize bodies in step when either one changes.
        /// </summary>
        public override ControlKind8 Kind { get { return ControlKind8.ParallelTabs; } }

        [DataMember]
        public FontInfo Font { get; set; }

        #region IHasRichTextItems8 Members

        [DataMember]
        public RichTextItem8[] RichTextItems { get; set; }

        #endregion

        #region IHasScreenReaderTextItems Members

        [DataMember]
        public StringItem[] ScreenReaderTextItems { get; set; }

        #endregion

        #region IHasToolTipItems8 Members

        [DataMember]
        public RichTextItem8[] ToolTipItems { get; set; }

        #endregion

        #region IHasGetToolTipItems Members

        public IRichTextItem[] GetToolTipItems()
        {
            return ToolTipItems;
        }

        #endregion

        #region IHasGetRichTextItems Members

        public IRichTextItem[] GetRichTextItems()
        {
            return RichTextItems;
        }

        #endregion

        /// <summary>
        /// Uses the same order as ParallelTabs7: the base control first, then the rich text items,
        /// then the tooltips, with each array skipped when it is null.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();

            if (RichTextItems != null)
            {
                foreach (RichTextItem8 richTextItem in RichTextItems)
                {
                    richTextItem.Maximize();
                }
            }

            if (ToolTipItems != null)
            {
                foreach (RichTextItem8 tooltip in ToolTipItems)
                {
                    tooltip.Maximize();
                }
            }
        }

        #region IHasHorizontalTextAlignment
        /// <summary>
        /// Horizontal text alignment
        /// </summary>
        [DataMember]
        public Types.HorizontalAlignment HorizontalTextAlignment
        {
            get;
            set;
        }

        public Types.HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment(Types.HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }
        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    public partial class ParallelTabs201511 : BaseControl201511, IParallelTabsExplicit, IHasGetRichTextItems, IHasScreenReaderTextItems, IHasGetToolTipItems, IHasHorizontalTextAlignment
    {
        /// <summary>
        /// From this class on, each version's Kind uses an enum named with the same suffix as the
        /// class.
        /// </summary>
        public override ControlKind201511 Kind { get { return ControlKind201511.ParallelTabs; } }

        [DataMember]
        public FontInfo Font { get; set; }

        #region IHasRichTextItems201511 Members

        [DataMember]
        public RichTextItem201511[] RichTextItems { get; set; }

        #endregion

        #region IHasScreenReaderTextItems Members

        [DataMember]
        public StringItem[] ScreenReaderTextItems { get; set; }

        #endregion

        #region IHasToolTipItems201511 Members

        [DataMember]
        public RichTextItem201511[] ToolTipItems { get; set; }

        #endregion

        #region IHasGetToolTipItems Members

        public IRichTextItem[] GetToolTipItems()
        {
            return ToolTipItems;
        }

        #endregion

        #region IHasGetRichTextItems Members

        public IRichTextItem[] GetRichTextItems()
        {
            return RichTextItems;
        }

        #endregion

        /// <summary>
        /// The order matches the earlier versions: base control, then rich text, then tooltips.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();
            if (RichTextItems != null)
            {
                foreach (RichTextItem201511 richTextItem in RichTextItems)
                {
                    richTextItem.Maximize();
                }
            }

            if (ToolTipItems != null)
            {
                foreach (RichTextItem201511 tooltip in ToolTipItems)
                {
                    tooltip.Maximize();
                }
            }
        }

        #region IHasHorizontalTextAlignment
        /// <summary>
        /// Horizontal text alignment
        /// </summary>
        [DataMember]
        public Types.HorizontalAlignment HorizontalTextAlignment
        {
            get;
            set;
        }

        /// <summary>
        /// As in ParallelTabs7, the returned nullable always carries the stored alignment.
        /// </summary>
        public Types.HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment(Types.HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }
        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public partial class ParallelTabs201603 : BaseControl201603, IParallelTabsExplicit, IHasGetRichTextItems, IHasScreenReaderTextItems, IHasGetToolTipItems, IHasHorizontalTextAlignment
    {
        public override ControlKind201603 Kind { get { return ControlKind201603.ParallelTabs; } }

        [DataMember]
        public FontInfo Font { get; set; }

        #region IHasRichTextItems201603

        [DataMember]
        public RichTextItem201603[] RichTextItems { get; set; }

        #endregion

        #region IHasScreenReaderTextItems Members

        [DataMember]
        public StringItem[] ScreenReaderTextItems { get; set; }

        #endregion

        #region IHasToolTipItems201603

        [DataMember]
        public RichTextItem201603[] ToolTipItems { get; set; }

        #endregion

        #region IHasGetToolTipItems Members

        public IRichTextItem[] GetToolTipItems()
        {
            return ToolTipItems;
        }

        #endregion

        #region IHasGetRichTextItems Members

        public IRichTextItem[] GetRichTextItems()
        {
            return RichTextItems;
        }

        #endregion

        public override void Maximize()
        {
            base.Maximize();
            // The loop variable's type equals the array's element type, so no conversion can fail.
            // Items are maximized in array order.
            if (RichTextItems != null)
            {
                foreach (RichTextItem201603 richTextItem in RichTextItems)
                {
                    richTextItem.Maximize();
                }
            }

            if (ToolTipItems != null)
            {
                foreach (RichTextItem201603 tooltip in ToolTipItems)
                {
                    tooltip.Maximize();
                }
            }
        }

        #region IHasHorizontalTextAlignment
        /// <summary>
        /// Horizontal text alignment
        /// </summary>
        [DataMember]
        public Types.HorizontalAlignment HorizontalTextAlignment
        {
            get;
            set;
        }

        public Types.HorizontalAlignment? GetHorizontalTextAlignment()
        {
            return HorizontalTextAlignment;
        }

        public void SetHorizontalTextAlignment(Types.HorizontalAlignment value)
        {
            HorizontalTextAlignment = value;
        }
        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public partial class ParallelTabs201606 : BaseControl201606, IParallelTabs, IHasGetRichTextItems, IHasScreenReaderTextItems, IHasGetToolTipItems, IHasTabIndex, IHasFontName
    {
        /// <summary>
        /// This class serializes Kind again, with the same ignored setter as the first ParallelTabs
        /// class. A stored Kind is written out, but reading it never changes the control's kind.
        /// </summary>
        [DataMember]
        public override ControlKind201606 Kind { get { return ControlKind201606.ParallelTabs; } set { } }

        [DataMember]
        public FontInfo Font { get; set; }

        #region IHasRichTextItems201606

        [DataMember]
        public RichTextItem201606[] RichTextItems { get; set; }

        #endregion

        #region IHasScreenReaderTextItems Members

        [DataMember]
        public StringItem[] ScreenReaderTextItems { get; set; }

        #endregion

        #region IHasToolTipItems201606

        [DataMember]
        public RichTextItem201606[] ToolTipItems { get; set; }

        #endregion

        #region IHasGetToolTipItems Members

        public IRichTextItem[] GetToolTipItems()
        {
            return ToolTipItems;
        }

        #endregion

        #region IHasGetRichTextItems Members

        public IRichTextItem[] GetRichTextItems()
        {
            return RichTextItems;
        }

        #endregion

        #region IHasTabIndex Members

        /// <summary>
        /// TabIndex is an int with no range check, and an absent element leaves it at 0.
        /// </summary>
        [DataMember]
        public int TabIndex { get; set; }

        #endregion

        #region IHasFontName

        /// <summary>
        /// FontName is stored beside Font and is independent of it; nothing here keeps the two in
        /// agreement.
        /// </summary>
        [DataMember]
        public string FontName { get; set; }

        #endregion

        /// <summary>
        /// This class has no horizontal text alignment, so Maximize covers only the base control,
        /// the rich text items and the tooltips.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();
            if (RichTextItems != null)
            {
                foreach (RichTextItem201606 richTextItem in RichTextItems)
                {
                    richTextItem.Maximize();
                }
            }

            if (ToolTipItems != null)
            {
                foreach (RichTextItem201606 tooltip in ToolTipItems)
                {
                    tooltip.Maximize();
                }
            }
        }
    }
}
