// Test-only stand-in for System.Windows.Visibility (PresentationCore), so the library's models load under Mono.
namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Hidden,
        Collapsed
    }
}
