/*
 * Answers classification child and ancestor lookups by calling a new in-process
 * ClassificationService for each request and reporting the outcome through
 * NotifyClassificationResponseCompleted. With _async set, the lookup runs on a task and the
 * notification comes from that task's continuation. Otherwise the lookup runs inline, any
 * exception is caught, and the notification fires before the method returns. No tokens are passed
 * to the base.
 */
using System;
using PritaNor.Blaise.Runtime.Classification.ServiceContract;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Runtime.DataContract.Classification;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using System.Threading.Tasks;

namespace PritaNor.Blaise.Runtime.ClientLogicDirect
{
    public class ClassificationLogicDirect : ClassificationLogic
    {
        private readonly bool _async;

        public ClassificationLogicDirect(IServerDefinition endpoint, bool async)
            : base(endpoint, null)
        {
            _async = async;
        }

        internal Classification.IServiceContract.IClassificationService CreateProxy()
        {
            // A new service instance is created on every call, so no instance is shared between
            // requests.
            return new ClassificationService();
        }

        public override void GetChildItemsAsync(ClassificationState state, string code, string typeName, string libraryName, object userState)
        {
            if (_async)
            {
                // The task is created cold, so the continuation is attached before Start runs the
                // lookup.
                Task<ClassificationItem[]> task = new Task<ClassificationItem[]>(
                    () => CreateProxy().GetChildItems(state, typeName, code, libraryName));

                // The continuation runs on success, fault or cancellation. Result is read only
                // when the task neither faulted nor was cancelled, because reading it in those
                // cases would rethrow. The error passed on is the task's AggregateException, not
                // the inner exception.
                task.ContinueWith(
                    antecedent => NotifyClassificationResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled, antecedent.IsFaulted || antecedent.IsCanceled ? null : antecedent.Result, userState)
                );

                task.Start();
            }
            else
            {
                ClassificationItem[] result = null;
                Exception error = null;
                // Exceptions are captured instead of thrown, so the caller always gets a
                // notification, with a null result on error and cancelled always false.
                try
                {
                    result = CreateProxy().GetChildItems(state, typeName, code, libraryName);
                }
                catch (Exception e)
                {
                    error = e;
                }

                NotifyClassificationResponseCompleted(this, error, false, result, userState);
            }
        }

        public override void GetAncestorItemsAsync(ClassificationState state, string code, string typeName, string libraryName, object userState)
        {
            if (_async)
            {
                Task<ClassificationItem[]> task = new Task<ClassificationItem[]>(
                    () => CreateProxy().GetAncestorItems(state, typeName, code, libraryName));

                // The same completion rules as the child lookup apply: a null result on fault or
                // cancellation, and the AggregateException as the error.
                task.ContinueWith(
                    antecedent => NotifyClassificationResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled, antecedent.IsFaulted || antecedent.IsCanceled ? null : antecedent.Result, userState)
                );

                task.Start();
            }
            else
            {
                ClassificationItem[] result = null;
                Exception error = null;
                try
                {
                    result = CreateProxy().GetAncestorItems(state, typeName, code, libraryName);
                }
                catch (Exception e)
                {
                    error = e;
                }

                NotifyClassificationResponseCompleted(this, error, false, result, userState);
            }
        }

    }
}
