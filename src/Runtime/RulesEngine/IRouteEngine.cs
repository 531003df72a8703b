namespace PritaNor.Blaise.Runtime.RulesEngine
{
    using System.Collections.Generic;
    using PritaNor.Blaise.Data.Shared;
    using PritaNor.Blaise.Instrument.Settings;

    /// <summary>
    /// Routing Engine interface to be used by Component Factory.
    /// This interface provides the public functions of the Blaise routing engine.
    /// </summary>
    public interface IRouteEngine
    {
        /// <summary>
        /// Set the name of the datamodel. Ensure that the file exists and compiled.
        /// </summary>
        /// <param name="fileName"> The path of file to be added.</param>
        /// <exception cref="DataModelInstanceNameNullException">Thrown when the fileName is null. </exception>
        /// <exception cref="DataModelInstanceUnknownDatamodelException">Thrown when the Datamodel is not known in the mapping from Basf to DatamodelName.</exception>
        void SetDataModelName(string fileName);

        /// <summary>
        /// Interface to change a record being edited.
        /// </summary>
        IUpdateRecordEx UpdateRecord { get; }

        /// <summary>
        /// Gets or sets sessionID.
        /// Set an existing SessionID to be looked up.
        /// The SessionID contains the key-value of the case.
        /// </summary>
        string SessionID { get; set; }

        /// <summary>
        /// Gets or sets interview session mode of the engine and instrument.
        /// In CAPI, the mode can be adjusted for each session, while in the web application only internet mode is allowed
        /// </summary>
        SessionMode SessionMode { get; set; }

        /// <summary>Gets or sets parallel name.</summary>
        string ParallelName { get; set; }

        /// <summary>
        /// Gets or sets language name.
        /// Set the language of the instrument to use for the results.
        /// Must be set before the (start/end) session otherwise the language won't be correct.
        /// </summary>
        string LanguageName { get; set; }

        /// <summary>Gets or sets a value indicating whether the engine is in Cawi mode.</summary>
        bool IsCawi { get; set; }

        /// <summary>Gets or sets a value indicating whether the engine is in Cati mode.</summary>
        bool IsCati { get; set; }

        /// <summary>
        /// Gets field filter collection.
        /// Set field names to be removed from the route. Removed fields are returned as off-route fields.
        /// </summary>
        ICollection<string> FieldFilter { get; }

        /// <summary>
        /// Gets block field filter collection.
        /// Set block field items to be removed from the route.
        /// </summary>
        IRouteItemFilterCollection BlockFieldFilter { get; }

        /// <summary>
        /// Gets group filter collection.
        /// Set group names to be removed from the route. Removed groups are returned as off-route fields.
        /// </summary>
        IRouteItemFilterCollection GroupFilter { get; }

        /// <summary>
        /// Gets or sets active mode.
        /// Get the value for the mode that is currently active. (CAWI or CATI)
        /// </summary>
        string ActiveMode { get; set; }

        /// <summary>
        /// Get the first field to ask along the route. (Ignore the current field.)
        /// </summary>
        /// <returns>IRouteResult.</returns>
        IRouteResult FirstFieldOnRoute();

        /// <summary>
        /// Gets last field on route.
        /// </summary>
        /// <returns> The IRouteResult for the last field on route.</returns>
        IRouteResult LastFieldOnRoute();

        /// <summary>
        /// Gets the field following the specified field name along the route and takes account of the supplied field filter and group filter. 
        /// </summary>
        /// <param name="currentField">The current field.</param>
        /// <returns>The next field on route.</returns>
        /// <exception cref="ArgumentException">Thrown when the <paramref name="currentField"/> cannot be found
        /// in the data model.</exception>
        IRouteResult NextFieldOnRoute(string currentField);

        /// <summary>
        /// Gets the field preceding the specified field name along the route and takes account of the supplied field filter and group filter. 
        /// </summary>
        /// <param name="currentField">The current field.</param>
        /// <returns>The previous field on route.</returns>
        /// <exception cref="ArgumentException">Thrown when the <paramref name="currentField"/> cannot be found
        /// in the data model.</exception>
        IRouteResult PreviousFieldOnRoute(string currentField);

        /// <summary>
        /// Gets field.
        /// Find the next field to go to. In case the target field is off route; go to the closest preceding route field.
        /// </summary>
        /// <param name="targetField"> The target field.</param>
        /// <param name="currentField"> The current field.</param>
        /// <returns>The IRouteResult.</returns>
        IRouteResult GotoField(string targetField, string currentField);

        /// <summary>
        /// Gets suppress signal.
        /// Suppress check or warning (soft-check) with a specific signal.
        /// </summary>
        /// <param name="signal"> The signal.</param>
        /// <param name="currentField"> The current field.</param>
        /// <returns> The suppress signal.</returns>
        IRouteResult SuppressSignal(string signal, string currentField);

        /// <summary>
        /// Return a ValidatedRecord object with all fields and their properties, and all checks.
        /// Flag for including errors that fail (send DataFormat.DataAndAuxFields to the checks call)
        /// </summary>
        /// <param name="includeChecks">Checks will be added to the object.</param>
        /// <param name="dataFormat">Route status is added to the object.</param>
        /// <returns>Validated record.</returns>
        IValidatedRecord GetValidatedRecord(bool includeChecks, DataFormat dataFormat);

        /// <summary>
        /// Gets the value of the keyword inputfield defined in the InputInfo type of the instrument.
        /// This keyword has three special characteristics. 
        /// First the value cannot be an empty string (""). All other types can. 
        /// Second, the value is only accepted when it is the only non-empty keyword defined in the datamodel has been entered.
        /// Third, the value of the variable must be unique as defined by the (custom) check and is never empty. 
        /// Moreover, if a field with the pointer type VARLOOKUPDATA is defined in the instrument, 
        /// the active engine will start its lookup session from this field after the value of this keyword has been accepted by validation. 
        /// In short, the keyword is used to retrieve a previously entered case through a validation check.
        /// </summary>
        /// <param name="getSession">
        /// Flag for sending adapted version of getPrimaryKeyValue where it does not require to have a session being open.
        /// The KeyValue therefore can be retrieved without a session
        /// </param>
        /// <returns>
        /// The KeyValue.
        /// </returns>
        IKeyValueResult GetPrimaryKeyValue(bool getSession = true);

        /// <summary>
        /// Gets lookup record.
        /// </summary>
        /// <param name="fieldName"> The field name.</param>
        /// <returns> The IUpdateRecord.</returns>
        IUpdateRecord GetLookupRecord(string fieldName);

        /// <summary>
        /// Selects a specific record usually from a list returned by a lookup session.
        /// </summary>
        void SelectLookupRecord();

        /// <summary>
        /// Ends a session.
        /// </summary>
        void EndSession();

        /// <summary>
        /// Start a session.
        /// </summary>
        /// <param name="keyValues"> The key Values.</param>
        /// <returns> Whether or not the record was found.</returns>
        bool StartSession(IEnumerable<string> keyValues);

        /// <summary>
        /// Sets compressed data.
        /// </summary>
        /// <param name="data"> The data.</param>
        void SetCompressedData(byte[] data);

        /// <summary>
        /// Close the session.
        /// Due to the optimization in this function some times the threads et cetera are not really closed
        /// </summary>
        void CloseSession();

        /// <summary>
        /// Remove database file.
        /// </summary>
        void DeleteInstrumentSessions();

        /// <summary>
        /// Gets first group child.
        /// </summary>
        /// <param name="groupName"> The group name.</param>
        /// <param name="currentField"> The current field.</param>
        /// <returns> The IRouteResult.</returns>
        IRouteResult GotoFirstGroupChild(string groupName, string currentField);

        /// <summary>
        /// Gets first block field child.
        /// </summary>
        /// <param name="blockFieldName"> The group name.</param>
        /// <param name="currentField"> The current field.</param>
        /// <returns> The IRouteResult.</returns>
        IRouteResult GotoFirstBlockFieldChild(string blockFieldName, string currentField);

        /// <summary>
        /// Ends a session.
        /// 
        /// When the keepInCache flag is true the session will be closed,
        /// but will not be removed from the dictionary factory cache.
        /// </summary>
        /// <param name="keepInCache">
        /// Flag for keeping dictionary in cache.
        /// </param>
        void EndSession(bool keepInCache);

        /// <summary>
        /// Close the session.
        /// Due to the optimization in this function some times the threads et cetera are not really closed
        /// 
        /// When the keepInCache flag is true the session will be closed,
        /// but will not be removed from the dictionary factory cache.
        /// </summary>
        /// <param name="keepInCache">Flag for keeping dictionary in cache.</param>
        void CloseSession(bool keepInCache);

        /// <summary>
        /// Let the last field be the last route field, but what if the field is a required field.
        /// </summary>
        /// <param name="allowLeaveParallel">Flag for allowing to leave the parallels.</param>
        IRouteResult LastFieldOnRoute(bool allowLeaveParallel);

        /// <summary>
        /// Locks the PlusEngine while a parallel field is being checked
        /// </summary>
        object LockObject { get; }
    }
}
