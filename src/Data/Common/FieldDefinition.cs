/*
 * Describes one column by its declared DataType string and derives two things from it, matching
 * the name without regard to case: a CLR type for values and the matching Blaise DataType. Type
 * caches the CLR type it finds in _type. A caller can also assign Type directly, which overrides
 * the mapping. GetBlaiseType always reads DataType afresh, so an assigned Type does not change it.
 */
namespace PritaNor.Blaise.Data.Common
{
    #region Using Directives
    using System;
    using System.Diagnostics.CodeAnalysis;
    using PritaNor.Blaise.Meta.ValueTypes;
    using BlaiseDataType = PritaNor.Blaise.Meta.ValueTypes.DataType;
    #endregion

    // When a column gets a custom datatype, it is either a number (when 'enumeration')
    // or string (when 'classification'). That's how values can
    // be inserted and updated and read from the database (having control how these values are
    // handled). We have to 'reconstruct' the original datatype here.

    internal class FieldDefinition : DefinitionBase
    {
        /// <summary>
        /// Cache for Type; stays null until the getter resolves a known DataType or a caller
        /// assigns a type.
        /// </summary>
        private Type _type;
        #region Fields (4) 

        /// <summary>
        /// Declared type name; a null or blank name gives no CLR type and the Blaise String type.
        /// </summary>
        internal string DataType = null; 
        /// <summary>
        /// Nullability is kept as text rather than a bool, and new definitions start as nullable.
        /// </summary>
        internal string IsNullable = "YES";
        #endregion Fields 

        #region Properties (4) 

        internal Type Type
        {
            get
            {
                // A cached or assigned type wins, even if DataType was changed after the type was
                // computed.
                if (!Equals(_type, null))
                {
                    return _type;
                }
                if (!String.IsNullOrWhiteSpace(DataType))
                {
                    // Lower-casing first lets "DateType" and "datetype" both map to DateTime; date
                    // and time kinds share DateTime, and integer and enumeration share int.
                    switch (DataType.ToLowerInvariant())
                    {
                        case "string":
                            _type = typeof(string);
                            break;
                        case "integer":
                            _type = typeof(int);
                            break;
                        case "datetype":
                            _type = typeof(DateTime);
                            break;
                        case "timetype":
                            _type = typeof(DateTime);
                            break;
                        case "enumeration":
                            _type = typeof(int);
                            break;
                        case "classification":
                            _type = typeof(string);
                            break;
                        case "set":
                            _type = typeof(string);
                            break;
                        case "real":
                            _type = typeof(decimal);
                            break;
                    }
                    // An unrecognised name leaves _type null, so null is returned and the lookup
                    // runs again on the next read.
                    return _type;
                }
                // A blank DataType returns null without caching anything.
                return null;
            }
            set
            {
                _type = value;
            }
        }
        #endregion Properties 

        #region Methods (1) 

        /// <summary>
        /// Returns the Blaise type of the field.
        /// </summary>
        internal BlaiseDataType GetBlaiseType()
        {
            if (!String.IsNullOrWhiteSpace(DataType))
            {
                switch (DataType.ToLowerInvariant())
                {
                    case "string":
                        return BlaiseDataType.String;
                    case "integer":
                        return BlaiseDataType.Integer;
                    case "datetype":
                        return BlaiseDataType.Date;
                    case "timetype":
                        return BlaiseDataType.Time;
                    case "enumeration":
                        return BlaiseDataType.Enumeration;
                    case "classification":
                        return BlaiseDataType.Classification;
                    case "set":
                        return BlaiseDataType.Set;
                    case "real":
                        return BlaiseDataType.Real;
                    // Unknown names fall back to String here, unlike Type, which returns null for
                    // them; for example "money" gives String from this method but a null Type.
                    default:
                        return BlaiseDataType.String;
                }
            }
            return BlaiseDataType.String;
        }
        #endregion Methods 
        // property of the field - maximum size 
        #region Other Properties 
        internal int Size = -1; 
        #endregion Other Properties 
    }
}
