/*
 * Holds one step of a route path: a field name expression, whether it is askable, an optional
 * parent field name, the route methods used and a block type name. The constructors all chain to
 * one that takes a copy of the name unless it is marked as already copied. The step's type is read
 * from the name, and for a composed name from its innermost child. That type decides whether the
 * step opens a block, procedure or group scope, or is a plain data field. The full name and type
 * also feed a checksum, and the step can write itself as XML.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// Class that represents the route path item of a block route path of an Atomic type.
    /// </summary>
    internal class AtomicRoutePath : ShortPath, IAtomicRoutePath
    {
        #region fields
        private string _parentName;
        private string _blockTypeName;
        private INameExpression _localFieldName;
        private bool _isAskable;
        private RouteMethodFilter _usedMethods;
        #endregion

        /// <summary>
        /// A path built from a route node has no parent name.
        /// </summary>
        internal AtomicRoutePath(RouteNode node)
            : this(node.Field, node.IsAskable, null, node.UsedMethods)
        {
        }

        internal AtomicRoutePath(IAtomicRoutePath other)
            : this(other.FieldName, other.IsAskable, other.ParentFieldName, other.UsedMethods)
        {
        }

        internal AtomicRoutePath(INameExpression localFieldName, bool isAskable)
            : this(localFieldName, isAskable, null)
        { }

        /// <summary>
        /// Without an explicit filter, an askable field defaults to Ask and any other to Show.
        /// </summary>
        internal AtomicRoutePath(INameExpression localFieldName, bool isAskable, string parentname)
            : this(localFieldName, isAskable, parentname, (isAskable ? RouteMethodFilter.Ask : RouteMethodFilter.Show))
        { }

        internal AtomicRoutePath(INameExpression localFieldName, bool isAskable, string parentname, RouteMethodFilter filter)
            : this(localFieldName, isAskable, parentname, false, filter)
        { }

        /// <summary>
        /// When isCopy is true the expression is stored as given; otherwise it goes through
        /// ExpressionUtil.CopyNameExpression first. A null name throws ArgumentNullException.
        /// </summary>
        internal AtomicRoutePath(INameExpression localFieldName, bool isAskable, string parentName, bool isCopy, RouteMethodFilter filter)
        {
            if (localFieldName == null)
            {
                throw new ArgumentNullException("fieldName");
            }

            if (isCopy)
            {
                _localFieldName = localFieldName;
            }
            else
            {
                _localFieldName = ExpressionUtil.CopyNameExpression(localFieldName, true, false);
            }

            _isAskable = isAskable;
            _parentName = parentName;
            _usedMethods = filter;
        }

        #region public interface
        public INameExpression FieldName
        {
            get
            {
                return (_localFieldName);
            }
        }

        public bool IsAskable
        {
            get { return _isAskable; }
        }

        /// <summary>
        /// Worked out from the name expression on each read, not stored.
        /// </summary>
        public IBlaiseType BlaiseType
        {
            get
            {
                return (GetBlaiseType(_localFieldName));
            }
        }

        public string ParentFieldName
        {
            get
            {
                return (_parentName);
            }
        }

        #endregion

        #region behaviour

        public string LocalName
        {
            get { return _localFieldName.ToString(); }

        }

        /// <summary>
        /// A parent name "Person" and local name "Age" give "Person.Age"; a null or empty parent
        /// yields the local name alone.
        /// </summary>
        public string FullFieldName
        {
            get
            {
                if (!string.IsNullOrEmpty(ParentFieldName))
                {
                    return ParentFieldName + "." + LocalName;
                }
                return LocalName;
            }
        }

        public string BlockTypeName
        {
            get
            {
                return _blockTypeName;
            }
            internal set
            {
                _blockTypeName = value;
            }
        }

        public RouteMethodFilter UsedMethods
        {
            get
            {
                return _usedMethods;
            }
        }


        /// <summary>
        /// A Field whose unfolded type is a name type yields that type's block definition, a
        /// Procedure yields its procedure definition, and a Group yields its definition only for an
        /// atomic name; other kinds, or definitions of another class, give null.
        /// </summary>
        internal NameScopeDefinition GetNameScopeDefinition()
        {
            NameScopeDefinition result = null;

            if (this.FieldName != null)
            {
                switch (this.FieldName.Kind)
                {
                    case NameKind.Field:
                        IBlaiseType type = TypeUtils.Unfold(this.BlaiseType);
                        if ((type != null) && (type.TypeStructure == TypeStructure.Name))
                        {
                            result = (type as INameType).Definition as BlockDefinition;
                        }
                        break;
                    case NameKind.Procedure:
                        result = GetProcedureDefinition(this.FieldName) as ProcedureDefinition;
                        break;
                    case NameKind.Group:
                        if (this.FieldName is IAtomicNameExpression)
                        {
                            IAtomicNameExpression _fieldName = this.FieldName as IAtomicNameExpression;
                            result = _fieldName.Definition as GroupDefinition;
                        }
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// True only for a Field whose unfolded type is known and is not a name type, so a
        /// block-typed field does not count.
        /// </summary>
        internal bool IsDataField
        {
            get
            {
                if ((this.FieldName != null) && (this.FieldName.Kind == NameKind.Field))
                {
                    IBlaiseType type = TypeUtils.Unfold(this.BlaiseType);
                    return ((type != null) && (type.TypeStructure != TypeStructure.Name));
                }
                return false;
            }
        }

        /// <summary>
        /// In a composed name whose child is not a procedure field, the search moves to the parent,
        /// so the definition comes from the first procedure field found while walking outward from
        /// the innermost name.
        /// </summary>
        internal static IProcedureDefinition GetProcedureDefinition(IExpression expression)
        {
            AtomicNameExpression name = null;
            if (expression != null)
            {
                switch (expression.ExpressionStructure)
                {
                    case ExpressionStructure.Name:
                        name = expression as AtomicNameExpression;
                        break;
                    case ExpressionStructure.ComposedName:
                        IComposedName calling = expression as IComposedName;
                        name = calling.Child as AtomicNameExpression;
                        if ((name == null) || !name.IsProcedureField)
                        {
                            return GetProcedureDefinition(calling.Parent);
                        }
                        break;
                }
            }
            if ((name != null) && name.IsProcedureField)
            {
                return name.Definition as IProcedureDefinition;
            }
            return null;
        }
        #endregion

         #region private functions

        /// <summary>
        /// A composed name takes the type of its innermost child; structures other than names and
        /// collection members have no type here.
        /// </summary>
        private IBlaiseType GetBlaiseType(IExpression expression)
        {
            if (expression == null)
            {
                return null;
            }

            switch (expression.ExpressionStructure)
            {
                case ExpressionStructure.Name:
                case ExpressionStructure.CollectionMember:
                    return expression.BlaiseType;
                case ExpressionStructure.ComposedName:
                    IComposedName composedName = expression as IComposedName;
                    return GetBlaiseType(composedName.Child);
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Adds the full field name, then the route-path contribution of the type when it is a
        /// BlaiseType, so renaming or retyping the step changes the checksum.
        /// </summary>
        internal void UpdateChecksum(Checksum checksum)
        {
            if (this.FieldName != null)
            {
                checksum.Next(this.FullFieldName);
            }
            BlaiseType type = this.BlaiseType as BlaiseType;
            if (type != null)
            {
                type.UpdateChecksum(checksum, ChecksumKind.RoutePath);
            }
        }

        #region IXmlSerializeable
        /// <summary>
        /// Writes a RoutePath element with an IsAskable attribute and the nested name expression;
        /// the parent name, block type name and used methods are not written.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(XmlStartName);
           
            writer.WriteAttributeString(XmlIsAskableName, XmlConvert.ToString(IsAskable));

            if (_localFieldName != null)
            {
                ((IXmlSerializable)_localFieldName).WriteXml(writer);
            }

            writer.WriteEndElement();
        }
        #endregion     


        #region Constants
        private const string XmlStartName = "RoutePath";
        private const string XmlIsAskableName = "IsAskable";
       
        #endregion
      
        public override ShortPathKind Kind
        {
            get { return ShortPathKind.Atomic; }
        }

    }
}
