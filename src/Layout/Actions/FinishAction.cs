/*
 * Action with no parameters of its own that reports kind Finish and always writes itself as
 * Finish().
 */
using System;

namespace PritaNor.Blaise.Layout.Actions
{
    public class FinishAction:Action
    {

        public override ActionKind Kind
        {
            get { return ActionKind.Finish; }
        }       

        public override string ToString()
        {
            return "Finish()";
        }
        
    }
}
