using System;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Instrument.Settings;

namespace PritaNor.Blaise.Runtime.Routing
{
    /// <summary>
    /// Static factory class for creation of all routeable datamodel parts
    /// </summary>
    public static class DataFactory
    {
        /// <summary>
        /// Instance of the default implementation instance
        /// </summary>
        private static DataFactoryImplementation _instance = new DataFactoryImplementation();

        /// <summary>
        /// Instance of the datafactoryimplementation used by this static class
        /// </summary>
        private static DataFactoryImplementation FactoryInstance
        {
            // The field initializer already creates the instance, so this lazy check only matters
            // if _instance is ever set back to null; it is not locked, so two threads could each
            // build one.
            get 
            {
                if (_instance == null)
                    _instance = new DataFactoryImplementation();

                return _instance; 
            }
        }

        /// <summary>
        /// Creates a route datarecord belonging to the datamodel
        /// </summary>
        /// <param name="datamodel">Datamodel to create a route datarecord for</param>
        /// <returns>IRouteDataRecord instance of the specified datamodel</returns>
        public static IRouteDataRecord CreateRecord(IPreparedDatamodel datamodel)
        {
            // Every static entry point goes through FactoryInstance, so all creation uses one
            // DataFactoryImplementation and its virtual overrides.
            return FactoryInstance.CreateRecord(datamodel);
        }

        /// <summary>
        /// Creates a route datarecord belonging to the datamodel
        /// </summary>
        /// <param name="datamodel">Datamodel to create a route datarecord for</param>
        /// <param name="dataEntryBehaviour">DataEntryBehaviour of the datarecord</param>
        /// <returns>IRouteDataRecord instance of the specified datamodel</returns>
        public static IRouteDataRecord CreateRecord(IPreparedDatamodel datamodel, DataEntryBehaviour dataEntryBehaviour)
        {
            return FactoryInstance.CreateRecord(datamodel, dataEntryBehaviour);
        }

        /// <summary>
        /// Construct a field for the specified memberdef within a parent field. DO NOT USE - ONLY USED BY KERNEL CODE - used by datablock to construct fields
        /// </summary>
        /// <param name="parentName">Name of the parent field owning the field being constructed (but NOT directly the DataBlock) in which this field is 'contained'</param>
        /// <param name="definition">Definition of the Field that is to be constructed</param>
        /// <returns>RouteField field of proper specialization (based on fielddefinition type)</returns>
        internal static Field CreateField(string parentName, IFieldDefinition definition)
        {
            return FactoryInstance.CreateField(parentName, definition);
        }

        /// <summary>
        /// Construct a field for the specified memberdef within a parent field. DO NOT USE - ONLY USED BY KERNEL CODE - used by datablock to construct fields
        /// </summary>
        /// <param name="parentName">Name of the parent field owning the field being constructed (but NOT directly the DataBlock) in which this field is 'contained'</param>
        /// <param name="definition">Definition of the Field that is to be constructed</param>
        /// <param name="type">Unfolded type of the Field that is to be constructed</param>
        /// <returns>RouteField field of proper specialization (based on fielddefinition type)</returns>
        internal static Field CreateField(string parentName, IFieldDefinition definition, IBaseType type)
        {
            return FactoryInstance.CreateField(parentName, definition, type);
        }

        /// <summary>
        /// Construct a field for the specified memberdef within a parent field. DO NOT USE - ONLY USED BY KERNEL CODE - used by datablock to construct fields
        /// </summary>
        /// <param name="parentName">Name of the parent field owning the field being constructed (but NOT directly the DataBlock) in which this field is 'contained'</param>
        /// <param name="definition">Definition of the Field that is to be constructed</param>
        /// <param name="type">Unfolded type of the Field that is to be constructed</param>
        /// <param name="atomicName">Name of the Field that is to be constructed (in case typename was non-empty, name will be more specific for a subfield)</param>
        /// <returns>RouteField field of proper specialization (based on fielddefinition type)</returns>
        internal static Field CreateField(string parentName, IFieldInformation definition, IBaseType type, string atomicName)
        {
            return FactoryInstance.CreateField(parentName, definition, type, atomicName);
        }
    }

    /// <summary>
    /// Default implementation of the DataFactory
    /// </summary>
    internal class DataFactoryImplementation
    {
        public virtual IRouteDataRecord CreateRecord(IPreparedDatamodel datamodel)
        {
            // Without an explicit behaviour a record is always created for Interviewing.
            return new RouteDataRecord(datamodel, DataEntryBehaviour.StrictInterviewing);
        }

        public virtual IRouteDataRecord CreateRecord(IPreparedDatamodel datamodel, DataEntryBehaviour dataEntryBehaviour)
        {
            return new RouteDataRecord(datamodel, dataEntryBehaviour);
        }

        public virtual Field CreateField(string parentName, IFieldDefinition definition)
        {
            // A null definition yields a null field instead of an exception; the three-argument
            // overload has no such guard and dereferences definition.Name.
            if (definition == null)
                return null;

            // The type is resolved from the definition's own TypeName through its MetaEntity; if
            // that lookup gives null, the four-argument overload returns null as well.
            return this.CreateField(parentName, definition, definition.MetaEntity.GetType(definition.TypeName), definition.Name);
        }

        public virtual Field CreateField(string parentName, IFieldDefinition definition, IBaseType type)
        {
            // The atomic name defaults to the definition name; only array items pass a more
            // specific local name.
            return CreateField(parentName, definition, type, definition.Name);
        }

        public virtual Field CreateField(string parentName, IFieldInformation definition, IBaseType type, string atomicName)
        {
            if (type == null)
                return null;

            // The type structure alone chooses the specialization: arrays and blocks get container
            // fields, every value-like structure gets a RouteDataField.
            switch (type.TypeStructure)
            {
                case TypeStructure.Array:
                    return new RouteArrayField(parentName, definition, type as IArrayType, atomicName);
                case TypeStructure.BlockName:
                    return new RouteBlockField(parentName, definition, type as IBlockType, atomicName);
                case TypeStructure.String:
                case TypeStructure.Real:
                case TypeStructure.Integer:
                case TypeStructure.Date:
                case TypeStructure.Time:
                case TypeStructure.Enumeration:
                case TypeStructure.Set:
                case TypeStructure.Classification:
                    // The "as" casts yield null instead of throwing when the type object does not
                    // implement the expected interface, so a mismatch reaches the constructor as
                    // null.
                    return new RouteDataField(parentName, definition, type as IValueType, atomicName);
            }

            // Any structure not listed, including values added to TypeStructure later, fails here
            // rather than producing an unroutable field.
            throw new ArgumentException("Unallowed fieldtype");
        }
    }
}
