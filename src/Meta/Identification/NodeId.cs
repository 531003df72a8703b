/*
 * Holds a node's Guid identity and can belong to an owning collection. Assigning Id hands the new
 * value to the owner's ReplaceId when an owner is set, and otherwise stores it through SetId.
 * SetId raises Changed only when the value really differs. Renew gets a fresh id from the owner or
 * from Guid.NewGuid, and the id round-trips through an "Id" XML attribute.
 */
using System;
using System.Xml;

namespace PritaNor.Blaise.Meta.Identification
{
    public class NodeId : INodeId
    {
        /// <summary>
        /// Stays Guid.Empty until a value is assigned or read.
        /// </summary>
        private Guid _id;
        private INodeIdObjectCollection _owner;

        public NodeId()
        {
            _id = Guid.Empty;
        }

        #region INodeId Members

        public INodeIdObjectCollection Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }

        internal void SetId(Guid value)
        {
            // Compares before storing, so storing the current id again raises no Changed.
            bool hasChange = !_id.Equals(value);

            _id = value;

            if (hasChange)
            {
                OnChanged();
            }
        }

        protected virtual void OnChanged()
        {
            if (Changed != null)
            {
                // The event args are null, so handlers must not rely on them.
                Changed(this, null);
            }
        }

        public Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                if (!_id.Equals(value))
                {
                    if (Owner != null)
                    {
                        // When owned, this setter stores nothing itself; the value is left to the
                        // owner's ReplaceId.
                        Owner.ReplaceId(this, value);
                    }
                    else
                    {
                        SetId(value);
                    }
                }
            }
        }

        public event EventHandler<NodeIdEventArgs> Changed;

        #endregion

        #region INodeIdObject Members

        public void Renew()
        {
            if (Owner != null)
            {
                Id = Owner.CreateNewId();
            }
            else
            {
                Id = Guid.NewGuid();
            }
        }

        private const string XmlElementName = "NodeId";
        private const string XmlIdName = "Id";

        public void ReadXml(XmlReader reader)
        {
            ReadXml(reader, true);
        }

        /// <summary>
        /// A missing attribute throws ArgumentException when mustExist is true, and renews the id
        /// otherwise.
        /// </summary>
        public void ReadXml(XmlReader reader, bool mustExist)
        {
            if (reader.MoveToAttribute(XmlIdName))
            {
                Id =  new Guid(reader.Value);
            }
            else if (mustExist)
            {
                throw new ArgumentException();                
            }
            else
            {
                Renew();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // The default Guid format written here is one the Guid constructor in ReadXml parses
            // back.
            writer.WriteAttributeString(XmlIdName, _id.ToString());          
        }

        #endregion
    }
}
