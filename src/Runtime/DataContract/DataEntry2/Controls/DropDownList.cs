/*
 * Defines the drop-down list input control as one data contract class per contract namespace, each
 * built on the matching InputControl version. Later versions add serialized rich text items and a
 * watermark text with its font; from the 201511 class there is also an exclude-special-answers
 * flag, and the last class adds a watermark font name. GetRichTextItems hands out the
 * version-specific item array through the shared IRichTextItem interface. From DropDownList7
 * onward, Maximize first lets the base control maximize itself and then passes the call on to
 * every item.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    public interface IDropDownList : IInputControl, IHasBackgroundDefined, IHasFont, DataContract.DataEntry.IHasGetDataValueReference
    {
    }

    public interface IDropDownListExplicit : IInputControlExplicit
    {
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
    public class DropDownList : InputControl, IDropDownListExplicit, IDropDownList
    {
        #region Exported members

        /// <summary>
        /// The first version serializes Kind itself; the empty setter lets the serializer assign it
        /// on read while the getter always reports DropDownList.
        /// </summary>
        [DataMember]
        public override ControlKind Kind { get { return ControlKind.DropDownList; } set { } }

        #endregion
    }

    /// <summary>
    /// Adds rich text items and a watermark, each written as a data member under its property name,
    /// so renaming a property changes the serialized form.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
    public class DropDownList2 : InputControl2, IDropDownListExplicit, IDropDownList, IHasRichTextItems, IHasGetRichTextItems, IHasWatermark
    {
        #region Exported members

        /// <summary>
        /// Not a data member in this version: Kind is neither written nor read and comes only from
        /// this getter.
        /// </summary>
        public override ControlKind2 Kind { get { return ControlKind2.DropDownList; } }

        /// <summary>
        /// Holds the version-specific item type; GetRichTextItems exposes this same array through
        /// IRichTextItem.
        /// </summary>
        [DataMember]
        public RichTextItem[] RichTextItems { get; set; }

        [DataMember]
        public String Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        /// <summary>
        /// Returns the stored array itself, not a copy, viewed through array covariance; it is null
        /// when no items were set, and storing an item of another IRichTextItem type into the
        /// returned array throws ArrayTypeMismatchException.
        /// </summary>
        public IRichTextItem[] GetRichTextItems()
        {
            return this.RichTextItems;
        }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/12")]
    public class DropDownList3 : InputControl3, IDropDownListExplicit, IDropDownList, IHasRichTextItems3, IHasGetRichTextItems, IHasWatermark
    {
        #region Exported members

        public override ControlKind3 Kind { get { return ControlKind3.DropDownList; } }

        [DataMember]
        public RichTextItem3[] RichTextItems { get; set; }

        [DataMember]
        public String Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        public IRichTextItem[] GetRichTextItems()
        {
            return this.RichTextItems;
        }

        #endregion
    }

    /// <summary>
    /// Adds a serialized horizontal text alignment alongside the rich text and watermark members.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
    public class DropDownList4 : InputControl4, IDropDownListExplicit, IDropDownList, IHasRichTextItems4, IHasGetRichTextItems, IHasWatermark, IHasHorizontalTextAlignment
    {
        #region Exported members

        public override ControlKind4 Kind { get { return ControlKind4.DropDownList; } }

        [DataMember]
        public RichTextItem4[] RichTextItems { get; set; }

        [DataMember]
        public String Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        [DataMember]
        public PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Wraps the stored non-nullable value, so for this class the result is never null; an
        /// alignment that was never set reads as the enum's zero value.
        /// </summary>
        public Nullable<Layout.Types.HorizontalAlignment> GetHorizontalTextAlignment()
        {
            return this.HorizontalTextAlignment;
        }

        /// <summary>
        /// Writes the same property that is serialized, so a value set here travels with the
        /// control.
        /// </summary>
        public void SetHorizontalTextAlignment(PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment value)
        {
            this.HorizontalTextAlignment = value;
        }

        public IRichTextItem[] GetRichTextItems()
        {
            return this.RichTextItems;
        }

        #endregion
    }

    /// <summary>
    /// Shares the 2014/06 namespace with the other version 5 controls; the contract name is the
    /// class name, so renaming it changes the contract.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/06")]
    public class DropDownList5 : InputControl5, IDropDownListExplicit, IDropDownList, IHasGetRichTextItems, IHasWatermark, IHasHorizontalTextAlignment
    {
        #region Exported members

        /// <summary>
        /// Uses ControlKind4 as DropDownList4 does, although the base class version moves on.
        /// </summary>
        public override ControlKind4 Kind { get { return ControlKind4.DropDownList; } }

        [DataMember]
        public RichTextItem5[] RichTextItems { get; set; }

        [DataMember]
        public String Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        public IRichTextItem[] GetRichTextItems()
        {
            return this.RichTextItems;
        }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
    public class DropDownList6 : InputControl6, IDropDownListExplicit, IDropDownList, IHasGetRichTextItems, IHasWatermark, IHasHorizontalTextAlignment
    {
        #region Exported members

        public override ControlKind4 Kind { get { return ControlKind4.DropDownList; } }

        [DataMember]
        public RichTextItem6[] RichTextItems { get; set; }

        [DataMember]
        public String Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        public IRichTextItem[] GetRichTextItems()
        {
            return this.RichTextItems;
        }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    public class DropDownList7 : InputControl7, IDropDownListExplicit, IDropDownList, IHasGetRichTextItems, IHasWatermark, IHasHorizontalTextAlignment
    {
        #region Exported members

        /// <summary>
        /// Switches to ControlKind5, matching the kind enum of the other version 7 controls.
        /// </summary>
        public override ControlKind5 Kind { get { return ControlKind5.DropDownList; } }

        [DataMember]
        public RichTextItem7[] RichTextItems { get; set; }

        [DataMember]
        public String Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        public IRichTextItem[] GetRichTextItems()
        {
            return this.RichTextItems;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Maximizes the base control first, then each rich text item in array order; a null array
        /// is skipped, so a control without items still maximizes.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();
            if (this.RichTextItems != null)
            {
                foreach (var item in this.RichTextItems)
                    item.Maximize();
            }
        }

        #endregion
    }

    /// <summary>
    /// Identical to DropDownList7 except for its base class, kind enum, item type and namespace.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    public class DropDownList8 : InputControl8, IDropDownListExplicit, IDropDownList, IHasGetRichTextItems, IHasWatermark, IHasHorizontalTextAlignment
    {
        #region Exported members

        public override ControlKind8 Kind { get { return ControlKind8.DropDownList; } }

        [DataMember]
        public RichTextItem8[] RichTextItems { get; set; }

        [DataMember]
        public String Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        public IRichTextItem[] GetRichTextItems()
        {
            return this.RichTextItems;
        }

        #endregion

        #region Overrides

        public override void Maximize()
        {
            base.Maximize();
            if (this.RichTextItems != null)
            {
                foreach (var item in this.RichTextItems)
                    item.Maximize();
            }
        }

        #endregion
    }

    /// <summary>
    /// Drops IHasHorizontalTextAlignment from the interface list and adds ExcludeSpecialAnswers.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    public class DropDownList201511 : InputControl201511, IDropDownListExplicit, IDropDownList, IHasGetRichTextItems, IHasWatermark, IHasExcludeSpecialAnswers
    {
        #region Exported members

        public override ControlKind201511 Kind { get { return ControlKind201511.DropDownList; } }

        [DataMember]
        public RichTextItem201511[] RichTextItems { get; set; }

        [DataMember]
        public String Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        /// <summary>
        /// Serialized like the other members; when absent from incoming data it stays false,
        /// because DataContractSerializer leaves missing members at their default.
        /// </summary>
        [DataMember]
        public bool ExcludeSpecialAnswers { get; set; }

        public IRichTextItem[] GetRichTextItems()
        {
            return this.RichTextItems;
        }

        #endregion

        #region Overrides

        public override void Maximize()
        {
            base.Maximize();
            if (this.RichTextItems != null)
            {
                foreach (var item in this.RichTextItems)
                    item.Maximize();
            }
        }

        #endregion
    }

    /// <summary>
    /// Same members as DropDownList201511; only the base class, kind enum, item type and namespace
    /// differ.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class DropDownList201603 : InputControl201603, IDropDownListExplicit, IDropDownList, IHasGetRichTextItems, IHasWatermark, IHasExcludeSpecialAnswers
    {
        #region Exported members

        public override ControlKind201603 Kind { get { return ControlKind201603.DropDownList; } }

        [DataMember]
        public RichTextItem201603[] RichTextItems { get; set; }

        [DataMember]
        public String Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        [DataMember]
        public bool ExcludeSpecialAnswers { get; set; }

        public IRichTextItem[] GetRichTextItems()
        {
            return this.RichTextItems;
        }

        #endregion

        #region Overrides

        public override void Maximize()
        {
            base.Maximize();
            if (this.RichTextItems != null)
            {
                foreach (var item in this.RichTextItems)
                    item.Maximize();
            }
        }

        #endregion
    }

    /// <summary>
    /// Leaves out IDropDownListExplicit, unlike every earlier drop-down class, and adds
    /// IHasWaterMarkFontName.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public class DropDownList201606 : InputControl201606, IDropDownList, IHasGetRichTextItems, IHasWatermark, IHasWaterMarkFontName, IHasExcludeSpecialAnswers
    {
        #region Exported members

        /// <summary>
        /// Kind is a data member again, as in the first version; the empty setter discards what
        /// deserialization assigns, so the getter's DropDownList always wins.
        /// </summary>
        [DataMember]
        public override ControlKind201606 Kind { get { return ControlKind201606.DropDownList; } set { } }

        [DataMember]
        public RichTextItem201606[] RichTextItems { get; set; }

        [DataMember]
        public String Watermark { get; set; }

        [DataMember]
        public FontInfo WatermarkFont { get; set; }

        [DataMember]
        public bool ExcludeSpecialAnswers { get; set; }

        /// <summary>
        /// Stored independently of WatermarkFont; nothing in this class keeps the two in step.
        /// </summary>
        [DataMember]
        public String WatermarkFontName { get; set; }

        public IRichTextItem[] GetRichTextItems()
        {
            return this.RichTextItems;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Same order as the earlier overrides: base first, then the items.
        /// </summary>
        public override void Maximize()
        {
            base.Maximize();
            if (this.RichTextItems != null)
            {
                foreach (var item in this.RichTextItems)
                    item.Maximize();
            }
        }
        #endregion
    }
}
