/*
 * Describes a loop short path. The index range and variable name default to 1..1 and "i", and the
 * body holds one atomic route path for the looped field. One constructor derives the field and
 * variable from a route node; the other takes an array member directly.
 */
using System;


namespace PritaNor.Blaise.Meta.Model
{
    internal class LoopPath :
        ShortPath,
        ILoopPath
    {
        #region Fields

        int _indexMinimum;
        int _indexMaximum;
        string _indexVariable;
        AtomicRoutePathCollection _body;

        #endregion

        #region Constructor

        /// <summary>
        /// The node must carry a loop variable, or an ArgumentException is thrown. The node's field
        /// is cast to a collection member, so a field of any other kind fails here. Its collection
        /// is indexed with the loop variable, and the variable's name replaces the default "i".
        /// </summary>
        internal LoopPath(string blockTypeName, RouteNode node)
        {
            this.IndexMinimum = 1;
            this.IndexMaximum = 1;
            this.IndexVariableName = "i";
            _body = new AtomicRoutePathCollection(blockTypeName);
            if (node.LoopVariable != null)
            {                
                // For this to work the procedure input must be defined in advance, including all internal calls and fields!
                INameExpression procFieldName = ExpressionUtil.CreateCollectionMember((INameExpression)((ICollectionMember)node.Field).Collection, node.LoopVariable, true, false);
                this.IndexVariableName = node.LoopVariable.Name;
                // All procedure input fields are asked.
                _body.Add(new AtomicRoutePath(procFieldName, node.IsAskable, null, true, node.UsedMethods));
            }
            else
            { 
                throw new ArgumentException(string.Format("LoopPath with empty LoopNode {0} in  {1}", node.Name, blockTypeName)); 
            }
        }

        /// <summary>
        /// The array member is added as given, and the index name keeps its default "i".
        /// </summary>
        internal LoopPath(string blockTypeName, INameExpression arraymember, bool isAkable)
        {
            this.IndexMinimum = 1;
            this.IndexMaximum = 1;
            this.IndexVariableName = "i";
            _body = new AtomicRoutePathCollection(blockTypeName);
            _body.Add(new AtomicRoutePath(arraymember, isAkable));
        }
        #endregion

        #region Properties

        public int IndexMinimum
        {
            get { return _indexMinimum; }
            internal set { _indexMinimum = value; }
        }

        public int IndexMaximum
        {
            get { return _indexMaximum; }
            internal set { _indexMaximum = value; }
        }

        public string IndexVariableName
        {
            get { return _indexVariable; }
            internal set { _indexVariable = value; }
        }

        public IAtomicRoutePathCollection Body
        {
            get { return _body; }
        }

        public override ShortPathKind Kind
        {
            get { return ShortPathKind.Loop; }
        }

        #endregion
    }
}
