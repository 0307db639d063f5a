namespace DragonBones
{
    /// <summary>
    /// Provides a method to animation progress.
    /// </summary>
    public interface IAnimatable
    {
        /// <summary>
        /// Moves the animation on by the given elapsed time.
        /// </summary>
        void AdvanceTime(float passedTime);

        /// <summary>
        /// The WorldClock this object is attached to.
        /// </summary>
        WorldClock clock { get; set; }
    }

    /// <summary>
    /// Receives the event type string together with its payload.
    /// </summary>
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    /// <summary>
    /// Provides the dispatcher of Event.
    /// </summary>
    public interface IEventDispatcher<T>
    {
        /// <summary>
        /// Check whether the dispatcher has a listener for the specified type of events.
        /// </summary>
        /// <param name="type">The type of event.</param>
        /// <returns>Whether the dispatcher has a listener for the specified type of events.</returns>
        bool HasDBEventListener(string type);

        /// <summary>
        /// Sends eventObject to the listeners registered for type.
        /// </summary>
        void DispatchDBEvent(string type, T eventObject);

        void AddDBEventListener(string type, ListenerDelegate<T> listener);

        void RemoveDBEventListener(string type, ListenerDelegate<T> listener);
    }

    /// <summary>
    /// Event dispatcher tied to one Armature and its Animation.
    /// </summary>
    public interface IArmatureProxy : IEventDispatcher<EventObject>
    {
        void DBInit(Armature armature);
        void DBClear();
        void DBUpdate();

        void Dispose(bool disposeProxy);

        Armature armature
        { get; }

        Animation animation
        { get; }
    }
}
