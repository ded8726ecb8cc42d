// Stand-in for the Unity engine: Handheld and the Java bridge (AndroidJavaClass,
// AndroidJavaObject). There is no device and no Java VM here: Vibrate does nothing, and every
// Java field or call answers null (or the default value).
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate()
        {
        }
    }

    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }
    }
}
