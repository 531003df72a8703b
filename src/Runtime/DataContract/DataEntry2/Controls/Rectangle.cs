/*
 * Defines the rectangle contract once per contract namespace as a Shape variant whose Kind is
 * fixed to Rectangle. From Rectangle2 on, each class adds an optional CornerRadius data member and
 * a CornerRadiusDefined method. That method copies the radius out and reports whether it is set,
 * so callers can test and read it in one call. Only the first class marks Kind as a data member.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using Types = PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
    public partial class Rectangle : Shape, IRectangleExplicit
    {
        /// <summary>
        /// Kind is a data member here with an empty setter, which the DataContractSerializer needs
        /// in order to read the value back. Whatever it reads, Kind stays Rectangle.
        /// </summary>
        [DataMember]
        public override ControlKind Kind { get { return ControlKind.Rectangle; } set { } }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
    public partial class Rectangle2 : Shape2, IRectangleExplicit, IHasCornerRadius
    {
        public override ControlKind2 Kind { get { return ControlKind2.Rectangle; } }

        #region IHasCornerRadius Members

        /// <summary>
        /// CornerRadius may be null, for instance when the payload has no such element, and
        /// CornerRadiusDefined is how callers test for that.
        /// </summary>
        [DataMember]
        public Types.CornerRadius CornerRadius { get; set; }

        #endregion

        #region IHasCornerRadius Members

        /// <summary>
        /// Works like a try-pattern read: the out value is assigned in every case, even when it is
        /// null, so a caller may use it after a false result, though it is then null.
        /// </summary>
        public bool CornerRadiusDefined(out Types.CornerRadius cornerRadius)
        {
            cornerRadius = this.CornerRadius;
            return cornerRadius != null;
        }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/12")]
    public partial class Rectangle3 : Shape3, IRectangleExplicit, IHasCornerRadius
    {
        public override ControlKind3 Kind { get { return ControlKind3.Rectangle; } }

        #region IHasCornerRadius Members

        [DataMember]
        public Types.CornerRadius CornerRadius { get; set; }

        #endregion

        #region IHasCornerRadius Members

        public bool CornerRadiusDefined(out Types.CornerRadius cornerRadius)
        {
            cornerRadius = this.CornerRadius;
            return cornerRadius != null;
        }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
    public partial class Rectangle4 : Shape4, IRectangleExplicit, IHasCornerRadius
    {
        public override ControlKind4 Kind { get { return ControlKind4.Rectangle; } }

        #region IHasCornerRadius Members

        [DataMember]
        public Types.CornerRadius CornerRadius { get; set; }

        #endregion

        #region IHasCornerRadius Members

        /// <summary>
        /// The new modifier hides a CornerRadiusDefined member declared on Shape4, so a call
        /// through a Shape4-typed reference runs the base member, not this one. Calls through
        /// IHasCornerRadius or a Rectangle4 reference reach this method, because the class lists
        /// that interface itself.
        /// </summary>
        public new bool CornerRadiusDefined(out Types.CornerRadius cornerRadius)
        {
            cornerRadius = this.CornerRadius;
            return cornerRadius != null;
        }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/06")]
    public partial class Rectangle5 : Shape5, IRectangleExplicit, IHasCornerRadius
    {
        public override ControlKind4 Kind { get { return ControlKind4.Rectangle; } }

        #region IHasCornerRadius Members

        [DataMember]
        public Types.CornerRadius CornerRadius { get; set; }

        #endregion

        #region IHasCornerRadius Members

        /// <summary>
        /// Rectangle5 through Rectangle8 hide the same member over their own Shape base, so the
        /// static type of the reference decides which method runs in each of them.
        /// </summary>
        public new bool CornerRadiusDefined(out Types.CornerRadius cornerRadius)
        {
            cornerRadius = this.CornerRadius;
            return cornerRadius != null;
        }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
    public partial class Rectangle6 : Shape6, IRectangleExplicit, IHasCornerRadius
    {
        public override ControlKind4 Kind { get { return ControlKind4.Rectangle; } }

        #region IHasCornerRadius Members

        [DataMember]
        public Types.CornerRadius CornerRadius { get; set; }

        #endregion

        #region IHasCornerRadius Members

        public new bool CornerRadiusDefined(out Types.CornerRadius cornerRadius)
        {
            cornerRadius = this.CornerRadius;
            return cornerRadius != null;
        }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    public partial class Rectangle7 : Shape7, IRectangleExplicit, IHasCornerRadius
    {
        public override ControlKind5 Kind { get { return ControlKind5.Rectangle; } }

        #region IHasCornerRadius Members

        [DataMember]
        public Types.CornerRadius CornerRadius { get; set; }

        #endregion

        #region IHasCornerRadius Members

        public new bool CornerRadiusDefined(out Types.CornerRadius cornerRadius)
        {
            cornerRadius = this.CornerRadius;
            return cornerRadius != null;
        }

        #endregion
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    public partial class Rectangle8 : Shape8, IRectangleExplicit, IHasCornerRadius
    {
        public override ControlKind8 Kind { get { return ControlKind8.Rectangle; } }

        #region IHasCornerRadius Members

        [DataMember]
        public Types.CornerRadius CornerRadius { get; set; }

        #endregion

        #region IHasCornerRadius Members

        /// <summary>
        /// Returns true exactly when CornerRadius is non-null, and the out value is whatever the
        /// property held at the time of the call.
        /// </summary>
        public new bool CornerRadiusDefined(out Types.CornerRadius cornerRadius)
        {
            cornerRadius = this.CornerRadius;
            return cornerRadius != null;
        }

        #endregion
    }
}
