/*
 * Declares the radio-button category control as one data contract class per contract namespace,
 * each deriving from the matching CategoryControl version and exposing a Kind that always returns
 * that version's CategoryRadioButton enum member. The two interfaces add no members; they only
 * combine existing interfaces so code can test for a radio button by type. Every class but the
 * last also implements the explicit interface.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Carries no members; a control satisfies it by implementing the category, background,
    /// category-reference and button-size interfaces it lists.
    /// </summary>
    public interface ICategoryRadioButton : ICategoryControl, IHasBackgroundDefined, DataContract.DataEntry.IHasGetCategoryReference, IHasButtonSize
    {
    }

    public interface ICategoryRadioButtonExplicit : ICategoryControlExplicit
    {
    }


    /// <summary>
    /// Kind has no DataMember attribute here, so the serializer neither writes nor reads it, and a
    /// receiver gets the value only from this class's getter.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/06")]
    public class CategoryRadioButton5 : CategoryControl5, ICategoryRadioButtonExplicit, ICategoryRadioButton
    {
        #region Exported members

        public override ControlKind4 Kind
        {
            get { return ControlKind4.CategoryRadioButton; }
        }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
    public class CategoryRadioButton6 : CategoryControl6, ICategoryRadioButtonExplicit, ICategoryRadioButton
    {
        #region Exported members

        public override ControlKind4 Kind
        {
            get { return ControlKind4.CategoryRadioButton; }
        }

        #endregion
    }


    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    public class CategoryRadioButton7 : CategoryControl7, ICategoryRadioButtonExplicit, ICategoryRadioButton
    {
        #region Exported members

        /// <summary>
        /// Kind switches from ControlKind4 to ControlKind5 here, so the enum type does not track
        /// the class number.
        /// </summary>
        public override ControlKind5 Kind
        {
            get { return ControlKind5.CategoryRadioButton; }
        }

        #endregion
    }


    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    public class CategoryRadioButton8 : CategoryControl8, ICategoryRadioButtonExplicit, ICategoryRadioButton
    {
        #region Exported members

        public override ControlKind8 Kind
        {
            get { return ControlKind8.CategoryRadioButton; }
        }

        #endregion
    }


    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    public class CategoryRadioButton201511 : CategoryControl201511, ICategoryRadioButtonExplicit, ICategoryRadioButton
    {
        #region Exported members

        public override ControlKind201511 Kind
        {
            get { return ControlKind201511.CategoryRadioButton; }
        }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class CategoryRadioButton201603 : CategoryControl201603, ICategoryRadioButtonExplicit, ICategoryRadioButton
    {
        #region Exported members

        public override ControlKind201603 Kind
        {
            get { return ControlKind201603.CategoryRadioButton; }
        }

        #endregion
    }

    /// <summary>
    /// The only class in this group that leaves out ICategoryRadioButtonExplicit, so checks against
    /// that interface do not match this version.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public class CategoryRadioButton201606 : CategoryControl201606, ICategoryRadioButton
    {
        #region Exported members
        
        [DataMember]
        public override ControlKind201606 Kind
        {
            get { return ControlKind201606.CategoryRadioButton; }
            // A serialized data member needs a setter for deserialization; this one is empty, so
            // any value that arrives is dropped and the getter keeps returning
            // CategoryRadioButton.
            set { }
        }

        #endregion
    }
}
