// Stand-in for the Android side (UnityEngine.AndroidJavaClass and AndroidJavaObject): the store's
// billing, the ad network and the store's utilities, answering as a device without them would.
// Billing answers unpaid unless a test sets billing_paid; no ad is ever ready and a video fails;
// every other call is accepted. Answers go, as the real plug-ins send them, as a message next
// frame to the game object named at "init".
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public static bool billing_paid;
		/// <summary>Every call the game made, as "method arg arg".</summary>
		public static readonly List<string> calls = new List<string>();
		string listener;

		public AndroidJavaObject(string class_name, params object[] args) { }

		public void Call(string method, params object[] args) { answer(method, args); }
		public T Call<T>(string method, params object[] args) { return (T)answer(method, args); }
		public void CallStatic(string method, params object[] args) { answer(method, args); }
		public T CallStatic<T>(string method, params object[] args) { return (T)answer(method, args); }

		object answer(string method, object[] args)
		{
			calls.Add(string.Join(" ", new[] { method }.Concat(args.Select(a => a.ToString()))));
			switch (method)
			{
				case "init": return new AndroidJavaObject("bridge") { listener = (string)args[0] };
				case "purchase": reply(billing_paid ? "success " + args[0] : "fail unpaid"); break;
				case "restore": reply(billing_paid ? "success restored" : "fail nothing to restore"); break;
				case "showVideo": reply("fail no ad ready"); break;
				case "isVideoReady": return false;
			}
			return null;
		}
		void reply(string result) { Engine.send_later(listener, "handleResult", result); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string class_name) : base(class_name) { }
	}
}
