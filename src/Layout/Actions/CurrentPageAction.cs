/*
 * Action with no parameters of its own that reports kind CurrentPage and always writes itself as
 * CurrentPage().
 */
using System;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions

{
    public class CurrentPageAction: Action
    {
        public override ActionKind Kind
        {
            get { return ActionKind.CurrentPage; }
        }

        public override string ToString()
        {
            return "CurrentPage()";
        }

    }
}
