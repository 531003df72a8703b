using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Moves the interview to the parallel block named by Parallel. The name may be a plain value or an expression; an
    /// explicit value is quoted when written to script.
    /// </summary>
    public class SetParallelAction : Action
    {
        #region Properties

        internal const string ParallelName = "Parallel";

        #endregion

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.SetParallel;
            }
        }

        #endregion

        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(ParallelName, new Property<string>(string.Empty)
            {
                IsStyleable = false
            });
        }

        public Property<string> Parallel
        {
            get
            {
                return GetProperty(ParallelName, true) as Property<string>;
            }
        }

        /// <summary>
        /// Parallel for XML serialization
        /// </summary>
        [XmlAttribute(AttributeName = ParallelName)]
        public string ParallelProperty
        {
            get { return Parallel.ToString(); }
            set { Parallel.SetValue(value); }
        }

        public virtual bool ShouldSerializeParallelProperty()
        {
            return !Parallel.HasDefaultValue;
        }

        /// <summary>
        /// Writes the Action as a script statement of the form: SetParallel(Parallel)
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            string value = Parallel.ToString();
            if (Parallel.UseExplicit)
                value = ActionsEventHandler.SetQuotes(value);
            return string.Format("SetParallel({0})", value);
        }

        /// <summary>
        /// Sets the Action's parameters from script; any other count than one changes nothing.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            if (parameters.Count == 1)
                Parallel.SetValue(parameters[0]);
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            SetParallelAction dest = target as SetParallelAction;
            if (dest != null)
                dest.Parallel.SetValue(Parallel.ToString());
        }
    }
}
