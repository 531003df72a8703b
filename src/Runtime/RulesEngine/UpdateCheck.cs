/*
 * Pairs a check's name with its CheckValue and exposes the name as its identifying key, so the
 * name is what an identifiable collection finds it by. The constructor that takes only a name
 * creates a failed signal with its flag set, which is the one state in which IsSuppressed reads
 * true.
 */
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Runtime.RulesEngine
{
    internal class UpdateCheck : ICheckData, IIdentifiableObject
    {
        private string _name;
        private ICheckValue _value;

        internal UpdateCheck(string name, CheckKind kind, bool value, bool isSuppressed)
        {
            _name = name;
            _value = new CheckValue(kind, value, isSuppressed);
        }

        /// <summary>
        /// Signal, false and the flag set are exactly what IsSuppressed counts as suppressed, so
        /// checks created this way start out suppressed.
        /// </summary>
        internal UpdateCheck(string name)
            : this(name, CheckKind.Signal, false, true)
        {
        }

        #region ICheckData Members

        public string Name
        {
            get { return _name; }
            internal set { _name = value; }
        }

        public ICheckValue Value
        {
            get { return _value; }
        }

        #endregion

        #region IIdentifiableObject Members

        public string Key
        {
            get { return this.Name; }
        }

        /// <summary>
        /// Setting the key renames the check, because Key and Name are the same value.
        /// </summary>
        public void SetKey(string value)
        {
            this.Name = value;
        }

        #endregion
    }
}
