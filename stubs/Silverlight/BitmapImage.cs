// Stand-in for Silverlight's System.Windows.Media.Imaging.BitmapImage: reads the stream through
// and decodes nothing, as there is no renderer here.
using System.IO;

namespace System.Windows.Media.Imaging {
    public class BitmapImage : ImageSource {
        public void SetSource(Stream streamSource) {
            streamSource.CopyTo(Stream.Null);
        }
    }
}
