// A stand-in for the language's compiler, which is not rebuilt here. It parses one expression of
// int, float and quoted string literals, names, + and * (* binding tighter) and parentheses, for
// the runtime's eval and compile; other syntax throws FormatException, as a syntax error.
using IronPython.Modules;
using IronPython.Objects;
using System;
using System.Collections;
using System.Globalization;

namespace IronPython.Compiler {
	/// <summary>Parsed code, run against its locals and globals.</summary>
	public delegate object Code(IDictionary locals, IDictionary globals);

	public class Parser {
		string s;
		int i;

		public static Code Parse(string s) {
			Parser p = new Parser { s = s };
			Code c = p.sum();
			if (p.next() != '\0') throw p.error();
			return c;
		}
		Exception error() => new FormatException("invalid syntax at " + i);
		/// <summary>The next character that is not white space, or \0 at the end.</summary>
		char next() {
			while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
			return i < s.Length ? s[i] : '\0';
		}
		Code sum() => binary('+', product, Ops.Add);
		Code product() => binary('*', atom, Ops.Multiply);
		Code binary(char op, Func<Code> operand, Func<object, object, object> apply) {
			Code a = operand();
			while (next() == op) {
				i++;
				Code l = a, r = operand();
				a = (x, g) => apply(l(x, g), r(x, g));
			}
			return a;
		}
		Code atom() {
			char c = next();
			int start = i;
			if (c == '(') {
				i++;
				Code e = sum();
				if (next() != ')') throw error();
				i++;
				return e;
			}
			if (c == '\'' || c == '"') {
				i = s.IndexOf(c, start + 1) + 1;
				if (i == 0) throw error();
				string text = s.Substring(start + 1, i - start - 2);
				return (x, g) => text;
			}
			while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '.')) i++;
			string t = s.Substring(start, i - start);
			if (t != "" && (char.IsLetter(t[0]) || t[0] == '_')) {
				if (t.Contains(".")) throw error();
				return (x, g) => lookup(t, x, g);
			}
			object v = int.TryParse(t, NumberStyles.None, CultureInfo.InvariantCulture, out int n) ? n : (object)double.Parse(t, NumberStyles.Float, CultureInfo.InvariantCulture);
			return (x, g) => v;
		}
		static object lookup(string name, IDictionary l, IDictionary g) {
			object v = l.Contains(name) ? l[name] : g.Contains(name) ? g[name] : typeof(__builtin__).GetField(name)?.GetValue(null);
			Ops.CheckInitialized(v);
			return v;
		}
	}
}
