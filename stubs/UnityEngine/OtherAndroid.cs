// Stand-in for UnityEngine's AndroidJavaObject (Unity engine is not available here): no Android here, so calls do nothing.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void CallStatic(string methodName, params object[] args) { }
    }
}
