// Stand-in for UnityEngine.AndroidJavaClass/AndroidJavaObject: a device on which no app is installed, so a
// package manager lookup (getLaunchIntentForPackage) answers null; other calls answer a further object.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(); }

        public T Call<T>(string methodName, params object[] args)
        {
            return methodName == "getLaunchIntentForPackage" ? default(T) : (T)(object)new AndroidJavaObject();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
