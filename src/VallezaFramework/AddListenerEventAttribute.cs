using System;

namespace VallezaFramework
{
    /// <summary>
    /// Marks a method that ListenerFrameComponent registers under its class and method name, so
    /// other classes can call it, private or not.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class AddListenerEventAttribute : Attribute
    {
    }
}
