/*
 * Builds a grid of field metadata and text values for a set of data records, driven by a CATI
 * specification. GetFieldData is the public entry point. It takes the caller's field names, or
 * gathers them from the specification's field selection plus, on request, the select fields, the
 * sort fields and the management block fields. It then builds one CatiFieldMeta per name and, for
 * each record, one row of values in that same column order. Metadata lookup tries the field
 * selection list, then the select fields, then the sort fields, and falls back to a plain entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using Convert = PritaNor.Blaise.Data.DataValues.Convert;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.Enums;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using SurveyTreatment = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.SurveyTreatment;
using ICatiSpecification = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.ICatiSpecification;
using FieldSelectionItem = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.FieldSelectionItem;
using SelectField = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.SelectField;
using SortField = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.SortField;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
    public class CatiFieldDataHelper
    {
        private ICatiSpecification Specification { get; set; }
        /// <summary>
        /// Guid.Empty means "not resolved yet". If no questionnaire treatment exists, the field
        /// stays empty and the lookup runs again on the next read.
        /// </summary>
        private Guid _instrumentId = Guid.Empty;

        public CatiFieldDataHelper(ICatiSpecification spec)
        {
            Specification = spec;
        }

        /// <summary>
        /// Resolves the instrument id lazily from the first survey treatment whose Treatment is
        /// Questionnaire. Returns Guid.Empty when Specification is null or no such treatment
        /// exists.
        /// </summary>
        private Guid InstrumentId
        {
            get
            {
                if (_instrumentId == Guid.Empty && Specification != null)
                {
                    SurveyTreatment surveyTreatment =
                        Specification.SurveyTreatments.Where(x => x.Treatment == Treatment.Questionnaire)
                            .FirstOrDefault();

                    if (surveyTreatment != null)
                    {
                        _instrumentId = surveyTreatment.InstrumentId;
                    }
                }

                return _instrumentId;
            }
        }

        /// <summary>
        /// Get a list of all (mandatory) field names. 
        /// </summary>
        private List<string> GetAllFieldNames(bool includeSelect = false, bool includeSort = false, bool includeCatiMana = false, IDataRecord dataRecord = null)
        {
            // Names are appended in a fixed order: field selection, select, sort, then management
            // fields. Duplicates are not removed, so a name in two lists appears twice.
            // Specification and its FieldSelection must be non-null here, because FieldSelection
            // is enumerated without a check.
            List<string> fieldNames = new List<string>();

            // Add Field name
            foreach (FieldSelectionItem fieldSelectionItem in Specification.FieldSelection)
            {
                fieldNames.Add(fieldSelectionItem.Name);
            }

            // Add field names of select expressions
            if (includeSelect && Specification.SelectFieldsCollection is { Fields: not null })
            {
                foreach (SelectField selectField in Specification.SelectFieldsCollection.Fields)
                {
                    fieldNames.Add(selectField.Name);
                }
            }

            // Add field names of sort expressions
            if (includeSort && Specification.SortFieldsCollection is { Fields: not null })
            {
                foreach (SortField sortField in Specification.SortFieldsCollection.Fields)
                {
                    fieldNames.Add(sortField.Name);
                }
            }

            // Add Control field names
            if (includeCatiMana)
            {
                // Add management block fields
                foreach (string blockField in AppMana.AppManaFields)
                {
                    fieldNames.Add(blockField);
                }

                // Single fields
                CallMana callMana = new CallMana(dataRecord);
                // The name lists are static, but the array sizes come from the CallMana and
                // SliceMana instances built from dataRecord. The expanded names therefore depend
                // on the record passed in.
                foreach (string blockField in CallMana.CallManaSingleFields)
                {
                    fieldNames.Add(blockField);
                }

                // Array fields
                foreach (string blockField in CallMana.CallManaArrayFields)
                {
                    // Indices run from 1 up to the array size inclusive. For example, a size of 3
                    // with two reg field names A and B yields six names per array field:
                    // Field[1].A, Field[1].B, Field[2].A and so on up to Field[3].B.
                    for (int i = 1; i <= callMana.CallManaRegsCallsArraySize; i++)
                    {
                        foreach (string name in Call.CallRegFieldNames)
                        {
                            fieldNames.Add($"{blockField}[{i}].{name}");
                        }
                    }
                }

                // Single fields
                SliceMana sliceMana = new SliceMana(dataRecord);
                foreach (string blockField in SliceMana.SliceManaSingleFields)
                {
                    fieldNames.Add(blockField);
                }

                // Array fields
                foreach (string blockField in SliceMana.SliceManaArrayFields)
                {
                    // Same expansion as the call array, but it uses the slice array size and the
                    // DialData field names.
                    for (int i = 1; i <= sliceMana.SliceManaRegsCallsArraySize; i++)
                    {
                        foreach (string name in DialData.DialDataFieldNames)
                        {
                            fieldNames.Add($"{blockField}[{i}].{name}");
                        }
                    }
                }
            }

            // Neither a null nor an empty list is returned. With no flags set, the result holds
            // only the field selection names.
            return fieldNames;
        }

        /// <summary>
        /// Get FieldSelectionItem of given field. 
        /// </summary>
        /// <param name="fieldName">Field/Variable name</param>
        /// <returns>FieldSelectionItem</returns>
        private FieldSelectionItem GetFieldSelectionItem(string fieldName)
        {
            // Find field
            if (Specification is { FieldSelection: not null })
            {
                // Matching ignores case and returns the first hit, so the caller gets the
                // specification's own item even when the casing differs. Returns null when nothing
                // matches.
                return
                    Specification
                    .FieldSelection
                    .FirstOrDefault(x => x.Name.Equals(fieldName, StringComparison.OrdinalIgnoreCase));
            }

            return null;
        }

        /// <summary>
        /// Get Select field of given field. 
        /// </summary>
        /// <param name="fieldName">Field/Variable name</param>
        /// <returns>SelectField</returns>
        private SelectField GetSelectField(string fieldName)
        {
            // Find field
            if (Specification is { SelectFieldsCollection: { Fields.Count: > 0 } })
            {
                // The Count > 0 pattern also rejects a null collection or null Fields, so those
                // cases fall through to null.
                return
                    Specification
                    .SelectFieldsCollection
                    .Fields
                    .FirstOrDefault(x => x.Name.Equals(fieldName, StringComparison.OrdinalIgnoreCase));
            }

            return null;
        }

        /// <summary>
        /// Get Sort field of given field. 
        /// </summary>
        /// <param name="fieldName">Field/Variable name</param>
        /// <returns>SortField</returns>
        private SortField GetSortField(string fieldName)
        {
            // Find field
            if (Specification is { SortFieldsCollection: { Fields.Count: > 0 } })
            {
                return
                    Specification
                    .SortFieldsCollection
                    .Fields
                    .FirstOrDefault(x => x.Name.Equals(fieldName, StringComparison.OrdinalIgnoreCase));
            }

            return null;
        }

        /// <summary>
        /// Precedence is field selection, then select, then sort. A name found in several lists
        /// takes its metadata from the first one only.
        /// </summary>
        private void FillFieldMeta(string fieldName, CatiFieldMeta fieldMeta)
        {
            // Check whether the field is fieldlist
            FieldSelectionItem fieldSelectionItem = GetFieldSelectionItem(fieldName);
            if (fieldSelectionItem != null)
            {
                fieldMeta.DataType = fieldSelectionItem.FieldType.ToString();
                // Uses the specification's spelling of the name rather than the requested one,
                // which may differ in case.
                fieldMeta.FieldName = fieldSelectionItem.Name;
                fieldMeta.Function = fieldSelectionItem.Function.ToString();
                return;
            }

            // Check whether the field is Select
            SelectField selectField = GetSelectField(fieldName);
            if (selectField != null)
            {
                fieldMeta.DataType = selectField.Type.ToString();
                fieldMeta.FieldName = fieldName;
                // The position is 1-based. For example, the third of five select fields gives
                // "Select: 3/5". IndexOf locates the exact object that was found.
                fieldMeta.Function = $"Select: {Specification.SelectFieldsCollection.Fields.IndexOf(selectField) + 1}/{Specification.SelectFieldsCollection.Fields.Count}";
                return;
            }

            // Check whether the field is Sort
            SortField sortField = GetSortField(fieldName);
            if (sortField != null)
            {
                // Sort entries carry no data type, so DataType is left empty.
                fieldMeta.DataType = string.Empty;
                fieldMeta.FieldName = fieldName;
                fieldMeta.Function = $"Sort: {Specification.SortFieldsCollection.Fields.IndexOf(sortField) + 1}/{Specification.SortFieldsCollection.Fields.Count} ({(sortField.IsAscending ? "Asc" : "Desc")})";
                return;
            }

            // Finally it is (probably) a control field
            fieldMeta.FieldName = fieldName;
            // Any name not found in the three lists lands here, for example the management block
            // fields added by GetAllFieldNames.
            fieldMeta.Function = "None";
            fieldMeta.DataType = string.Empty;
        }

        /// <summary>
        /// Get field meta
        /// </summary>
        private CatiFieldMeta[] GetFieldMeta(List<string> fieldNames = null, bool includeSelect = false, bool includeSort = false, bool includeCatiMana = false, IDataRecord dataRecord = null)
        {
            // A caller-supplied list is used as is. The include flags and dataRecord only matter
            // when fieldNames is null.
            fieldNames = fieldNames ?? GetAllFieldNames(includeSelect, includeSort, includeCatiMana, dataRecord);

            CatiFieldMeta[] catiFieldMetas = new CatiFieldMeta[fieldNames.Count];
            int j = 0;

            foreach (string fieldName in fieldNames)
            {
                CatiFieldMeta fieldMeta = new CatiFieldMeta();
                FillFieldMeta(fieldName, fieldMeta);
                // j follows the order of fieldNames, so FieldMeta[k] describes column k of every
                // record row.
                catiFieldMetas[j++] = fieldMeta;
            }

            return catiFieldMetas;
        }

        /// <summary>
        /// Get field data of the given records
        /// </summary>
        public CatiFieldDataCollection GetFieldData(Dictionary<string, IDataRecord> dataRecords, List<string> fieldNames = null, bool includeSelectFields = false, bool includeSortFields = false, bool includeCatiManaFields = false)
        {
            // When dataRecords is null or empty, the new collection is returned without FieldMeta
            // or Records being assigned.
            CatiFieldDataCollection returnValue = new CatiFieldDataCollection();
            // When names are not supplied, management array sizes are taken from the first record
            // in dictionary enumeration order. Those sizes are then applied to every record.
            if (dataRecords is { Count: > 0 })
            {
                // Get field names
                fieldNames = fieldNames ?? GetAllFieldNames(includeSelectFields, includeSortFields, includeCatiManaFields, dataRecords.Values.FirstOrDefault());

                // Get FieldMeta
                returnValue.FieldMeta = GetFieldMeta(fieldNames);

                // Get field values
                returnValue.Records = new CatiRecordFieldData[dataRecords.Count];
                // Rows follow the dictionary's key enumeration order, and each row carries its
                // primary key so callers can match it up.
                int index = 0;

                // Go over cases
                foreach (string primaryKey in dataRecords.Keys)
                {
                    // index2 is the column position, and it lines up with FieldMeta.
                    int index2 = 0;
                    CatiRecordFieldData recordValues = new CatiRecordFieldData();
                    recordValues.PrimaryKey = primaryKey;
                    // Every row gets exactly fieldNames.Count slots, even when the record lacks
                    // some of the fields.
                    recordValues.FieldValues = new CatiFieldData[fieldNames.Count];
                    // Go over fields
                    foreach (string fieldName in fieldNames)
                    {
                        // A field that is absent from this record, or is not a data field, leaves
                        // its slot in FieldValues null, and later values keep their positions in
                        // line with FieldMeta.
                        if (dataRecords[primaryKey].TryGetField(fieldName, out IField field) && field is IDataField dataField)
                        {
                            // Get value
                            CatiFieldData fieldValue = new CatiFieldData();

                            // Only answered values are decoded. Special answers store their raw
                            // text, and any other status becomes an empty string.
                            if (dataField.Value.AnswerStatus == AnswerStatus.Response)
                            {
                                if (dataField.Value is IEnumerationValue enumerationValue)
                                {
                                    // First, we hope for the best.
                                    Boolean statusDone = false;

                                    // Converts the 1-based enumeration value to a 0-based category
                                    // index. For example, a value of 3 reads Categories[2]. A
                                    // value of 0 or less is clamped to the first category.
                                    int INDEX = Math.Max(enumerationValue.Value - 1, 0);
                                    IBaseTypeName baseTypeName = dataField.Definition.TypeName;
                                    // The type is resolved through the record's own datamodel
                                    // instance, using the type name from the field definition.
                                    IBaseType baseType = dataRecords[primaryKey].DatamodelInstance.GetType(baseTypeName);

                                    if (baseType is IEnumerationType etype)
                                    {
                                        // An index past the end of Categories, or a null category,
                                        // leaves statusDone false so the raw value is used
                                        // instead.
                                        if (etype.Categories != null && etype.Categories.Count > INDEX &&
                                            etype.Categories[INDEX] != null)
                                        {
                                            // Stores the category Name, not its numeric code.
                                            fieldValue.Value = etype.Categories[INDEX].Name;

                                            statusDone = true;
                                        }
                                    }

                                    // What if something went wrong?
                                    if (!statusDone)
                                    {
                                        // Reached when the type is not an enumeration type or the
                                        // category lookup failed.
                                        fieldValue.Value = Convert.ToUntypedString(dataField.Value);
                                    }
                                }
                                else
                                {
                                    fieldValue.Value = Convert.ToUntypedString(dataField.Value);
                                }
                            }
                            else if (dataField.Value.AnswerStatus == AnswerStatus.SpecialAnswer)
                            {
                                // The special answer text is stored as is, with no conversion.
                                fieldValue.Value = dataField.Value.SpecialAnswer;
                            }
                            else
                            {
                                // Missing
                                fieldValue.Value = string.Empty;
                            }

                            // Add value
                            recordValues.FieldValues[index2] = fieldValue;
                        }

                        index2++;
                    }

                    // index advances once per record, so Records ends up with exactly
                    // dataRecords.Count entries.
                    returnValue.Records[index++] = recordValues;
                }
            }

            // Callers get a collection whose Records and FieldMeta are parallel by column index.
            return returnValue;
        }
    }
}
