namespace VallezaFramework
{
    public static class ReceiverExtensions
    {
        /// <summary>
        /// A plain cast, for reading a receiver as its concrete type.
        /// </summary>
        public static T As<T>(this object obj)
        {
            return (T)obj;
        }
    }
}
