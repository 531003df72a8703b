namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Represents an event binding for the purpose of links Blaise events to methods.
    /// </summary>
    public class EventBinding : Binding
    {
        /// <summary>
        /// Names the event only; nothing here checks that it exists.
        /// </summary>
        private string _eventName;

        /// <summary>
        /// Gets or sets the name of the event.
        /// </summary>
        /// <value>The name of the event.</value>
        public string EventName
        {
            get
            {
                return _eventName;
            }
            set
            {
                _eventName = value;
            }
        }
        
        /// <summary>
        /// Names the method to invoke; it is kept as a string, so renaming a handler breaks the
        /// binding without a compile error.
        /// </summary>
        private string _handlerName;

        /// <summary>
        /// Gets or sets the name of the handler.
        /// </summary>
        /// <value>The name of the handler.</value>
        public string HandlerName
        {
            get
            {
                return _handlerName;
            }
            set
            {
                _handlerName = value;
            }
        }
    }
}
