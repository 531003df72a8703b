namespace PritaNor.Blaise.Runtime.RenderInformation.Shared
{
    using System.Collections;
    using System.Collections.Generic;

    using PritaNor.Blaise.Data.DataValues;
    using PritaNor.Blaise.Layout.RenderInformation;
    using PritaNor.Blaise.Meta.ValueTypes;
    using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
    using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
    using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
    using PritaNor.Blaise.Runtime.DataContract.Common.State;
    using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;

    /// <summary>
    /// The render information convert.
    /// </summary>
    public static class RenderInformationConvert
    {
        /// <summary>
        /// The shared implementation.
        /// </summary>
        private static RenderInformationConvertStaticImplementation _implementation;

        /// <summary>
        /// Gets or sets the shared implementation.
        /// </summary>
        /// <value>
        /// The shared implementation.
        /// </value>
        internal static RenderInformationConvertStaticImplementation Implementation
        {
            get
            {
                // Created lazily on first use; the check is not locked, so two threads racing here
                // may each build an instance and one is discarded.
                if (_implementation == null)
                {
                    _implementation = new RenderInformationConvertStaticImplementation();
                }

                return _implementation;
            }

            set
            {
                // Setting null is allowed: the next get builds a fresh default instance, which
                // restores the built-in behaviour after a replacement.
                _implementation = value;
            }
        }

        /// <summary>
        /// Updates the state of the layout model.
        /// </summary>
        /// <param name="source">
        /// Source.
        /// </param>
        /// <param name="target">
        /// Target.
        /// </param>
        public static void UpdateLayoutModelState(InterviewState source, LayoutModelState target)
        {
            // Every public method forwards to Implementation, so assigning a different
            // implementation changes the behaviour of all these conversions at once.
            Implementation.UpdateLayoutModelState(source, target);
        }

        /// <summary>
        /// Extracts the data field.
        /// </summary>
        /// <returns>
        /// The data field.
        /// </returns>
        /// <param name='baseField'>
        /// Base field.
        /// </param>
        /// <param name='errors'>
        /// Errors.
        /// </param>
        public static DataField ExtractDataField(BaseField baseField, IEnumerable<ErrorElement> errors)
        {
            return Implementation.ExtractDataField(baseField, errors);
        }

        /// <summary>
        /// Extracts the data field.
        /// </summary>
        /// <returns>
        /// The data field.
        /// </returns>
        /// <param name='baseField'>
        /// Base field.
        /// </param>
        /// <param name='errors'>
        /// Errors.
        /// </param>
        public static DataField ExtractDataField(IBaseField baseField, IEnumerable<ErrorElement2> errors)
        {
            // This overload takes the interface field and ErrorElement2 errors, as opposed to the
            // BaseField and ErrorElement pair above.
            return Implementation.ExtractDataField(baseField, errors);
        }
        
        /// <summary>
        /// Extracts the data value.
        /// </summary>
        /// <returns>
        /// The data value.
        /// </returns>
        /// <param name='baseField'>
        /// Base field.
        /// </param>
        public static IDataValue ExtractDataValue(BaseField baseField)
        {
            // The cast selects the IBaseField overload on the implementation, so both field forms
            // share one extraction path.
            return Implementation.ExtractDataValue((IBaseField)baseField);
        }

        /// <summary>
        /// Extracts the data value.
        /// </summary>
        /// <returns>
        /// The data value.
        /// </returns>
        /// <param name='answer'>
        /// Answer.
        /// </param>
        /// <param name='fieldType'>
        /// Field type.
        /// </param>
        public static IDataValue ExtractDataValue(BaseAnswerValue answer, FieldDefinitionType fieldType)
        {
            // This overload reads the answer according to a field definition type, and the one
            // below according to a data type.
            return Implementation.ExtractDataValue(answer, fieldType);
        }

        /// <summary>
        /// Extracts the data value.
        /// </summary>
        /// <returns>
        /// The data value.
        /// </returns>
        /// <param name='answer'>
        /// Answer.
        /// </param>
        /// <param name='dataType'>
        /// Data type.
        /// </param>
        public static IDataValue ExtractDataValue(BaseAnswerValue answer, DataType dataType)
        {
            return Implementation.ExtractDataValue(answer, dataType);
        }

        /// <summary>
        /// Maps the data-contract edit mode onto the shared edit mode that the layout reads.
        /// </summary>
        public static PritaNor.Blaise.Data.Shared.EditMode Convert(PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition.EditMode value)
        {
            return Implementation.Convert(value);
        }

        /// <summary>
        /// Maps the engine's lookup settings onto the shared lookup information type.
        /// </summary>
        public static PritaNor.Blaise.Data.Shared.ILookupInformation Convert(PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.ILookupInformation value)
        {
            return Implementation.Convert(value);
        }
    }
}
