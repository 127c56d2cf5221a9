/*
 * Holds a compiled two-argument delegate, which Ops.Call invokes with the first two positional
 * arguments.
 */
namespace IronPython.Objects {
	public delegate object CallTarget2(object arg0, object arg1);

	/// <summary>A compiled function of two arguments.</summary>
	public class Function2 {
		internal readonly CallTarget2 target;

		public Function2(module module, string name, CallTarget2 target, string[] argNames, object[] defaults) {
			this.target = target;
		}
	}
}
