/*
 * Wraps an ObjectCollection as a view tied to a prepared datamodel view and an object scope. It
 * finds object definitions by kind and name and feeds them into a checksum. Field, group and check
 * collections are wrapped in view collections on first use and cached, while other kinds come
 * straight from the underlying collection. A name is searched in the local collection, then in
 * nested groups, then in the parameter scope of the owning group. UpdateChecksum first gathers key
 * names across the group tree, then resolves each name and folds its definition into the Checksum.
 */
using PritaNor.Blaise.Meta.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PritaNor.Blaise.Meta.Runtime
{
	/// <summary>
	/// General definition collected in collections
	/// </summary>
	internal class ObjectCollectionView : IObjectCollection, IMetaEntityScopeItem
	{

        #region fields

        /// <summary>
        /// Underlying collection: Contains, field and check names, enumeration and the special
        /// answer set name all come from it.
        /// </summary>
        private ObjectCollection _objects;

        private PreparedDatamodelView _datamodelView;

        /// <summary>
        /// View collections are created on the first GetCollection call for their kind and reused
        /// afterwards; each stays null while the underlying collection has no matching collection.
        /// </summary>
        private IdentifiableFieldDefinitionCollectionView _fieldsView;

        private IdentifiableGroupDefinitionCollectionView _groupsView;

        private IdentifiableCheckDefinitionCollectionView _checksView;

        /// <summary>
        /// Scope handed to every view collection created here; GetObject also tests it for a
        /// GroupDefinitionView to reach that group's parameters.
        /// </summary>
        private IObjectScope _scope;

        #endregion

        #region constructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="objects"></param>
        /// <param name="datamodelView"></param>
        /// <param name="scope"></param>
        internal ObjectCollectionView(ObjectCollection objects, PreparedDatamodelView datamodelView, IObjectScope scope)
        {
            _objects = objects;

            _datamodelView = datamodelView;

            _scope = scope;
        }
        #endregion

        #region methods

        /// <summary>
        /// contains for a special kind 
        /// </summary>
        /// <returns></returns>
        public bool Contains(ObjectStructure kind)
        {
            return _objects.Contains(kind);
        }

        /// <summary>
        /// get an object from the collections
        /// </summary>
        /// <param name="kind"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public IObjectDefinition GetObject(ObjectStructure kind, string name)
        {
            return GetObject(kind, name, null);
        }

        /// <summary>
        /// get an object from the collections
        /// </summary>
        /// <param name="kind"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        internal IObjectDefinition GetObject(ObjectStructure kind, string name, GroupDefinitionView callingGroup)
        {
            // get the object itself if exists
            IObjectDefinition o = null;

            // Contains is tested first, so GetCollection is only asked for kinds this collection
            // holds.
            if (Contains(kind))
            {
                var c = GetCollection(kind);

                // A null result from the name indexer lets the search go on into nested groups.
                if (c != null)
                    o = c[name];
            }

            // get the object from the groups?
            if (o == null)
            {
                // Parameters are not searched inside groups; a parameter not held locally is
                // reached only through the parameter scope below.
                if (kind != ObjectStructure.Parameter) // params can't be found within groups
                if (Contains(ObjectStructure.Group))
                {
                    var groups = GetCollection(ObjectStructure.Group);

                    // Groups are searched in collection order and the first match wins, so a name
                    // defined in two sibling groups resolves to the earlier one. Each nested
                    // search passes its owner as callingGroup, which stops that nested search from
                    // climbing into parameters.
                    foreach (GroupDefinitionView owner in groups)
                    {
                        // Skips the group the search came from. The parameter-scope lookup below
                        // passes the current group, so without this check the search could descend
                        // back into that same group.
                        if (callingGroup == null || owner != callingGroup)
                            o = ((owner.Objects as ObjectCollectionView).GetObject(kind, name, owner));

                        if (o != null)
                            break;
                    }
                }
            }

            // get the constants from the parameters
            if (o == null)
            {
                // Only a top-level call climbs to the parameter scope. Nested group searches and
                // the parameter lookup itself pass a callingGroup, so each call chain climbs at
                // most once.
                if (callingGroup == null)
                {
                    if (ObjectScope is GroupDefinitionView)
                    {
                        // Searches the parameter scope of the group that owns this view. Passing
                        // that group makes the lookup skip it and stops any further climb.
                        // Example: a name absent from a group's own objects and sub-groups is next
                        // looked for among that group's parameter scope objects.
                        o = ((((ObjectScope as GroupDefinitionView).ParameterScope.Objects) as ObjectCollectionView).GetObject(kind, name, ObjectScope as GroupDefinitionView));
                    }
                }
            }

            // Null when no stage found the name.
            return o;
        }

        /// <summary>
        /// get a complete collection
        /// </summary>
        /// <param name="kind"></param>
        /// <returns></returns>
        public IIdentifiableObjectCollection GetCollection(ObjectStructure kind)
        {
            // Field, group and check collections come back as views, so their items are view
            // objects bound to the datamodel view and scope; any other kind is returned unwrapped.
            switch(kind)
            {
                case ObjectStructure.Field:
                    // If the underlying collection is missing or of another type, the cache stays
                    // null, this returns null, and the next call tries again.
                    if (_fieldsView == null)
                    {
                        var c = _objects.GetCollection(kind) as IdentifiableFieldDefinitionCollection;

                        if (c != null)
                            _fieldsView = new IdentifiableFieldDefinitionCollectionView(c, _datamodelView, _scope);
                    }

                    return _fieldsView;

                case ObjectStructure.Group:
                    if (_groupsView == null)
                    {
                        var c1 = _objects.GetCollection(kind) as IdentifiableGroupDefinitionCollection;

                        if (c1 != null)
                            _groupsView = new IdentifiableGroupDefinitionCollectionView(c1, _datamodelView, _scope);
                    }

                    return _groupsView;

                case ObjectStructure.Check:
                    if (_checksView == null)
                    {
                        var c2 = _objects.GetCollection(kind) as IdentifiableCheckDefinitionCollection;

                        if (c2 != null)
                            _checksView = new IdentifiableCheckDefinitionCollectionView(c2, _datamodelView, _scope);
                    }

                    return _checksView;

                default:
                    return _objects.GetCollection(kind);
            }
        }
        #endregion

        #region Attriubutes

        public Meta.Runtime.Types.ISpecialAnswerSettingCollection SpecialAnswerSettings
        {
            get 
            {
                // Settings exist only when the underlying collection names a special answer set;
                // otherwise the result is null.
                if (SpecialAnswerSetName != null)
                    return _datamodelView.SpecialAnswerDictionary.GetSettings(SpecialAnswerSetName);
                return null; ;
            }
        }

        public string SpecialAnswerSetName
        {
            get
            {
                return _objects.SpecialAnswerSetName;
            }
        }


        /// <summary>
        /// return the field name for a field number
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetFieldName(int id)
        {
            return (_objects).GetFieldName(id);
        }

        public string GetCheckName(int id)
        {
            return (_objects).GetCheckName(id);
        }

        /// <summary>
        /// The prepared datamodel view serves as the meta entity for everything resolved through
        /// this view.
        /// </summary>
        public IBasePreparedMetaEntity MetaEntity
        {
            get
            {
                return _datamodelView;
            }
        }
        #region Enumerator

        public IEnumerator<ObjectStructure> GetEnumerator()
        {
            return _objects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _objects.GetEnumerator();
        }
        #endregion

        public IObjectScope ObjectScope
        {
            get { return _scope; }
        }

        /// <summary>
        /// Data checksums cover checks, then fields. Rules checksums cover every ObjectStructure
        /// value in enum order, then the special answer settings. Each Next call shifts the running
        /// value, so changing this order changes the result.
        /// </summary>
        internal void UpdateChecksum(Checksum checksum, ChecksumKind kind)
        {
            switch (kind)
            {
                case ChecksumKind.Data:
                    {
                        // Check keys come from this collection and then each nested group, in the
                        // order AddRelevantKeys and the group walk add them.
                        List<string> checkNames = new List<string>();
                        AddCheckKeys(checkNames);

                        UpdateDataChecksum(checksum, ObjectStructure.Check, checkNames);

                        List<string> dataFieldNames = new List<string>();
                        AddDataFieldKeys(dataFieldNames);

                        UpdateDataChecksum(checksum, ObjectStructure.Field, dataFieldNames);
                    }
                    break;
                case ChecksumKind.Rules:
                    // A new key list is used for each kind, so the names of one kind never mix
                    // into another kind's pass.
                    foreach (ObjectStructure os in Enum.GetValues(typeof(ObjectStructure)))
                    {
                        List<string> keyNames = new List<string>();

                        AddKeys(os, keyNames);

                        UpdateRulesChecksum(checksum, os, keyNames);
                    }

                    // Special answer settings are folded in after all object kinds, and only when
                    // a set name is present.
                    if (this.SpecialAnswerSettings != null)
                        (this.SpecialAnswerSettings as Types.SpecialAnswerSettingCollection).UpdateChecksum(checksum, kind);
                    break;
            }
        }

        /// <summary>
        /// Recursively collects relevant field keys: this collection's own fields come first, then
        /// those of each nested group in group order.
        /// </summary>
        internal void AddDataFieldKeys(List<string> dataFieldNames)
        {
            if (Contains(ObjectStructure.Field))
                ((IdentifiableFieldDefinitionCollectionView)GetCollection(ObjectStructure.Field)).AddRelevantKeys(dataFieldNames);

            if (this.Contains(ObjectStructure.Group))
            {
                IIdentifiableObjectCollection Objects = this.GetCollection(ObjectStructure.Group);

                // Each group's Objects is cast to ObjectCollectionView, so group views are
                // expected to expose this class.
                foreach (IObjectDefinition od in Objects)
                    ((ObjectCollectionView)((GroupDefinitionView)od).Objects).AddDataFieldKeys(dataFieldNames);
            }
        }

        internal void AddCheckKeys(List<string> checkNames)
        {
            if (Contains(ObjectStructure.Check))
                ((IdentifiableCheckDefinitionCollectionView)GetCollection(ObjectStructure.Check)).AddRelevantKeys(checkNames);


            if (this.Contains(ObjectStructure.Group))
            {
                IIdentifiableObjectCollection Objects = this.GetCollection(ObjectStructure.Group);

                foreach (IObjectDefinition od in Objects)
                    ((ObjectCollectionView)((GroupDefinitionView)od).Objects).AddCheckKeys(checkNames);
            }
        }

        /// <summary>
        /// Builds one list, sorted and unique ignoring case, of names of the given kind from this
        /// collection and every nested group.
        /// </summary>
        internal void AddKeys(ObjectStructure objectStructure, List<string> keys)
        {
            if (Contains(objectStructure))
            {
                // first get my own keys, then add the ones that havent been added yet

                foreach (IObjectDefinition objectDefinition in GetCollection(objectStructure))
                {
                    // BinarySearch needs keys to stay sorted by OrdinalIgnoreCase; a negative
                    // result is the bitwise complement of the insertion point. Example: keys [A,
                    // C] and name b give -2, ~-2 = 1, so b goes between A and C; a later B is then
                    // found and skipped.
                    int foundIndex = keys.BinarySearch(objectDefinition.Name, StringComparer.OrdinalIgnoreCase);
                    if (foundIndex < 0)
                        keys.Insert(~foundIndex, objectDefinition.Name);
                }
            }

            // The group walk runs whatever kind is being collected, so names of that kind in any
            // nested group are merged in.
            if (Contains(ObjectStructure.Group))
            {
                // get the children keys
                foreach (IObjectDefinition objectDefinition in GetCollection(ObjectStructure.Group))
                    ((ObjectCollectionView)((GroupDefinitionView)objectDefinition).Objects).AddKeys(objectStructure, keys);
            }
        }

        /// <summary>
        /// The kind value is mixed in once before its items, and only when there are items, so an
        /// empty kind leaves the checksum unchanged.
        /// </summary>
        private void UpdateDataChecksum(Checksum checksum, ObjectStructure os, List<string> keyNames)
        {
            if (keyNames.Count > 0)
            {
                checksum.Next((uint)os);

                foreach (string keyName in keyNames)
                {
                    switch (os)
                    {
                        case ObjectStructure.Field:
                            // Each name is resolved through GetObject, which also searches nested
                            // groups and the parameter scope; a name resolving to anything other
                            // than the expected view type is skipped.
                            FieldDefinitionView f = this.GetObject(os, keyName) as FieldDefinitionView;
                            if (f != null)
                                f.UpdateChecksum(checksum, ChecksumKind.Data);
                            break;
                        case ObjectStructure.Check:
                            CheckDefinitionView c = this.GetObject(os, keyName) as CheckDefinitionView;
                            if (c != null)
                                c.UpdateChecksum(checksum, ChecksumKind.Data);
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Same shape as the data pass but handles every kind. Kinds without a view class fall to
        /// the default branch.
        /// </summary>
        private void UpdateRulesChecksum(Checksum checksum, ObjectStructure os, List<string> keyNames)
        {
            if (keyNames.Count > 0)
            {
                checksum.Next((uint)os);

                foreach (string keyName in keyNames)
                {
                    IObjectDefinition objectDefinition = this.GetObject(os, keyName);
                    switch (os)
                    {
                        case ObjectStructure.Field:
                            FieldDefinitionView f = this.GetObject(os, keyName) as FieldDefinitionView;
                            if (f != null)
                                f.UpdateChecksum(checksum, ChecksumKind.Rules);
                            break;
                        case ObjectStructure.Group:
                            GroupDefinitionView g = this.GetObject(os, keyName) as GroupDefinitionView;
                            if (g != null)
                                g.UpdateChecksum(checksum, ChecksumKind.Rules);
                            break;
                        case ObjectStructure.Check:
                            CheckDefinitionView c = this.GetObject(os, keyName) as CheckDefinitionView;
                            if (c != null)
                                c.UpdateChecksum(checksum, ChecksumKind.Rules);
                            break;
                        default:
                            // For constants and other plain definitions, the datamodel view is
                            // passed as hasSpecialAnswers; ConstantDefinition and
                            // TypedObjectDefinition then use it as the IBasePreparedMetaEntity for
                            // resolving local types.
                            ObjectDefinition definition = objectDefinition as ObjectDefinition;
                            if (definition != null)
                                definition.UpdateChecksum(checksum, ChecksumKind.Rules, this._datamodelView);
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
