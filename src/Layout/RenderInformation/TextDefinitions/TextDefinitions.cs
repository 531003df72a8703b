/*
 * Text definitions built from a list of elements, each a constant or a variable piece. A
 * definition's Text is the concatenation of its elements' ToString results, cached on first read.
 * RoleTextDefinition attaches a text to a role name that serves as its key, and
 * RoleTextDefinitionCollection.CopyTo replaces a target's contents with this collection's items.
 */
using PritaNor.Blaise.Shared.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.RenderInformation.TextDefinitions
{
    public abstract class BaseTextDefinition
    {
        private List<TextElementDefinition> _elements;
        private string _text;

        protected BaseTextDefinition()
        {
            _elements = new List<TextElementDefinition>();
        }

        /// <summary>
        /// The serializer accepts only the element types listed here, so a new element subclass has
        /// to be added to these attributes.
        /// </summary>
        [XmlArrayItem(typeof(VariableTextDefinition))]
        [XmlArrayItem(typeof(ConstantTextDefinition))]
        public List<TextElementDefinition> Elements
        {
            get
            {
                return _elements;
            }
        }

        public override string ToString()
        {
            // String.Join calls ToString on each element and treats null elements as empty.
            return String.Join(String.Empty, (IEnumerable<TextElementDefinition>)Elements);
        }

        public bool IsConstant
        {
            get
            {
                // Also true when there are no elements.
                return Elements.All(td => td is ConstantTextDefinition);
            }
        }

        public string Text
        {
            get
            {
                // The text is computed once; later changes to Elements are not reflected in Text.
                if (_text == null)
                {
                    _text = ToString();
                }
                return _text;
            }
        }


    }

    public class ConstantTextDefinition : TextElementDefinition
    {

        [XmlAttribute()]
        public string Text { get; set; }

        public override string ToString()
        {
            if (!String.IsNullOrEmpty(Text))
            {
                return Text;
            }
            return string.Empty;
        }
    }

    public class RoleTextDefinition : BaseTextDefinition, IIdentifiableObject
    {

        public RoleTextDefinition()
        {

        }
        /// <summary>
        /// Name of the role
        /// </summary>
        [XmlAttribute()]
        public string Role
        {
            get;
            set;
        }

        public string Key
        {
            get { return this.Role; }
        }

        public void SetKey(string value)
        {
            throw new NotSupportedException();
        }
    }

    public class RoleTextDefinitionCollection : IdentifiableCollection<RoleTextDefinition>
    {
        public void CopyTo(RoleTextDefinitionCollection target)
        {
            // The target is cleared first, then receives the same definition objects, not copies.
            target.Clear();
            foreach (RoleTextDefinition roleText in this)
            {
                target.Add(roleText);
            }
        }
    }

    public class TextDefinition : BaseTextDefinition
    {
    }

    public abstract class TextElementDefinition
    {
        protected TextElementDefinition()
        {
        }
    }

}
