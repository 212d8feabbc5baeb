// Stand-in for the Unity engine: AndroidJavaClass, a Java class on Android; there is no Java, so
// calls do nothing and give the default value.
namespace UnityEngine
{
	public class AndroidJavaClass
	{
		public AndroidJavaClass(string className)
		{
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return default(T);
		}
	}
}
