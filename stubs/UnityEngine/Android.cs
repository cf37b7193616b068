// Part of the stand-in for the Unity engine: the Android bridge. There is no Android here: calls are logged, nothing answers.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Engine.Log("[android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Engine.Log("[android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        // A static object field gives an object for further (logged) calls; other fields read as their default.
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject))
                return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
            return default(FieldType);
        }

        public override string ToString()
        {
            return className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
