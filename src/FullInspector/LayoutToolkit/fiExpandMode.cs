/*
 * A two-member layout mode enum: Expand or Fixed.
 */
namespace FullInspector.LayoutToolkit {
    public enum fiExpandMode {
        Expand,
        Fixed
    }

}
