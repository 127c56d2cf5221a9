/*
 * Wraps System.Object's members as static object-in, object-out methods, boxing the hash code
 * through Ops.int2object.
 */
using IronPython.Objects;
using System;

namespace ReflectOpt.System {
	public class Object {
		public static object GetHashCode(object a) {
			return Ops.int2object(a.GetHashCode());
		}
		public static object ToString(object a) {
			return a.ToString();
		}
		public static object ReferenceEquals(object a, object b) {
			// Returns a boxed bool; unlike the instance calls here, null arguments do not throw.
			return object.ReferenceEquals(a, b);
		}
		public static object GetType(object a) {
			return a.GetType();
		}
		public static object MakeNew() {
			return new object();
		}
	}
}
