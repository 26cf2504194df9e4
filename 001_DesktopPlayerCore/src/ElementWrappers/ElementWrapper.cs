namespace DesktopPlayer.Core.ElementWrappers
{
    /// <summary>
    /// Holds one element of type T and hands each added or removed element to the derived class.
    /// </summary>
    public abstract class ElementWrapper<T> : IElementWrapper where T : class
    {
        private T element;

        public bool HasElement(object d)
        {
            return d != null && ReferenceEquals(element, d);
        }

        public void AddElement(object d)
        {
            element = d as T;
            OnElementAdded(element);
        }

        public void RemoveElement(object d)
        {
            OnElementRemoved(d as T);
            if (HasElement(d))
            {
                element = null;
            }
        }

        protected abstract void OnElementAdded(T element);

        protected abstract void OnElementRemoved(T element);
    }
}
