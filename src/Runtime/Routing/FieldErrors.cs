using System.Collections.Generic;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Instrument.Settings;

namespace PritaNor.Blaise.Runtime.Routing
{
	/// <summary>
	/// An error caused by a failed check
	/// </summary>
    internal class FailedCheckError : FieldError, IFailedCheckError
    {
        /// <summary>
        /// Holds the failed check's Check, which can be null. FailedCheckCollection.Add only
        /// creates this error after IsError has confirmed the check has a value.
        /// </summary>
        private IBaseCheck _failedCheck;

        /// <summary>
        /// Creates a new check error
        /// </summary>
        /// <param name="failedCheck">The failedCheck</param>
        protected internal FailedCheckError(IBaseCheck failedCheck)
        {
            _failedCheck = failedCheck;
        }

        /// <summary>
        /// The kind of error
        /// </summary>
        public override ErrorKind Kind
        {
            get { return ErrorKind.FailedCheck; }
        }

        /// <summary>
        /// The failed check if case of <see cref="FieldError.Kind"/> is equal to ErrorKind.FailedCheck
        /// </summary>
        public IBaseCheck FailedCheck
        {
            get { return _failedCheck; }
        }

    }

	/// <summary>
	/// Base class of the errors of a field
	/// </summary>
    internal abstract class FieldError : IFieldError
    {
		/// <summary>
		/// The kind of error
		/// </summary>
        public abstract ErrorKind Kind
        {
            get;
        }

        /// <summary>
        /// Initializes a field error
        /// </summary>
        protected internal FieldError()
        {
        }
    }

	/// <summary>
	/// A collection of error objects
	/// </summary>
    internal class FieldErrorCollection : InterfaceCollection<FieldError, IFieldError>, IFieldErrorCollection
    {
		/// <summary>
		/// Initializes an empty instance of <see cref="FieldErrorCollection"/>
		/// </summary>
        internal FieldErrorCollection()
            :base(new List<FieldError>())
        {}


        /// <summary>
        ///  Determines whether the failed check object will be reported as an error at route specific level 
        ///  (assumining that this object is a failed check)
        /// </summary>
        /// <param name="item">A check (or assignment) that failed</param>
        /// <param name="settings">The route status related settings</param>
        /// <returns>true in case the failed check will be reported as an error otherwise false</returns>
        internal static bool IsError(IFailedCheck item, IRouteSettings settings)
        {
            // Under any setting other than OperationChanges, every failed check that has a value
            // counts as an error.
            ErrorsReachabilityInfluence errorsReachabilityInfluence = settings.ErrorsReachabilityInfluence;
            // OperationChanges are recalculated and if there are no more errors no error statuses will be reported
            if(errorsReachabilityInfluence == ErrorsReachabilityInfluence.MustBeSolvedImmediately)
            {
                // One involved field with its own route or range error suppresses the whole check,
                // so a field's own error is reported instead of the checks that depend on it.
                foreach (IInvolvedField arc in item.Check.InvolvedFields)
                {
                    // never return errors when the fields with errors are following a non-error answer route
                    if (((RouteDataField)arc.Field).HasDirectError(true))
                    {
						// the check includes a direct answer
                        return false;
                    }
                    else if(settings.ActiveParallelKind == ParallelKind.PrimaryKey && !arc.Field.IsPrimaryKeyField)
                    {
                        // When the primary parallel is active, a check is reported only if every
                        // involved field is a primary key field.
                        return false;
                    }
                }
            }
            // A check with no value is never an error. This also makes the .Value access in Add
            // safe to use.
            return item.Check.Value != null;
        }

		/// <summary>
		/// Adds items
		/// </summary>
		/// <param name="failedChecks">The collection of checks that failed</param>
		/// <param name="settings">The settings with regard to determining route information</param>
        internal void Add(IFailedCheckCollection failedChecks, IRouteSettings settings)
        {
            int assignmentCount = 0;
            foreach (IFailedCheck item in failedChecks)
            {
                if (IsError(item, settings))
                {
                    FailedCheckError fieldError = new FailedCheckError(item.Check);
                    // Assignments are inserted at assignmentCount, so they come first and keep
                    // their original order. For example, failed items A1, C1, A2 give A1, A2, C1.
                    if (item.Check.Value.Kind == CheckKind.Check) // make sure assignments appear first
                    {
                        this.Insert(assignmentCount, fieldError);
                        assignmentCount++;
                    }
                    else
                    {
                        this.Add(fieldError);
                    }
                }
            }
        }

		/// <summary>
		/// Returns the number of errors
		/// </summary>
		/// <param name="failedChecks">The collection of checks that failed</param>
		/// <param name="settings">The settings with regard to determining route information</param>
		/// <returns>The number of errors</returns>
        internal static int GetErrorCount(IFailedCheckCollection failedChecks, IRouteSettings settings)
        {
            int result = 0;
            foreach(IFailedCheck item in failedChecks)
            {
                if(IsError(item, settings))
                {
                    result++;
                }
            }
            return result;
        }
    }

	/// <summary>
	/// An error caused by a value that is out of range
	/// </summary>
    internal class OutOfRangeError : FieldError, IOutOfRangeError
    {
        private ICoreDataValue _outOfRangeValue;
        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="outOfRangeValue">The value that is out of range</param>
        protected internal OutOfRangeError(ICoreDataValue outOfRangeValue)
        {
            _outOfRangeValue = outOfRangeValue;
        }

		/// <summary>
		/// The kind of error
		/// </summary>
        public override ErrorKind Kind
        {
            get { return ErrorKind.OutOfRange; }
        }

		/// <summary>
		/// The value resulting in this error
		/// </summary>
        public ICoreDataValue OutOfRangeValue
        {
            get { return _outOfRangeValue; }
        }

    }



	/// <summary>
	/// An error in the route
	/// </summary>
    internal class RouteError : FieldError, IRouteError
    {
        private RouteErrorCause _cause;

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="cause">The cause of the error</param>
        protected internal RouteError(RouteErrorCause cause)
        {
            _cause = cause;
        }

		/// <summary>
		/// The kind of error
		/// </summary>
        public override ErrorKind Kind
        {
            get { return ErrorKind.Route; }
        }

		/// <summary>
		/// The cause of the error
		/// </summary>
        public RouteErrorCause Cause
        {
            get { return _cause; }
        }

    }
}
