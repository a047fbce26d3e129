/*
 * Keeps a table from "ClassName.MethodName" to a target object and method, filled by AddListener
 * with each method marked by AddListenerEventAttribute. Call looks a name up and invokes that
 * method by reflection. GameEntry creates this component, sets Instance and registers every
 * MonoBehaviour before any scene component starts, so calls from StartComponent onward find their
 * targets. The nested classes are typed shortcuts: each sends a fixed name through Instance.Call
 * and casts the result where one is needed.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// Registers every [AddListenerEvent] method under "Class.Method" and calls it, private or not.
    /// The typed members below call the registered methods of one class each.
    /// </summary>
    public class ListenerFrameComponent : MonoBehaviour
    {
        public static ListenerFrameComponent Instance { get; internal set; }

        public readonly AssessmentModeDeviceAssemblySceneComponentListener assessmentModeDeviceAssemblySceneComponent = new AssessmentModeDeviceAssemblySceneComponentListener();
        public readonly ButtonAudioSceneComponentListener buttonAudioSceneComponent = new ButtonAudioSceneComponentListener();
        public readonly DeviceSplitSceneComponentListener deviceSplitSceneComponent = new DeviceSplitSceneComponentListener();
        public readonly DeviceNameSelectListener deviceNameSelect = new DeviceNameSelectListener();
        public readonly StructuralCognitionSceneComponentListener structuralCognitionSceneComponent = new StructuralCognitionSceneComponentListener();

        /// <summary>
        /// Keyed by the runtime type's simple name, so two objects of one class share a key and the
        /// later registration replaces the earlier.
        /// </summary>
        private readonly Dictionary<string, (object target, MethodInfo method)> _listeners = new Dictionary<string, (object, MethodInfo)>();

        internal void AddListener(object target)
        {
            var type = target.GetType();
            // Public and non-public instance methods are scanned; overloads share one key, and the
            // last one seen is kept.
            foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.IsDefined(typeof(AddListenerEventAttribute), true))
                {
                    _listeners[type.Name + "." + method.Name] = (target, method);
                }
            }
        }

        public object Call(string listenerName, params object[] args)
        {
            if (!_listeners.TryGetValue(listenerName, out var listener))
            {
                // An unknown name logs an error and returns null instead of throwing, so a typed
                // wrapper that casts the result gets null.
                Debug.LogError("未注册的事件：" + listenerName);
                return null;
            }
            // DoNotWrapExceptions lets the target's own exception surface rather than a
            // TargetInvocationException, so CommandReader prints the real message. The argument
            // count and types must match the method, or Invoke throws.
            return listener.method.Invoke(listener.target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public class AssessmentModeDeviceAssemblySceneComponentListener
        {
            public void StartAssembly() => Instance.Call("AssessmentModeDeviceAssemblySceneComponent.StartAssembly");
            public void EndAssembly() => Instance.Call("AssessmentModeDeviceAssemblySceneComponent.EndAssembly");
        }

        public class ButtonAudioSceneComponentListener
        {
            public void PlayButtonPressAudio() => Instance.Call("ButtonAudioSceneComponent.PlayButtonPressAudio");
            public void PlayButtonUnpressAudio() => Instance.Call("ButtonAudioSceneComponent.PlayButtonUnpressAudio");
        }

        public class DeviceSplitSceneComponentListener
        {
            public void DeviceSplitInit() => Instance.Call("DeviceSplitSceneComponent.DeviceSplitInit");
            public List<DeviceSplitEntity> GetDeviceSplitEntityList() => (List<DeviceSplitEntity>)Instance.Call("DeviceSplitSceneComponent.GetDeviceSplitEntityList");
        }

        public class DeviceNameSelectListener
        {
            public void CancelAllSelect() => Instance.Call("DeviceNameSelect.CancelAllSelect");
            /// <summary>
            /// The name travels as the single element of args.
            /// </summary>
            public void OnSelect(string deviceName) => Instance.Call("DeviceNameSelect.OnSelect", deviceName);
        }

        public class StructuralCognitionSceneComponentListener
        {
            public void SetSelectDeviceName(string deviceName) => Instance.Call("StructuralCognitionSceneComponent.SetSelectDeviceName", deviceName);
        }
    }
}
