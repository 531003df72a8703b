/*
 * Keeps a case-insensitive table of field, group and array names whose parts have not yet been
 * marked as kept. Assign seeds it from a definition collection, recording block information and,
 * for arrays with numeric bounds, one index range per array. The two MarkAlreadyKept overloads
 * then remove whole names or carve indices out of those ranges, dropping an entry once no range is
 * left, so they only affect names Assign added. Fields exposes the remaining table and
 * BlocksWithImportOrTransitParameters a filtered copy of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Meta.Helper;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Model.Functions;
using PritaNor.Blaise.Meta.Model.Rules;
using PritaNor.Blaise.Meta.Model.Statements;
using PritaNor.Blaise.Meta.Model.Visitors;
using PritaNor.Blaise.Meta.Model.Visitors.Specialized;

namespace PritaNor.Blaise.Meta.Model.Statements
{
    internal class FieldsToKeepList
    {
        /// <summary>
        /// Keyed by name ignoring case, so Arr and ARR are one entry; array entries hold ranges,
        /// others have null Indices.
        /// </summary>
        private Dictionary<string, FieldToKeepInfo> _arrayIndicesByFieldName;

        internal FieldsToKeepList()
        {
            _arrayIndicesByFieldName = new Dictionary<string, FieldToKeepInfo>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the live dictionary, not a copy; changes through it affect later MarkAlreadyKept
        /// calls.
        /// </summary>
        public Dictionary<string, FieldToKeepInfo> Fields
        {
            get
            {
                return _arrayIndicesByFieldName;
            }
        }
        
        /// <summary>
        /// First registration wins: a name already present, in any casing, is left unchanged.
        /// </summary>
        private void Add(string fieldName, bool typeIsBlock, bool hasImportOrTransitParameters = false)
        {
            if (!_arrayIndicesByFieldName.ContainsKey(fieldName))
            {
                _arrayIndicesByFieldName.Add(fieldName, new FieldToKeepInfo(typeIsBlock, hasImportOrTransitParameters));
            }
        }

        /// <summary>
        /// Same first-wins rule, seeding the entry with the single range
        /// minIndexValue..maxIndexValue.
        /// </summary>
        private void Add(string fieldName, bool typeIsBlock, bool hasImportOrTransitParameters, int minIndexValue, 
            int maxIndexValue)
        {
            if (!_arrayIndicesByFieldName.ContainsKey(fieldName))
            {
                _arrayIndicesByFieldName.Add(fieldName, new FieldToKeepInfo(typeIsBlock, hasImportOrTransitParameters,
                    minIndexValue, maxIndexValue));
            }
        }

        /// <summary>
        /// A null collection is ignored. Only Field and Group definitions are recorded; every other
        /// definition structure is skipped.
        /// </summary>
        internal void Assign(PritaNor.Blaise.Meta.Model.MetaDefinitionCollection metaDefCollection)
        {
            if (metaDefCollection != null)
            {
                foreach (MetaDefinition metaDef in metaDefCollection)
                {
                    switch (metaDef.DefinitionStructure)
                    {
                        case DefinitionStructure.Field:
                            {
                                // The structure test runs on the unfolded type, not the declared
                                // one.
                                IBlaiseType retType = TypeUtils.Unfold((metaDef as IFieldDefinition).BlaiseType);
                                if (retType.TypeStructure == TypeStructure.Array)
                                {
                                    IArrayType arrayType = (retType) as IArrayType;
                                    INumberType indexType = (arrayType.IndexType) as INumberType;
                                    // Only arrays whose upper bound is a plain number are
                                    // recorded; other arrays get no entry. E.g. index type 1..10
                                    // adds Arr with range [1..10].
                                    if (indexType.MaxValue.Kind == PritaNor.Blaise.Meta.ValueTypes.RangeLimitKind.Number)
                                    {
                                        bool hasImportOrTransitParameters;
                                        // Block detection for an array looks at its element type,
                                        // so an array of blocks is flagged as a block.
                                        bool typeIsBlock = IsBlockType(((IComposedType)arrayType).MemberType,
                                            out hasImportOrTransitParameters);
                                        Add(metaDef.Name, typeIsBlock, hasImportOrTransitParameters,
                                            (int)indexType.MinValue.Value, (int)indexType.MaxValue.Value);
                                    }
                                }
                                else
                                {
                                    // Non-array fields are recorded without ranges.
                                    bool hasImportOrTransitParameters;
                                    bool typeIsBlock = IsBlockType(retType, out hasImportOrTransitParameters);                                    
                                    Add(metaDef.Name, typeIsBlock, hasImportOrTransitParameters);
                                }
                                break;
                            }
                        // Groups are stored as non-block entries without ranges.
                        case DefinitionStructure.Group:
                            Add(metaDef.Name, false);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reports a block only for a Name type with a non-null BlockType; any other type structure
        /// yields false for both results.
        /// </summary>
        private static bool IsBlockType(IBlaiseType blaiseType, out bool hasImportOrTransitParameters)
        {
            bool typeIsBlock = false;
            hasImportOrTransitParameters = false;
            switch (blaiseType.TypeStructure)
            {
                case TypeStructure.Name:
                    {
                        INameType nameType = blaiseType as INameType;
                        IBlockDefinition blockDef = nameType.BlockType;
                        if (blockDef != null)
                        {
                            //If a block is found, it is a candidate for pruning.
                            typeIsBlock = true;
                            // The loop stops at the first parameter with Import or Transit usage;
                            // other usages and non-parameter definitions do not set the flag.
                            for (int i = 0; (!hasImportOrTransitParameters) && (i < blockDef.Definitions.Count); i++)
                            {
                                IMetaDefinition param = blockDef.Definitions[i];
                                switch (param.DefinitionStructure)
                                {
                                    case DefinitionStructure.Parameter:
                                        {
                                            ParameterUsage usage = (param as IParameterDefinition).Usage;
                                            if (usage == ParameterUsage.Import || usage == ParameterUsage.Transit)
                                            {
                                                hasImportOrTransitParameters = true;
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                    }
            }
            return typeIsBlock;
        }

        /// <summary>
        /// Linear scan for the first range containing value; returns indices.Count, not -1, when
        /// none does. For [1..3],[6..9]: 7 gives 1, 5 gives 2.
        /// </summary>
        internal int GetContainingIndexRangeIndex(List<IndexRange> indices, int value)
        {
            int iResult = 0;
            while ((iResult < indices.Count) && (!indices[iResult].Contains(value)))
            {
                iResult = iResult + 1;
            }
            return iResult;
        }

        /// <summary>
        /// Returns the position of the first range that Compare reports as overlapping
        /// lower..upper, or -1 if none; e.g. [1..3],[6..9] with 2..7 gives 0.
        /// </summary>
        internal int GetFirstOverlappingIndexRangeIndex(List<IndexRange> indices, int lower, int upper)
        {
            int result = -1;
            for (int iIndex = 0; ((result == -1) && (iIndex < indices.Count)); iIndex++)
            {
                if (indices[iIndex].Compare(lower, upper) == 0)
                {
                    result = iIndex;
                }
            }
            return result;        
        }

        /// <summary>
        /// Removes the inclusive span rangeLower..rangeUpper from an array's remaining ranges. A
        /// null upper bound or an unknown name changes nothing.
        /// </summary>
        internal void MarkAlreadyKept(string arrayName, int rangeLower, int? rangeUpper)
        {
            if (rangeUpper != null)
            {
                FieldToKeepInfo fieldInfo = null;
                if (_arrayIndicesByFieldName.TryGetValue(arrayName, out fieldInfo))
                {
                    List<IndexRange> indices = fieldInfo.Indices;
                    int index;
                    // Each pass trims the first overlapping range so it no longer overlaps, and
                    // the search repeats until none does. E.g. [1..3],[5..8] with 2..6 becomes
                    // [1..1],[5..8], then [1..1],[7..8].
                    do
                    {
                        index = GetFirstOverlappingIndexRangeIndex(indices, rangeLower, (int)rangeUpper);
                        if (index >= 0 && index < indices.Count)
                        {
                            if (indices[index].Compare(rangeLower, (int)rangeUpper) == 0)
                            {
                                // Range starts before the span: keep its left part, and if it also
                                // ends after the span, keep a right part too.
                                if (indices[index].MinIndex < rangeLower)
                                {
                                    if (indices[index].MaxIndex <= (int)rangeUpper)
                                    {
                                        //Cut off on the right.
                                        indices[index].MaxIndex = rangeLower - 1;
                                    }
                                    else
                                    {
                                        //Cut out in the middle.
                                        IndexRange newRange = new IndexRange()
                                        {
                                            MinIndex = (int)rangeUpper + 1,
                                            MaxIndex = indices[index].MaxIndex
                                        };                                    
                                        // Inserting the right part directly after the left keeps
                                        // the list ascending; e.g. [1..10] minus 4..6 gives
                                        // [1..3],[7..10].
                                        indices[index].MaxIndex = rangeLower - 1;
                                        indices.Insert(index + 1, newRange);
                                    }
                                }
                                else if (indices[index].MinIndex >= rangeLower)
                                {
                                    // Range starts inside the span: drop it if it also ends
                                    // inside, otherwise keep only the part after rangeUpper.
                                    if (indices[index].MaxIndex <= (int)rangeUpper)
                                    {
                                        //Completely cut out this range.
                                        indices.RemoveAt(index);
                                    }
                                    else
                                    {
                                        //Cut off on the left.
                                        indices[index].MinIndex = (int)rangeUpper + 1;
                                    }
                                }
                            }
                        }
                    }
                    while (index >= 0 && index < indices.Count);
                    // An entry with no ranges left is removed, so fully kept arrays vanish from
                    // Fields.
                    if (indices.Count == 0)
                    {
                        _arrayIndicesByFieldName.Remove(arrayName);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a single name: a plain or dotted name is removed whole by its full text, while
        /// Name[n] without a dot removes just index n. An empty string is ignored.
        /// </summary>
        internal void MarkAlreadyKept(string fieldName)
        {
            if (fieldName != string.Empty)
            {
            	// Splitting Arr[5] on both brackets gives Arr, 5 and an empty trailing part;
            	// values[1] is the index text.
            	string[] values = fieldName.Split('[', ']');                
                 if (fieldName.Contains('[') && (!fieldName.Contains('.')))
                 {
                    FieldToKeepInfo fieldInfo = null;
                    if (_arrayIndicesByFieldName.TryGetValue(values[0], out fieldInfo))
                    {
                        List<IndexRange> indices = fieldInfo.Indices;
                        int value;
                        // A non-integer index such as Arr[i] leaves the ranges untouched.
                        if (int.TryParse(values[1], out value))
                        {
                            int index = GetContainingIndexRangeIndex(indices, value);
                            // An index outside every range yields Count from the search and is
                            // skipped.
                            if (index >= 0 && index < indices.Count)
                            {
                                // A one-element range is removed, and a larger range is split or
                                // trimmed; the final branch is reached only when value equals
                                // MinIndex. E.g. [1..10] marking 5 gives [1..4],[6..10]; marking
                                // 10 gives [1..9].
                                if ((indices[index].MinIndex == value) && (indices[index].MaxIndex == value))
                                {
                                    //Completely cut out this range.
                                    indices.RemoveAt(index);
                                }
                                else if (indices[index].MinIndex < value)
                                {
                                    if (value == indices[index].MaxIndex)
                                    {
                                        //Cut off on the right.
                                        indices[index].MaxIndex = value - 1;
                                    }
                                    else
                                    {
                                        //Cut out in the middle.
                                        IndexRange newRange = new IndexRange()
                                        {
                                            MinIndex = value + 1,
                                            MaxIndex = indices[index].MaxIndex
                                        };                                    
                                        indices[index].MaxIndex = value - 1;
                                        indices.Insert(index + 1, newRange);
                                    }
                                }
                                else
                                {
                                    //Cut off on the left.
                                    indices[index].MinIndex = value + 1;                                
                                }
                                // The entry is looked up and removed by values[0], the bare array
                                // name, matching the key used above.
                                if (indices.Count == 0)
                                {
                                    _arrayIndicesByFieldName.Remove(values[0]);
                                }
                            }
                        }                                    
                    }
                 }
                 else
                 {
                    // Without a bracket, or with a dot, the whole text is the key; Arr[2].X
                    // therefore removes only an entry named exactly that, and a missing key is a
                    // no-op.
                    _arrayIndicesByFieldName.Remove(fieldName);
                 }
            }
        }

        /// <summary>
        /// Builds a new dictionary on each call holding only block entries with import or transit
        /// parameters; the FieldToKeepInfo objects are shared with the main table.
        /// </summary>
        public Dictionary<string, FieldToKeepInfo> BlocksWithImportOrTransitParameters
        {
            get 
            { 
                Dictionary<string, FieldToKeepInfo> result = new Dictionary<string, FieldToKeepInfo>(StringComparer.OrdinalIgnoreCase);
                foreach (var kvp in _arrayIndicesByFieldName)
                {
                    if (kvp.Value.TypeIsBlockWithImportOrTransitParameters)
                    {
                        result.Add(kvp.Key, kvp.Value);
                    }
                }
                return result;
            }
        }


    }
}
