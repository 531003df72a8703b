namespace PritaNor.Blaise.Layout.Expressions
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml.Serialization;
    using PritaNor.Blaise.Layout.Shared;

    /// <summary>
    ///   The expression collection.
    /// </summary>
    public class ExpressionCollection : List<Expression>
    {
        #region Public Methods

        /// <summary>
        /// The copy to.
        /// </summary>
        /// <param name="target">
        /// The target. 
        /// </param>
        public void CopyTo(ExpressionCollection target)
        {
            if (target == null)
            {
                // The target is cleared before copying, so its old items are lost.
                throw new ArgumentNullException("target");
            }

            target.Clear();
            foreach (var t in this)
            {
                // Null items are kept as null, so the copy has the same count and positions.
                var item = t != null ? t.Clone() as Expression : null;
                target.Add(item);
            }
        }

        #endregion

        /// <summary>
        /// The add string.
        /// </summary>
        /// <param name="builder">
        /// The builder. 
        /// </param>
        internal void AddString(StringBuilder builder)
        {
            builder.Append('(');
            // The flag is true once an item has been written and a separator is needed before the
            // next one; example: two items print "(a, b)".
            var first = false;
            foreach (var item in this)
            {
                if (first)
                {
                    builder.Append(", ");
                }

                if (item != null)
                {
                    item.AddString(builder, ExpressionPosition.Unspecified, 0);
                }
                else
                {
                    // A null argument prints as "???", so an empty collection prints "()".
                    builder.Append("???");
                }

                first = true;
            }

            builder.Append(')');
        }

        /// <summary>
        /// The to string.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/> . 
        /// </returns>
        public override string ToString()
        {
            var str = new StringBuilder();
            this.AddString(str);
            return str.ToString();
        }

        /// <summary>
        /// The has variable.
        /// </summary>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public bool HasVariable(string name)
        {
            foreach (var item in this)
            {
                if (item != null && item.HasVariable(name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The get variable reference count.
        /// </summary>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <returns>
        /// The <see cref="int"/>. 
        /// </returns>
        public int GetVariableReferenceCount(string name)
        {
            // Null items add nothing to the count.
            var result = 0;
            foreach (var item in this)
            {
                if (item != null)
                {
                    result += item.GetVariableReferenceCount(name);
                }
            }

            return result;
        }

        /// <summary>
        /// The get variable references.
        /// </summary>
        /// <param name="resourceSetName">
        /// The resource set name. 
        /// </param>
        /// <param name="resourceElementType">
        /// The resource element type. 
        /// </param>
        /// <param name="resourceElementSubType">
        /// The resource element sub type. 
        /// </param>
        /// <param name="resourceElementName">
        /// The resource element name. 
        /// </param>
        /// <param name="controlName">
        /// The control name. 
        /// </param>
        /// <param name="propertyName">
        /// The property name. 
        /// </param>
        /// <param name="eventName">
        /// The event name. 
        /// </param>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <param name="result">
        /// The result. 
        /// </param>
        public void GetVariableReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, string name, List<ResourceReference> result)
        {
            foreach (var item in this)
            {
                if (item != null)
                {
                    item.GetVariableReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, result);
                }
            }
        }

        /// <summary>
        /// The rename variable.
        /// </summary>
        /// <param name="oldName">
        /// The old name. 
        /// </param>
        /// <param name="newName">
        /// The new name. 
        /// </param>
        public void RenameVariable(string oldName, string newName)
        {
            foreach (var item in this)
            {
                if (item != null)
                {
                    item.RenameVariable(oldName, newName);
                }
            }
        }

        /// <summary>
        /// The add variable names.
        /// </summary>
        /// <param name="names">
        /// The names. 
        /// </param>
        internal void AddVariableNames(List<string> names)
        {
            foreach (var item in this)
            {
                if (item != null)
                {
                    item.AddVariableNames(names);
                }
            }
        }

        /// <summary>
        /// The has function declaration.
        /// </summary>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public bool HasFunctionDeclaration(string name)
        {
            foreach (var item in this)
            {
                if (item != null && item.HasFunctionDeclaration(name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The get function declaration reference count.
        /// </summary>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <returns>
        /// The <see cref="int"/>. 
        /// </returns>
        public int GetFunctionDeclarationReferenceCount(string name)
        {
            var result = 0;
            foreach (var item in this)
            {
                if (item != null)
                {
                    result += item.GetFunctionDeclarationReferenceCount(name);
                }
            }

            return result;
        }

        /// <summary>
        /// The get function declaration references.
        /// </summary>
        /// <param name="resourceSetName">
        /// The resource set name. 
        /// </param>
        /// <param name="resourceElementType">
        /// The resource element type. 
        /// </param>
        /// <param name="resourceElementSubType">
        /// The resource element sub type. 
        /// </param>
        /// <param name="resourceElementName">
        /// The resource element name. 
        /// </param>
        /// <param name="controlName">
        /// The control name. 
        /// </param>
        /// <param name="propertyName">
        /// The property name. 
        /// </param>
        /// <param name="eventName">
        /// The event name. 
        /// </param>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <param name="result">
        /// The result. 
        /// </param>
        public void GetFunctionDeclarationReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, string name, List<ResourceReference> result)
        {
            foreach (var item in this)
            {
                if (item != null)
                {
                    item.GetFunctionDeclarationReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, result);
                }
            }
        }

        /// <summary>
        /// The rename function declaration.
        /// </summary>
        /// <param name="oldName">
        /// The old name. 
        /// </param>
        /// <param name="newName">
        /// The new name. 
        /// </param>
        public void RenameFunctionDeclaration(string oldName, string newName)
        {
            foreach (var item in this)
            {
                if (item != null)
                {
                    item.RenameFunctionDeclaration(oldName, newName);
                }
            }
        }
    }
}
