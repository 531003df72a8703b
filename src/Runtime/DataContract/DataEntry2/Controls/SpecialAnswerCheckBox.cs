/*
 * Declares the special-answer check box as one data contract class per contract namespace, each
 * deriving from the matching SpecialAnswerControl version and adding nothing but a Kind that
 * always returns that version's SpecialAnswerCheckBox enum member. Only the first and last classes
 * mark Kind as a data member, so only they carry it in serialized data; the rest report it solely
 * through the getter. Every class but the last also implements the explicit interface.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Adds no members; it gives special-answer controls that are check boxes a type of their own
    /// to test against.
    /// </summary>
    public interface ISpecialAnswerCheckBox : ISpecialAnswerControl
    {
    }

    public interface ISpecialAnswerCheckBoxExplicit : ISpecialAnswerControlExplicit
    {
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
    public class SpecialAnswerCheckBox : SpecialAnswerControl, ISpecialAnswerCheckBoxExplicit, ISpecialAnswerCheckBox
    {
        #region Exported members

        /// <summary>
        /// The empty setter is there because a serialized data member needs one; the incoming value
        /// is thrown away, so deserialization cannot change Kind.
        /// </summary>
        [DataMember]
        public override ControlKind Kind { get { return ControlKind.SpecialAnswerCheckBox; } set { } }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
    public class SpecialAnswerCheckBox2 : SpecialAnswerControl2, ISpecialAnswerCheckBoxExplicit, ISpecialAnswerCheckBox
    {
        #region Exported members

        /// <summary>
        /// No DataMember attribute, so Kind is not part of this version's serialized form.
        /// </summary>
        public override ControlKind2 Kind { get { return ControlKind2.SpecialAnswerCheckBox; } }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/12")]
    public class SpecialAnswerCheckBox3 : SpecialAnswerControl3, ISpecialAnswerCheckBoxExplicit, ISpecialAnswerCheckBox
    {
        #region Exported members

        public override ControlKind3 Kind { get { return ControlKind3.SpecialAnswerCheckBox; } }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
    public class SpecialAnswerCheckBox4 : SpecialAnswerControl4, ISpecialAnswerCheckBoxExplicit, ISpecialAnswerCheckBox
    {
        #region Exported members

        public override ControlKind4 Kind { get { return ControlKind4.SpecialAnswerCheckBox; } }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/06")]
    public class SpecialAnswerCheckBox5 : SpecialAnswerControl5, ISpecialAnswerCheckBoxExplicit, ISpecialAnswerCheckBox
    {
        #region Exported members

        /// <summary>
        /// Keeps ControlKind4 from the previous class; the enum only moves to ControlKind5 with
        /// SpecialAnswerCheckBox7.
        /// </summary>
        public override ControlKind4 Kind { get { return ControlKind4.SpecialAnswerCheckBox; } }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
    public class SpecialAnswerCheckBox6 : SpecialAnswerControl6, ISpecialAnswerCheckBoxExplicit, ISpecialAnswerCheckBox
    {
        #region Exported members

        public override ControlKind4 Kind { get { return ControlKind4.SpecialAnswerCheckBox; } }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    public class SpecialAnswerCheckBox7 : SpecialAnswerControl7, ISpecialAnswerCheckBoxExplicit, ISpecialAnswerCheckBox
    {
        #region Exported members

        public override ControlKind5 Kind { get { return ControlKind5.SpecialAnswerCheckBox; } }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    public class SpecialAnswerCheckBox8 : SpecialAnswerControl8, ISpecialAnswerCheckBoxExplicit, ISpecialAnswerCheckBox
    {
        #region Exported members

        public override ControlKind8 Kind { get { return ControlKind8.SpecialAnswerCheckBox; } }

        #endregion
    }


    /// <summary>
    /// Same shape as the earlier classes; only the base class, kind enum and namespace change.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    public class SpecialAnswerCheckBox201511 : SpecialAnswerControl201511, ISpecialAnswerCheckBoxExplicit, ISpecialAnswerCheckBox
    {
        #region Exported members

        public override ControlKind201511 Kind { get { return ControlKind201511.SpecialAnswerCheckBox; } }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class SpecialAnswerCheckBox201603 : SpecialAnswerControl201603, ISpecialAnswerCheckBoxExplicit, ISpecialAnswerCheckBox
    {
        #region Exported members

        public override ControlKind201603 Kind { get { return ControlKind201603.SpecialAnswerCheckBox; } }

        #endregion
    }

    /// <summary>
    /// Implements ISpecialAnswerCheckBox only, without the explicit interface, so code testing for
    /// ISpecialAnswerCheckBoxExplicit skips this version.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public class SpecialAnswerCheckBox201606 : SpecialAnswerControl201606, ISpecialAnswerCheckBox
    {
        #region Exported members

        /// <summary>
        /// Serialized again in this version, but the getter still fixes the value whatever the
        /// stream held.
        /// </summary>
        [DataMember]
        public override ControlKind201606 Kind { get { return ControlKind201606.SpecialAnswerCheckBox; } set {} }
        #endregion
    }
}
