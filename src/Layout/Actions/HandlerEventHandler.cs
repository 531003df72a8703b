/*
 * An event handler that refers to a handler by its name only. The name is set through SetValue,
 * copied by CopyTo and shown by ToString.
 */
namespace PritaNor.Blaise.Layout.Actions
{
    public class HandlerEventHandler : EventHandler
    {
        public HandlerEventHandler() { }
        public HandlerEventHandler(string value)
            : this()
        {
            SetValue(value);        
        }
        public string HandlerName { get; set; }

        public override EventHandlerType EventHandlerType
        {
            get { return EventHandlerType.HandlerEventHandler; }
        }

        /// <summary>
        /// The name is copied only when the target is also a HandlerEventHandler; any other target
        /// gets just the base part.
        /// </summary>
        public override void CopyTo(EventHandler target)
        {
            base.CopyTo(target);

            if (target is HandlerEventHandler)
            {
                (target as HandlerEventHandler).HandlerName = HandlerName;
            }
        }

        /// <summary>
        /// Gives an empty string, never null, when no name is set.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(HandlerName))
                return HandlerName;
            else
                return string.Empty;
        }
        public void SetValue(string value)
        {
            HandlerName = value;
        }

        public override object Clone()
        {
            HandlerEventHandler target = new HandlerEventHandler();
            CopyTo(target);
            return target;
        }
    }
}
