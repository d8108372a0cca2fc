// Stand-ins for the UnityScript and Boo runtime helpers that the converted scripts call: the
// growable Array, its length extension, and Boo's membership test.
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : ArrayList
	{
		public Array() { }
		public Array(IEnumerable items) { foreach (object item in items) Add(item); }
		public System.Array ToBuiltin(System.Type type) { return ToArray(type); }
	}

	public static class Extensions
	{
		public static int get_length(System.Array array) { return array.Length; }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool op_Member(object value, IList list) { return list != null && list.Contains(value); }
	}
}
