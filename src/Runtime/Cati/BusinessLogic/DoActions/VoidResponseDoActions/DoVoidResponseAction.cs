/*
 * Abstract base for actions whose response is a VoidResponse. It adds a helper that formats the
 * action's primary key text the way the main data model's primary key definition requires.
 * Subclasses use the result both to find daybatch entries and to report the key in events.
 */
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Cati;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.VoidResponseDoActions
{
    #region Action

    internal abstract class DoVoidResponseAction<T> 
        : DoResponseAction<T, VoidResponse> where T : IVoidResponseAction
    {
        protected DoVoidResponseAction(T action) : base(action)
        { }

        protected DoVoidResponseAction()
        { }

        #region ExecuteAction

        /// <summary>
        /// Gets the key value for the case as string, formatted into the underlying datatype
        /// </summary>
        /// <returns></returns>
        protected virtual string GetFormattedPrimaryKey()
        {
            // Actions that do not expose a primary key get an empty string, which callers such as
            // DoSetFormStatusAction treat as failure.
            var hasPrimaryKeyAction = Action as IHasGetPrimaryKeyValue;
            if (hasPrimaryKeyAction != null)
            {
                string primaryKeyValue = hasPrimaryKeyAction.GetPrimaryKeyValue();
                string formattedValue = primaryKeyValue;
                hasPrimaryKeyAction.GetPrimaryKeyValue().Split(';');

                // Without a data model the raw key text is returned unformatted.
                if (MainDataModel != null)
                {
                    foreach (IKeyDefinition keyDefinition in MainDataModel.Keys)
                    {
                        // Each primary key definition reformats the original raw value, so if
                        // several are marked Primary the last one wins.
                        if (keyDefinition.Kind == KeyKind.Primary)
                        {
                            formattedValue = DataConvert.GetFormattedKeyValue(primaryKeyValue, keyDefinition);
                        }
                    }
                }
                return formattedValue;
            }
            return string.Empty;
        }

        #endregion
    }

    #endregion
}
