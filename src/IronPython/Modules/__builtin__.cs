/*
 * Implements the language's builtin functions as public static members over plain runtime values:
 * ints, doubles, strings, ArrayLists as lists and object arrays as tuples. Mixed int and float
 * inputs are widened through Ops.object2double and handled in double arithmetic. The sequence
 * builtins share iter, rows (which steps several enumerators together) and first (which throws on
 * an empty sequence). The attribute, globals and eval builtins go through Ops reflection and
 * module.current, so globals(), dir() and eval with no dictionaries read the module constructed
 * most recently.
 */
using IronPython.Compiler;
using IronPython.Objects;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace IronPython.Modules {
	/// <summary>
	/// The language's builtins over the runtime's values: None is null, lists are ArrayLists and
	/// tuples object arrays.
	/// </summary>
	public class __builtin__ {
		public static object True = true;
		public static object False = false;
		/// <summary>
		/// ObjectIDGenerator keeps a reference to each object it numbers, so id() gives the same
		/// object the same number on every call.
		/// </summary>
		static ObjectIDGenerator ids = new ObjectIDGenerator();
		/// <summary>
		/// A private sentinel no caller can pass, so hasattr can tell a failed lookup from any real
		/// value.
		/// </summary>
		static object missing = new object();

		public static string oct(object a) {
			int i = Ops.object2int(a);
			// 8 gives "0" + "10" = "010" and -8 gives "-010"; zero is handled apart so it is not
			// "00". Abs works on long, so int.MinValue does not overflow.
			return i == 0 ? "0" : (i < 0 ? "-0" : "0") + Convert.ToString(Math.Abs((long)i), 8);
		}
		public static string hex(object a) {
			int i = Ops.object2int(a);
			// 255 gives "0xff"; zero needs no special case, since it gives "0x0".
			return (i < 0 ? "-0x" : "0x") + Convert.ToString(Math.Abs((long)i), 16);
		}
		public static string chr(int i) => character(i, 0xFF);
		public static string unichr(int i) => character(i, 0xFFFF);
		static string character(int i, int max) {
			// chr allows 0..255 and unichr 0..65535; the message shows max + 1, e.g. range(256).
			if (i < 0 || i > max) throw new ArgumentOutOfRangeException("i", "not in range(" + (max + 1) + ")");
			return ((char)i).ToString();
		}
		public static int ord(char c) => c;
		/// <summary>
		/// An int stays an int; anything else is widened, so abs(-2.5) is 2.5.
		/// </summary>
		public static object abs(object a) => a is int i ? (object)Math.Abs(i) : Math.Abs(Ops.object2double(a));
		/// <summary>Halves round away from zero.</summary>
		public static double round(double x) => round(x, 0);
		public static double round(double x, int digits) {
			double scale = Math.Pow(10, digits);
			// Scaling makes the wanted digit the units digit: round(1.25, 1) rounds 12.5 to 13 and
			// divides back to 1.3, and round(-2.5) gives -3.
			return Math.Round(x * scale, MidpointRounding.AwayFromZero) / scale;
		}
		public static object pow(object a, object b) {
			// Integer arithmetic is used only for two ints with a non-negative exponent; pow(2,
			// -1) goes through Math.Pow and gives 0.5.
			if (!(a is int x && b is int e && e >= 0)) return Math.Pow(Ops.object2double(a), Ops.object2double(b));
			int r = 1;
			// Square-and-multiply reads e from its low bit while squaring x: 2**10 (binary 1010)
			// multiplies r by 2**2 and 2**8, giving 1024.
			for (; e > 0; e >>= 1, x *= x) if ((e & 1) != 0) r *= x;
			return r;
		}
		public static object pow(object a, object b, object m) {
			// The base is reduced into 0..n-1 even when negative, and r starts at 1 % n, so a
			// modulus of 1 gives 0. pow(-3, 3, 5): x = 2, and 2**3 = 8 leaves 3.
			long n = Ops.object2int(m), x = (Ops.object2int(a) % n + n) % n, r = 1 % n;
			for (long e = Ops.object2int(b); e > 0; e >>= 1, x = x * x % n) if ((e & 1) != 0) r = r * x % n;
			return (int)r;
		}
		/// <summary>The floor quotient and the remainder, which takes the divisor's sign.</summary>
		public static object[] divmod(object a, object b) {
			if (a is int x && b is int y) {
				int q = x / y, r = x % y;
				// C# division truncates toward zero, so when the remainder's sign differs from the
				// divisor's, the quotient steps down and the remainder shifts by y: (-7, 2) goes
				// from (-3, -1) to (-4, 1).
				if (r != 0 && r < 0 != y < 0) { q--; r += y; }
				return new object[] { q, r };
			}
			// 7.5 / -2 = -3.75 floors to -4, leaving 7.5 - 8 = -0.5.
			double dx = Ops.object2double(a), dy = Ops.object2double(b), dq = Math.Floor(dx / dy);
			return new object[] { dq, dx - dq * dy };
		}
		public static int cmp(object a, object b) {
			if (a is string s && b is string u) return Math.Sign(string.CompareOrdinal(s, u));
			// Two convertibles, such as an int and a double, compare as doubles, so cmp(2, 1.5) is
			// 1.
			if (a is IConvertible && b is IConvertible) return Ops.object2double(a).CompareTo(Ops.object2double(b));
			return Math.Sign(Comparer.Default.Compare(a, b));
		}

		public static ArrayList range(int stop) => range(0, stop, 1);
		public static ArrayList range(int start, int stop) => range(start, stop, 1);
		public static ArrayList range(int start, int stop, int step) {
			if (step == 0) throw new ArgumentException("range() step must not be zero");
			ArrayList r = new ArrayList();
			// The loop test follows the step's sign: range(5, 0, -2) gives 5, 3, 1. A start
			// already past stop gives an empty list.
			for (int i = start; step > 0 ? i < stop : i > stop; i += step) r.Add(i);
			return r;
		}
		public static int len(object o) {
			if (o is string s) return s.Length;
			if (o is ICollection c) return c.Count;
			throw new ArgumentException("object has no len()");
		}
		public static IEnumerator iter(object o) => ((IEnumerable)o).GetEnumerator();
		public static ArrayList map(object f, object seq) => map(new object[] { f, seq });
		/// <summary>
		/// a holds the function, then the sequences, which are padded with None to the longest; a
		/// None function gives the items, or tuples of them.
		/// </summary>
		public static ArrayList map(object[] a) {
			ArrayList r = new ArrayList();
			// a[0] is the function. Without one, a single sequence yields its items and several
			// yield object[] rows.
			foreach (object[] row in rows(a.Skip(1).ToArray(), true))
				r.Add(a[0] != null ? Ops.Call(a[0], row) : row.Length == 1 ? row[0] : row);
			return r;
		}
		public static ArrayList zip(object[] seqs) => rows(seqs, false);
		public static ArrayList zip2(object a, object b) => rows(new object[] { a, b }, false);
		/// <summary>Tuples of the sequences' items, to the shortest or, padded, to the longest.</summary>
		static ArrayList rows(object[] seqs, bool pad) {
			IEnumerator[] its = seqs.Select(iter).ToArray();
			ArrayList r = new ArrayList();
			for (;;) {
				object[] row = new object[its.Length];
				int live = 0;
				// Every enumerator is stepped on each pass, including exhausted ones, which leave
				// null in their slot.
				for (int i = 0; i < its.Length; i++) if (its[i].MoveNext()) { row[i] = its[i].Current; live++; }
				// Without padding, the first exhausted sequence ends the result, so zipping
				// lengths 3 and 2 gives two rows. With padding, rows continue until all are
				// exhausted.
				if (live == 0 || live < its.Length && !pad) return r;
				r.Add(row);
			}
		}
		/// <summary>A None function keeps the true items.</summary>
		public static ArrayList filter(object f, object seq) {
			ArrayList r = new ArrayList();
			foreach (object x in (IEnumerable)seq) {
				object t = f == null ? x : Ops.Call(f, x);
				// Null, an empty collection, false, 0, 0.0 and "" count as false; every other
				// result keeps x.
				if (t != null && !(t is ICollection c ? c.Count == 0 : t.Equals(false) || t.Equals(0) || t.Equals(0.0) || t.Equals(""))) r.Add(x);
			}
			return r;
		}
		public static object reduce(object f, object seq) {
			IEnumerator e = first(seq, "reduce");
			// The first item seeds the accumulator, so fold starts from the second item.
			return fold(f, e, e.Current);
		}
		public static object reduce(object f, object seq, object start) => fold(f, iter(seq), start);
		static object fold(object f, IEnumerator e, object acc) {
			while (e.MoveNext()) acc = Ops.Call(f, acc, e.Current);
			return acc;
		}
		/// <summary>An enumerator standing on the first item; an empty sequence throws.</summary>
		static IEnumerator first(object seq, string name) {
			IEnumerator e = iter(seq);
			if (!e.MoveNext()) throw new ArgumentException(name + "() of an empty sequence");
			return e;
		}
		public static object sum(object seq) => sum(seq, 0);
		public static object sum(object seq, object start) {
			foreach (object x in (IEnumerable)seq) start = Ops.Add(start, x);
			return start;
		}
		public static object min(object seq) {
			IEnumerator e = first(seq, "min");
			object m = e.Current;
			while (e.MoveNext()) m = min(m, e.Current);
			return m;
		}
		/// <summary>
		/// b replaces a only when strictly smaller, so ties keep the earlier item.
		/// </summary>
		public static object min(object a, object b) => cmp(b, a) < 0 ? b : a;
		public static object Min(object[] a) => min((object)a);

		public static object getattr(object o, string name) => Ops.GetAttr(o, name);
		public static object getattr(object o, string name, object @default) {
			try {
				return Ops.GetAttr(o, name);
			} catch (MissingMemberException) {
				return @default;
			}
		}
		public static void setattr(object o, string name, object value) => Ops.SetAttrStackHelper(value, o, name);
		public static bool hasattr(object o, string name) => getattr(o, name, missing) != missing;
		/// <summary>Unsets a module's global; other objects cannot lose members.</summary>
		public static void delattr(object o, string name) {
			if (!(o is module)) throw new ArgumentException("only a module's attributes can be deleted");
			// Nulling a global marks it unset: GetAttr then throws and globals() leaves it out.
			Ops.SetAttrStackHelper(null, o, name);
		}
		public static ArrayList dir() => sorted(globals().Keys.Cast<string>());
		public static ArrayList dir(object o) => sorted(o.GetType().GetMembers().Where(m => !(m is ConstructorInfo)).Select(m => m.Name));
		/// <summary>
		/// Ordinal order puts "Button" before "Color", and upper case before lower case.
		/// </summary>
		static ArrayList sorted(System.Collections.Generic.IEnumerable<string> names) => new ArrayList(names.Distinct().OrderBy(n => n, StringComparer.Ordinal).ToArray());

		public static bool isinstance(object o, object t) => ((DynamicType)t).type.IsInstanceOfType(o);
		public static bool issubclass(DynamicType a, object b) => ((DynamicType)b).type.IsAssignableFrom(a.type);
		public static int id(object o) => (int)ids.GetId(o, out bool firstTime);
		public static int hash(object o) => o.GetHashCode();
		public static string intern(string s) => string.Intern(s);
		public static string repr(object o) {
			if (o == null) return "None";
			if (o is bool b) return b ? "True" : "False";
			if (o is string) return "'" + o + "'";
			if (o is ArrayList) return "[" + items((IEnumerable)o) + "]";
			// A one-item tuple gets a trailing comma, as in (1,).
			return o is object[] t ? "(" + items(t) + (t.Length == 1 ? ",)" : ")") : o.ToString();
		}
		static string items(IEnumerable e) => string.Join(", ", e.Cast<object>().Select(repr));
		public static object apply(object f, object args) => Ops.Call(f, args is ArrayList l ? l.ToArray() : (object[])args);

		public static object open(string name, string mode) {
			switch (mode) {
				case "r": return File.OpenText(name);
				case "w": return File.CreateText(name);
				case "a": return File.AppendText(name);
			}
			throw new ArgumentException("mode must be 'r', 'w' or 'a'");
		}
		public static void help(object o) {
			Console.WriteLine(o.GetType().Name);
			Console.WriteLine(string.Join(" ", dir(o).ToArray()));
		}

		/// <summary>The set globals of the module created last, name to value; none before one is.</summary>
		public static IDictionary globals() {
			Hashtable g = new Hashtable();
			foreach (FieldInfo f in module.current?.GetType().GetFields(module.Globals) ?? new FieldInfo[0]) {
				object v = f.GetValue(null);
				if (v != null) g[f.Name] = v;
			}
			return g;
		}
		public static object eval(string s) => eval(s, null, null);
		public static object eval(string s, IDictionary g) => eval(s, g, g);
		/// <summary>Names resolve in l, then g, then this module's fields; a None g is globals().</summary>
		public static object eval(string s, IDictionary g, IDictionary l) {
			// With no locals given, the globals serve as both dictionaries.
			g = g ?? globals();
			return Parser.Parse(s)(l ?? g, g);
		}
		/// <summary>Parses s without evaluating it; mode is "eval", "exec" or "single".</summary>
		public static object compile(string s, string filename, string mode) {
			// Each valid mode returns the same unrun Code delegate.
			if (mode != "eval" && mode != "exec" && mode != "single") throw new ArgumentException("compile() mode must be 'exec', 'eval' or 'single'");
			return Parser.Parse(s);
		}
	}
}
