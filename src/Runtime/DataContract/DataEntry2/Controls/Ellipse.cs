namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a Ellipse
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2013/03")]
    public class Ellipse : Shape, IEllipseExplicit, IShape, IBaseControl, IHasBackgroundDefined, IShapeExplicit, IBaseControlExplicit, IHasGetBackground
    {
        /// <summary>
        /// Gets or sets the kind.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        [DataMember]
        public override ControlKind Kind
        {
            // The setter is empty so the serializer can include Kind as a data member; any
            // incoming value is dropped, and the getter always returns Ellipse.
            get
            {
                return ControlKind.Ellipse;
            }

            set
            { }
        }
    }

    /// <summary>
    /// Represents a Ellipse
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2013/09")]
    public class Ellipse2 : Shape2, IEllipseExplicit, IShape, IBaseControl, IHasBackgroundDefined, IShapeExplicit, IBaseControlExplicit, IHasGetBackground
    {
        /// <summary>
        /// Gets the kind.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind2 Kind
        {
            // From this version on, Kind is computed only and is not serialized; the contract type
            // alone settles which shape this is.
            get
            {
                return ControlKind2.Ellipse;
            }
        }
    }

    /// <summary>
    /// Represents a Ellipse
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2013/12")]
    public class Ellipse3 : Shape3, IEllipseExplicit, IShape, IBaseControl, IHasBackgroundDefined, IShapeExplicit, IBaseControlExplicit, IHasGetBackground
    {
        /// <summary>
        /// Gets the kind.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind3 Kind
        {
            get
            {
                return ControlKind3.Ellipse;
            }
        }
    }

    /// <summary>
    /// Represents a Ellipse
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2014/03")]
    public class Ellipse4 : Shape4, IEllipseExplicit, IShape, IBaseControl, IHasBackgroundDefined, IShapeExplicit, IBaseControlExplicit, IHasGetBackground
    {
        /// <summary>
        /// Gets the kind.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind4 Kind
        {
            get
            {
                // Ellipse4, Ellipse5 and Ellipse6 all report ControlKind4, so the kind enumeration
                // alone does not tell these contract versions apart.
                return ControlKind4.Ellipse;
            }
        }
    }

    /// <summary>
    /// Represents a Ellipse
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2014/06")]
    public class Ellipse5 : Shape5, IEllipseExplicit, IShape, IBaseControl, IHasBackgroundDefined, IShapeExplicit, IBaseControlExplicit, IHasGetBackground
    {
        /// <summary>
        /// Gets the kind.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind4 Kind
        {
            get
            {
                return ControlKind4.Ellipse;
            }
        }
    }

    /// <summary>
    /// Represents a Ellipse
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2014/09")]
    public class Ellipse6 : Shape6, IEllipseExplicit, IShape, IBaseControl, IHasBackgroundDefined, IShapeExplicit, IBaseControlExplicit, IHasGetBackground
    {
        /// <summary>
        /// Gets the kind.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind4 Kind
        {
            get
            {
                return ControlKind4.Ellipse;
            }
        }
    }

    /// <summary>
    /// Represents a Ellipse
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2014/12")]
    public class Ellipse7 : Shape7, IEllipseExplicit, IShape, IBaseControl, IHasBackgroundDefined, IShapeExplicit, IBaseControlExplicit, IHasGetBackground
    {
        /// <summary>
        /// Gets the kind.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind5 Kind
        {
            get
            {
                return ControlKind5.Ellipse;
            }
        }
    }

    /// <summary>
    /// Represents a Ellipse
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2015/06")]
    public class Ellipse8 : Shape8, IEllipseExplicit, IShape, IBaseControl, IHasBackgroundDefined, IShapeExplicit, IBaseControlExplicit, IHasGetBackground
    {
        /// <summary>
        /// Gets the kind.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind8 Kind
        {
            get
            {
                return ControlKind8.Ellipse;
            }
        }
    }

    /// <summary>
    /// Represents a Ellipse
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2015/11")]
    public class Ellipse201511 : Shape201511, IEllipseExplicit, IShape, IBaseControl, IHasBackgroundDefined, IShapeExplicit, IBaseControlExplicit, IHasGetBackground
    {
        /// <summary>
        /// Gets the kind.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind201511 Kind
        {
            get
            {
                return ControlKind201511.Ellipse;
            }
        }
    }

    /// <summary>
    /// Represents a Ellipse
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2016/03")]
    public class Ellipse201603 : Shape201603, IEllipseExplicit, IShape, IBaseControl, IHasBackgroundDefined, IShapeExplicit, IBaseControlExplicit, IHasGetBackground
    {
        /// <summary>
        /// Gets the kind.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind201603 Kind
        {
            get
            {
                return ControlKind201603.Ellipse;
            }
        }
    }

    /// <summary>
    /// Represents a Ellipse
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2016/06")]
    public class Ellipse201606 : Shape201606, IEllipse, IShape, IBaseControl, IHasBackgroundDefined
    {
        /// <summary>
        /// Gets or sets the kind.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        [DataMember]
        public override ControlKind201606 Kind
        {
            // As in the first version, Kind is a data member again here; the empty setter accepts
            // the serialized value and drops it, so the reported kind is always Ellipse.
            get
            {
                return ControlKind201606.Ellipse;
            }

            set
            { }
        }
    }
}
