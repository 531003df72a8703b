#region Imported Types

using System;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;
#endregion

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <publicRef>
    /// <title>Class SpecialAnswerExpression</title>
    /// <description>Contains one special answer expression, like ".R", "NONE".</description>
    /// <inheritance>Object, Expression</inheritance>
    /// <hierarchy>Data Structure/Expression</hierarchy>
    /// </publicRef>
    public class SpecialAnswerExpression : Expression, IConvertToCoreDataValue
    {
        /// <summary>
        /// Holds the special answer text as given, for example ".R" or "NONE".
        /// </summary>
        private string _specialAnswer;

        /// <summary>
        /// Stores the text without checking it.
        /// </summary>
        public SpecialAnswerExpression(string specialAnswer)
        {
            this._specialAnswer = specialAnswer;
        }

        /// <publicRef>
        /// <title>ExpressionKind Property</title>
        /// <description> Specifies the relevant expression's structure kind (ExpressionKind.SpecialAnswer).</description>
        /// </publicRef>
        public override ExpressionKind ExpressionKind
        {
            get
            {
                return ExpressionKind.SpecialAnswer;
            }
        }

        /// <publicRef>
        /// <title>SpecialAnswer Property</title>
        /// <description> Get the special answer.</description>
        /// </publicRef>
        public string SpecialAnswer
        {
            get
            {
                return this._specialAnswer;
            }
        }

        /// <publicRef>
        /// <title>ToCoreDataValue method</title>
        /// <description>Converts a passed SpecialAnswerExpression to a DataValue.</description>
        /// <returnvalue>IDataValue, in this case special answer value</returnvalue>
        /// </publicRef>
        public ICoreDataValue ToCoreDataValue()
        {
            // The factory turns the text into a special answer data value.
            return ValueFactory.CreateSpecialAnswerValue(this.SpecialAnswer);
        }
    }
}
