/*
 * Turns a data record into text-export lines: separated values or fixed-width columns, plus an
 * optional header, a field-property listing and a block listing of open fields (string types with
 * no MaxLength). WriteRecordData and WriteHeader both walk the field tree through WriteData and
 * AddArrayField, recursing into blocks and arrays, and pass each data field to AddFieldData.
 * AddFieldData formats the value by data type and answer status and pads it to
 * GetFixedColumnWidth. The width and special-answer helpers derive column sizes from the field's
 * type in the datamodel metadata, with separate rules when settings.Blaise4Compatible is set. A
 * ref flag, atBeginOfRecord, is threaded through the recursion so the first written field of a
 * record gets no leading separator. In compatible mode open fields are left out of the record line
 * and are written by the separate WriteOpenFields_Blaise4Compatible pass.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using IEnumerationType = PritaNor.Blaise.Meta.Runtime.Types.IEnumerationType;
using IRealType = PritaNor.Blaise.Meta.Runtime.Types.IRealType;
using ISetType = PritaNor.Blaise.Meta.Runtime.Types.ISetType;
using IStringType = PritaNor.Blaise.Meta.Runtime.Types.IStringType;
using INumberType = PritaNor.Blaise.Meta.Runtime.Types.INumberType;
using RouteStatus = PritaNor.Blaise.Data.DataStructure.RouteStatus;

namespace PritaNor.Blaise.Data.TextFileUtils
    {
    /// <summary>
    /// Holds no fields: every member is static, and all state travels through the parameters, the
    /// caller's StringBuilder and the ref atBeginOfRecord flag.
    /// </summary>
    public static class TextFileUtils
        {
        /// <summary>
        /// Returns how many columns a set field spans: the set's declared cardinality if present,
        /// otherwise the category count of its member enumeration. For example, a set limited to 3
        /// answers out of 5 categories gives 3, and an unlimited set of the same enumeration gives
        /// 5. A null field or a non-set value gives 0.
        /// </summary>
        public static int GetDefinedSetElementsCount(IDataField dataField)
            {
            int ret = 0;
            if (null != dataField)
                {
                if (DataType.Set == dataField.Value.DataType)
                    {
                    // The definition's type name is resolved through the datamodel metadata; the
                    // set type's member type name is resolved again below to reach the category
                    // list.
                    Meta.Runtime.Types.ISetType setType = dataField.Definition.MetaEntity.GetType(dataField.Definition.TypeName) as Meta.Runtime.Types.ISetType;
                    if (setType.Cardinality.HasValue)
                        {
                        ret = setType.Cardinality.Value;
                        }
                    else
                        {
                        ret = (dataField.Definition.MetaEntity.GetType(setType.MemberType) as IEnumerationType).Categories.Count;
                        }
                    }
                }
            return ret;
            }

        /// <summary>
        /// Builds the numeric special-answer code for a kind rather than for the field's stored
        /// answer. DontKnow is all nines and Refusal is nines ending in 8, both as wide as
        /// GetSpecialAnswerLength_Blaise4Compatible reports. With a width of 3, DontKnow gives
        /// "999" and Refusal gives "998". Other kinds, or a null field, give an empty string.
        /// </summary>
        public static string GetSpecialAnswerValue_Blaise4Compatible(PritaNor.Blaise.Data.DataStructure.IDataField field, PritaNor.Blaise.Data.Shared.SpecialAnswerKind answerKind)
            {
            string retVal = string.Empty;
            if (null != field)
                {
                switch (answerKind)
                    {
                case SpecialAnswerKind.DontKnow:
                    retVal = "9";
                    // Left-padding "9" with '9' produces a run of nines of the requested width; a
                    // width of 1 or less leaves the single "9".
                    retVal = retVal.PadLeft(GetSpecialAnswerLength_Blaise4Compatible(field.Definition), '9');
                    break;
                case SpecialAnswerKind.Refusal:
                    retVal = "8";
                    retVal = retVal.PadLeft(GetSpecialAnswerLength_Blaise4Compatible(field.Definition), '9');
                    break;
                    }
                }
            return retVal;
            }

        /// <summary>
        /// Gets the value for a special answer for the specified data field.
        /// </summary>
        /// <param name="field">The data field.</param>
        /// <param name="settings">The settings holding the strings that are substituted for the DontKnow and Refusal answers.</param>
        /// <returns>The string representation of the special answer.</returns>
        public static string GetSpecialAnswerValue_Blaise4Compatible(IDataField field, TextFileSettings settings)
            {
            // The code is chosen from the name stored in field.Value.SpecialAnswer, then wrapped
            // for strings or widened for sets so the result occupies the same columns a normal
            // answer would.
            string retVal = string.Empty;
            if (null != field)
                {

                // Bit of a hack, because these two have different mappings to special answers.
                bool isOpenField = IsOpenField(field);

                // The switch compares the answer's name string. Names other than "DontKnow" and
                // "Refusal" leave retVal empty, but that empty value still goes through the
                // delimiter and set-column wrapping below.
                switch (field.Value.SpecialAnswer)
                    {
                case "DontKnow":
                    {
                    // Open fields get the "<DK>" marker, the same text
                    // AddOpenFieldData_Blaise4Compatible writes into the open-field block.
                    if (isOpenField)
                        {
                        retVal = "<DK>";
                        }
                    else
                        {
                        // A configured DontKnowChar replaces the numeric code. In fixed columns it
                        // is right-aligned with spaces to the field's plain length, so a
                        // DontKnowChar of "D" in a 4-wide field becomes "   D".
                        if (!string.IsNullOrEmpty(settings.DontKnowChar))
                            {
                            retVal = settings.DontKnowChar;
                            if (settings.FileFormat == TextFileFormat.FixedColumnWidths)
                                {
                                retVal = retVal.PadLeft(GetFieldLength_Blaise4Compatible(field.Definition));
                                }
                            }
                        else
                            {
                            // Without a configured character the code falls back to nines of the
                            // special-answer width, e.g. "99" for width 2.
                            retVal = "9";
                            retVal = retVal.PadLeft(GetSpecialAnswerLength_Blaise4Compatible(field.Definition), '9');
                            }
                        }
                    }
                    break;
                case "Refusal":
                    if (!isOpenField)
                        {
                        // Mirrors the DontKnow branch using RefusalChar, right-aligned in fixed
                        // columns.
                        if (!string.IsNullOrEmpty(settings.RefusalChar))
                            {
                            retVal = settings.RefusalChar;
                            if (settings.FileFormat == TextFileFormat.FixedColumnWidths)
                                {
                                retVal = retVal.PadLeft(GetFieldLength_Blaise4Compatible(field.Definition));
                                }
                            }
                        else
                            {
                            // The numeric refusal code is "8" left-filled with nines, so a width
                            // of 3 yields "998".
                            retVal = "8";
                            retVal = retVal.PadLeft(GetSpecialAnswerLength_Blaise4Compatible(field.Definition), '9');
                            }
                        }
                    else
                        {
                        retVal = "<RF>";
                        }
                    break;
                    }

                // Open fields are not written in the record line, so they get no delimiter or set
                // columns.
                if (!isOpenField)
                    {
                    // String fields in separated files are enclosed in the Delimiter just as
                    // AddFieldData does for ordinary string responses, keeping quoting consistent
                    // within a column.
                    if (DataType.String == field.Value.DataType && TextFileFormat.Separated == settings.FileFormat)
                        {
                        retVal = string.Format("{0}{1}{0}", settings.Delimiter, retVal);
                        }
                    else if (DataType.Set == field.Value.DataType)
                        {
                        // For a set, the code fills the first element column and each remaining
                        // column is appended after the Separator. Required fields get the
                        // unprocessed character in those columns; optional fields leave them
                        // empty. With 3 columns, Separator ",", code "9" and UnprocessedChar "U",
                        // a required field gives "9,U,U" and an optional one gives "9,,".
                        for (int i = 1; i <= (GetDefinedSetElementsCount(field) - 1); i++)
                            {
                            if (field.Definition.IsRequired)
                                {
                                retVal = string.Format("{0}{1}{2}", retVal, settings.Separator, GetUnprocessedChar(settings));
                                }
                            else
                                {
                                retVal = string.Format("{0}{1}", retVal, settings.Separator);
                                }
                            }
                        }
                    }
                }
            return retVal;
            }

        /// <summary>
        /// Finds how many digits a number field needs so its special-answer codes cannot be
        /// mistaken for a real value. It starts at the type's KeyLength and adds a digit when the
        /// refusal code (KeyLength-1 nines then 8) is a valid value. It then tests the all-nines
        /// DontKnow code at the possibly grown length. Example: KeyLength 2, range 0..99: "98" is
        /// valid, so the length becomes 3; "999" is not valid, so it stays 3. KeyLength must be at
        /// least 1, because PadRight rejects a negative width.
        /// </summary>
        public static int GetSpecialAnswerLength_Blaise4Compatible(PritaNor.Blaise.Meta.Runtime.Types.INumberType numberType,
                                        IList<string> coll)
            {
            int maxLength = numberType.KeyLength;

            decimal specialAnswer = -1;

            // Only answers in coll are checked, so a field allowing neither keeps its KeyLength.
            if (coll.Contains("Refusal"))
                {
                specialAnswer = decimal.Parse(string.Empty.PadRight(maxLength - 1, '9') + "8");
                if (numberType.IsValid(specialAnswer))
                    {
                    ++maxLength;
                    }
                }

            if (coll.Contains("DontKnow"))
                {
                // This uses the length already raised by the refusal check, so the DontKnow code
                // is tested at the width actually written.
                specialAnswer = decimal.Parse(string.Empty.PadRight(maxLength, '9'));
                if (numberType.IsValid(specialAnswer))
                    {
                    ++maxLength;
                    }
                }

            return maxLength;
            }

        /// <summary>
        /// Same collision rule for enumerations, except that any code up to Categories.MaxValue
        /// also counts as taken, even if IsValid rejects it. Example: KeyLength 1, categories 1..9:
        /// refusal 8 is at most 9, so the length becomes 2; DontKnow 99 exceeds 9, so it stays 2.
        /// It returns -1 when either argument is null. Because int.Parse is used, a code of ten or
        /// more nines throws OverflowException.
        /// </summary>
        public static int GetSpecialAnswerLength_Blaise4Compatible(PritaNor.Blaise.Meta.Runtime.Types.IEnumerationType enumType,
                                        IList<string> coll)
            {
            int maxLength = -1;

            if (null != enumType && null != coll)
                {
                maxLength = enumType.KeyLength;

                int specialAnswer = -1;

                if (coll.Contains("Refusal"))
                    {
                    specialAnswer = int.Parse(string.Empty.PadRight(maxLength - 1, '9') + "8");
                    if (enumType.IsValid(specialAnswer) || (specialAnswer <= enumType.Categories.MaxValue))
                        {
                        ++maxLength;
                        }
                    }

                if (coll.Contains("DontKnow"))
                    {
                    specialAnswer = int.Parse(string.Empty.PadRight(maxLength, '9'));
                    if (enumType.IsValid(specialAnswer) || (specialAnswer <= enumType.Categories.MaxValue))
                        {
                        ++maxLength;
                        }
                    }
                }

            return maxLength;
            }

        /// <summary>
        /// Lists the names of the special answers a field allows. In a multi-mode datamodel the
        /// settings of every mode are read and appended, so a name allowed in several modes appears
        /// once per mode. Callers use only Contains and Count on the result. A null field gives an
        /// empty list.
        /// </summary>
        private static IList<string> GetAllowedSpecialAnswers(IFieldInformation field, string mode, bool blaise4Compatible)
            {
            IList<string> result = new List<string>();
            if (null != field)
                {
                IPreparedDatamodel preparedDataModel = field.MetaEntity as IPreparedDatamodel;
                if (null != preparedDataModel && preparedDataModel.ModeBehaviour == ModeBehaviour.MultiMode)
                    {
                    // Fields that cannot report per-mode settings contribute nothing in a
                    // multi-mode model, leaving the list empty.
                    IHasGetSpecialAnswerSettings fieldInformation = field as IHasGetSpecialAnswerSettings;
                    if (null != fieldInformation)
                        {
                        IMultiModePreparedDatamodel mmpm = preparedDataModel as IMultiModePreparedDatamodel;
                        foreach (IMode mode0 in mmpm.Modes)
                            {
                            AddAllowedSpecialAnswers(fieldInformation.GetSpecialAnswerSettings(mode0.Name), result);
                            }
                        }
                    }
                else
                    {
                    // Single-mode models read the field's own SpecialAnswerSettings directly.
                    AddAllowedSpecialAnswers(field.SpecialAnswerSettings,
                        result);
                    }
                }
            return result;
            }

        /// <summary>
        /// Appends every key the collection enumerates whose IsAllowed is true, in enumeration
        /// order. A null collection or null list is ignored.
        /// </summary>
        private static void AddAllowedSpecialAnswers(ISpecialAnswerCollection specialAnswerCollection, IList<string> result)
            {
            if (null != specialAnswerCollection && null != result)
                {
                foreach (string key in specialAnswerCollection)
                    {
                    if (specialAnswerCollection.IsAllowed(key))
                        {
                        result.Add(key);
                        }
                    }
                }
            }

        /// <summary>
        /// Returns the length of the longest allowed special-answer name, taking the maximum over
        /// all modes in a multi-mode model. The non-compatible column widths use it because that
        /// path writes the name itself (for example "DontKnow", 8 characters) rather than a numeric
        /// code.
        /// </summary>
        private static int GetMaxSpecialAnswerLength(IFieldInformation field)
            {
            int retVal = 0;
            if (null != field)
                {
                IPreparedDatamodel preparedDataModel = field.MetaEntity as IPreparedDatamodel;
                if (null != preparedDataModel && preparedDataModel.ModeBehaviour == ModeBehaviour.MultiMode)
                    {
                    IHasGetSpecialAnswerSettings fieldInformation = field as IHasGetSpecialAnswerSettings;
                    if (null != fieldInformation)
                        {
                        IMultiModePreparedDatamodel mmpm = preparedDataModel as IMultiModePreparedDatamodel;
                        foreach (IMode mode0 in mmpm.Modes)
                            {
                            retVal = Math.Max(retVal, GetMaxTextLength(fieldInformation.GetSpecialAnswerSettings(mode0.Name)));
                            }
                        }
                    }
                else
                    {
                    retVal = GetMaxTextLength(field.SpecialAnswerSettings);
                    }
                }
            return retVal;
            }

        /// <summary>
        /// Returns the width of a column that must also hold special-answer codes. The width
        /// depends on the type structure; open strings and unlisted structures give 0.
        /// </summary>
        public static int GetSpecialAnswerLength_Blaise4Compatible(IFieldInformation field, string mode = "")
            {
            int length = 0;
            var typeStructure = field.TypeName.TypeStructure;
            switch (typeStructure)
                {
                case TypeStructure.Date:
                    // Both date and time widths match the 8-character default formats used in
                    // AddFieldData ("ddMMyyyy" and "HH:mm:ss").
                    length = 8; // ddmmyyyy
                    break;
                case TypeStructure.Time:
                    length = 8;
                    break;
                case TypeStructure.Integer:
                case TypeStructure.Real:
                    Meta.Runtime.Types.INumberType number = (field.MetaEntity.GetType(field.TypeName) as Meta.Runtime.Types.INumberType);
                    // Ranged numbers use the collision rule above. For example, an Integer with
                    // range 0..99 and Refusal allowed needs 3 digits.
                    if (number.Ranges.Count > 0)
                        {
                        IList<string> coll = GetAllowedSpecialAnswers(field, mode, true);
                        length = GetSpecialAnswerLength_Blaise4Compatible(number, coll);
                        }
                    else
                        {
                        // Without ranges, the width is MaxLength plus one, except for Reals with a
                        // nonzero Decimals count, which keep MaxLength. An Integer with MaxLength
                        // 3 gives 4, while a Real with MaxLength 6 and 2 decimals gives 6.
                        if (number.MaxLength.HasValue)
                            {
                            length = number.MaxLength.Value;
                            if (TypeStructure.Real == field.TypeName.TypeStructure)
                                {
                                IRealType real = number as IRealType;
                                if (!real.Decimals.HasValue || (0 == real.Decimals.Value))
                                    {
                                    length = length + 1;
                                    }
                                }
                            else
                                {
                                length = length + 1;
                                }
                            }
                        else
                            {
                            // A number type with neither ranges nor MaxLength gets a fixed width
                            // of 19.
                            length = 19;
                            }
                        }
                    break;
                case TypeStructure.Classification:
                    // Classification codes are not widened for special answers; their width equals
                    // the plain field width.
                    length = GetSpecialAnswerLength_Blaise4Compatible((field.MetaEntity.GetType(field.TypeName) as IClassificationType));
                    break;
                case TypeStructure.Enumeration:
                    length = GetSpecialAnswerLength_Blaise4Compatible((field.MetaEntity.GetType(field.TypeName) as IEnumerationType),
                                                                      field, mode);
                    break;
                case TypeStructure.Set:
                    ISetType set = field.MetaEntity.GetType(field.TypeName) as ISetType;
                    // A set's width per element comes from its member enumeration, with the same
                    // collision rule as a plain enumeration.
                    length = GetSpecialAnswerLength_Blaise4Compatible((field.MetaEntity.GetType(set.MemberType) as IEnumerationType),
                                                                      field, mode);
                    break;
                case TypeStructure.BlockName:
                    // A BlockName field takes the width of the item information it refers to,
                    // computed recursively with the same mode.
                    length = GetSpecialAnswerLength_Blaise4Compatible(field.GetItemInformation() as IFieldInformation, mode);
                    break;
                case TypeStructure.String:
                    // Closed strings use MaxLength, with 255 as the fallback. Open strings keep 0
                    // because they are not written in the record line.
                    if (!IsOpenField(field))
                        {
                        var text = field.MetaEntity.GetType(field.TypeName) as IStringType;
                        if (text.MaxLength.HasValue)
                            {
                            length = text.MaxLength.Value;
                            }
                        else
                            {
                            length = 255;
                            }
                        }
                    break;
                }
            return length;
            }

        /// <summary>
        /// Gathers the field's allowed special answers and then applies the enumeration collision
        /// rule. The result is -1 if enumerationType is null.
        /// </summary>
        public static int GetSpecialAnswerLength_Blaise4Compatible(IEnumerationType enumerationType, IFieldInformation field, string mode = "")
            {
            IList<string> coll = GetAllowedSpecialAnswers(field, mode, true);
            return GetSpecialAnswerLength_Blaise4Compatible(enumerationType, coll);
            }

        /// <summary>
        /// Classifications report their plain field length: DynamicLength when set, otherwise
        /// KeyLength.
        /// </summary>
        public static int GetSpecialAnswerLength_Blaise4Compatible(PritaNor.Blaise.Meta.Runtime.Types.IClassificationType classificationType)
            {
            return GetFieldLength_Blaise4Compatible(classificationType);
            }

        /// <summary>
        /// A null data field counts as not open; otherwise the answer comes from its definition.
        /// </summary>
        public static bool IsOpenField(IDataField dataField)
            {
            bool retVal = false;
            if (null != dataField)
                {
                retVal = IsOpenField(dataField.Definition);
                }
            return retVal;
            }

        /// <summary>
        /// A field is open when its type is a string type without MaxLength. Null input and every
        /// non-string structure give false.
        /// </summary>
        public static bool IsOpenField(IFieldInformation fieldInfo)
            {
            bool retVal = false;
            if (null != fieldInfo)
                {
                if (TypeStructure.String == fieldInfo.TypeName.TypeStructure)
                    {
                    retVal = (!(fieldInfo.MetaEntity.GetType(fieldInfo.TypeName) as IStringType).MaxLength.HasValue);
                    }
                }
            return retVal;
            }

        /// <summary>
        /// An enumeration column is as wide as its KeyLength; a null type gives 0.
        /// </summary>
        public static int GetFieldLength_Blaise4Compatible(IEnumerationType enumerationType)
            {
            int retVal = 0;
            if (null != enumerationType)
                {
                retVal = enumerationType.KeyLength;
                }
            return retVal;
            }

        /// <summary>
        /// A DynamicLength on the classification takes precedence over its KeyLength.
        /// </summary>
        public static int GetFieldLength_Blaise4Compatible(IClassificationType classificationType)
            {
            int retVal = 0;
            if (null != classificationType)
                {
                if (classificationType.DynamicLength.HasValue)
                    {
                    retVal = classificationType.DynamicLength.Value;
                    }
                else
                    {
                    retVal = classificationType.KeyLength;
                    }
                }
            return retVal;
            }

        /// <summary>
        /// Returns the width of a plain value, without room for special-answer codes.
        /// </summary>
        public static int GetFieldLength_Blaise4Compatible(PritaNor.Blaise.Meta.Runtime.IFieldInformation field)
            {
            int length = 0;
            var typeStructure = field.TypeName.TypeStructure;
            switch (typeStructure)
                {
                case TypeStructure.Date:
                    length = 8; // ddmmyyyy
                    break;
                case TypeStructure.Time:
                    length = 8;
                    break;
                case TypeStructure.Integer:
                case TypeStructure.Real:
                    PritaNor.Blaise.Meta.Runtime.Types.INumberType number = (field.MetaEntity.GetType(field.TypeName) as PritaNor.Blaise.Meta.Runtime.Types.INumberType);
                    // Ranged numbers use KeyLength capped at 18, so a KeyLength of 20 gives 18.
                    // Unranged numbers use MaxLength, or 18 without one.
                    if (number.Ranges.Count > 0)
                        {
                        length = Math.Min(number.KeyLength, 18);
                        }
                    else
                        {
                        if (number.MaxLength.HasValue)
                            {
                            length = number.MaxLength.Value;
                            }
                        else
                            {
                            length = 18;
                            }
                        }
                    break;
                case TypeStructure.Classification:
                    length = GetFieldLength_Blaise4Compatible((field.MetaEntity.GetType(field.TypeName) as PritaNor.Blaise.Meta.Runtime.Types.IClassificationType));
                    break;
                case TypeStructure.Enumeration:
                    length = GetFieldLength_Blaise4Compatible((field.MetaEntity.GetType(field.TypeName) as IEnumerationType));
                    break;
                case TypeStructure.Set:
                    ISetType set = field.MetaEntity.GetType(field.TypeName) as ISetType;
                    // Only one element's width is returned for a set. Callers that need the whole
                    // set multiply it out or add the separators themselves.
                    length = GetFieldLength_Blaise4Compatible((field.MetaEntity.GetType(set.MemberType) as IEnumerationType));
                    break;
                case TypeStructure.BlockName:
                    // Recurses through the BlockName's item information, as the special-answer
                    // width does.
                    length = GetFieldLength_Blaise4Compatible(field.GetItemInformation() as IFieldInformation);
                    break;
                case TypeStructure.String:
                    if (!IsOpenField(field))
                        {
                        PritaNor.Blaise.Meta.Runtime.Types.IStringType text = (field.MetaEntity.GetType(field.TypeName) as PritaNor.Blaise.Meta.Runtime.Types.IStringType);
                        if (text.MaxLength.HasValue)
                            {
                            length = text.MaxLength.Value;
                            }
                        else
                            {
                            length = 255;
                            }
                        }
                    break;
                }
            return length;
            }

        /// <summary>
        /// Width used outside compatible mode. For a set, the element width is increased by one
        /// position for each element after the first. Example: KeyLength 2 with cardinality 3 gives
        /// 2 + 3 - 1 = 4. All other structures use the plain field length.
        /// </summary>
        public static int GetFieldLength_Blaise5Compatible(IFieldInformation field)
            {
            int length = 0;
            if (TypeStructure.Set == field.TypeName.TypeStructure)
                {
                ISetType set = field.MetaEntity.GetType(field.TypeName) as ISetType;
                IEnumerationType categories = field.MetaEntity.GetType(set.MemberType) as IEnumerationType;
                length = GetFieldLength_Blaise4Compatible(categories);
                if (set.Cardinality.HasValue)
                    {
                    length = length + set.Cardinality.Value - 1;
                    }
                else
                    {
                    length = length + categories.Categories.Count - 1;
                    }
                }
            else
                {
                length = GetFieldLength_Blaise4Compatible(field);
                }
            return length;
            }

        /// <summary>
        /// True when the line holds exactly 78 hyphens anywhere in it, the count of the dash line
        /// written before each open-field block. Other characters in the line are not considered.
        /// Null or empty lines give false.
        /// </summary>
        private static bool IsSeparatorLine_Blaise4Compatible(string line)
            {
            bool retVal = false;
            if (!string.IsNullOrEmpty(line))
                {
                retVal = line.Count<char>(x => (x == '-')) == 78;
                }
            return retVal;
            }

        /// <summary>
        /// Writes field names through the same traversal as the data (writeHeader = true), so
        /// header columns follow the same order and filtering as the values. A line break is
        /// appended only on request.
        /// </summary>
        public static void WriteHeader(IDataRecord dataRecord,
                                                StringBuilder sb,
                                                TextFileSettings settings,
                                                bool appendNewLine)
            {
            WriteRecordData(dataRecord, sb, settings, true);
            if (appendNewLine)
                {
                sb.AppendLine();
                }
            }

        /// <summary>
        /// True only in compatible mode when an off-route or unprocessed character is configured,
        /// since blank strings count as unset.
        /// </summary>
        private static bool ExecuteRulesNeeded(TextFileSettings settings)
            {
            return settings.Blaise4Compatible
                    && (!string.IsNullOrWhiteSpace(settings.OffRouteChar)
                       || !string.IsNullOrWhiteSpace(settings.UnprocessedChar));
            }

        /// <summary>
        /// atBeginOfRecord starts true so the first field written for the record gets no leading
        /// separator. A null record appends nothing.
        /// </summary>
        public static void WriteRecordData(IDataRecord dataRecord,
                                                StringBuilder stringBuilder,
                                                TextFileSettings settings,
                                                bool writeHeader)
            {
            if (null != dataRecord)
                {
                bool atBeginOfRecord = true;
                WriteData(dataRecord.Fields, stringBuilder, settings, writeHeader, dataRecord.ActiveMode, ref atBeginOfRecord);
                // Trimming runs on the end of the whole builder, so it affects only the text just
                // appended for this record.
                RemoveTrailingSpaces(stringBuilder, settings);
                }
            }

        /// <summary>
        /// Removes trailing ' ' characters only (not tabs or line breaks) by shortening Length in
        /// place, and returns the same builder so calls can be chained. "ab  " becomes "ab", and "
        /// " becomes empty because i ends at -1 and Length is set to 0. Null or empty builders are
        /// returned unchanged.
        /// </summary>
        public static StringBuilder TrimEnd(this StringBuilder sb)
            {
            if (null == sb || sb.Length == 0) return sb;

            int i = sb.Length - 1;
            for (; i >= 0; i--)
                if (sb[i] != ' ')
                    break;

            if (i < sb.Length - 1)
                sb.Length = i + 1;

            return sb;
            }

        private static void RemoveTrailingSpaces(StringBuilder stringBuilder, TextFileSettings settings)
            {
            // Only fixed-width output is trimmed, and only when settings.TrailingSpaces is false;
            // separated output keeps its padding.
            if (null != stringBuilder && settings.FileFormat == TextFileFormat.FixedColumnWidths && !settings.TrailingSpaces)
                {
                stringBuilder.TrimEnd();
                }
            }

        /// <summary>
        /// Visits fields in collection order and acts only on entries of FieldKind.DataField.
        /// Blocks recurse into their fields and arrays go to AddArrayField. The same ref flag is
        /// shared through the recursion, so separator placement continues across nested blocks.
        /// </summary>
        private static void WriteData(IFieldCollection fields,
                                      StringBuilder stringBuilder,
                                      TextFileSettings settings,
                                      bool writeHeader,
                                      string mode,
                                      ref bool atBeginOfRecord)
            {
            foreach (IField iField in fields)
                {
                if (PritaNor.Blaise.Meta.Runtime.FieldKind.DataField == iField.Definition.FieldKind)
                    {
                    if (iField is BlockField)
                        {
                        WriteData(((BlockField)iField).Fields, stringBuilder, settings, writeHeader, mode, ref atBeginOfRecord);
                        }
                    else if (iField is ArrayField)
                        {
                        AddArrayField((IArrayField)iField, stringBuilder, settings, writeHeader, mode, ref atBeginOfRecord);
                        }
                    else if (iField is IDataField)
                        {
                        // Fixed-width output writes generated fields as well; separated output
                        // omits them.
                        if (TextFileFormat.FixedColumnWidths == settings.FileFormat || (!iField.Definition.IsGenerated))
                            {
                            AddFieldData((IDataField)iField, stringBuilder, settings, writeHeader, mode, ref atBeginOfRecord);
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Walks each element of an array. Elements are tested in order: block, then data field,
        /// then nested array. Block elements recurse into WriteData and nested arrays recurse here.
        /// Data elements are written only when their FieldKind is DataField.
        /// </summary>
        private static void AddArrayField(IArrayField arrayField,
                                          StringBuilder stringBuilder,
                                          TextFileSettings settings,
                                          bool writeHeader,
                                          string mode,
                                          ref bool atBeginOfRecord)
            {
            IEnumerator<IField> it = arrayField.GetEnumerator();
            // The enumerator is reset before iterating, so traversal begins at the first element.
            it.Reset();
            var field = (IField)null;
            while (it.MoveNext())
                {
                field = it.Current;
                if (field is BlockField)
                    {
                    WriteData(((BlockField)field).Fields, stringBuilder, settings, writeHeader, mode, ref atBeginOfRecord);
                    }
                else if (field is IDataField &&
                        Meta.Runtime.FieldKind.DataField == field.Definition.FieldKind)
                    {
                    AddFieldData((IDataField)field, stringBuilder, settings, writeHeader, mode, ref atBeginOfRecord);
                    }
                else if (field is ArrayField)
                    {
                    AddArrayField((IArrayField)field, stringBuilder, settings, writeHeader, mode, ref atBeginOfRecord);
                    }
                }
            }

        /// <summary>
        /// Builds number formatting from the settings: the decimal separator is
        /// settings.DecimalSeparator, or "." when it is empty. Other properties keep the defaults
        /// of a new NumberFormatInfo, such as "-" for the negative sign.
        /// </summary>
        private static NumberFormatInfo GetNumberFormatInfo(TextFileSettings settings)
            {
            NumberFormatInfo info = new NumberFormatInfo();
            if (string.IsNullOrEmpty(settings.DecimalSeparator))
                {
                info.NumberDecimalSeparator = ".";
                }
            else
                {
                info.NumberDecimalSeparator = settings.DecimalSeparator;
                }
            return info;
            }

        /// <summary>
        /// Writes header names for one field in compatible mode. A set gets one name per element
        /// column, as Name[1] .. Name[n]. A separator goes before every name except the first of
        /// the record; it is a comma in fixed-width files and settings.Separator in separated ones.
        /// Example: set "Q" with 3 columns, not first, Separator ";" gives ";Q[1];Q[2];Q[3]". Open
        /// fields get no header because their values are not in the record line.
        /// </summary>
        private static void WriteHeaderField_Blaise4Compatible(PritaNor.Blaise.Data.DataStructure.IDataField dataField,
                                                               StringBuilder sb,
                                                               TextFileSettings settings,
                                                               bool atBeginOfRecord)
            {
            string retVal = dataField.Name;
            if (DataType.Set == dataField.Value.DataType)
                {
                int elementCount = GetDefinedSetElementsCount(dataField);
                for (int i = 1; i <= elementCount; ++i)
                    {
                    if ((!atBeginOfRecord) || (i > 1))
                        {
                        if (TextFileFormat.FixedColumnWidths == settings.FileFormat)
                            {
                            sb.Append(",");
                            }
                        else
                            {
                            sb.Append(settings.Separator);
                            }
                        }

                    sb.Append(string.Format("{0}[{1}]", retVal, i.ToString()));
                    }
                }
            else
                {
                if (!IsOpenField(dataField))
                    {
                    if (!atBeginOfRecord)
                        {
                        if (TextFileFormat.FixedColumnWidths == settings.FileFormat)
                            {
                            sb.Append(",");
                            }
                        else
                            {
                            sb.Append(settings.Separator);
                            }
                        }
                    sb.Append(retVal);
                    }
                }
            }

        /// <summary>
        /// Pads the text of a real value in compatible mode. When Decimals is set and a separator
        /// is present, zeros are added up to Decimals, so "3.5" with 2 decimals becomes "3.50".
        /// When Decimals is set and no separator is present, a separator and then zeros are added
        /// while the text is shorter than MaxLength (18 if unset), so "3" with 2 decimals and
        /// MaxLength 6 becomes "3.00".
        /// </summary>
        public static string GetFormattedRealValue_Blaise4Compatible(string val, IRealType realType, NumberFormatInfo info)
            {
            if (realType.Decimals.HasValue)
                {
                int pos = val.LastIndexOf(info.NumberDecimalSeparator);
                if (pos > -1)
                    {
                    // Values of 18 or more characters are left as they are.
                    if (val.Length < 18)
                        {
                        int numDecs = val.Length - pos - 1;
                        if (numDecs < realType.Decimals.Value)
                            {
                            for (int r = 1; r <= ((realType.Decimals.Value - numDecs)); ++r)
                                {
                                val = string.Format("{0}{1}", val, '0');
                                }
                            }
                        }
                    }
                else
                    {
                    int realMaxLength = 18;
                    if (realType.MaxLength.HasValue)
                        {
                        realMaxLength = realType.MaxLength.Value;
                        }

                    if (val.Length < realMaxLength)
                        {
                        val = string.Format("{0}{1}", val, info.NumberDecimalSeparator);
                        }

                    int count = 0;
                    // The loop stops at MaxLength even if fewer than Decimals zeros were added, so
                    // "12345" with MaxLength 6 and 2 decimals ends as "12345." with no zeros.
                    while ((val.Length < realMaxLength) && (count < realType.Decimals.Value))
                        {
                        val = string.Format("{0}{1}", val, '0');
                        ++count;
                        }
                    }
                }
            else
                {
                // Without Decimals, a separator is added if missing and there is room, and then
                // zeros fill the text up to MaxLength. "12" with MaxLength 5 becomes "12.00". When
                // there is no MaxLength the fill goes to 18 characters, so "1.5" becomes "1.5"
                // followed by 15 zeros.
                int realMaxLength = 18;

                if (-1 == val.LastIndexOf(info.NumberDecimalSeparator))
                    {
                    if (realType.MaxLength.HasValue)
                        {
                        realMaxLength = realType.MaxLength.Value;
                        }

                    if (val.Length < realMaxLength)
                        {
                        val = string.Format("{0}{1}", val, info.NumberDecimalSeparator);
                        }
                    }

                if (realType.MaxLength.HasValue)
                    {
                    realMaxLength = realType.MaxLength.Value;
                    }
                while (val.Length < realMaxLength)
                    {
                    val = string.Format("{0}{1}", val, '0');
                    }
                }
            return val;
            }

        /// <summary>
        /// Appends one field's header name or value to the builder. The order of steps matters:
        /// separator handling, then the header path, then value formatting by answer status, then
        /// padding to the column width.
        /// </summary>
        private static void AddFieldData(PritaNor.Blaise.Data.DataStructure.IDataField dataField,
                                         StringBuilder stringBuilder,
                                         TextFileSettings settings,
                                         bool writeHeader,
                                         string mode,
                                         ref bool atBeginOfRecord)
            {
            // Open fields are left out of the record line in compatible mode and are written by
            // the open-field pass instead.
            if (settings.Blaise4Compatible && IsOpenField(dataField))
                {
                // Do not write open field here.
                return;
                }

            // Keeps the flag's value from before it is cleared, so the compatible header writer
            // can still tell whether this is the record's first field.
            bool checkBeginOfRecord = atBeginOfRecord;
            if (atBeginOfRecord)
                {
                atBeginOfRecord = false;
                }
            else
                {
                // Data rows in separated files get the Separator before every field but the first.
                // Header rows add their own separators below, and fixed-width files use no
                // separator.
                if (TextFileFormat.Separated == settings.FileFormat)
                    {
                    if (!writeHeader)
                        {
                        stringBuilder.Append(settings.Separator);
                        }
                    }
                }

            string newValue;
            if (writeHeader)
                {
                if (settings.Blaise4Compatible)
                    {
                    WriteHeaderField_Blaise4Compatible(dataField, stringBuilder, settings, checkBeginOfRecord);
                    return;
                    }
                else
                    {
                    if (TextFileFormat.Separated == settings.FileFormat)
                        {
                        // Outside compatible mode, a header separator is added whenever the
                        // builder is non-empty. Any earlier content in the builder therefore also
                        // causes a leading separator.
                        if (stringBuilder.Length > 0)
                            {
                            stringBuilder.Append(settings.Separator);
                            }
                        stringBuilder.Append(dataField.Name);
                        }
                    else
                        {
                        newValue = dataField.Name;
                        // Header names are left-aligned to the value column width so names line up
                        // with values. PadRight never shortens, so a name longer than the width is
                        // written in full.
                        newValue = newValue.PadRight(GetFixedColumnWidth(dataField, settings.Blaise4Compatible, mode), ' ');
                        stringBuilder.Append(newValue);
                        }
                    return;
                    }
                }

            newValue = string.Empty;
            // In compatible mode a special answer becomes a configured character or numeric code;
            // otherwise the answer's name itself is written, such as "Refusal".
            if (AnswerStatus.SpecialAnswer == dataField.Value.AnswerStatus)
                {
                if (settings.Blaise4Compatible)
                    {
                    newValue = GetSpecialAnswerValue_Blaise4Compatible(dataField, settings);
                    }
                else
                    {
                    newValue = dataField.Value.SpecialAnswer;
                    }
                }
            else if (AnswerStatus.Response == dataField.Value.AnswerStatus)
                {
                DataType type = dataField.Value.DataType;
                switch (type)
                    {
                    case DataType.String:
                        {
                        newValue = ((IDataValue<string>)dataField.Value).Value;
                        // Line breaks are removed so each value stays on its record's line.
                        newValue = newValue.Replace("\n", null);
                        newValue = newValue.Replace("\r", null);

                        // Strings are padded before delimiting, so in a separated file with
                        // FieldFormat.FixedField the delimiters enclose the padded text.
                        if ((TextFileFormat.FixedColumnWidths == settings.FileFormat)
                         || (FieldFormat.FixedField == settings.FieldFormat))
                            {
                            newValue = newValue.PadRight(GetFixedColumnWidth(dataField, settings.Blaise4Compatible, mode), ' ');
                            }

                        if (TextFileFormat.Separated == settings.FileFormat)
                            {
                            // With a double-quote delimiter, embedded quotes are doubled so the
                            // text a"b is written as "a""b".
                            if (settings.Delimiter == "\"")
                                {
                                newValue = newValue.Replace("\"", "\"\"");
                                }
                            newValue = string.Format("{0}{1}{0}", settings.Delimiter, newValue);
                            }

                        break;
                        }
                    case DataType.Integer:
                        {
                        IDataValue<decimal> dataValue = dataField.Value as IDataValue<decimal>;
                        newValue = dataValue.Value.ToString();
                        break;
                        }
                    case DataType.Real:
                        {
                        IDataValue<decimal> dataValue = dataField.Value as IDataValue<decimal>;
                        if (DataType.Real == dataField.Value.DataType)
                            {
                            // The decimal separator comes from the settings, and the type's
                            // Decimals count is copied into the format info before conversion.
                            NumberFormatInfo info = GetNumberFormatInfo(settings);

                            IRealType realType = dataField.Definition.MetaEntity.GetType(dataField.Definition.TypeName) as IRealType;

                            if (realType.Decimals.HasValue)
                                {
                                info.NumberDecimalDigits = realType.Decimals.Value;
                                }

                            newValue = dataValue.Value.ToString(info);

                            // Compatible mode then pads the decimals or the whole text to the
                            // type's length through GetFormattedRealValue_Blaise4Compatible.
                            if (settings.Blaise4Compatible)
                                {
                                newValue = GetFormattedRealValue_Blaise4Compatible(newValue, realType, info);
                                }
                            }
                        else
                            {
                            newValue = dataValue.Value.ToString();
                            }
                        break;
                        }
                    case DataType.Date:
                        {
                        IDataValue<DateTime> dataValue = dataField.Value as IDataValue<DateTime>;
                        // With no DateFormat, the default gives 8 digits (day, month, year),
                        // matching the width of 8 used by the width helpers.
                        if (string.IsNullOrEmpty(settings.DateFormat))
                            {
                            newValue = dataValue.Value.ToString("ddMMyyyy");
                            }
                        else
                            {
                            newValue = dataValue.Value.ToString(settings.DateFormat);
                            }
                        // Date and time delimiters apply only to separated files outside
                        // compatible mode.
                        if ((TextFileFormat.Separated == settings.FileFormat) && (!settings.Blaise4Compatible))
                            {
                            newValue = string.Format("{0}{1}{0}", settings.DateDelimiter, newValue);
                            }
                        break;
                        }
                    case DataType.Time:
                        {
                        IDataValue<DateTime> dataValue = dataField.Value as IDataValue<DateTime>;
                        if (string.IsNullOrEmpty(settings.TimeFormat))
                            {
                            // The default time format is 8 characters wide, matching the width
                            // helpers.
                            newValue = dataValue.Value.ToString("HH:mm:ss");
                            }
                        else
                            {
                            newValue = dataValue.Value.ToString(settings.TimeFormat);
                            }
                        if ((TextFileFormat.Separated == settings.FileFormat) && (!settings.Blaise4Compatible))
                            {
                            newValue = string.Format("{0}{1}{0}", settings.TimeDelimiter, newValue);
                            }

                        break;
                        }
                    case DataType.Enumeration:
                        {
                        // Enumerations are written as their numeric code.
                        newValue = ((IDataValue<int>)dataField.Value).Value.ToString();
                        break;
                        }
                    case DataType.Text:
                        {
                        IDataValue<string> textValue = dataField.Value as IDataValue<string>;
                        newValue = textValue.Value;
                        break;
                        }
                    case DataType.Set:
                        {
                        IDataValue<int[]> setValue = dataField.Value as IDataValue<int[]>;
                        // Compatible mode writes one column per defined set element. The chosen
                        // codes come first in order; the remaining columns hold the unprocessed
                        // character for required fields and stay empty for optional ones. The
                        // columns are joined with settings.Separator. Example: 3 columns, answer
                        // {2, 5}, required, UnprocessedChar "U", Separator "," gives "2,5,U"; in
                        // fixed width with element width 2 it gives " 2, 5, U".
                        if (settings.Blaise4Compatible)
                            {
                            int specialMaxLength = -1;
                            if (TextFileFormat.FixedColumnWidths == settings.FileFormat)
                                {
                                ISetType set = dataField.Definition.MetaEntity.GetType(dataField.Definition.TypeName) as ISetType;
                                // Each element column is as wide as the member enumeration's
                                // special-answer width, so a code and a special-answer code align
                                // in the same positions.
                                specialMaxLength = GetSpecialAnswerLength_Blaise4Compatible((dataField.Definition.MetaEntity.GetType(set.MemberType) as IEnumerationType),
                                                                                            dataField.Definition, mode);
                                }

                            #region Get cardinality of SET

                            int nrColumns = GetDefinedSetElementsCount(dataField);

                            #endregion Get cardinality of SET

                            #region Create string array with report data

                            string[] formattedValues = new string[nrColumns];

                            // Columns stop at nrColumns, so answer elements beyond the defined
                            // count are not written.
                            for (int i = setValue.Value.GetLowerBound(0); i < nrColumns; ++i)
                                {
                                if (i <= setValue.Value.GetUpperBound(0))
                                    {
                                    formattedValues[i] = setValue.Value[i].ToString();
                                    }
                                else
                                    {
                                    if (dataField.Definition.IsRequired)
                                        {
                                        formattedValues[i] = GetUnprocessedChar(settings);
                                        }
                                    else
                                        {
                                        formattedValues[i] = String.Empty;
                                        }
                                    }
                                if (TextFileFormat.FixedColumnWidths == settings.FileFormat)
                                    {
                                    // specialMaxLength is only computed for fixed-width files, and
                                    // padding happens only there.
                                    formattedValues[i] = formattedValues[i].PadLeft(specialMaxLength, ' ');
                                    }
                                }

                            #endregion Create string array with report data

                            newValue = string.Join(settings.Separator, formattedValues);
                            }
                        else
                            {
                            // Outside compatible mode the chosen codes are joined with "-", so {2,
                            // 5} becomes "2-5".
                            string[] formattedValues = new string[setValue.Value.Length];
                            for (int i = setValue.Value.GetLowerBound(0); i <= setValue.Value.GetUpperBound(0); ++i)
                                {
                                formattedValues[i] = setValue.Value[i].ToString();
                                }
                            newValue = string.Join("-", formattedValues);
                            }

                        break;
                        }
                    }

                // Leading zeros are added only to responses and only when settings.LeadingZeros is
                // set.
                newValue = AddLeadingZeros(settings, dataField, newValue);
                }
            else
                {
                // An empty answer stays empty outside compatible mode. In compatible mode an
                // off-route field gets the off-route character, and a required field on route gets
                // the unprocessed character. Other fields stay empty.
                if (settings.Blaise4Compatible)
                    {
                    bool offRoute = RouteStatus.OffRoute == dataField.RouteStatus;
                    string specialChar = string.Empty;
                    if (offRoute)
                        {
                        newValue = GetOffRouteChar(settings);
                        }
                    else if (dataField.Definition.IsRequired)
                        {
                        newValue = GetUnprocessedChar(settings);
                        }

                    specialChar = newValue;

                    // In separated files, string fields keep their delimiters even when empty, and
                    // sets repeat the character in every element column. For a 3-column set with
                    // "U" and "," this gives "U,U,U".
                    if (TextFileFormat.Separated == settings.FileFormat)
                        {
                        DataType type = dataField.Value.DataType;
                        if (DataType.String == type)
                            {
                            newValue = string.Format("{0}{1}{0}", settings.Delimiter, newValue);
                            }
                        else if (DataType.Set == type)
                            {
                            int elementCount = GetDefinedSetElementsCount(dataField);
                            for (int i = 1; i < elementCount; ++i)
                                {
                                newValue = string.Format("{0}{1}{2}", newValue, settings.Separator, specialChar);
                                }
                            }
                        }
                    }
                }

            // Sets, strings and texts are left-aligned and all other types right-aligned to the
            // column width. This also applies to separated files that use FieldFormat.FixedField.
            // PadLeft and PadRight never cut a value longer than the width.
            if ((TextFileFormat.FixedColumnWidths == settings.FileFormat) || (FieldFormat.FixedField == settings.FieldFormat))
                {
                DataType type = dataField.Value.DataType;
                if ((DataType.Set == type) || (DataType.String == type) || (DataType.Text == type))
                    {
                    newValue = newValue.PadRight(GetFixedColumnWidth(dataField, settings.Blaise4Compatible, mode), ' ');
                    }
                else
                    {
                    newValue = newValue.PadLeft(GetFixedColumnWidth(dataField, settings.Blaise4Compatible, mode), ' ');
                    }
                }
            stringBuilder.Append(newValue);
            }

        /// <summary>
        /// Zero-fills numeric and enumeration responses to their type's KeyLength; other types and
        /// non-responses pass through unchanged. A negative number loses its '-', is padded to
        /// KeyLength - 1, and gets the '-' back, so -5 with KeyLength 3 gives "-05". The
        /// enumeration code 7 with KeyLength 2 gives "07". A decimal separator counts as one
        /// character of the length.
        /// </summary>
        private static string AddLeadingZeros(TextFileSettings settings, IDataField dataField, string val)
            {
            string retVal = val;
            if (settings.LeadingZeros)
                {
                if ((dataField != null) && AnswerStatus.Response == dataField.Value.AnswerStatus)
                    {
                    DataType type = dataField.Value.DataType;
                    switch (type)
                        {
                        case DataType.Integer:
                        case DataType.Real:
                            {
                            INumberType number = dataField.Definition.MetaEntity.GetType(dataField.Definition.TypeName) as INumberType;

                            if ((dataField.Value as IDataValue<decimal>).Value < 0)
                                {
                                retVal = retVal.Substring(1);
                                retVal = string.Format("{0}{1}", '-', retVal.PadLeft(number.KeyLength - 1, '0'));
                                }
                            else
                                {
                                retVal = retVal.PadLeft(number.KeyLength, '0');
                                }
                            break;
                            }
                        case DataType.Enumeration:
                            {
                            IEnumerationType enumerationType = dataField.Definition.MetaEntity.GetType(dataField.Definition.TypeName) as IEnumerationType;

                            retVal = retVal.PadLeft(enumerationType.KeyLength, '0');
                            break;
                            }
                        }
                    }
                }
            return retVal;
            }

        /// <summary>
        /// Prefers OffRouteChar and falls back to UnprocessedChar, treating blank strings as unset.
        /// Outside compatible mode, or when neither is set, it returns an empty string.
        /// </summary>
        private static string GetOffRouteChar(TextFileSettings settings)
            {
            if (settings.Blaise4Compatible)
                {
                if (!string.IsNullOrWhiteSpace(settings.OffRouteChar))
                    {
                    return settings.OffRouteChar;
                    }
                else if (!string.IsNullOrWhiteSpace(settings.UnprocessedChar))
                    {
                    return settings.UnprocessedChar;
                    }
                }
            return string.Empty;
            }

        /// <summary>
        /// The reverse preference of GetOffRouteChar: UnprocessedChar first, then OffRouteChar,
        /// otherwise an empty string.
        /// </summary>
        private static string GetUnprocessedChar(TextFileSettings settings)
            {
            if (settings.Blaise4Compatible)
                {
                if (!string.IsNullOrWhiteSpace(settings.UnprocessedChar))
                    {
                    return settings.UnprocessedChar;
                    }
                else
                    {
                    if (!string.IsNullOrWhiteSpace(settings.OffRouteChar))
                        {
                        return settings.OffRouteChar;
                        }
                    }
                }
            return string.Empty;
            }

        /// <summary>
        /// Computes the width a field occupies in a fixed-width column, or 0 for a null or open
        /// field. A set spans its element count times the member KeyLength. In compatible mode it
        /// widens to count × special-answer width when special answers are allowed. Otherwise it
        /// adds count - 1 separator positions and widens to the longest allowed answer name.
        /// Example: 3 elements, KeyLength 1, categories 1..9, Refusal allowed: compatible gives
        /// max(3, 3 × 2) = 6; non-compatible gives 3 + 2 = 5, widened to 7 for "Refusal".
        /// </summary>
        public static int GetFixedColumnWidth(IDataField dataField, bool blaise4Compatible, string mode)
            {
            int retVal = 0;
            if (null != dataField && !IsOpenField(dataField))
                {
                IList<string> coll = null;
                if (blaise4Compatible)
                    {
                    coll = GetAllowedSpecialAnswers(dataField.Definition, mode, blaise4Compatible);
                    }

                DataType type = dataField.Value.DataType;
                if (DataType.Set == type)
                    {
                    ISetType set = dataField.Definition.MetaEntity.GetType(dataField.Definition.TypeName) as ISetType;
                    IEnumerationType enumerationType = dataField.Definition.MetaEntity.GetType(set.MemberType) as IEnumerationType;
                    int entriesCount = -1;
                    if (set.Cardinality.HasValue)
                        {
                        entriesCount = set.Cardinality.Value;
                        }
                    else
                        {
                        entriesCount = enumerationType.Categories.Count;
                        }

                    retVal = entriesCount * enumerationType.KeyLength;
                    if (blaise4Compatible)
                        {
                        if (null != coll && coll.Count > 0)
                            {
                            retVal = Math.Max(retVal, entriesCount * GetSpecialAnswerLength_Blaise4Compatible(enumerationType, coll));
                            }
                        }
                    else
                        {
                        retVal += entriesCount - 1; // Seperator
                        retVal = Math.Max(retVal, GetMaxSpecialAnswerLength(dataField.Definition));
                        }
                    }
                else
                    {
                    // Non-set fields in compatible mode use the special-answer width only when at
                    // least one special answer is allowed, otherwise the plain length. Outside
                    // compatible mode the width is the larger of the plain length and the longest
                    // allowed answer name.
                    if (blaise4Compatible)
                        {
                        if (null != coll && coll.Count > 0)
                            {
                            retVal = GetSpecialAnswerLength_Blaise4Compatible(dataField.Definition, mode);
                            }
                        else
                            {
                            retVal = GetFieldLength_Blaise4Compatible(dataField.Definition);
                            }
                        }
                    else
                        {
                        retVal = GetFieldLength_Blaise5Compatible(dataField.Definition);
                        retVal = Math.Max(retVal, GetMaxSpecialAnswerLength(dataField.Definition));
                        }
                    }
                }
            return retVal;
            }

        /// <summary>
        /// Returns the length of the longest key that IsAllowed accepts, or 0 when none is allowed.
        /// </summary>
        private static int GetMaxTextLength(ISpecialAnswerCollection coll)
            {
            int retVal = 0;

            foreach (string key in coll)
                {
                if (coll.IsAllowed(key))
                    {
                    retVal = Math.Max(retVal, key.Length);
                    }
                }

            return retVal;
            }

        /// <summary>
        /// True when the datamodel defines at least one field property; a null model or null
        /// definition list gives false.
        /// </summary>
        public static bool HasFieldProperties(IPreparedDatamodel dataModel)
            {
            if (null != dataModel)
                {
                IFieldPropertyDefinitionCollection fieldPropDefs = dataModel.FieldProperties;
                return (null != fieldPropDefs && fieldPropDefs.Count > 0);
                }
            return false;
            }

        /// <summary>
        /// Writes the four column titles matching the rows of WriteFieldProperties, joined by
        /// settings.Separator or "," when it is empty.
        /// </summary>
        public static void WriteFieldPropertiesHeader(StringBuilder sb, TextFileSettings settings)
            {
            string seperator = ",";
            if (!String.IsNullOrEmpty(settings.Separator))
                {
                seperator = settings.Separator;
                }

            sb.AppendLine(string.Format("Key{0}Field{0}FieldProperty{0}Value", seperator));
            }

        /// <summary>
        /// Writes one line per persistent field property that holds a response, for every data
        /// field of the record. Each line reads key, field full name, property name, value, joined
        /// by the separator. The key is the value of the key named "PRIMARY", or the record number
        /// when there is none.
        /// </summary>
        public static void WriteFieldProperties(PritaNor.Blaise.Data.DataStructure.IDataRecord dataRecord, StringBuilder sb, TextFileSettings settings, int recNumber)
            {
            string keyValue = string.Empty;
            int index = dataRecord.Keys.IndexOf("PRIMARY");
            if (index > -1)
                {
                keyValue = dataRecord.Keys[index].KeyValue;
                }
            else
                {
                keyValue = recNumber.ToString();
                }

            string seperator = ",";
            if (!String.IsNullOrEmpty(settings.Separator))
                {
                seperator = settings.Separator;
                }

            IEnumerable<IDataField> fields = dataRecord.Fields.GetAllDataFields();
            if (null != fields)
                {
                foreach (IDataField dataField in fields)
                    {
                    if (null != dataField.FieldProperties)
                        {
                        foreach (IFieldProperty prop in dataField.FieldProperties)
                            {
                            // Convert only predefined properties.
                            if (AnswerStatus.Response == prop.Value.AnswerStatus &&
                                Meta.Runtime.FieldPropertyDataKind.Persistent == prop.Definition.DataKind)
                                {
                                sb.Append(keyValue);
                                sb.Append(seperator);
                                sb.Append(dataField.FullName);
                                sb.Append(seperator);
                                sb.Append(prop.Name);
                                sb.Append(seperator);
                                sb.AppendLine(FieldPopertyValueAsString(prop, settings));
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Formats a property value much like the non-compatible record path, with differences:
        /// strings are always wrapped in Delimiter, and dates and times always in their delimiters,
        /// whatever the file format. There is no padding and no doubling of quotes. Unhandled types
        /// give an empty string.
        /// </summary>
        private static string FieldPopertyValueAsString(IFieldProperty prop, TextFileSettings settings)
            {
            string retVal = string.Empty;
            DataType type = prop.Value.DataType;
            switch (type)
                {
                case DataType.String:
                    retVal = ((IDataValue<string>)prop.Value).Value;
                    retVal = retVal.Replace("\n", null);
                    retVal = retVal.Replace("\r", null);
                    retVal = string.Format("{0}{1}{0}", settings.Delimiter, retVal);
                    break;
                case DataType.Integer:
                case DataType.Real:
                    {
                    IDataValue<decimal> dataValue = prop.Value as IDataValue<decimal>;
                    if (DataType.Real == prop.Value.DataType)
                        {
                        NumberFormatInfo info = GetNumberFormatInfo(settings);

                        IRealType realType = prop.Definition.MetaEntity.GetType(prop.Definition.TypeName) as IRealType;

                        if (realType.Decimals.HasValue)
                            {
                            info.NumberDecimalDigits = realType.Decimals.Value;
                            }
                        retVal = dataValue.Value.ToString(info);
                        }
                    else
                        {
                        retVal = dataValue.Value.ToString();
                        }
                    break;
                    }
                case DataType.Date:
                    {
                    IDataValue<DateTime> dataValue = prop.Value as IDataValue<DateTime>;
                    if (string.IsNullOrEmpty(settings.DateFormat))
                        {
                        retVal = dataValue.Value.ToString("ddMMyyyy");
                        }
                    else
                        {
                        retVal = dataValue.Value.ToString(settings.DateFormat);
                        }
                    retVal = string.Format("{0}{1}{0}", settings.DateDelimiter, retVal);
                    break;
                    }
                case DataType.Time:
                    {
                    IDataValue<DateTime> dataValue = prop.Value as IDataValue<DateTime>;
                    if (string.IsNullOrEmpty(settings.TimeFormat))
                        {
                        retVal = dataValue.Value.ToString("HH:mm:ss");
                        }
                    else
                        {
                        retVal = dataValue.Value.ToString(settings.TimeFormat);
                        }
                    retVal = string.Format("{0}{1}{0}", settings.TimeDelimiter, retVal);
                    break;
                    }
                case DataType.Enumeration:
                    {
                    retVal = ((IDataValue<int>)prop.Value).Value.ToString();
                    break;
                    }
                case DataType.Text:
                    {
                    IDataValue<string> textValue = prop.Value as IDataValue<string>;
                    retVal = textValue.Value;
                    break;
                    }
                case DataType.Set:
                    {
                    IDataValue<int[]> setValue = prop.Value as IDataValue<int[]>;
                    // Set codes are joined with "-", as in the non-compatible record output.
                    string[] formattedValues = new string[setValue.Value.Length];
                    for (int i = setValue.Value.GetLowerBound(0); i <= setValue.Value.GetUpperBound(0); ++i)
                        {
                        formattedValues[i] = setValue.Value[i].ToString();
                        }
                    retVal = string.Join("-", formattedValues);
                    break;
                    }
                }
            return retVal;
            }

        /// <summary>
        /// Starts the open-field pass for one record. The key is the "PRIMARY" key value; when
        /// there is none the key stays empty, and each block then shows recNumber instead.
        /// </summary>
        public static void WriteOpenFields_Blaise4Compatible(PritaNor.Blaise.Data.DataStructure.IDataRecord dataRecord, StringBuilder stringBuilder, int recNumber)
            {
            if (null != dataRecord)
                {
                string keyValue = string.Empty;
                int index = dataRecord.Keys.IndexOf("PRIMARY");
                if (index > -1)
                    {
                    keyValue = dataRecord.Keys[index].KeyValue;
                    }

                WriteOpenFields_Blaise4Compatible(dataRecord.Fields, stringBuilder, recNumber, keyValue);
                }
            }

        /// <summary>
        /// Walks the field tree like WriteData, but with no generated-field filter and no separator
        /// flag, because every open field writes its own self-contained block.
        /// </summary>
        public static void WriteOpenFields_Blaise4Compatible(PritaNor.Blaise.Data.DataStructure.IFieldCollection fields, StringBuilder stringBuilder, int recNumber, string keyValue)
            {
            foreach (IField iField in fields)
                {
                if (PritaNor.Blaise.Meta.Runtime.FieldKind.DataField == iField.Definition.FieldKind)
                    {
                    if (iField is BlockField)
                        {
                        WriteOpenFields_Blaise4Compatible(((BlockField)iField).Fields, stringBuilder, recNumber, keyValue);
                        }
                    else if (iField is ArrayField)
                        {
                        AddOpenArrayFieldData_Blaise4Compatible((IArrayField)iField, stringBuilder, recNumber, keyValue);
                        }
                    else if (iField is IDataField)
                        {
                        AddOpenFieldData_Blaise4Compatible((IDataField)iField, stringBuilder, recNumber, keyValue);
                        }
                    }
                }
            }

        /// <summary>
        /// Same element order and recursion as AddArrayField, routing data fields to the open-field
        /// writer.
        /// </summary>
        private static void AddOpenArrayFieldData_Blaise4Compatible(IArrayField arrayField,
                                                                    StringBuilder stringBuilder,
                                                                    int recNumber,
                                                                    string keyValue)
            {
            IEnumerator<IField> it = arrayField.GetEnumerator();
            it.Reset();
            var field = (IField)null;
            while (it.MoveNext())
                {
                field = it.Current;
                if (field is BlockField)
                    {
                    WriteOpenFields_Blaise4Compatible(((BlockField)field).Fields, stringBuilder, recNumber, keyValue);
                    }
                else if (field is IDataField &&
                        Meta.Runtime.FieldKind.DataField == field.Definition.FieldKind)
                    {
                    AddOpenFieldData_Blaise4Compatible((IDataField)field, stringBuilder, recNumber, keyValue);
                    }
                else if (field is ArrayField)
                    {
                    AddOpenArrayFieldData_Blaise4Compatible((IArrayField)field, stringBuilder, recNumber, keyValue);
                    }
                }
            }

        /// <summary>
        /// Writes a block only for an open field that is not empty: a line of 78 dashes, the key or
        /// record number, the field name, then the value line. The value line is the text,
        /// "&lt;DK&gt;" or "&lt;RF&gt;". A special answer with any other name writes the first
        /// three lines with no value line.
        /// </summary>
        private static void AddOpenFieldData_Blaise4Compatible(IDataField dataField,
                                                               StringBuilder stringBuilder,
                                                               int recNumber,
                                                               string keyValue)
            {
            if (IsOpenField(dataField) && AnswerStatus.Empty != dataField.Value.AnswerStatus)
                {
                stringBuilder.AppendLine(string.Empty.PadRight(78, '-'));

                if (string.IsNullOrEmpty(keyValue))
                    {
                    stringBuilder.AppendLine(recNumber.ToString());
                    }
                else
                    {
                    stringBuilder.AppendLine(keyValue);
                    }

                stringBuilder.AppendLine(dataField.Name);

                if (AnswerStatus.SpecialAnswer == dataField.Value.AnswerStatus)
                    {
                    switch (dataField.Value.SpecialAnswer)
                        {
                        case "DontKnow":
                            stringBuilder.AppendLine("<DK>");
                            break;
                        case "Refusal":
                            stringBuilder.AppendLine("<RF>");
                            break;
                        default:
                            break;
                        }
                    }
                else if (AnswerStatus.Response == dataField.Value.AnswerStatus)
                    {
                    stringBuilder.AppendLine(((IDataValue<string>)dataField.Value).Value);
                    }
                }
            }
        }
    }
