namespace SelbeRio.Events
{
    /// <summary>
    /// Receives the events MouseEventProccessor sends to this object and hands them on with Target.
    /// </summary>
    public abstract class GenericMouseEvent<T> : MouseEventComponent
    {
        public delegate void MouseDelegate(T target, MouseEventType type);

        public event MouseDelegate MouseEvent;

        protected abstract T Target { get; }

        internal override void Raise(MouseEventType type)
        {
            if (MouseEvent != null)
            {
                MouseEvent(Target, type);
            }
        }
    }
}
