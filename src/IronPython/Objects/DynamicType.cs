using System;

namespace IronPython.Objects {
	/// <summary>The type object of a .NET type.</summary>
	public class DynamicType {
		public readonly Type type;

		public DynamicType(Type type) {
			this.type = type;
		}
	}
}
