/*
 * Defines the abstract base of all Blaise types, together with the static type-compatibility rules
 * used across the model. Instances serialize as a BlaiseType element whose TypeStructure attribute
 * names the concrete kind; a separate runtime form adds DataStructure and IsArray attributes.
 * Validation runs per type with an option to skip texts, and ValidateChild folds a child's errors
 * into a single entry on the parent. The static comparison methods first test identity and name
 * types, then unfold both types and decide by TypeStructure. They recurse into array and set
 * members and check integer numbers against dates, times and enumeration code ranges.
 */
using PritaNor.Blaise.Meta.Identification;
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Meta.Model
{
    public abstract class BlaiseType : MetaObject, IBlaiseType
    {


        #region Constructors

        protected BlaiseType() : base()
        {
        }

        #endregion Constructors

        #region IXmlMetaSerializable interface

        /// <summary>
        /// Every concrete type reports its kind here; the value drives the TypeStructure attribute,
        /// ToString, the strict checksum and every structure switch in the comparison methods.
        /// </summary>
        public abstract TypeStructure TypeStructure { get; }

        internal const string XmlElementName = "BlaiseType";


        protected internal override string XmlStartElementName
        {
            get
            {
                return XmlElementName;
            }
        }

        internal const string XmlTypeStructureName = "TypeStructure";

        /// <summary>
        /// Only peeks, so a matching start element is not consumed and the caller must read it.
        /// When the element is missing and not optional, XmlReader.ReadStartElement throws an
        /// XmlException, so false comes back only for optional elements.
        /// </summary>
        public static Boolean ReadStartElement(XmlReader reader, Boolean isOptional)
        {
            Boolean found = reader.IsStartElement(XmlElementName);
            if (!found && !isOptional)
            {
                reader.ReadStartElement(XmlElementName);
            }
            return found;
        }


        protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
        {
            base.WriteXmlAttributes(writer, settings);
            // Written after the base attributes so that every type element carries its kind, which
            // ReadXmlTypeStructure reads back.
            writer.WriteAttributeString(XmlTypeStructureName, XmlMetaConvert.ToString(TypeStructure));
        }

        /// <summary>
        /// Text written as the runtime DataStructure attribute; by default it matches the
        /// TypeStructure attribute text, and subclasses may override it.
        /// </summary>
        internal virtual String GetRuntimeTypeStructure()
        {
            return XmlMetaConvert.ToString(TypeStructure);
        }

        /// <summary>
        /// Internal method to write the runtime XML.
        /// </summary>
        /// <param name="isArray">Indicates whether the type is used as the member type of an array type.</param>
        internal void WriteRuntimeXmlAttributes(XmlWriter writer, IDocumentSettings settings, Boolean isArray)
        {
            writer.WriteAttributeString("DataStructure", GetRuntimeTypeStructure());
            // IsArray is left out, not written as false, when the type is not an array member.
            if (isArray)
            {
                //QTT_50778: ontbrekend attribuut IsArray bij array member
                writer.WriteAttributeString("IsArray", XmlConvert.ToString(true));
            }
        }

        /// <summary>
        /// Internal method to write the runtime XML.
        /// </summary>
        /// <param name="isArray">Indicates whether the type is used as the member type of an array type.</param>
        internal void WriteRuntimeXml(XmlWriter writer, IDocumentSettings settings, Boolean isArray)
        {
            // Runtime attributes come first, and all attributes come before WriteXmlElements,
            // because XmlWriter accepts attributes only before any child content of the element.
            writer.WriteStartElement( XmlStartElementName);

            WriteRuntimeXmlAttributes( writer, settings, isArray);
            WriteXmlAttributes(writer, settings);
            WriteXmlElements(writer, settings);

            writer.WriteEndElement();
        }

        protected internal static TypeStructure ReadXmlTypeStructure(XmlReader reader)
        {
            // Reads the TypeStructure attribute of the current element, the counterpart of
            // WriteXmlAttributes.
            return XmlMetaConvert.ToTypeStructure(XmlMetaConvert.GetAttribute(reader, XmlTypeStructureName));
        }

        #endregion

        #region IBlaiseType interface

        /// <summary>
        /// Gets value indicating whether this type can be used as an array index type.
        /// </summary>
        /// <remarks>Returns false when not overridden by inheritor.</remarks>
        public virtual Boolean IsIndexType
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets value indicating whether this type can be used as the type of an extension type.
        /// </summary>
        /// <remarks>Returns true when not overridden by inheritor.</remarks>
        public virtual Boolean IsValueType
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets value indicating whether this type is a boolean type.
        /// </summary>
        /// <remarks>Returns false when not overridden by inheritor.</remarks>
        public virtual Boolean IsBooleanType
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets value indicating whether this type is an enumeration type.
        /// </summary>
        /// <remarks>Returns false when not overridden by inheritor.</remarks>
        public virtual Boolean IsEnumerationType
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets value indicating whether this type is a block type.
        /// </summary>
        /// <remarks>Returns false when not overridden by inheritor.</remarks>
        public virtual IBlockDefinition BlockType
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the composed type object representing this composed type object or this type if it already is a composed type object.
        /// </summary>
        /// <remarks>Returns null when not overridden by inheritor.</remarks>
        public virtual IComposedType GetComposedType()
        {
            return null;
        }

        #endregion

        #region IMetaObject Members

        public override String ToString()
        {
            // Falls back to the enum member name of this type's TypeStructure.
            return Enum.GetName(typeof(TypeStructure), TypeStructure);
        }

        /// <param name="skipTexts">Indicates whether validation needs to skip texts (category texts and enumeration category texts).</param>
        internal virtual void Validate(Boolean skipTexts)
        {
            // Calls MetaObject.Validate directly; the parameterless override below routes back
            // here with skipTexts false, so overrides of this method take part in both entry
            // points.
            base.Validate();
        }

        /// <summary>
        /// Returns true only when this call added no errors to this type. A null child adds
        /// msgNullChild. Otherwise the child is validated, and if it then holds any errors this
        /// type gets one msgChildNotWellDefined entry carrying the slot index and name, not a copy
        /// of the child's errors.
        /// </summary>
        internal Boolean ValidateChild(BlaiseType child, String name, Int32 index, Boolean skipTexts)
        {
            Int32 countBefore = _validationErrors.Count;

            if (child == null)
            {
                ValidationError valEx = new ValidationError
                (
                    "Child is null.",
                    index,
                    "msgNullChild",
                    name
                );
                ValidationErrors.Add(valEx);
            }
            else
            {
                child.Validate( skipTexts);
                if (child.ValidationErrors.Count > 0)
                {
                    ValidationError valEx = new ValidationError
                    (
                        "Child not well defined.",
                        index,
                        "msgChildNotWellDefined",
                        name
                    );
                    ValidationErrors.Add(valEx);
                }
            }
            return (_validationErrors.Count == countBefore);
        }

        /// <summary>
        /// Function Validate() SHOULD be defined by objects that implement IValidatable.
        /// </summary>
        public override void Validate()
        {
            Validate(false);
        }

        /// <summary>
        /// Every read runs Validate(true) as a side effect, so this is not a cheap getter; it is
        /// true only when no validation errors are listed afterwards.
        /// </summary>
        public Boolean IsSufficientlyWellDefined
        {
            get
            {
                Validate(true);

                return _validationErrors.Count == 0;
            }
        }

        /// <summary>
        /// RoutePath adds the value type's DataType only for value types, StrictDataStorage adds
        /// the numeric TypeStructure, and any other kind leaves the checksum unchanged.
        /// </summary>
        internal virtual void UpdateChecksum(Checksum checksum, ChecksumKind kind)
        {
            switch (kind)
            {
                case ChecksumKind.RoutePath:
                    // per 03-02-2005 willen we een checksum in de d4d zetten.
                    if (IsValueType)
                    {
                        checksum.Next((UInt32)(this as IValueType).GetValueType().DataType);
                    }
                    break;

                case ChecksumKind.StrictDataStorage:
                    checksum.Next((UInt32)TypeStructure);
                    break;
            }
        }

        /// <summary>
        /// Maps a function parameter kind to the structure the unfolded actual type must have.
        /// Number and Integer both accept any Number structure, String also accepts a
        /// classification, and Any accepts everything. Kinds without a case are turned into a
        /// system type using the actual type's main context and checked with IsConvertableTo.
        /// </summary>
        public static Boolean IsConvertibleTo(IBlaiseType actualType, FunctionType expectedType)
        {
            Boolean isConvertable = false;
            IBlaiseType unfolded = TypeUtils.Unfold(actualType);
            if (unfolded != null)
            {
                TypeStructure actualStructure = unfolded.TypeStructure;

                switch (expectedType)
                {
                    case FunctionType.Set:
                        isConvertable = actualStructure == TypeStructure.Set;
                        break;
                    case FunctionType.Array:
                        isConvertable = actualStructure == TypeStructure.Array;
                        break;
                    case FunctionType.Enumeration:
                        isConvertable = actualStructure == TypeStructure.Enumeration;
                        break;
                    case FunctionType.Classification:
                        isConvertable = actualStructure == TypeStructure.Classification;
                        break;
                    case FunctionType.Any:
                        isConvertable = true;
                        break;
                    case FunctionType.Void:
                        isConvertable = actualStructure == TypeStructure.Void;
                        break;
                    case FunctionType.File:
                        isConvertable = actualStructure == TypeStructure.File;
                        break;
                    case FunctionType.Datamodel:
                        isConvertable = actualStructure == TypeStructure.Datamodel;
                        break;
                    case FunctionType.Bool:
                        isConvertable = actualStructure == TypeStructure.Boolean;
                        break;
                    case FunctionType.Number:
                    case FunctionType.Integer:
                        // Integer does not check decimals here, so a number type with decimals
                        // still matches Integer.
                        isConvertable = actualStructure == TypeStructure.Number;
                        break;
                    case FunctionType.String:
                        isConvertable = actualStructure == TypeStructure.String || actualStructure == TypeStructure.Classification;
                        break;
                    case FunctionType.Date:
                        isConvertable = actualStructure == TypeStructure.Date;
                        break;
                    case FunctionType.Time:
                        isConvertable = actualStructure == TypeStructure.Time;
                        break;
                    case FunctionType.DeltaDate:
                        isConvertable = actualStructure == TypeStructure.DeltaDate;
                        break;
                    case FunctionType.DeltaTime:
                        // QTT_22466 Ondersteuning van DeltaTime-Functies in CAPI (nieuwe case).
                        isConvertable = actualStructure == TypeStructure.DeltaTime;
                        break;
                    default:
                        // The actual type is cast to IMetaObject to reach its MainContext; null is
                        // passed on when that context is not a data model context.
                        isConvertable = IsConvertableTo(actualType, SystemContext.ToBlaiseType(expectedType, ((IMetaObject)actualType).MainContext as IDataModelContext, false));
                        break;
                }
            }
            else if (expectedType == FunctionType.Any)
            {
                // When unfolding gives null, only Any can match, and then only for a non-null
                // actual type.
                isConvertable = actualType != null;
            }

            return isConvertable;
        }

        /// <summary>
        /// Gets the boolean value indication whether the specified types are equal i.e. equality, compatibility 
        /// and class conversability.
        /// </summary>
        public static Boolean AreComparable(IBlaiseType type0, IBlaiseType type1)
        {
            IValidationError error;

            // Identical non-null references, or name types that IsSameNameType accepts, are
            // comparable before any unfolding.
            Boolean areEqual = type0 == type1 && type0 != null;

            if (!areEqual)
            {
                areEqual = IsSameNameType(type0 as INameType, type1 as INameType);
            }

            if (!areEqual)
            {
                IBlaiseType unfoldedType0 = TypeUtils.Unfold(type0);
                IBlaiseType unfoldedType1 = TypeUtils.Unfold(type1);

                if (unfoldedType0 != null && unfoldedType1 != null)
                {
                    // For equal structures, strings, numbers, dates and times always compare.
                    // Arrays need the same fixed index bounds and comparable members, and sets
                    // need comparable members. Other structures such as Boolean or Void stay false
                    // unless the identity or name check above matched.
                    if (unfoldedType0.TypeStructure == unfoldedType1.TypeStructure)
                        switch (unfoldedType0.TypeStructure)
                        {
                            case TypeStructure.String:
                            case TypeStructure.Number:
                            case TypeStructure.Date:
                            case TypeStructure.Time:
                                areEqual = true;
                                break;
                            case TypeStructure.Enumeration:
                                // The same unfolded enumeration compares directly when either side
                                // is a name type; otherwise IsCompatible decides, and its error is
                                // discarded.
                                if (unfoldedType0 == unfoldedType1 && (type0.TypeStructure == TypeStructure.Name || type1.TypeStructure == TypeStructure.Name))
                                {
                                    // this assumes that named types are in the same file, see IsSameNameType
                                    areEqual = true;
                                }
                                else
                                {
                                    areEqual = (unfoldedType0 as IEnumerationType).IsCompatible(unfoldedType1 as IEnumerationType, out error);
                                }
                                break;
                            case TypeStructure.Classification:
                                // this assumes that named types are in the same file, see IsSameNameType
                                areEqual = unfoldedType0 == unfoldedType1 && (type0.TypeStructure == TypeStructure.Name || type1.TypeStructure == TypeStructure.Name);
                                break;
                            case TypeStructure.Array:
                                IArrayType arrayType0 = unfoldedType0 as IArrayType;
                                IArrayType arrayType1 = unfoldedType1 as IArrayType;
                                areEqual = IsSameIndexType(arrayType0.IndexType as IIndexType, arrayType1.IndexType as IIndexType) && AreComparable(arrayType0.MemberType, arrayType1.MemberType);
                                break;
                            case TypeStructure.Set:
                                areEqual = AreComparable((unfoldedType0 as ISetType).MemberType, (unfoldedType1 as ISetType).MemberType);
                                break;
                            default:
                                break;
                        }
                    else if (unfoldedType1.TypeStructure == TypeStructure.Number)
                    {
                        // Mixed structures are checked both ways round. A number compares with a
                        // date or time only when it has zero decimals, and with an enumeration
                        // when IsConvertibleTo accepts its range. Example: a number with 0
                        // decimals against a date gives true; with 2 decimals, false.
                        switch (unfoldedType0.TypeStructure)
                        {
                            case TypeStructure.Date:
                            case TypeStructure.Time:
                                areEqual = IsIntegerType(unfoldedType1);
                                break;
                            case TypeStructure.Enumeration:
                                areEqual = IsConvertibleTo(unfoldedType1 as INumberType, unfoldedType0 as IEnumerationType);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (unfoldedType0.TypeStructure == TypeStructure.Number)
                    {
                        switch (unfoldedType1.TypeStructure)
                        {
                            case TypeStructure.Date:
                            case TypeStructure.Time:
                                areEqual = IsIntegerType(unfoldedType0);
                                break;
                            case TypeStructure.Enumeration:
                                areEqual = IsConvertibleTo(unfoldedType0 as INumberType, unfoldedType1 as IEnumerationType);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (unfoldedType0.TypeStructure == TypeStructure.Classification)
                    {
                        // A classification and a string compare in either order, and the result is
                        // returned at once.
                        return unfoldedType1.TypeStructure == TypeStructure.String;
                    }
                    else if (unfoldedType1.TypeStructure == TypeStructure.Classification)
                    {
                        return unfoldedType0.TypeStructure == TypeStructure.String;
                    }
                }
            }

            return areEqual;
        }

        /// <summary>
        /// Same as the three-argument form, with the error discarded.
        /// </summary>
        public static Boolean IsConvertableTo(IBlaiseType actualType, IBlaiseType expectedType)
        {
            //aangemerkt als overload, omdat interne type gebruikt wordt en er meerdere aannames
            //in deze functie opgesloten zitten!
            IValidationError error = null;
            return IsConvertableTo(actualType, expectedType, out error);
        }

        /// <summary>
        /// Returns the error's message, or an empty string when no error was produced.
        /// </summary>
        public static Boolean IsConvertableTo(IBlaiseType actualType, IBlaiseType expectedType, out string error)
        {
            //aangemerkt als overload, omdat interne type gebruikt wordt en er meerdere aannames
            //in deze functie opgesloten zitten!
            error = "";
            IValidationError internalError;
            bool result = IsConvertableTo(actualType, expectedType, out internalError);
            if (internalError != null)
                error = internalError.Message;
            return result;
        }

        /// <summary>
        /// Determines whether the specified actual type is a convertible i.e. compatible and class conversable to the  
        /// expected type.
        /// </summary>
        public static Boolean IsConvertableTo(IBlaiseType actualType, IBlaiseType expectedType, out IValidationError error)
        {
            error = null;
            // Checks run from cheap to costly: reference identity, then same name type, then the
            // unfolded structures. The error stays null unless an enumeration compatibility check
            // reports one, including a check nested in set or array members.
            Boolean isConvertable = (actualType != null && actualType == expectedType);

            if (!isConvertable)
            {
                isConvertable = IsSameNameType(actualType as INameType, expectedType as INameType);
            }

            if (!isConvertable)
            {
                IBlaiseType unfoldedActualType = TypeUtils.Unfold(actualType);
                IBlaiseType unfoldedExpectedType = TypeUtils.Unfold(expectedType);

                if (unfoldedExpectedType != null && unfoldedActualType != null)
                {
                    // Unlike AreComparable, this goes one way and has no classification-to-string
                    // rule. With different structures only a Number actual type can convert: to a
                    // date or time when it has zero decimals, or to an enumeration whose codes
                    // fall within its range.
                    if (unfoldedActualType.TypeStructure == unfoldedExpectedType.TypeStructure)
                        switch (unfoldedExpectedType.TypeStructure)
                        {
                            // Reached only when unfolding leaves a name type, which is then
                            // compared by IsSameNameType again.
                            case TypeStructure.Name:
                                isConvertable = IsSameNameType(unfoldedActualType as INameType, unfoldedExpectedType as INameType);
                                break;

                            case TypeStructure.Set:
                                isConvertable = IsConvertableTo((unfoldedActualType as ISetType).MemberType, (unfoldedExpectedType as ISetType).MemberType, out error);
                                break;

                            case TypeStructure.Array:
                                IArrayType actualArrayType = unfoldedActualType as IArrayType;
                                IArrayType expectedArrayType = unfoldedExpectedType as IArrayType;

                                // Index types must have equal minimums and equal defined maximums;
                                // the member check then recurses and may set error.
                                isConvertable = IsSameIndexType(actualArrayType.IndexType as IIndexType, expectedArrayType.IndexType as IIndexType) && IsConvertableTo(actualArrayType.MemberType, expectedArrayType.MemberType, out error);
                                break;

                            case TypeStructure.String:
                            case TypeStructure.Number:
                            case TypeStructure.Date:
                            case TypeStructure.Time:
                            case TypeStructure.Boolean:
                            case TypeStructure.Void:
                            case TypeStructure.DeltaDate:
                            case TypeStructure.DeltaTime:
                                //alle datamodel-typen van gelijke TypeStructure zijn compatible
                                isConvertable = true;
                                break;

                            case TypeStructure.Enumeration:
                                // The expected enumeration judges the actual one through
                                // IsCompatible, so the direction of the call matters.
                                isConvertable = unfoldedActualType == unfoldedExpectedType || (unfoldedExpectedType as IEnumerationType).IsCompatible(unfoldedActualType as IEnumerationType, out error);
                                break;

                            default:
                                //aanname: een blaiseType is convertableTo zichzelf.... (op dit niveau)
                                isConvertable = (unfoldedActualType == unfoldedExpectedType);
                                break;
                        }
                    else if (unfoldedActualType.TypeStructure == TypeStructure.Number)
                    {
                        switch (unfoldedExpectedType.TypeStructure)
                        {
                            case TypeStructure.Date:
                            case TypeStructure.Time:
                                isConvertable = IsIntegerType(unfoldedActualType);
                                break;

                            case TypeStructure.Enumeration:
                                isConvertable = IsConvertibleTo(unfoldedActualType as INumberType, unfoldedExpectedType as IEnumerationType);
                                break;

                            default:
                                break;
                        }
                    }
                }
            }

            return isConvertable;
        }

        /// <summary>
        /// Does no unfolding, so callers pass an unfolded type; anything that is not an
        /// INumberType, or a number with unset decimals, is not an integer. Example: Decimals 0
        /// gives true, and 2 or null gives false.
        /// </summary>
        public static Boolean IsIntegerType(IBlaiseType actualType)
        {
            INumberType unfoldedType = actualType as INumberType;
            if (unfoldedType == null)
            {
                return false;
            }
            else
            {
                return unfoldedType.Decimals.HasValue && unfoldedType.Decimals.Value == 0;
            }
        }

        /// <summary>
        /// Process-wide static switch; while it is true, IsConvertibleTo accepts numbers with
        /// decimals when testing them against enumeration codes, for every caller.
        /// </summary>
        public static bool _InsideManipula = false;

        /// <summary>
        /// Checks that the number's overall range overlaps the enumeration codes. The first range's
        /// minimum must not exceed the highest code, and the last range's maximum must be
        /// non-negative and at least the lowest code. Example: range 1..5 against codes 2, 3, 7
        /// passes because 7 &gt;= 1 and 2 &lt;= 5; range 10..20 against codes 1..3 fails because 3
        /// &lt; 10. With no ranges only the decimal rule applies, and a limit that is not a plain
        /// number skips its side.
        /// </summary>
        internal static Boolean IsConvertibleTo(INumberType actualType, IEnumerationType expectedType)
        {
            //strikt: nummertype moet een integer datatype zijn die in het bereik van de enumeratie valt
            Boolean isConvertible = true;
            if (!_InsideManipula)
            {
                isConvertible = actualType.Decimals.HasValue && actualType.Decimals.Value == 0;
            }

            if (isConvertible && actualType.Ranges.Count > 0)
            {
                ValueTypes.IRangeLimit min = actualType.Ranges[0].MinValue;
                ValueTypes.IRangeLimit max = actualType.Ranges[actualType.Ranges.Count - 1].MaxValue;

                if (min.Kind == PritaNor.Blaise.Meta.ValueTypes.RangeLimitKind.Number)
                {
                    if (GetMaxValue(expectedType.Categories) < min.Value)
                    {
                        isConvertible = false;
                    }
                }
                if (isConvertible && max.Kind == PritaNor.Blaise.Meta.ValueTypes.RangeLimitKind.Number)
                {
                    if (max.Value < 0)
                    {
                        isConvertible = false;
                    }
                    else
                    {
                        isConvertible = (GetMinValue(expectedType.Categories) <= max.Value);
                    }
                }
            }
            return isConvertible;
        }


        // Method die de enum-category met het hoogste getal retourneert.
        public static int GetMaxValue(ICategoryCollection<IBaseCategory> categories)
        {
            // Starts at 1, so an empty collection, or one whose codes are all below 1, yields 1;
            // for example, codes -3 and 0 give 1.
            int maximum = 1;
            foreach (ICategory category in categories)
            {
                if (category.Code > maximum)
                {
                    maximum = category.Code;
                }
            }
            return maximum;
        }


        // Method die de enum-category met het laagste getal retourneert.
        public static int GetMinValue(ICategoryCollection<IBaseCategory> categories)
        {
            // Starts at Int32.MaxValue, which is also the result for an empty collection, so the
            // lowest-code test in IsConvertibleTo then fails for any smaller range maximum.
            int minimum = Int32.MaxValue;
            foreach (ICategory category in categories)
            {
                if (category.Code < minimum)
                {
                    minimum = category.Code;
                }
            }
            return minimum;
        }


        internal static Boolean IsLanguageType(IBlaiseType type)
        {
            // True only for a name type called TLanguage, compared case-insensitively with the
            // invariant culture.
            return (type != null
                && type.TypeStructure == TypeStructure.Name
                && StringComparer.InvariantCultureIgnoreCase.Equals((type as INameType).Name, "TLanguage")
                );
        }

        public static Boolean IsSameIndexType(IIndexType actualType, IIndexType expectedType)
        {
            // Both index types must exist and share MinIndex, and both must have a defined, equal
            // MaxIndex. Example: 1..10 against 1..10 matches, while two types with no maximum do
            // not.
            Boolean isEqual = actualType != null && expectedType != null && actualType.MinIndex == expectedType.MinIndex;

            if (isEqual)
            {
                isEqual = (actualType.MaxIndex.HasValue && expectedType.MaxIndex.HasValue && actualType.MaxIndex.Value == expectedType.MaxIndex.Value);
            }

            return isEqual;
        }

        private static string GetHierarchicalName(INameType actualType)
        {
            // Uses the definition's hierarchical name when the definition is a MetaDefinition, and
            // the plain name otherwise.
            string hierarchicalName = actualType.Name;
            MetaDefinition def = actualType.Definition as MetaDefinition;
            if (def != null)
            {
                hierarchicalName = def.HierarchicalName;
            }
            return hierarchicalName;
        }

        public static Boolean IsSameNameType(INameType actualType, INameType expectedType)
        {
            // The names must match ignoring case; isParent and isChild start true, so they only
            // narrow the result once the names match.
            bool isDerived = (actualType != null && expectedType != null && StringComparer.InvariantCultureIgnoreCase.Equals(actualType.Name, expectedType.Name));
            bool isParent = true;
            bool isChild = true;

            if (isDerived)
            {
                // By default the two types must share a main context; the hierarchical names are
                // then compared ignoring case.
                isChild = actualType.MainContext == expectedType.MainContext;

                string hname = GetHierarchicalName(actualType);

                isParent = StringComparer.OrdinalIgnoreCase.Equals(hname, GetHierarchicalName(expectedType));
                // When the hierarchical name is as long as the plain name, the library decides
                // instead. Within one context the Library names must match ignoring case. Across
                // contexts, each data model must list its type's library, and both library
                // references must have the same non-empty DerivedFileName; if either library is
                // empty or a lookup fails, isChild stays false.
                if (isParent && hname.Length == actualType.Name.Length)
                {
                    if( isChild)
                        isChild = StringComparer.OrdinalIgnoreCase.Equals(actualType.Library, expectedType.Library);
                    else if( !String.IsNullOrEmpty(actualType.Library) && !String.IsNullOrEmpty(expectedType.Library))
                    {
                        int index = -1;
                        IDataModel me = actualType.MainContext as IDataModel;
                        ILibraryReference myLib = null;
                        if (me != null)
                            index = me.Libraries.IndexOf(actualType.Library);
                        if (index >= 0)
                            myLib = me.Libraries[index] as ILibraryReference;
                        if (myLib != null)
                        {
                            IDataModel other = expectedType.MainContext as IDataModel;
                            ILibraryReference otherLib = null;
                            index = (other != null) ? other.Libraries.IndexOf(expectedType.Library) : -1;
                            if (index >= 0)
                                otherLib = other.Libraries[index] as ILibraryReference;
                            if (otherLib != null)
                            {
                                string l = myLib.DerivedFileName;
                                isChild = !String.IsNullOrEmpty(l) && StringComparer.OrdinalIgnoreCase.Equals(l, otherLib.DerivedFileName);
                            }
                        }
                    }
                }
            }

            // Example: two types named "TAge" in the same context, with no MetaDefinition and
            // equal library names, give true; the same names in different contexts with no library
            // give false.
            return isDerived && isParent && isChild;
        }

        #endregion
    }
}
