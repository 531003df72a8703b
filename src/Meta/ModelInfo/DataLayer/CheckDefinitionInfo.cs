/*
 * Carries one check definition for CheckDefinitionInfoManager.Add, which writes each of the five
 * properties into the column of the same name. A row is identified by its block name and local
 * name. MinIndex and MaxIndex give the index span that GetTableByIndex searches.
 */
using System;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    /// <summary>
    /// Represents a row in the 'CheckDefinition' table.
    /// </summary>
    public class CheckDefinitionInfo
    {
        private String _blockName;
        /// <summary>
        /// Forms the table's primary key together with BlockName. CreateTable sizes this column to
        /// MaxBlaiseLocalNameLength, 50, and flags it NoCase.
        /// </summary>
        private String _localName;
        /// <summary>
        /// Lower end of the span that GetTableByIndex matches. For example, MinIndex 3 and MaxIndex
        /// 7 let a lookup for index 5 in the same block find this row.
        /// </summary>
        private Int32 _minIndex;
        private Int32 _maxIndex;
        /// <summary>
        /// Returned by the manager's Read methods; the integers default to 0 and the strings to
        /// null.
        /// </summary>
        private String _content;

        #region Construction

        public CheckDefinitionInfo()
        {

        }

        #endregion

        #region Properties

        public String BlockName
        {
            get
            {
                return _blockName;
            }

            set
            {
                _blockName = value;
            }
        }

        public String LocalName
        {
            get
            {
                return _localName;
            }

            set
            {
                _localName = value;
            }
        }

        public Int32 MinIndex
        {
            get
            {
                return _minIndex;
            }

            set
            {
                _minIndex = value;
            }
        }

        public Int32 MaxIndex
        {
            get
            {
                return _maxIndex;
            }

            set
            {
                _maxIndex = value;
            }
        }

        public String Content
        {
            get
            {
                return _content;
            }

            set
            {
                _content = value;
            }
        }
        #endregion
    } // End of CheckDefinitionInfo class.
} // End of PritaNor.Blaise.Meta.ModelInfo.DataLayer namespace.
