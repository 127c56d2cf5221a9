/*
 * Exposes the built-in module functions as static methods that take and return plain object, so a
 * caller can invoke any of them without knowing its typed signature. Most methods forward their
 * arguments to the same-named function on global::IronPython.Modules.__builtin__. Before the call,
 * arguments are narrowed with casts or Ops conversions wherever the target wants string, int,
 * double, char, DynamicType or IDictionary. Int results are boxed back through Ops.int2object, and
 * functions with no result return null. GetType, Equals, GetHashCode and ToString instead call
 * System.Object members on the argument itself, and no state is kept between calls.
 */
using IronPython.Objects;
using System;
using System.Collections;

namespace ReflectOpt.IronPython.Modules {
	public class __builtin__ {
		/// <summary>
		/// Calls the CLR GetType on the argument rather than a module function, so a null argument
		/// throws NullReferenceException.
		/// </summary>
		public static object GetType(object a) {
			return a.GetType();
		}
		public static object oct(object a) {
			// global:: is required because inside namespace ReflectOpt.IronPython.Modules the bare
			// name IronPython would resolve to ReflectOpt.IronPython instead of the runtime's
			// namespace.
			return global::IronPython.Modules.__builtin__.oct(a);
		}
		public static object compile(object a, object b, object c) {
			// Each cast accepts a string or null; any other value throws InvalidCastException
			// before the module function runs.
			return global::IronPython.Modules.__builtin__.compile((string)a, (string)b, (string)c);
		}
		public static object globals() {
			return global::IronPython.Modules.__builtin__.globals();
		}
		public static object issubclass(object a, object b) {
			// Only the first argument is cast to DynamicType; the second is passed through
			// unchanged.
			return global::IronPython.Modules.__builtin__.issubclass((DynamicType)a, b);
		}
		public static object map(object a, object b) {
			return global::IronPython.Modules.__builtin__.map(a, b);
		}
		/// <summary>
		/// The array is forwarded whole as a single argument, so the number of arguments picks
		/// between this overload and the two-argument one.
		/// </summary>
		public static object map(object[] a) {
			return global::IronPython.Modules.__builtin__.map(a);
		}
		public static object eval(object a) {
			return global::IronPython.Modules.__builtin__.eval((string)a);
		}
		public static object eval(object a, object b) {
			// The second and third eval arguments must be IDictionary instances or null, otherwise
			// the cast throws.
			return global::IronPython.Modules.__builtin__.eval((string)a, (IDictionary)b);
		}
		public static object eval(object a, object b, object c) {
			return global::IronPython.Modules.__builtin__.eval((string)a, (IDictionary)b, (IDictionary)c);
		}
		public static object help(object a) {
			// help has no result, so null is returned to keep the object-returning shape, as
			// setattr and delattr also do.
			global::IronPython.Modules.__builtin__.help(a);
			return null;
		}
		public static object iter(object a) {
			return global::IronPython.Modules.__builtin__.iter(a);
		}
		public static object min(object a) {
			return global::IronPython.Modules.__builtin__.min(a);
		}
		public static object min(object a, object b) {
			return global::IronPython.Modules.__builtin__.min(a, b);
		}
		public static object pow(object a, object b) {
			return global::IronPython.Modules.__builtin__.pow(a, b);
		}
		public static object pow(object a, object b, object c) {
			return global::IronPython.Modules.__builtin__.pow(a, b, c);
		}
		public static object setattr(object a, object b, object c) {
			global::IronPython.Modules.__builtin__.setattr(a, (string)b, c);
			return null;
		}
		public static object chr(object a) {
			// The argument is converted to int through Ops.object2int before the call, as in
			// unichr and range.
			return global::IronPython.Modules.__builtin__.chr(Ops.object2int(a));
		}
		public static object id(object a) {
			// The int returned by id is boxed back through Ops.int2object, as are the results of
			// hash, len, ord and cmp.
			return Ops.int2object(global::IronPython.Modules.__builtin__.id(a));
		}
		public static object delattr(object a, object b) {
			global::IronPython.Modules.__builtin__.delattr(a, (string)b);
			return null;
		}
		public static object Equals(object a, object b) {
			// Returns the boxed bool from the argument's own Equals, so a null first argument
			// throws.
			return a.Equals(b);
		}
		public static object sum(object a) {
			return global::IronPython.Modules.__builtin__.sum(a);
		}
		public static object sum(object a, object b) {
			return global::IronPython.Modules.__builtin__.sum(a, b);
		}
		public static object zip(object[] a) {
			return global::IronPython.Modules.__builtin__.zip(a);
		}
		public static object unichr(object a) {
			return global::IronPython.Modules.__builtin__.unichr(Ops.object2int(a));
		}
		public static object repr(object a) {
			return global::IronPython.Modules.__builtin__.repr(a);
		}
		public static object abs(object a) {
			return global::IronPython.Modules.__builtin__.abs(a);
		}
		public static object GetHashCode(object a) {
			return Ops.int2object(a.GetHashCode());
		}
		public static object zip2(object a, object b) {
			// zip2 takes exactly two sequences directly, while zip takes them packed in an array.
			return global::IronPython.Modules.__builtin__.zip2(a, b);
		}
		public static object hex(object a) {
			return global::IronPython.Modules.__builtin__.hex(a);
		}
		public static object hasattr(object a, object b) {
			return global::IronPython.Modules.__builtin__.hasattr(a, (string)b);
		}
		public static object hash(object a) {
			return Ops.int2object(global::IronPython.Modules.__builtin__.hash(a));
		}
		public static object intern(object a) {
			return global::IronPython.Modules.__builtin__.intern((string)a);
		}
		public static object len(object a) {
			return Ops.int2object(global::IronPython.Modules.__builtin__.len(a));
		}
		public static object isinstance(object a, object b) {
			return global::IronPython.Modules.__builtin__.isinstance(a, b);
		}
		public static object divmod(object a, object b) {
			return global::IronPython.Modules.__builtin__.divmod(a, b);
		}
		public static object filter(object a, object b) {
			return global::IronPython.Modules.__builtin__.filter(a, b);
		}
		public static object reduce(object a, object b) {
			return global::IronPython.Modules.__builtin__.reduce(a, b);
		}
		public static object reduce(object a, object b, object c) {
			return global::IronPython.Modules.__builtin__.reduce(a, b, c);
		}
		public static object getattr(object a, object b) {
			return global::IronPython.Modules.__builtin__.getattr(a, (string)b);
		}
		public static object getattr(object a, object b, object c) {
			return global::IronPython.Modules.__builtin__.getattr(a, (string)b, c);
		}
		public static object apply(object a, object b) {
			return global::IronPython.Modules.__builtin__.apply(a, b);
		}
		public static object ord(object a) {
			// The argument goes through Ops.object2char, and the resulting int is boxed on the way
			// out.
			return Ops.int2object(global::IronPython.Modules.__builtin__.ord(Ops.object2char(a)));
		}
		public static object range(object a) {
			// For example, range(1, 5) reaches the two-argument overload below, where each object
			// is converted to int before the int-typed range is called.
			return global::IronPython.Modules.__builtin__.range(Ops.object2int(a));
		}
		public static object range(object a, object b) {
			return global::IronPython.Modules.__builtin__.range(Ops.object2int(a), Ops.object2int(b));
		}
		public static object range(object a, object b, object c) {
			return global::IronPython.Modules.__builtin__.range(Ops.object2int(a), Ops.object2int(b), Ops.object2int(c));
		}
		public static object ToString(object a) {
			return a.ToString();
		}
		public static object dir() {
			return global::IronPython.Modules.__builtin__.dir();
		}
		public static object dir(object a) {
			return global::IronPython.Modules.__builtin__.dir(a);
		}
		public static object open(object a, object b) {
			return global::IronPython.Modules.__builtin__.open((string)a, (string)b);
		}
		public static object Min(object[] a) {
			// Min receives the whole array, which is separate from the one- and two-argument min
			// overloads.
			return global::IronPython.Modules.__builtin__.Min(a);
		}
		public static object round(object a) {
			// The value is converted to double; the two-argument overload also converts the digit
			// count to int.
			return global::IronPython.Modules.__builtin__.round(Ops.object2double(a));
		}
		public static object round(object a, object b) {
			return global::IronPython.Modules.__builtin__.round(Ops.object2double(a), Ops.object2int(b));
		}
		public static object cmp(object a, object b) {
			return Ops.int2object(global::IronPython.Modules.__builtin__.cmp(a, b));
		}
		public static object MakeNew() {
			// Returns a new instance of the module class itself, not of this wrapper.
			return new global::IronPython.Modules.__builtin__();
		}
	}
}
