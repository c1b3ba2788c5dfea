/*
 * A process-wide service locator and factory. Registered instances and type mappings live in
 * static dictionaries, so every Ioc object, including Instance, sees the same registrations.
 * RegisterInstance and GetInstance store and fetch ready-made objects. RegisterType and
 * CreateNewInstance build a fresh object of the mapped type on every call. GenerateView and
 * GenerateViewModel build the given type directly. Objects built here, and non-null objects
 * registered here, pass through HandleIInjectable, which hands them Instance and calls their Init
 * before they are returned or stored.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Resources;

namespace Norrelix.Mvvm.ViewModel
{
    public class Ioc
    {
        /// <summary>
        /// Keyed by the requested type. A key may hold null, which readers treat the same as an
        /// absent key.
        /// </summary>
        private static readonly Dictionary<Type, object> InstanceDictionary = new Dictionary<Type, object>();

        /// <summary>
        /// Maps a requested type to the concrete type that CreateNewInstance activates.
        /// </summary>
        private static readonly Dictionary<Type, Type> TypeDictionary = new Dictionary<Type, Type>();

        private static Func<string> _getDeviceId;
        /// <summary>
        /// By default this runs the action at once on the calling thread. Being a settable field,
        /// it can be replaced to marshal work onto a UI thread.
        /// </summary>
        public static Action<Action> InvokeOnMainThread = act => act.Invoke();
        public static Action<int> UpdateBadgeNumber;
        public static Action InvalidateToolbar;

        public Platform CurrentPlatform { get; set; }
        public static string Version { get; set; } = "Unknown Version";
        private static Ioc SingletonInstance { get; set; }

        public static Ioc Instance
        {
            get
            {
                // Created on first read and reused afterwards.
                if (SingletonInstance == null) SingletonInstance = new Ioc();
                return SingletonInstance;
            }
        }

        private static ResourceManager ResourceManager { get; set; }

        public string GetDeviceId()
        {
            IDeviceInfo instance = GetInstance<IDeviceInfo>();
            // Returns null when no IDeviceInfo is registered.
            return instance != null ? instance.DeviceId : null;
        }

        public static Action CloseApplication { get; set; }

        public void RegisterInstance(Type interfaceType, object instance)
        {
            // A null instance is stored as is, because HandleIInjectable reads the instance's
            // runtime type.
            if (instance != null)
                instance = HandleIInjectable(instance);

            // Registering the same type a second time replaces the first entry.
            if (!InstanceDictionary.ContainsKey(interfaceType))
            {
                InstanceDictionary.Add(interfaceType, instance);
            }
            else
            {
                InstanceDictionary[interfaceType] = instance;
            }
        }

        public void RegisterInstance<T>(T instance)
        {
            // The key is the static type T, not the runtime type of the instance.
            RegisterInstance(typeof(T), instance);
        }

        public T GetInstance<T>()
        {
            // Returns default(T) when absent: null for reference types, zero or false for value
            // types.
            if (InstanceDictionary.ContainsKey(typeof(T)))
                return (T) InstanceDictionary[typeof(T)];
            return default(T);
        }

        public object GetInstance(Type t)
        {
            if (InstanceDictionary.ContainsKey(t))
                return InstanceDictionary[t];
            return null;
        }

        public static string GetStringFromResx(string key)
        {
            // Falls back to the key itself when no ResourceManager is registered or the key has no
            // entry, so "ButtonOk" is shown as ButtonOk.
            return ResourceManager?.GetString(key) ?? key;
        }

        public static void RegisterResourceManager(ResourceManager resMan)
        {
            ResourceManager = resMan;
        }

        public static void RegisterType<T>(Type implementingType)
        {
            RegisterType(typeof(T), implementingType);
        }

        public static void RegisterType(Type interfaceType, Type implementingType)
        {
            if (!TypeDictionary.ContainsKey(interfaceType))
            {
                TypeDictionary.Add(interfaceType, implementingType);
            }
            else
            {
                TypeDictionary[interfaceType] = implementingType;
            }
        }

        public static T CreateNewInstance<T>() where T : class
        {
            // Uses the parameterless constructor of the mapped type and returns null when T has no
            // mapping.
            if (TypeDictionary.ContainsKey(typeof(T)))
                return (T) HandleIInjectable(Activator.CreateInstance(TypeDictionary[typeof(T)]));
            return default(T);
        }

        public T GetOrCreateInstance<T>(params object[] args) where T : class
        {
            return (T) GetOrCreateInstance(typeof(T), args);
        }

        /// <summary>
        /// The args are passed to the constructor of the new instance, which is registered for
        /// later calls.
        /// </summary>
        public object GetOrCreateInstance(Type t, params object[] args)
        {
            object inst = GetInstance(t);
            // A registered null counts as absent, so a new instance is created and stored in its
            // place.
            if (inst == null)
            {
                // Activator picks the constructor that matches args. When an instance is found in
                // the dictionary, args are ignored.
                inst = Activator.CreateInstance(t, args);
                RegisterInstance(t, inst);
            }
            return inst;
        }

        public static T CreateNewInstance<T>(params object[] args) where T : class
        {
            if (TypeDictionary.ContainsKey(typeof(T)))
                return (T) HandleIInjectable(Activator.CreateInstance(TypeDictionary[typeof(T)], args));
            return default(T);
        }

        public static Type GetRegisteredType(Type interfaceType)
        {
            if (TypeDictionary.ContainsKey(interfaceType))
            {
                return TypeDictionary[interfaceType];
            }
            return null;
        }

        public Navigator GetNavigator()
        {
            return GetInstance<Navigator>();
        }

        public static T GenerateViewModel<T>()
        {
            return (T) GenerateViewModel(typeof(T));
        }

        public static T GenerateViewModel<T>(object args)
        {
            return (T) GenerateViewModel(typeof(T), args);
        }

        public static object GenerateViewModel(Type viewModelType)
        {
            return HandleIInjectable(Activator.CreateInstance(viewModelType));
        }

        public static T GenerateView<T>()
        {
            return (T) GenerateView(typeof(T));
        }

        public static T GenerateView<T>(object args)
        {
            return (T) GenerateView(typeof(T), args);
        }

        public static object GenerateViewModel(Type viewModelType, object args)
        {
            return HandleIInjectable(Activator.CreateInstance(viewModelType, args));
        }

        public static object GenerateView(Type viewType)
        {
            try
            {
                return HandleIInjectable(Activator.CreateInstance(viewType));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static object GenerateView(Type viewType, object args)
        {
            try
            {
                return HandleIInjectable(Activator.CreateInstance(viewType, args));
            }
            catch (Exception ex)
            {
                // Writes the full inner-exception chain to debug output before rethrowing.
                Debug.WriteLine(ex.ToStringRecursive(0));
                throw ex;
            }
        }

        private static object HandleIInjectable(object instance)
        {
            var injectable = typeof (IInjectable);

            // Objects that are not IInjectable pass through unchanged. The injected container is
            // always the singleton Instance.
            if (injectable.GetTypeInfo().IsAssignableFrom(instance.GetType().GetTypeInfo()))
            {
                IInjectable inj = instance as IInjectable;
                if (inj != null)
                {
                    inj.Ioc = Ioc.Instance;
                    // Init runs after Ioc is set, so Init can use it.
                    inj.Init();
                }
            }

            return instance;
        }
    }
}
