namespace IronPython.Modules {
	/// <summary>
	/// The language's builtins over the runtime's values: None is null, lists are ArrayLists and
	/// tuples object arrays.
	/// </summary>
	public class __builtin__ {
		public static object True = true;
		public static object False = false;
	}
}
