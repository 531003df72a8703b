/*
 * Resolves fields and checks of a data record by their dotted names, and caches each result in
 * NamedFields or NamedChecks so that a later request for the same name returns the cached object.
 * With a datamodel, GetDefinition walks the name through nested block definitions, recursing into
 * the block type of each field, and collects the array indexes of the last part; GetField and
 * GetCheck then build a field or check from the definition found. Without a datamodel, fields and
 * checks are created straight from the name. Unknown names, error idents, indexing a non-array and
 * non-block parents end in ArgumentException.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Data.DataStructure
{
    public class FlatDataRecord : DataRecord
    {
        public FlatDataRecord(IPreparedDatamodel datamodel) : base(datamodel) { }

        public FlatDataRecord() { }

        #region IDataRecord Members

        protected internal virtual Field CreateField(string fullName)
        {
            return new DataField(fullName);
        }

        protected internal virtual Field CreateField(string fullName, DataType datatype)
        {
            return new DataField(fullName, datatype);
        }

        protected internal virtual Check CreateCheck(string id)
        {
            return new BaseCheck(id);
        }

        /// <summary>
        /// A cached field is returned first. Without a datamodel, createwithoutmeta gives a new
        /// field that is not added to the cache, so each such call makes a fresh one; otherwise the
        /// result is null.
        /// </summary>
        protected internal override IField GetField(string name, bool createwithoutmeta, bool mustExist)
        {
            int index = NamedFields.IndexOf(name);
            if (index >= 0)
            {
                return NamedFields[index];
            }
            Field field = null;
            if (DataModel != null)
            {
                string fullName = string.Empty;
                IList<int> arrayIndexes = new List<int>();
                // fullName receives the dotted path of the enclosing blocks, not the field's own
                // name, and stays empty for a top-level name. arrayIndexes ends up holding only
                // the indexes written on the last part of the name.
                var definition = GetDefinition(DataModel.Objects, name, ref fullName, arrayIndexes, ObjectStructure.Field) as IFieldDefinition;
                if (definition != null)
                {
                    field = CreateField(fullName, definition, GetMemberType(DataModel.GetType(definition.TypeName), arrayIndexes));
                    if (arrayIndexes.Count > 0)
                    {
                        // Only the first index is kept as the field's Index.
                        field.Index = arrayIndexes[0];
                    }
                }
            }
            else
            {
                if (createwithoutmeta)
                {
                    return CreateField(name);
                }
                return null;
            }

            // Only IDataField instances are cached and returned. A missing definition, or a field
            // of another kind, throws when mustExist is set and gives null otherwise.
            if ((field != null) && (field is IDataField))
            {
                NamedFields.AddField(field);
                return field;
            }

            if (mustExist)
            {
                throw new ArgumentException(name + " is not a datafield");
            }

            return null;
        }

        /// <summary>
        /// Without a datamodel, the datatype decides the new field's type, and an existing field of
        /// that name is returned whatever its type. With a datamodel, the datatype is ignored and
        /// lookup goes through GetField.
        /// </summary>
        public IField AddField(string name, DataType datatype)
        {
            if (DataModel == null)
            {
                var index = NamedFields.IndexOf(name);
                if (index >= 0)
                {
                    return NamedFields[index];
                }
                Field field = CreateField(name, datatype);
                NamedFields.AddField(field);
                return field;
            }
            
            return GetField(name);
        }

        /// <summary>
        /// Returns 0 for every definition, so GetCheck passes a count of zero to CreateCheck.
        /// </summary>
        internal static int GetPreceedingBaseCheckCount(ICheckDefinition checkdef)
        {
            return 0;
        }

        public override ICheck GetCheck(string name)
        {
            int index = NamedChecks.IndexOf(name);
            if (index >= 0)
            {
                return NamedChecks[index];
            }

            Check check = null;
            if (DataModel != null)
            {
                string fullName = string.Empty;
                IList<int> arrayIndexes = new List<int>();
                ICheckDefinition definition = GetDefinition(DataModel.Objects, name, ref fullName, arrayIndexes, ObjectStructure.Check) as ICheckDefinition;

                if (definition != null)
                {
                    List<IndexVariable> arrayIndexVariables = new List<IndexVariable>();
                    // Array indexes are paired with the check's parameters by position, up to the
                    // shorter list: indexes [3, 1] against a single parameter P give only P = 3.
                    for (int i = 0; i < arrayIndexes.Count && i < definition.Parameters.Count; i++)
                    {
                        arrayIndexVariables.Add(new IndexVariable
                        {
                            Name = definition.Parameters[i].Name,
                            Value = arrayIndexes[i]
                        });
                    }
                    check = CreateCheck(fullName, definition, GetPreceedingBaseCheckCount(definition),
                                        arrayIndexVariables);
                }
            }
            else
            {
                check = CreateCheck(name);
            }

            // A null check, which results when the name's definition is not a check definition,
            // also fails this test and throws.
            if (check is IBaseCheck)
            {
                NamedChecks.AddCheck(check);
                return check;
            }

            throw new ArgumentException(name + " is not a basecheck");
        }

        #endregion

        #region private method

        private IObjectDefinition GetLocalDefinition(IObjectCollection definitions, string name, IList<int> arrayIndexes, ObjectStructure structure)
        {
            // SplitLocalName moves the array indexes into arrayIndexes before the lookup; error
            // identifiers and unknown names throw.
            string localname = DataRecord.SplitLocalName(name, arrayIndexes);
            if (BaseCheck.IsErrorIdent(localname))
            {
                throw new ArgumentException("ErrorIdent is not supported");
            }
            IObjectDefinition definition = definitions.GetObject(structure, localname);
            if (definition == null)
            {
                throw new ArgumentException("Invalid name " + localname);
            }
            return definition;
        }

        /// <summary>
        /// With no indexes, the type is returned unchanged. With any number of indexes, only one
        /// array level is removed, and a non-array type throws.
        /// </summary>
        private IBaseType GetMemberType(IBaseType t, IList<int> arrayIndexes)
        {
            if (t == null)
            {
                throw new ArgumentNullException("t");
            }
            if (arrayIndexes.Count == 0)
            {
                return t;
            }
            switch (t.TypeStructure)
            {
                case TypeStructure.Array:

                    return t.MetaEntity.GetType(((t as IArrayType)).MemberType);
                default:
                    throw new ArgumentException("not an array");
            }
        }


        private IBlockType GetBlockDefinition(IBaseType t)
        {
            if (t == null)
            {
                throw new ArgumentNullException("t");
            }

            if (t.TypeStructure == TypeStructure.BlockName)
            {
                return t as IBlockType;
            }

            throw new ArgumentException("not a block");
        }

        /// <summary>
        /// Joins the two names with a dot unless the parent is empty: ("", "A") gives "A", and
        /// ("A", "B") gives "A.B".
        /// </summary>
        private string AddChildName(string parent, string child)
        {
            if (parent.Length > 0)
            {
                return parent + "." + child;
            }

            return child;
        }

        private IObjectDefinition GetDefinition(IObjectCollection definitions, string name, ref string parentName,
                                                IList<int> arrayIndexes, ObjectStructure objectStructure)
        {
            string localName;
            string parentname = DataRecord.SplitFullName(name, out localName);
            // The list is cleared at each level, so an outer part's indexes serve only to pick
            // that level's member type and are then dropped.
            arrayIndexes.Clear();
            IObjectDefinition definition = GetLocalDefinition(definitions, parentname, arrayIndexes, objectStructure);
            if (localName.Length > 0)
            {
                var fieldDefinition = definition as IFieldDefinition;
                IBlockType blockDefinition = null;
                if (fieldDefinition != null)
                {
                    // The head part must be a field whose type, after any indexing, is a block.
                    // GetBlockDefinition throws otherwise, and a definition that is not a field
                    // reaches the throw below.
                    blockDefinition = GetBlockDefinition(GetMemberType(fieldDefinition.MetaEntity.GetType(fieldDefinition.TypeName), arrayIndexes));
                }

                if (blockDefinition != null)
                {
                    parentName = AddChildName(parentName, parentname);
                    // Appends the head part to parentName, then recurses into the block's own
                    // object collection with the remainder of the name.
                    return GetDefinition(blockDefinition.Objects, localName, ref parentName, arrayIndexes, objectStructure);
                }
                throw new ArgumentException(parentname + " is not a block");
            }
            return definition;
        }
        #endregion
    }
}
