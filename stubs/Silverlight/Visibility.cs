// Stand-in for Silverlight's System.Windows.Visibility.
namespace System.Windows {
    public enum Visibility {
        Visible,
        Collapsed
    }
}
