/*
 * Builds and caches the runtime types local to a meta entity from model type definitions, blocks
 * and procedures. AddNonNameType does most of the work. It maps a model type to a built-in system
 * type, to a shared entry keyed by a generated name such as "STRING[20]", or to a new entry under
 * the hierarchical name. For arrays and sets it recurses to add the member and index types first.
 * The array, set and extract helpers build names from fixed prefixes and suffixes, and look each
 * name up first so that it is entered only once. Repeated requests for the same shape therefore
 * share one entry.
 */
using System;
using PritaNor.Blaise.Meta.Model;
using System.Collections.Generic;
using System.Collections;
using System.Text;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public class LocalTypeCollection : TypeCollection, ILocalTypeCollection
    {
        /// <summary>
        /// These fragments are used to build generated names. For example, a set over member
        /// "Colour" is named "Set:Colour", and the index of field "Q1" is named "Q1:Index".
        /// </summary>
        const string extractChildSuffix = ":Extract:";
        readonly string memberTypeSuffix = ":Member";
        readonly string indexTypeSuffix = ":Index";
        readonly string setTypePrefix = "Set:";
        readonly string arrayTypePrefix = "Array:";

        internal LocalTypeCollection() { }

        /// <summary>
        /// Lookups are keyed on both the structure and the name, so the same name under two
        /// structures gives two separate entries.
        /// </summary>
        public IBaseType GetType(IUserTypeName typeName)
        {
            return GetType(typeName.TypeStructure, typeName.Name);
        }

        public ITypeDefinition GetTypeDefinition(IUserTypeName typeName)
        {
            return GetTypeDefinition(typeName.TypeStructure, typeName.Name);
        }

        /// <summary>
        /// Follows chains of named types that have no library, and returns the first non-name type
        /// reached. Along the way it appends each definition's special answer settings to the given
        /// list, outermost first. A name with a library, or with no defined type, is returned
        /// unchanged. A name whose Definition is not a type definition yields its DefinedType and
        /// adds no settings.
        /// </summary>
        static IBlaiseType UnfoldNoLibrary(IBlaiseType blaiseType, IList<Model.ISpecialAnswerSetting> specialAnswerSettings)
        {
            Model.TypeStructure typeStructure = blaiseType.TypeStructure;
            switch (typeStructure)
            {
                case Model.TypeStructure.Name:
                    INameType nameType = blaiseType as INameType;
                    if (string.IsNullOrEmpty(nameType.Library) && nameType.DefinedType != null)
                    {
                        Model.ITypeDefinition typeDefinition = nameType.Definition as Model.ITypeDefinition;
                        if (typeDefinition != null)
                        {
                            foreach (Model.ISpecialAnswerSetting specAnswerSetting in typeDefinition.SpecialAnswerSettings)
                                specialAnswerSettings.Add(specAnswerSetting);
                            return UnfoldNoLibrary(typeDefinition.BlaiseType, specialAnswerSettings);
                        }
                        return nameType.DefinedType;
                    }
                    break;
            }
            return blaiseType;
        }

        /// <summary>
        /// System types are not allowed here, so a definition that looks like a built-in type still
        /// gets its own entry under its hierarchical name. The one exception is a non-library block
        /// name, which is returned without being added. The settings are copied into a new list.
        /// When the settings object also exposes a set name, that name becomes the default special
        /// answer set id.
        /// </summary>
        internal void Add(Model.ITypeDefinition definition)
        {
            var specialAnswerKindProvider = definition.SpecialAnswerSettings;
            IHasSpecialAnswerSetName hasSpecialAnswerSetName = specialAnswerKindProvider as IHasSpecialAnswerSetName;
            string defaultSpecAnsId = hasSpecialAnswerSetName != null ? hasSpecialAnswerSetName.SpecialAnswerSetName : null;
            AddNonNameType(definition.BlaiseType, definition.HierarchicalName, false, new List<Model.ISpecialAnswerSetting>(specialAnswerKindProvider), defaultSpecAnsId);
        }

        public void Add(IBlockDefinition blockdef)
        {
            // The block type is entered under its hierarchical name before InitObjects runs, so it
            // is already in the collection while its objects are set up.
            BlockType blocktype = new BlockType { MetaEntity = MetaEntity };
            blocktype.HierarchicalName = blockdef.HierarchicalName;
            Add(blockdef.HierarchicalName, blocktype);
            blocktype.InitObjects(blockdef);
        }

        internal void Add(IProcedureDefinition proceduredef)
        {
            // Works the same way as the block overload, but marks the type with WasProcedure.
            BlockType blocktype = new BlockType { MetaEntity = MetaEntity, WasProcedure = true };
            blocktype.HierarchicalName = proceduredef.HierarchicalName;
            Add(proceduredef.HierarchicalName, blocktype);
            blocktype.InitObjects(proceduredef);
        }

        public TypeName AddNonNameType(IBlaiseType blaiseType, string hierarchicalName)
        {
            return AddNonNameType(blaiseType, hierarchicalName, true);
        }

        /// <summary>
        /// The type name is created on every call, but an ArrayType is only entered when none
        /// exists under that name. A later call with the same name therefore keeps the first call's
        /// index and member types.
        /// </summary>
        TypeName AddArrayType(IBaseTypeName indexType, IBaseTypeName memberType, string typeName)
        {
            UserTypeName arrayTypeName = MetaEntity.CreateLocalTypeName(typeName, TypeStructure.Array);
            if (GetType(TypeStructure.Array, typeName, false) == null) //First prevent double entering
            {
                ArrayType arrayType = new ArrayType { MetaEntity = MetaEntity, IndexType = indexType, MemberType = memberType};
                Add(arrayTypeName.Name, arrayType);
            }
            return arrayTypeName;
        }

        /// <summary>
        /// External names are qualified with their datamodel: datamodel "D" and type "T" give
        /// "D.T". Any other name is read through ITypeName.
        /// </summary>
        static string GetName(IBaseTypeName typeName)
        {
            TypeNameStructure typeNameStructure = typeName.TypeNameStructure;
            if (typeNameStructure == TypeNameStructure.External)
            {
                IExternalTypeName external = typeName as IExternalTypeName;
                return external.DatamodelName + "." + external.TypeName.Name;
            }
            return (typeName as ITypeName).Name;
        }

        /// <summary>
        /// The set name depends only on the member, so every set over the same member shares one
        /// entry.
        /// </summary>
        public ITypeName AddSetType(IBaseTypeName memberType)
        {
            string setTypeName = setTypePrefix + GetName(memberType);
            UserTypeName setTypeTypeName = MetaEntity.CreateLocalTypeName(setTypeName, TypeStructure.Set);
            if (GetType(TypeStructure.Set, setTypeName, false) == null) //First prevent double entering
            {
                SetType setType = new SetType { MetaEntity = MetaEntity, MemberType = memberType };
                Add(setTypeTypeName.Name, setType);
            }
            return setTypeTypeName;
        }

        /// <summary>
        /// The array name also depends only on the member: member "Score" gives "Array:Score". If
        /// the index type is not already an index type, a local integer type "Array:Score:Index"
        /// with one min–max range is used as the index instead. That integer type is created only
        /// once, so the bounds of a later call for the same member are ignored.
        /// </summary>
        internal ITypeName AddArrayType(IBaseTypeName indexTypeName, IBaseTypeName memberType, int indexMiniumum, int indexMaximum)
        {
            string arrayTypeName = arrayTypePrefix + GetName(memberType);
            if (!(MetaEntity.GetType(indexTypeName) as IIntegerType).IsIndexType) //it could already be an expression
                {
                    string localIndexTypeName = arrayTypeName + indexTypeSuffix;
                    if (GetType(TypeStructure.Integer, localIndexTypeName, false) == null)
                {
                        var intType = new IntegerType();
                        intType.GetRanges().Add(new MinMaxNumberRange { MinValue = indexMiniumum, MaxValue = indexMaximum });
                        Add(localIndexTypeName, intType);
                    }
                    indexTypeName = MetaEntity.CreateLocalTypeName(localIndexTypeName, TypeStructure.Integer);
                }
            return AddArrayType(indexTypeName, memberType, arrayTypeName);
        }

        /// <summary>
        /// A number matches the built-in type only if it has no ranges and no maximum length, and
        /// its decimals are either unset or zero. For example, two decimals give false.
        /// </summary>
        internal static bool IsSystemType(Model.INumberType numberType)
        {
            if (numberType == null)
                return false;

            if (numberType.Ranges.Count > 0)
                return false;

            if (numberType.MaxLength != null)
                return false;

            if (numberType.Decimals != null)
                return (numberType.Decimals.Value == 0);

            return true;
        }

        /// <summary>
        /// A ranged number can be shared only if it has exactly one range and explicit decimals. An
        /// unranged number can be shared only if it has a maximum length.
        /// </summary>
        internal static bool IsShareableType(Model.INumberType numberType)
        {
            if (numberType == null)
                return false;

            if (numberType.Ranges.Count > 0)
                return numberType.Decimals != null && numberType.Ranges.Count == 1;

            return numberType.MaxLength != null;

        }

        /// <summary>
        /// Builds the key for a shared number type. With a range, the key is that range's text,
        /// plus "D" and the decimals when the decimals are above zero. Without ranges, length 8
        /// with 2 decimals gives "REAL[8,2]", and length 5 with 0 decimals gives "INTEGER[5]".
        /// </summary>
        static string GetSharedTypeName(Model.INumberType numberType)
        {
            string typeName;

            if (numberType.Ranges.Count > 0)
            {
                typeName = numberType.Ranges[0].ToString();
                if (numberType.Decimals != null)
                {
                    if (numberType.Decimals.Value > 0)
                        return typeName + "D" + numberType.Decimals.Value.ToString();
                }
                return typeName;
            }

            string decimals;
            if (numberType.Decimals == null)
            {
                typeName = "REAL";
                decimals = "";
            }
            else
                if (numberType.Decimals.Value == 0)
            {
                typeName = "INTEGER";
                decimals = "";
            }
            else
            {
                typeName = "REAL";
                decimals = "," + numberType.Decimals.Value.ToString();
            }

            if (numberType.MaxLength != null)
                return typeName + "[" + numberType.MaxLength.Value.ToString() + decimals + "]";

            return typeName;

            }

        /// <summary>
        /// Expects MaxLength to be set. For example, length 20 gives "STRING[20]".
        /// </summary>
        static string GetSharedTypeName(Model.IStringType stringType)
        {
            return "STRING[" + stringType.MaxLength.Value.ToString()+ "]";
        }

        /// <summary>
        /// Decides by runtime structure. A string with no maximum length, or a plain number, counts
        /// as a system type. Enumerations, classifications and sets never do. Every structure not
        /// listed counts as system.
        /// </summary>
        internal static bool IsSystemType(IBlaiseType blaiseType, TypeStructure typeStructure)
        {
            switch (typeStructure)
            {
                case TypeStructure.String:
                    return ((blaiseType as Model.IStringType).MaxLength == null);

                case TypeStructure.Real:
                case TypeStructure.Integer:
                    return IsSystemType(blaiseType as Model.INumberType);

                case TypeStructure.Enumeration:
                case TypeStructure.Classification:
                case TypeStructure.Set:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Makes the same decision by model structure. Date, time and open types are system types,
        /// and any structure not listed gives false.
        /// </summary>
        internal static bool IsSystemType(IBlaiseType blaiseType)
        {
            switch (blaiseType.TypeStructure)
            {
                case Model.TypeStructure.String:
                    return ((blaiseType as Model.IStringType).MaxLength == null);

                case Model.TypeStructure.Number:
                    return IsSystemType(blaiseType as Model.INumberType);

                case Model.TypeStructure.Date:
                case Model.TypeStructure.Time:
                case Model.TypeStructure.Open:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the sequence has at least one element. A null sequence counts as
        /// empty.
        /// </summary>
        static bool ContainsSetting(IEnumerable<Model.ISpecialAnswerSetting> settings)
        {
            if (settings != null)
            {
                IEnumerator myEnumerator = settings.GetEnumerator();
                myEnumerator.Reset();
                return myEnumerator.MoveNext();
            }
            return false;
        }

        internal static bool IsShareableType(IBlaiseType blaiseType)
        {
            switch (blaiseType.TypeStructure)
            {
                case Model.TypeStructure.String:
                    return (blaiseType as Model.IStringType).MaxLength != null;

                case Model.TypeStructure.Number:
                    return IsShareableType((blaiseType as Model.INumberType));
            }
            return false;
        }

        /// <summary>
        /// Returns null for any structure other than string or number.
        /// </summary>
        internal static string GetSharedTypeName(IBlaiseType blaiseType)
        {
            switch (blaiseType.TypeStructure)
            {
                case Model.TypeStructure.String:
                    return GetSharedTypeName((blaiseType as Model.IStringType));

                case Model.TypeStructure.Number:
                    return GetSharedTypeName((blaiseType as Model.INumberType));
            }
            return null;
        }

        /// <summary>
        /// Puts a comma before each setting name, so settings "DK" and "RF" give ",DK,RF". An empty
        /// list gives an empty string.
        /// </summary>
        internal static string GetTypeNamePostfix(IList<Model.ISpecialAnswerSetting> settings)
        {
            if (settings.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (Model.ISpecialAnswerSetting setting in settings)
                {
                    sb.Append(',');
                    sb.Append(setting.Name);
                }
                return sb.ToString();
            }
            return string.Empty;
        }

        internal TypeName AddNonNameType(IBlaiseType blaiseType, string hierarchicalName, bool allowSystemType)
        {
            return AddNonNameType(blaiseType, hierarchicalName, allowSystemType, new List<Model.ISpecialAnswerSetting>(), null);
        }

        /// <summary>
        /// Returns the name under which the model type can be found, adding entries as needed. A
        /// null type gives null.
        /// </summary>
        public TypeName AddNonNameType(IBlaiseType blaiseType, string hierarchicalName, bool allowSystemType, IList<Model.ISpecialAnswerSetting> settings, string specialAnswerSetId = null)
        {
            if (blaiseType == null)
                return null;

            TypeName typeName;

            // When system types are allowed and no special answers apply, a named type is
            // converted and returned without adding anything. Otherwise a non-library block name
            // is returned as is. Any other name is stored under the hierarchical name together
            // with the settings, and the returned datamodel name points at that stored entry.
            if (blaiseType.TypeStructure == Model.TypeStructure.Name)
            {
                if (allowSystemType && settings.Count == 0 && String.IsNullOrEmpty(specialAnswerSetId))
                    return TypeName.Convert(blaiseType as INameType);
            
                TypeName definitionTypeName = TypeName.Convert(blaiseType as INameType);
                if (definitionTypeName.TypeStructure == TypeStructure.BlockName && definitionTypeName.TypeNameStructure != TypeNameStructure.Library)
                {
                    return definitionTypeName; //this can be returned as a TypeName, if it is a datamodel. (Fields with same datamodel as blocktype, and are blockfield etc.
                }
                Add(hierarchicalName, definitionTypeName, settings, specialAnswerSetId);
                return new DatamodelTypeName(definitionTypeName.TypeStructure) { Name = hierarchicalName };
            }

            TypeStructure typeStructure = TypeName.GetTypeStructure(blaiseType);

            typeName = null;
            BaseType baseType = null;

            // The built-in type is used only when system types are allowed, no settings or set id
            // are given, and the type passes IsSystemType.
            if (allowSystemType && settings.Count == 0 && String.IsNullOrEmpty(specialAnswerSetId) && IsSystemType(blaiseType, typeStructure))
                baseType = TypeContext.GetType(typeStructure);

            if (baseType != null)
                typeName = new SystemTypeName(typeStructure);
            else
            {

                string typeNameString = hierarchicalName;
                // A shareable type is looked up under its generated name, so a second field with
                // the same shape reuses the first field's entry. Without sharing, the key is the
                // hierarchical name.
                if (allowSystemType && settings.Count == 0 && String.IsNullOrEmpty(specialAnswerSetId) && IsShareableType(blaiseType))
                {
                    typeNameString = GetSharedTypeName(blaiseType);
                    baseType = GetType(typeStructure, typeNameString, false) as BaseType;
                }

                typeName = MetaEntity.CreateLocalTypeName(typeNameString, typeStructure);

                if (baseType == null)
                {
                    //Create the new BaseType
                    baseType = TypeFactory.CreateBaseType(typeStructure);
                    baseType.MetaEntity = MetaEntity;

                    //Initialization part
                    switch (typeStructure)
                    {
                        // The array member takes the settings and set id and may itself resolve to
                        // a system type. The index gets neither. Both are added before the array
                        // itself, under names such as "Q1:Member" and "Q1:Index".
                        case TypeStructure.Array:
                            Model.IArrayType arrayType = blaiseType as Model.IArrayType;
                            (baseType as ArrayType).MemberType = AddNonNameType(arrayType.MemberType, hierarchicalName + memberTypeSuffix, true, settings, specialAnswerSetId);
                            (baseType as ArrayType).IndexType = AddNonNameType(arrayType.IndexType, hierarchicalName + indexTypeSuffix);
                            break;

                        // The set member gets no special answers. The set takes the settings
                        // itself after being initialised from the model set.
                        case TypeStructure.Set:
                            Model.ISetType setType = blaiseType as Model.ISetType;
                            (baseType as SetType).MemberType = AddNonNameType(setType.MemberType, hierarchicalName + memberTypeSuffix);
                            (baseType as SetType).Init(setType);
                            (baseType as SetType).Init(settings, specialAnswerSetId);
                            break;

                        case TypeStructure.Real:
                        case TypeStructure.Integer:
                            (baseType as NumberType).Init(blaiseType as Model.INumberType);
                            (baseType as NumberType).Init(settings, specialAnswerSetId);
                            break;

                        // An enumeration is told whether the owning entity is a prepared datamodel
                        // in multi-mode.
                        case TypeStructure.Enumeration:
                            IPreparedDatamodel preparedContext = this.MetaEntity as IPreparedDatamodel;
                            (baseType as EnumerationType).Init(blaiseType as Model.IEnumerationType, preparedContext != null && preparedContext.ModeBehaviour == ModeBehaviour.MultiMode);
                            (baseType as EnumerationType).Init(settings, specialAnswerSetId);
                            break;

                        case TypeStructure.String:
                            (baseType as StringType).Init(blaiseType as Model.IStringType);
                            (baseType as StringType).Init(settings, specialAnswerSetId);
                            break;

                        case TypeStructure.Classification:
                            (baseType as ClassificationType).Init(blaiseType as Model.IClassificationType);
                            (baseType as ClassificationType).Init(settings, specialAnswerSetId);
                            break;

                        case TypeStructure.Date:
                            (baseType as DateType).Init(settings, specialAnswerSetId);
                            break;

                        case TypeStructure.Time:
                            (baseType as TimeType).Init(settings, specialAnswerSetId);
                            break;
                    }
                    // The key here is either the shared generated name or the hierarchical name,
                    // matching the type name built above.
                    Add(typeNameString, baseType);
                }
            }
            return typeName;
        }

        /// <summary>
        /// Builds an array over the same index whose member is the type of the named child field,
        /// under a name such as "Arr:Extract:Age". Nested array levels are kept, each one wrapped
        /// by GetBlockChildTypeName.
        /// </summary>
        internal TypeName AddExtractBlockChildType(IBaseTypeName arrayTypeName, string blockChildName)
        {
            string typeName = GetExtractPartName(arrayTypeName, blockChildName);
            IArrayType arrayType = MetaEntity.GetType(arrayTypeName) as IArrayType;
            return AddArrayType(arrayType.IndexType, GetBlockChildTypeName(arrayType.MemberType, typeName, blockChildName), typeName);
        }

        /// <summary>
        /// Builds an array that drops one nested level. With depth 1, an array of arrays of integer
        /// becomes an array over the outer index with integer members. The name has the form
        /// "Arr:Extract:1".
        /// </summary>
        internal TypeName AddExtractArrayMemberType(IBaseTypeName arrayTypeName, int depth)
        {
            string typeName = GetExtractPartName(arrayTypeName, depth.ToString());
            IArrayType arrayType = MetaEntity.GetType(arrayTypeName) as IArrayType;
            return AddArrayType(arrayType.IndexType, GetArrayMemberTypeName(arrayType.MemberType, typeName, depth - 1), typeName);
        }

        /// <summary>
        /// Throws ArgumentNullException when the block type or the field cannot be found. When the
        /// block is external, datamodel and library field names are wrapped with the external block
        /// name by GetWrappedTypeName.
        /// </summary>
        public IBaseTypeName GetFieldTypeName(IBaseTypeName blockTypeName, string blockChildName)
        {
            IBlockType blockCol = MetaEntity.GetType(blockTypeName) as IBlockType;
            if (blockCol == null)
                throw new ArgumentNullException("blockType");

            IFieldDefinition field = blockCol.GetObject(ObjectStructure.Field, blockChildName) as IFieldDefinition;
            if (field == null)
                throw new ArgumentNullException(String.Format("Cannot obtain field {0} from blocktype {1}", blockChildName, GetName(blockTypeName)));
            if (blockTypeName.TypeNameStructure == TypeNameStructure.External)
            {
                if (field.TypeName.TypeNameStructure == TypeNameStructure.Datamodel || field.TypeName.TypeNameStructure == TypeNameStructure.Library)
                    return BasePreparedDatamodel.GetWrappedTypeName(blockTypeName, field.TypeName as IUserTypeName);
            }
            return field.TypeName;
        }

        /// <summary>
        /// Walks through nested arrays, building a "name:Member" array at each level that keeps
        /// that level's index. When a block name is reached, the field's type becomes the innermost
        /// member. Any other structure throws.
        /// </summary>
        internal IBaseTypeName GetBlockChildTypeName(IBaseTypeName memberTypeName, string typeName, string blockChildName)
        {
            switch (memberTypeName.TypeStructure)
            {
                case TypeStructure.Array:
                    IArrayType arrayType = MetaEntity.GetType(memberTypeName) as IArrayType;
                    string localBaseTypeName = typeName + memberTypeSuffix;
                    return AddArrayType(arrayType.IndexType, GetBlockChildTypeName(arrayType.MemberType, localBaseTypeName, blockChildName), localBaseTypeName);

                case TypeStructure.BlockName:
                    return GetFieldTypeName(memberTypeName, blockChildName);
                default:
                    throw new ArgumentException("Invalid type for ExtractBlockChild");
            }
        }

        /// <summary>
        /// Rebuilds array levels with "name:Member" names while depth stays above zero. At depth
        /// zero it returns that array's member, which removes one level. A member that is not an
        /// array throws.
        /// </summary>
        internal IBaseTypeName GetArrayMemberTypeName(IBaseTypeName memberTypeName, string typeName, int depth)
        {
            switch (memberTypeName.TypeStructure)
            {
                case TypeStructure.Array:
                    IArrayType arrayType = MetaEntity.GetType(memberTypeName) as IArrayType;
                    if (depth <= 0)
                        return arrayType.MemberType;
                    string localBaseTypeName = typeName + memberTypeSuffix;
                    return AddArrayType(arrayType.IndexType, GetArrayMemberTypeName(arrayType.MemberType, localBaseTypeName, depth - 1), localBaseTypeName);

                default:
                    throw new ArgumentException("Invalid type for ExtractArrayMember");
            }
        }

        /// <summary>
        /// For example, array "Q" with part "Age" gives "Q:Extract:Age".
        /// </summary>
        internal static string GetExtractPartName(IBaseTypeName arrayTypeName, string partName)
        {
            return GetName(arrayTypeName) + extractChildSuffix + partName;
        }
    }
}
