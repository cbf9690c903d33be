/*
 * Declares an enum with five members that is internal, visible only within its own assembly.
 */
namespace LitJson {
	internal enum Condition {
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
