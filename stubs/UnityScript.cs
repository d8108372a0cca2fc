// Stand-ins for the UnityScript and Boo runtime helpers that the scripts call: the growable
// Array and Boo's membership test.
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : ArrayList
	{
		public Array() { }
		public Array(IEnumerable items) { foreach (object item in items) Add(item); }
		public System.Array ToBuiltin(System.Type type) { return ToArray(type); }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool op_Member(object value, IList list) { return list != null && list.Contains(value); }
	}
}
