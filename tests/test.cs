using IronPython.Objects;
using System;
using System.Drawing;
using System.Windows.Forms;
using O = ReflectOpt.System.Object;

/// <summary>The project's tests: `make test` runs them under xvfb-run.</summary>
static class Test {
	static int passed, failed;

	static void check(string what, bool ok) {
		if (ok) passed++;
		else { failed++; Console.WriteLine("FAIL: " + what); }
	}
	static void throws<E>(string what, Action a) where E : Exception {
		try {
			a();
			check(what + " did not throw", false);
		} catch (Exception e) {
			check(what + " threw " + e.GetType().Name, e is E);
		}
	}

	static void Dialog() {
		throws<InvalidOperationException>("OnPush before the module ran", () => __main__.OnPush(null, null));
		Timer timer = new Timer { Interval = 200 };
		timer.Tick += (s, e) => {
			timer.Stop();
			Form f = (Form)__main__.f;
			try {
				((Button)__main__.b1).PerformClick();
				((Button)__main__.b1).PerformClick();
				check("form", f.Text == "Windows fun with IronPython" && f.FormBorderStyle == FormBorderStyle.FixedDialog && f.StartPosition == FormStartPosition.CenterScreen && f.HelpButton && !f.MinimizeBox && !f.MaximizeBox);
				check("two labels", f.Controls.Count == 3);
				for (int i = 1; i < f.Controls.Count; i++) {
					Label l = (Label)f.Controls[i];
					check("label " + i, l.Text == "IronPython Is Alive!" && l.ForeColor == Color.Red && l.Location == new Point(30, 50 + 25 * i));
				}
				throws<MissingMemberException>("missing attribute", () => Ops.GetAttr(f, "Nope"));
			} catch (Exception x) {
				check("dialog: " + x, false);
			} finally {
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

	[STAThread]
	static int Main() {
		foreach (Action t in new Action[] { Dialog, Objects })
			try {
				t();
			} catch (Exception e) {
				check(t.Method.Name + ": " + e, false);
			}
		Console.WriteLine(passed + " passed, " + failed + " failed");
		return failed == 0 ? 0 : 1;
	}
}
