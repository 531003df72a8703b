/*
 * A runtime control container that adds nothing except reporting the RuntimeChoice control kind.
 */
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
namespace PritaNor.Blaise.Layout.Controls
{
    public class RuntimeChoice : RuntimeControlContainer
    {
        public RuntimeChoice()
        {
        }

        public override ControlKind Kind
        {
            get { return ControlKind.RuntimeChoice; }
        }
    }
}
