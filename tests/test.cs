/*
 * Runs the builtins and runtime helpers against expected results, counting passes and failures
 * rather than stopping at the first. Most groups gather several results into an object[] and
 * compare its repr with one expected string, so a mismatch reports the whole tuple. Dialog
 * schedules its form checks on a timer that fires while __main__.Main runs. Main runs every group,
 * counts any escaped exception as a failure, and returns 1 if anything failed.
 */
using IronPython.Compiler;
using IronPython.Objects;
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using B = ReflectOpt.IronPython.Modules.__builtin__;
using O = ReflectOpt.System.Object;

/// <summary>The project's tests: `make test` runs them under xvfb-run.</summary>
static class Test {
	static int passed, failed;
	/// <summary>
	/// Wraps Ops.Add so map, reduce and apply can call it through Ops.Call.
	/// </summary>
	static Function2 add = new Function2(null, "add", Ops.Add, new[] { "a", "b" }, new object[0]);

	static void check(string what, bool ok) {
		if (ok) passed++;
		else { failed++; Console.WriteLine("FAIL: " + what); }
	}
	/// <summary>Checks the repr of value, a tuple of results where several are checked at once.</summary>
	static void eq(string what, object value, string expected) {
		string r = (string)B.repr(value);
		check(what + " gave " + r, r == expected);
	}
	static void throws<E>(string what, Action a) where E : Exception {
		try {
			a();
			check(what + " did not throw", false);
		} catch (Exception e) {
			// The message names the type thrown, and only the expected type passes.
			check(what + " threw " + e.GetType().Name, e is E);
		}
	}
	static ArrayList list(params object[] items) => new ArrayList(items);

	static void Dialog() {
		throws<InvalidOperationException>("OnPush before the module ran", () => __main__.OnPush(null, null));
		// A Windows Forms timer ticks only while this thread pumps messages, so the checks run
		// from inside __main__.Main below.
		Timer timer = new Timer { Interval = 200 };
		timer.Tick += (s, e) => {
			// Stopping first keeps the checks from running again on a later tick.
			timer.Stop();
			Form f = (Form)__main__.f;
			try {
				((Button)__main__.b1).PerformClick();
				((Button)__main__.b1).PerformClick();
				check("form", f.Text == "Windows fun with IronPython" && f.FormBorderStyle == FormBorderStyle.FixedDialog && f.StartPosition == FormStartPosition.CenterScreen && f.HelpButton && !f.MinimizeBox && !f.MaximizeBox);
				check("two labels", f.Controls.Count == 3);
				for (int i = 1; i < f.Controls.Count; i++) {
					Label l = (Label)f.Controls[i];
					// Each label sits 25 pixels below the previous one: y is 75 for the first and
					// 100 for the second.
					check("label " + i, l.Text == "IronPython Is Alive!" && l.ForeColor == Color.Red && l.Location == new Point(30, 50 + 25 * i));
				}
				throws<MissingMemberException>("missing attribute", () => Ops.GetAttr(f, "Nope"));
			} catch (Exception x) {
				check("dialog: " + x, false);
			} finally {
				// This runs even when a check throws, so the form is always closed.
				f.Close();
			}
		};
		timer.Start();
		__main__.Main();
		check("Main returned", true);
	}
	static void Objects() {
		object a = new object();
		check("ReferenceEquals", (bool)O.ReferenceEquals(a, a) && !(bool)O.ReferenceEquals(a, new object()));
		check("ToString, GetType", (string)O.ToString(42) == "42" && (Type)O.GetType("s") == typeof(string));
		throws<NullReferenceException>("null receiver", () => O.ToString(null));
	}
	static void Numbers() {
		// Traced: oct(8) '010', round(-2.5) -3, pow(-3, 3, 5) 3 and divmod(-7, 2) (-4, 1).
		eq("numbers", new[] { B.oct(8), B.oct(0), B.hex(255), B.hex(-1), B.chr(65), B.ord("A"), B.abs(-3), B.abs(-2.5), B.round(-2.5), B.round(1.25, 1), B.pow(2, 10), B.pow(2, -1), B.pow(-3, 3, 5), B.divmod(-7, 2), B.divmod(7.5, -2), B.cmp("a", "b"), B.cmp(2, 1.5) },
			"('010', '0', '0xff', '-0x1', 'A', 65, 3, 2.5, -3, 1.3, 1024, 0.5, 3, (-4, 1), (-4, -0.5), -1, 1)");
		check("unichr, int pow", (string)B.unichr(0x3C0) == "\u03C0" && B.pow(3, 2) is int);
		throws<ArgumentOutOfRangeException>("chr(256)", () => B.chr(256));
		throws<ArgumentException>("ord('ab')", () => B.ord("ab"));
	}
	static void Sequences() {
		// GetAttr on a type object finds a public static member and returns it bound, so map can
		// call it.
		object repr = Ops.GetAttr(new DynamicType(typeof(B)), "repr");
		eq("sequences", new object[] { B.range(3), B.range(1, 3), B.range(5, 0, -2), B.len("abc"), B.len(list(1)), B.map(repr, list(1, "a")), B.map(new object[] { null, list(1, 2), list(3) }), B.map(new object[] { add, list(1, 2), list(3, 4) }), B.filter(null, list(0, 1, "", "a", 0.0, null, list(), false, true)), B.reduce(add, list(1, 2, 3)), B.reduce(add, list(), 5), B.zip(new object[] { list(1, 2, 3), list(4, 5) }), B.zip2(list(1), list(2)), B.sum(list(1, 2)), B.sum(list(0.5), 1), B.min(list(3, 1, 2)), B.min("b", "a"), B.Min(new object[] { 2, 1.5 }) },
			"([0, 1, 2], [1, 2], [5, 3, 1], 3, 1, ['1', ''a''], [(1, 3), (2, None)], [4, 6], [1, 'a', True], 6, 5, [(1, 4), (2, 5)], [(1, 2)], 3, 1.5, 1, 'a', 1.5)");
		check("iter", ((IEnumerator)B.iter(list(1))).MoveNext());
		throws<ArgumentException>("zero range step", () => B.range(1, 2, 0));
		throws<ArgumentException>("len(5)", () => B.len(5));
		throws<ArgumentException>("min([])", () => B.min(list()));
		throws<ArgumentException>("Min()", () => B.Min(new object[0]));
		throws<ArgumentException>("reduce of []", () => B.reduce(add, list()));
	}
	static void Attributes() {
		__main__ m = new __main__();
		Form f = new Form();
		B.setattr(f, "Text", "t");
		// Deleting nulls the global, so hasattr reports False and eval of that name throws.
		B.delattr(m, "push");
		eq("attributes", new[] { B.getattr(m, "Offset"), B.getattr(f, "Text"), B.getattr(m, "Nope", 7), B.hasattr(f, "Controls"), B.hasattr(m, "push") }, "(30, 't', 7, True, False)");
		ArrayList names = (ArrayList)B.dir();
		check("dir()", names.Contains("Offset") && !names.Contains("push") && names.IndexOf("Button") < names.IndexOf("Color"));
		check("dir(o)", ((ArrayList)B.dir(f)).Contains("ShowDialog"));
		throws<InvalidOperationException>("deleted global", () => B.eval("push"));
		throws<MissingMemberException>("getattr of a missing name", () => B.getattr(m, "Nope"));
		throws<ArgumentException>("delattr of a form's member", () => B.delattr(f, "Text"));
	}
	static void Types() {
		DynamicType control = new DynamicType(typeof(Control)), form = new DynamicType(typeof(Form));
		object a = new object();
		eq("types", new[] { B.isinstance(new Form(), control), B.issubclass(form, control), B.id(a).Equals(B.id(a)), B.id(a).Equals(B.id(new object())) }, "(True, True, True, False)");
		// Two separately built "qq" strings intern to one reference.
		check("hash, intern", B.hash("x").Equals("x".GetHashCode()) && ReferenceEquals(B.intern(new string('q', 2)), B.intern("qq")));
		eq("repr", new object[] { null, true, "a", list(1, "a"), new object[] { 1 } }, "(None, True, 'a', [1, 'a'], (1,))");
		eq("apply", new[] { B.apply(add, list(1, 2)), B.apply(add, new object[] { "a", "b" }) }, "(3, 'ab')");
	}
	static void Files() {
		string path = Path.GetTempFileName();
		// Writing "old" and then reopening with "w" shows that "w" truncates, leaving "ab" after
		// the append.
		using (TextWriter w = (TextWriter)B.open(path, "w")) w.Write("old");
		using (TextWriter w = (TextWriter)B.open(path, "w")) w.Write("a");
		using (TextWriter w = (TextWriter)B.open(path, "a")) w.Write("b");
		using (TextReader r = (TextReader)B.open(path, "r")) check("open", r.ReadToEnd() == "ab");
		throws<ArgumentException>("open mode", () => B.open(path, "x"));
		File.Delete(path);
		TextWriter console = Console.Out, help = new StringWriter();
		// Output is captured while help writes and restored before the check.
		Console.SetOut(help);
		B.help(list());
		Console.SetOut(console);
		// ArrayList's public member names in ordinal order start with Adapter, Add and AddRange.
		check("help", help.ToString().StartsWith("ArrayList") && help.ToString().Contains("Adapter Add AddRange"));
	}
	static void Code() {
		new __main__();
		Hashtable g = new Hashtable { { "x", 1 } }, l = new Hashtable { { "x", 2.5 } };
		// Locals win over globals, so x + 1 with l is 2.5 + 1 = 3.5. True is found in neither
		// dictionary and falls back to __builtin__'s fields.
		eq("eval", new[] { B.eval("1 + 2 * 3"), B.eval(" (1 + 2) * 3 "), B.eval("'a' + \"b\""), B.eval("x * 2", g), B.eval("x + 1", g, l), B.eval("True"), B.eval("Offset * 2") }, "(7, 9, 'ab', 2, 3.5, True, 60)");
		// compile returns the delegate unrun; calling it with g as both dictionaries gives 1 * 2.
		check("compile", ((Code)B.compile("x * 2", "<string>", "exec"))(g, g).Equals(2));
		throws<ArgumentException>("compile mode", () => B.compile("1", "<string>", "run"));
		throws<FormatException>("eval('1 +')", () => B.eval("1 +"));
		throws<FormatException>("eval('a.b')", () => B.eval("a.b"));
		throws<InvalidOperationException>("unknown name", () => B.eval("nope"));
	}

	[STAThread]
	static int Main() {
		// A group that throws is counted as a failure, and the remaining groups still run.
		foreach (Action t in new Action[] { Dialog, Objects, Numbers, Sequences, Attributes, Types, Files, Code })
			try {
				t();
			} catch (Exception e) {
				check(t.Method.Name + ": " + e, false);
			}
		Console.WriteLine(passed + " passed, " + failed + " failed");
		return failed == 0 ? 0 : 1;
	}
}
