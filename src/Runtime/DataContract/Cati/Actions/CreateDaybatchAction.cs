namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Base-namespace request to build a daybatch.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespace)]
    public class CreateDaybatchAction : VoidResponseAction, ICreateDaybatchAction
    {
        /// <summary>
        /// Gets or sets an optional date to create the days daybatch for. Defaults to today if serialised as null.
        /// </summary>
        [DataMember]
        public DateTime? DaybatchDate { get; set; }

        public override VoidResponseActionKind Kind
        {
            get
            {
                return VoidResponseActionKind.CreateDaybatch;
            }
        }

        /// <summary>
        /// Passes a null date through so the default-to-today rule can apply.
        /// </summary>
        public DateTime? GetDaybatchDate()
        {
            return this.DaybatchDate;
        }
    }

    /// <summary>
    /// Version-4 form, identical apart from namespace and base class.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion4)]
    public class CreateDaybatchAction201606 : VoidResponseAction201606, ICreateDaybatchAction
    {
        /// <summary>
        /// Gets or sets an optional date to create the days daybatch for. Defaults to today if serialised as null.
        /// </summary>
        [DataMember]
        public DateTime? DaybatchDate { get; set; }

        /// <summary>
        /// Same kind as the base form so both can be handled the same way.
        /// </summary>
        public override VoidResponseActionKind Kind
        {
            get
            {
                return VoidResponseActionKind.CreateDaybatch;
            }
        }

        public DateTime? GetDaybatchDate()
        {
            return this.DaybatchDate;
        }
    }
}
