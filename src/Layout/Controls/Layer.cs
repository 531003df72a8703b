/*
 * Defines a Panel that holds at most one child and carries a ZIndex, set through the constructor
 * or the property. GetChildren and CopyTo both work only on Child.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Controls
{
    public class Layer : Panel
    {
        public Layer()
        {
            // The parameterless constructor starts the layer at ZIndex 0.
            this.ZIndex = 0;
        }

        public Layer(int zIndex)
        {
            this.ZIndex = zIndex;
        }

        protected override void InitProperties()
        {
            base.InitProperties();
        }
        
        public override ControlKind Kind
        {
            get { return ControlKind.Layer; }
        }

        public int ZIndex { get; set; }
        
        public override System.Collections.Generic.IEnumerable<BaseControl> GetChildren()
        {
            // Returns a new list on each call, holding the child or nothing; changing the list
            // does not change the layer.
            List<BaseControl> list = new List<BaseControl>();
            if (Child != null)
                list.Add(Child);

            return list;
        }

        public override void CopyTo(BaseControl target, bool insideTemplate = false)
        {
            base.CopyTo(target, insideTemplate);
            Panel panel = target as Panel;

            if (this.Child != null)
            {
                // The child is cloned rather than shared, with insideTemplate passed on; a null
                // child leaves the target's child unchanged.
                panel.Child = this.Child.Clone(insideTemplate);
            }
        }
    }
}
