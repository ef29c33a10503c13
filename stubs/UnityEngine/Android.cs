// Plain stand-in for the Unity engine: AndroidJavaObject and AndroidJavaClass, handing calls to the Java side's stand-in.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A Java object: the class of that name is looked up among the .NET types (loaded, or in the program's folder) of the
    /// same full name, e.g. com.unity3d.player.UnityPlayer; calls go to its public members of that name.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        internal readonly Type _class;
        internal readonly object _instance;

        public AndroidJavaObject(string className, params object[] args) : this(FindClass(className), null)
        {
            _instance = Activator.CreateInstance(_class, args);
        }

        internal AndroidJavaObject(Type javaClass, object instance)
        {
            _class = javaClass;
            _instance = instance;
        }

        public void Call(string methodName, params object[] args) => Invoke(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Wrap<T>(Invoke(methodName, args));
        public void CallStatic(string methodName, params object[] args) => Invoke(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Wrap<T>(Invoke(methodName, args));

        public T GetStatic<T>(string fieldName)
        {
            MemberInfo m = _class.GetMember(fieldName, Members).FirstOrDefault() ?? throw new MissingMemberException(_class.FullName, fieldName);
            return Wrap<T>(m is FieldInfo f ? f.GetValue(null) : ((PropertyInfo)m).GetValue(null));
        }

        /// <summary>
        /// Does nothing here; in Unity, Dispose releases the object's reference on the Java side.
        /// </summary>
        public void Dispose()
        {
        }

        private object Invoke(string methodName, object[] args)
        {
            // The method is picked by name and argument count alone, and the first match wins,
            // whereas Unity builds a JNI signature from the arguments' types. Call and CallStatic
            // both run whichever method is found, static or not.
            MethodInfo m = _class.GetMethods(Members).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length)
                ?? throw new MissingMethodException(_class.FullName, methodName);
            return m.Invoke(m.IsStatic ? null : _instance, args);
        }

        private static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return value == null ? default : (T)(object)new AndroidJavaObject(value.GetType(), value);
            }
            return (T)value;
        }

        internal static Type FindClass(string className)
        {
            Type found = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            foreach (string file in found == null ? Directory.GetFiles(AppContext.BaseDirectory, "*.dll") : Array.Empty<string>())
            {
                try
                {
                    found = Assembly.Load(AssemblyName.GetAssemblyName(file)).GetType(className);
                }
                catch (BadImageFormatException)
                {
                }
                if (found != null)
                {
                    break;
                }
            }
            return found ?? throw new TypeLoadException("java.lang.ClassNotFoundException: " + className);
        }
    }

    /// <summary>A Java class: its static members.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null)
        {
        }
    }
}
