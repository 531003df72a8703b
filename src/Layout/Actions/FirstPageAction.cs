/*
 * Action with no parameters of its own that reports kind FirstPage and always writes itself as
 * FirstPage().
 */
using System;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    public class FirstPageAction:Action
    {
        public override ActionKind Kind
        {
            get { return ActionKind.FirstPage; }
        }

        public override string ToString()
        {
            return "FirstPage()";
        }
    }
}
