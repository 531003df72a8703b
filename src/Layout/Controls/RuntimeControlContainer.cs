/*
 * The base for containers whose children are RuntimeItems held in a RuntimeItemCollection and
 * exposed to generic code as BaseControls. Column count, row count and child replacement are not
 * defined for these containers, and each of them throws. CopyTo extends the base copy by cloning
 * every item into the target's collection.
 */
namespace PritaNor.Blaise.Layout.Controls
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Xml.Serialization;

    using PritaNor.Blaise.Shared.Collections;

    #endregion

    public abstract class RuntimeControlContainer : ControlContainer
    {
        /// <summary>
        /// The collection is created in the constructor with this container passed in. It is never
        /// replaced, because Items has no setter.
        /// </summary>
        private RuntimeItemCollection _items;

        protected RuntimeControlContainer()
        {
            _items = new RuntimeItemCollection(this);
        }

        [XmlArrayItem(typeof(RuntimeItem))]
        public RuntimeItemCollection Items
        {
            get { return _items; }
        }

        public override IEnumerable<BaseControl> GetChildren()
        {
            // Each RuntimeItem is presented as a BaseControl so that callers of GetChildren need
            // not know the item type.
            return new EnumerableConvertor<RuntimeItem,BaseControl>(_items);
        }

        public override int GetColumnCount()
        {
            throw new System.Exception("The column count of a runtime control container is undefined");
        }

        public override int GetRowCount()
        {
            throw new System.Exception("The row count of a runtime control container is undefined");
        }

        public override void Replace(BaseControl placeholder, BaseControl newChild)
        {
            throw new System.NotSupportedException("Replacing a child of a runtime control container is not supported");
        }

        public override void CopyTo(BaseControl target, bool insideTemplate=false)
        {
            // Cloned items are added to the target's existing items and do not replace them. A
            // target that is not a runtime container only gets the base copy.
            base.CopyTo(target, insideTemplate);

            RuntimeControlContainer targetRuntimeControlContainer = target as RuntimeControlContainer;
            if (targetRuntimeControlContainer != null)
            {
                foreach (RuntimeItem aItem in this.Items)
                {
                    // Each item is cloned with the same insideTemplate flag the caller passed in.
                    targetRuntimeControlContainer.Items.Add(aItem.Clone(insideTemplate) as RuntimeItem);
                }
            }
        }
    }
}
