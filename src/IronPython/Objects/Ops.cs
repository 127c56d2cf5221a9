using System;
using System.Reflection;

namespace IronPython.Objects {
	public static class Ops {
		/// <summary>
		/// Loads the assembly named ns and sets each global of m that names a public type of exactly
		/// that namespace to its type object.
		/// </summary>
		public static void ImportStar(module m, string ns) {
			Assembly a = Assembly.LoadWithPartialName(ns);
			foreach (FieldInfo g in m.GetType().GetFields(module.Globals)) {
				Type t = a.GetType(ns + "." + g.Name);
				if (t != null && t.IsPublic) g.SetValue(null, new DynamicType(t));
			}
		}
		public static void CheckInitialized(object o) {
			if (o == null) throw new InvalidOperationException("name is not defined");
		}
		public static object Call(object func, params object[] args) {
			return Call(func, args, new string[0]);
		}
		/// <summary>
		/// The last names.Length arguments are keywords, which set those properties of the result.
		/// </summary>
		public static object Call(object func, object[] args, string[] names) {
			object[] pos = new object[args.Length - names.Length];
			Array.Copy(args, pos, pos.Length);
			object r;
			if (func is DynamicType t) r = Activator.CreateInstance(t.type, pos);
			else if (func is Function2 f) r = f.target(pos[0], pos[1]);
			else {
				BoundMember m = (BoundMember)func;
				r = m.type.InvokeMember(m.name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static, null, m.target, pos);
			}
			for (int i = pos.Length; i < args.Length; i++) SetAttrStackHelper(args[i], r, names[i - pos.Length]);
			return r;
		}
		/// <summary>
		/// The member name of o: a type object's static members, a module's globals, else o's public
		/// instance members. o becomes null where the member is static.
		/// </summary>
		static MemberInfo Find(ref object o, string name) {
			DynamicType dt = o as DynamicType;
			Type t = dt != null ? dt.type : o.GetType();
			BindingFlags flags = o is module ? module.Globals : BindingFlags.Public | (dt != null ? BindingFlags.Static : BindingFlags.Instance);
			if (dt != null || o is module) o = null;
			MemberInfo[] ms = t.GetMember(name, flags);
			if (ms.Length == 0) throw new MissingMemberException(t.Name, name);
			return ms[0];
		}
		/// <summary>
		/// A method or event comes back bound to o; a module's unset global is missing.
		/// </summary>
		public static object GetAttr(object o, string name) {
			bool global = o is module;
			MemberInfo m = Find(ref o, name);
			object v = m is PropertyInfo p ? p.GetValue(o, null) : m is FieldInfo f ? f.GetValue(o) : new BoundMember(m.ReflectedType, o, name);
			if (global && v == null) throw new MissingMemberException(m.ReflectedType.Name, name);
			return v;
		}
		public static void SetAttrStackHelper(object value, object o, string name) {
			MemberInfo m = Find(ref o, name);
			if (m is PropertyInfo p) p.SetValue(o, value, null);
			else if (m is FieldInfo f) f.SetValue(o, value);
			// An event was joined in place by InPlaceAdd, so there is nothing left to set.
		}
		/// <summary>
		/// For an object's event and a function, attaches the function, called with (sender, args),
		/// as a handler of the event's own delegate type and returns the event; else Add.
		/// </summary>
		public static object InPlaceAdd(object a, object b) {
			BoundMember m = a as BoundMember;
			EventInfo e = m?.type.GetEvent(m.name);
			if (e == null) return Add(a, b);
			e.AddEventHandler(m.target, Delegate.CreateDelegate(e.EventHandlerType, b, typeof(Ops).GetMethod("Handle", BindingFlags.NonPublic | BindingFlags.Static)));
			return a;
		}
		static void Handle(object f, object sender, EventArgs args) {
			Call(f, sender, args);
		}
		public static object Add(object a, object b) {
			if (a is string s && b is string u) return s + u;
			return a is int i && b is int j ? (object)(i + j) : object2double(a) + object2double(b);
		}
		public static object Multiply(object a, object b) {
			return a is int i && b is int j ? (object)(i * j) : object2double(a) * object2double(b);
		}
		public static object int2object(int i) {
			return i;
		}
		/// <summary>Narrows any boxed number, truncating a fraction.</summary>
		public static int object2int(object o) {
			return (int)object2double(o);
		}
		public static double object2double(object o) {
			return Convert.ToDouble(o);
		}
		public static char object2char(object o) {
			if (o is char c) return c;
			if (o is string s && s.Length == 1) return s[0];
			throw new ArgumentException("expected a character");
		}
	}
}
