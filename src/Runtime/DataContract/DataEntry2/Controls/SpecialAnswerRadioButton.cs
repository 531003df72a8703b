/*
 * Declares the special-answer radio button as one data contract class per contract namespace, each
 * deriving from the matching SpecialAnswerControl version and implementing both radio-button
 * interfaces. The classes add nothing but a Kind that always returns that version's
 * SpecialAnswerRadioButton enum member.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Adds no members; it lets code tell a radio-button special answer apart from the check box
    /// variant by type.
    /// </summary>
    public interface ISpecialAnswerRadioButton : ISpecialAnswerControl
    {
    }

    public interface ISpecialAnswerRadioButtonExplicit : ISpecialAnswerControlExplicit
    {
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
    public class SpecialAnswerRadioButton : SpecialAnswerControl, ISpecialAnswerRadioButtonExplicit, ISpecialAnswerRadioButton
    {
        #region Exported members

        /// <summary>
        /// Only this class serializes Kind; the empty setter satisfies the serializer and drops the
        /// read value, so the getter's constant always holds.
        /// </summary>
        [DataMember]
        public override ControlKind Kind { get { return ControlKind.SpecialAnswerRadioButton; } set { } }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
    public class SpecialAnswerRadioButton2 : SpecialAnswerControl2, ISpecialAnswerRadioButtonExplicit, ISpecialAnswerRadioButton
    {
        #region Exported members

        /// <summary>
        /// From here on Kind is not a data member and exists only through the getter.
        /// </summary>
        public override ControlKind2 Kind { get { return ControlKind2.SpecialAnswerRadioButton; } }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/12")]
    public class SpecialAnswerRadioButton3 : SpecialAnswerControl3, ISpecialAnswerRadioButtonExplicit, ISpecialAnswerRadioButton
    {
        #region Exported members

        public override ControlKind3 Kind { get { return ControlKind3.SpecialAnswerRadioButton; } }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
    public class SpecialAnswerRadioButton4 : SpecialAnswerControl4, ISpecialAnswerRadioButtonExplicit, ISpecialAnswerRadioButton
    {
        #region Exported members

        public override ControlKind4 Kind { get { return ControlKind4.SpecialAnswerRadioButton; } }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/06")]
    public class SpecialAnswerRadioButton5 : SpecialAnswerControl5, ISpecialAnswerRadioButtonExplicit, ISpecialAnswerRadioButton
    {
        #region Exported members

        /// <summary>
        /// Same as SpecialAnswerRadioButton4 apart from base class and namespace; the kind enum
        /// stays ControlKind4.
        /// </summary>
        public override ControlKind4 Kind { get { return ControlKind4.SpecialAnswerRadioButton; } }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
    public class SpecialAnswerRadioButton6 : SpecialAnswerControl6, ISpecialAnswerRadioButtonExplicit, ISpecialAnswerRadioButton
    {
        #region Exported members

        public override ControlKind4 Kind { get { return ControlKind4.SpecialAnswerRadioButton; } }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    public class SpecialAnswerRadioButton7 : SpecialAnswerControl7, ISpecialAnswerRadioButtonExplicit, ISpecialAnswerRadioButton
    {
        #region Exported members

        /// <summary>
        /// Uses ControlKind5, while the two classes before it stay on ControlKind4.
        /// </summary>
        public override ControlKind5 Kind { get { return ControlKind5.SpecialAnswerRadioButton; } }

        #endregion
    }
}
