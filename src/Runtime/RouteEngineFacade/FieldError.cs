/*
 * Presents one routing error on a validated field as a rules-engine field error. The routing error
 * kind is mapped to a rules-engine kind. Only check errors give access to the failed check, and
 * the check level, error ident, check name and involved fields are taken from that check. Other
 * errors report no check data and list the validated field itself as their single involved field.
 */
using System;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Runtime.RulesEngine;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    internal class FieldError : IFieldError
    {
        private Routing.IFieldError _error;
        private ValidatedField _field;
        private InvolvedFieldCollection _involvedFields;

        internal FieldError(Routing.IFieldError error, ValidatedField field)
        {
            _error = error;
            _field = field;
        }

        #region IFieldError Members
            
        public ErrorKind Kind
        {
            get
            {
                // FailedCheck maps to Check and OutOfRange to RangeCheck; every other routing kind
                // maps to Route.
                switch (_error.Kind)
                {
                    case Runtime.Routing.ErrorKind.FailedCheck:
                        return RulesEngine.ErrorKind.Check;
                    case Runtime.Routing.ErrorKind.OutOfRange:
                        return RulesEngine.ErrorKind.RangeCheck;
                    default:
                        return RulesEngine.ErrorKind.Route;
                }
            }
        }

        internal IBaseCheck FailedCheck
        {
            get
            {
                // Only a Check-kind error carries a failed check; for RangeCheck and Route errors
                // this returns null.
                if (Kind == ErrorKind.Check)
                {
                    return (_error as Routing.IFailedCheckError).FailedCheck;
                }

                return null;
            }
        }

        public CheckLevel CheckLevel
        {
            get
            {
                // A hard check (CheckKind.Check) gives Hard and a signal gives Soft. Non-check
                // errors, a missing check value or any other check kind give None.
                if (Kind == ErrorKind.Check)
                {
                    PritaNor.Blaise.Data.Shared.ICheckValue checkValue = FailedCheck.Value;
                    if (checkValue != null)
                    {
                        switch (checkValue.Kind)
                        {
                            case PritaNor.Blaise.Data.Shared.CheckKind.Check:
                                return CheckLevel.Hard;
                            case PritaNor.Blaise.Data.Shared.CheckKind.Signal:
                                return CheckLevel.Soft;
                        }
                    }
                }
                return CheckLevel.None;
            }
        }

        public String ErrorIdent
        {
            get
            {
                if (FailedCheck != null)
                {
                    return FailedCheck.ErrorIdent;
                }
                
                // Returns an empty string, not null, when the error has no failed check.
                return string.Empty;
            }
        }

        public string Text
        {
            get
            {
                // Error text is not supplied by this wrapper, so reading Text throws
                // NotSupportedException.
                throw new NotSupportedException();
            }
        }

        public IInvolvedFieldsCollection InvolvedFields
        {
            get
            {
                // Built on the first read and cached, so later reads return the same collection.
                if (_involvedFields == null)
                {
                    switch (Kind)
                    {
                        case ErrorKind.Check:
                            _involvedFields = new InvolvedFieldCollection(FailedCheck.InvolvedFields);
                            break;
                        default:
                            // Non-check errors have no involved-field list of their own, so the
                            // validated field stands as the one involved field.
                            _involvedFields = new InvolvedFieldCollection(_field.Field);
                            break;
                    }
                }
                return _involvedFields;
            }
        }

        public string CheckName
        {
            get
            {
                if (FailedCheck != null)
                {
                    return FailedCheck.FullName;
                }
                
                return string.Empty;
            }

        }

        #endregion;
    }
}
