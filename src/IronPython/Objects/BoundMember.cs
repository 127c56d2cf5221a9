using System;

namespace IronPython.Objects {
	/// <summary>A method or event got from an object or a type object, bound to it.</summary>
	public class BoundMember {
		public readonly Type type;
		public readonly object target;
		public readonly string name;

		public BoundMember(Type type, object target, string name) {
			this.type = type;
			this.target = target;
			this.name = name;
		}
	}
}
