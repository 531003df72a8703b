/*
 * Represents one permitted special answer of a data field, together with the texts shown for it by
 * role. The constructor checks that the answer name is among the field's special answers, ignoring
 * case. Text reads and writes the "SpecialAnswer" role and falls back to a text-key placeholder
 * built from the answer name. IsSelected compares the field's current value with this answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    public class SpecialAnswer : IDataObject, IText
    {
        private string _answerName;
        private Dictionary<string, string> _roleTexts;
        private DataField _field;

        public SpecialAnswer(string answerName, DataField field)
        {
            if (field == null)
            {
                throw new ArgumentNullException("field");
            }
            // The name is validated only here; the internal setters for Field and AnswerName skip
            // this check.
            if (!field.SpecialAnswers.Contains(answerName, StringComparer.OrdinalIgnoreCase))
            {
                throw new ArgumentException(string.Format("{0} is not an allowed special answer of {1}", answerName, field.Name));
            }
            _answerName = answerName;
            _field = field;
            _roleTexts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        [DisallowInExpressionAttribute()]
        public DataKind Kind
        {
            get
            {
                return DataKind.SpecialAnswer;
            }
        }

        public DataField Field
        {
            get
            {
                return _field;
            }
            internal set
            {
                _field = value;
            }
        }

        public string AnswerName
        {
            get
            {
                return _answerName;
            }
            internal set
            {
                _answerName = value;
            }
        }

        public string Text
        {
            get
            {
                if (RoleTexts.ContainsKey("SpecialAnswer"))
                {
                    return GetRoleText("SpecialAnswer");
                }
                // With no role text set, an AnswerName of "Refusal" gives "<text key=txtRefusal>".
                return "<text key=txt" + AnswerName + ">";
            }
            set
            {
                // A null value is ignored, while an empty string is stored as the role text.
                if (value != null)
                {
                    _roleTexts["SpecialAnswer"] = value;
                }
            }
        }

        [DisallowInExpressionAttribute()]
        public System.Collections.Generic.Dictionary<string, string> RoleTexts
        {
            get
            {
                return _roleTexts;
            }
        }

        [AllowInExpression()]
        public string GetRoleText(string role)
        {
            if (!String.IsNullOrEmpty(role) && RoleTexts.ContainsKey(role))
            {
                return RoleTexts[role];
            }

            return string.Empty;
        }

        [AllowInExpression()]
        public bool RoleTextExists(string role)
        {
            return !String.IsNullOrEmpty(role) && RoleTexts.ContainsKey(role);
        }

        public bool IsSelected
        {
            get
            {
                // All three must hold: a field is set, its status is a special answer, and the
                // stored special answer equals this name, ignoring case.
                return this.Field != null &&
                    this.Field.AnswerStatus == AnswerStatus.SpecialAnswer &&
                    StringComparer.OrdinalIgnoreCase.Equals(this.Field.DataValue.SpecialAnswer, this.AnswerName);
            }
        }

    }
}
