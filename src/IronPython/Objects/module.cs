using IronPython.Modules;
using System.Reflection;

namespace IronPython.Objects {
	/// <summary>
	/// Base of a compiled module, whose globals are its type's static fields. On creation, each
	/// global still null that names a public static field of __builtin__ takes that field's value.
	/// </summary>
	public abstract class module {
		internal const BindingFlags Globals = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly;
		/// <summary>The module created last, whose globals globals() and dir() read.</summary>
		internal static module current;

		protected module() {
			current = this;
			foreach (FieldInfo g in GetType().GetFields(Globals)) {
				FieldInfo b = typeof(__builtin__).GetField(g.Name);
				if (g.GetValue(null) == null && b != null) g.SetValue(null, b.GetValue(null));
			}
		}
		public abstract void init();
	}
}
