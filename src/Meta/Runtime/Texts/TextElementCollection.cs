/*
 * Flattens an older model text expression into a list of text elements. Constant parts become
 * ConstantTextElement items and name references become VariableTextElement fills. Init recurses
 * through the arguments of applied functions, and a TORICHTEXT call marks every fill beneath it as
 * rich text. Because AddConst merges constants, no two constant elements stand next to each other.
 * GetConstantText is also what SimpleTextCollection uses to judge whether a text is constant.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
	using System;
	using System.Collections.Generic;
	using System.Xml;

	using PritaNor.Blaise.Meta.Model;
    using ModelExpressionStructure = PritaNor.Blaise.Meta.Model.ExpressionStructure;

    /// <summary>
    /// List of text-elements that together can be displayed as a function //sort of, but different
    /// </summary>
	internal class TextElementCollection : SerializableMetaEntityScopeCollection<TextElement, ITextElement>, ITextElementCollection
	{
		internal TextElementCollection()
		{
		}

		/// <summary>
		/// An empty text is dropped unless the list is still empty, and a constant after a constant
		/// is appended to it. For example, "Age: ", a fill, "" and " years" give ["Age: ", fill, "
		/// years"].
		/// </summary>
		private void AddConst(string text)
		{
            if ((Count == 0) || (!string.IsNullOrEmpty(text)))
            {
                if ((Count == 0) || (this[Count - 1].Structure == TextElementStructure.Variable))
                {
                    Add(new ConstantTextElement { MetaEntity = MetaEntity, ObjectScope = ObjectScope, Text = text });
                }
                else
                {
                    ((ConstantTextElement)this[Count - 1]).Text += text;
                }
            }
		}
    
        /// <summary>
        /// Returns the literal of a Constant expression. It does the same for a Name, SimpleName or
        /// Error expression of kind Constant whose definition is a constant definition holding a
        /// constant expression. Every other case returns null, and null is how callers tell a
        /// non-constant text apart; an empty string still counts as constant.
        /// </summary>
        internal static string GetConstantText(IExpression oldExpression)
        {
            switch (oldExpression.ExpressionStructure)
            {
                case ModelExpressionStructure.Constant:
                    return ((IConstantExpression)oldExpression).Text;
                case ModelExpressionStructure.Name:
                case ModelExpressionStructure.SimpleName:
                case ModelExpressionStructure.Error:
                    INameExpression nameExpression = oldExpression as INameExpression;

                    IConstantExpression constantExpression = null;
                    if (nameExpression.Kind == NameKind.Constant)
                    {
                        IAtomicNameExpression ane = nameExpression as IAtomicNameExpression;

                        if (ane != null)
                        {
                            IConstantDefinition constantDefinition = ane.Definition as IConstantDefinition;

                            if (constantDefinition != null)
                            {
                                constantExpression = constantDefinition.Expression as IConstantExpression;
                            }
                        }
                    }
                    if (constantExpression != null)
                    {
                        return constantExpression.Text;
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// Constant text, including the names of constants, goes through AddConst. Fills and
        /// applied functions are handled below, and any other structure throws ArgumentException.
        /// </summary>
        internal void Init(IExpression oldExpression, bool isRichText=false)
        {
            string constantText = GetConstantText(oldExpression);
            if(constantText != null)
            {
                AddConst(constantText);
            }
            else
            {
                switch (oldExpression.ExpressionStructure)
                {
                    case ModelExpressionStructure.Name:
                    case ModelExpressionStructure.SimpleName:
                    case ModelExpressionStructure.Error:
                        VariableTextElement v = new VariableTextElement()
                        {
                            MetaEntity = MetaEntity,
                            ObjectScope = ObjectScope,
                            IsRichText = isRichText
                        };
                        // The new element already has its MetaEntity and ObjectScope from the
                        // initializer, and its Init needs them to convert the name.
                        v.Init(oldExpression as INameExpression);
                        Add(v);
                        break;
                    case ModelExpressionStructure.AppliedFunction:
                        IAppliedFunctionExpression appliedFunction = oldExpression as IAppliedFunctionExpression;
                        IExpressionCollection arguments = (oldExpression as IAppliedFunctionExpression).Arguments;
                        if (arguments != null && appliedFunction.FunctionName != null)
                        { 
                            // Arguments are added in order. isRichText is passed down, so once a
                            // TORICHTEXT call is seen, matched case-insensitively, every fill
                            // inside it at any depth is rich text.
                            Init(arguments, isRichText || string.Equals(appliedFunction.FunctionName.Name, "TORICHTEXT", StringComparison.OrdinalIgnoreCase));
                        }
                        else
                        {
                            throw new ArgumentException("Arguments of text with fills not assigned");
                        }
                        break;
                    default:
                        throw new ArgumentException("Unexpected expression structure of text expression");
                }
            }
        }

        /// <summary>
        /// Items are appended in order, so a constant argument following a constant merges into the
        /// previous element.
        /// </summary>
        internal void Init(IExpressionCollection items, bool isRichtext)
        {
            foreach (IExpression item in items)
            {
                Init(item, isRichtext);
            }
        }

        protected override TextElement GetNextItem(XmlReader reader)
        {
            return TextElement.TextElementAhead(reader);
        }
        protected override string XmlStartElementName
        {
            get { return "TextElementCollection"; }
        }

        #region ITextElementCollection Members

        int ITextElementCollection.Count
        {
            get { return base.Count; }
        }

        ITextElement ITextElementCollection.this[int index]
        {
            get { return base[index]; }
        }

        #endregion
    }
}
