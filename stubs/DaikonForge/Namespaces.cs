// Stands in for DaikonForge Tween's sub-namespaces that Audio2D.cs imports without using a type from them.
namespace DaikonForge.Tween.Easing { static class Imported { } }
namespace DaikonForge.Tween.EventArgs { static class Imported { } }
