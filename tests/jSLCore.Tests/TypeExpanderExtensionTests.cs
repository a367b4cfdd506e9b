/*
 * Tests the jSLCore extension methods with xUnit facts. They probe, read and write dotted property
 * paths on a three-level Node tree, and convert values by target type: bool to Visibility, strings
 * to enums and nullables, a TypeConverter-attributed class, and bytes to ImageSource. They also
 * format a TimeSpan and copy collections in order. Each fact builds a fresh tree through Tree(),
 * so a write made in one fact never reaches another.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using jSLCore.Client.Utility;
using jSLCore.Utility.Extensions;
using Xunit;

namespace jSLCore.Tests {
    public enum Color { Red, Green }

    public class Node {
        public string Name { get; set; }
        public Node Child { get; set; }
    }

    /// <summary>
    /// The attribute lets TypeDescriptor find PtConverter for Pt, and
    /// CastOrConvertUsesTypeConverter expects "3,4" to be converted through it.
    /// </summary>
    [TypeConverter(typeof(PtConverter))]
    public class Pt {
        public int X, Y;
    }

    public class PtConverter : TypeConverter {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            // The input is expected to be "X,Y": "3,4" splits to "3" and "4", giving X=3 and Y=4.
            // A string without a comma makes parts[1] throw IndexOutOfRangeException.
            string[] parts = ((string) value).Split(',');
            return new Pt { X = int.Parse(parts[0]), Y = int.Parse(parts[1]) };
        }
    }

    public class TypeExpanderExtensionTests {
        private static Node Tree() {
            return new Node { Name = "a", Child = new Node { Name = "b", Child = new Node { Name = "c" } } };
        }

        [Fact]
        public void HasPropertyWalksDottedPath() {
            Assert.True(Tree().HasProperty("Child.Child.Name"));
            Assert.False(Tree().HasProperty("Child.Missing.Name"));
            // The node c has a null Child, so the walk cannot reach Name and the probe is false.
            Assert.False(Tree().HasProperty("Child.Child.Child.Name"));
            // An empty path is expected to count as present.
            Assert.True(Tree().HasProperty(""));
        }

        [Fact]
        public void GetPropertyReadsDottedPath() {
            Assert.Equal("c", Tree().GetProperty("Child.Child.Name"));
            Assert.Equal("b", Tree().GetProperty<string>("Child.Name"));
            // A missing segment makes GetProperty throw NotImplementedException, while
            // GetPropertyOrNull returns null for the same path.
            Assert.Throws<NotImplementedException>(() => Tree().GetProperty("Child.Missing"));
            Assert.Null(Tree().GetPropertyOrNull("Child.Missing"));
        }

        [Fact]
        public void SetPropertyWritesDottedPath() {
            Node tree = Tree();
            tree.SetProperty("Child.Child.Name", "z");
            Assert.Equal("z", tree.Child.Child.Name);
            Assert.Throws<NotImplementedException>(() => tree.SetProperty("Child.Missing", "z"));
        }

        [Fact]
        public void CastOrConvertConvertsByTargetType() {
            Assert.Equal(Visibility.Visible, true.CastOrConvert(typeof(Visibility)));
            Assert.Equal(Visibility.Collapsed, false.CastOrConvert(typeof(Visibility)));
            Assert.Equal(Color.Green, "Green".CastOrConvert(typeof(Color)));
            // A nullable target is expected to convert through its underlying enum, and an unknown
            // name throws the same exception for both forms.
            Assert.Equal(Color.Red, "Red".CastOrConvert(typeof(Color?)));
            Assert.Throws<SomethingInvalidException>(() => "Blue".CastOrConvert(typeof(Color)));
            Assert.Throws<SomethingInvalidException>(() => "Blue".CastOrConvert(typeof(Color?)));
            Assert.Equal(5, "5".CastOrConvert(typeof(int?)));
            // A null source gives null even for a value-type target such as int.
            Assert.Null(((object) null).CastOrConvert(typeof(int)));
            // A byte array converted to ImageSource comes back as a BitmapImage.
            Assert.IsType<BitmapImage>(new byte[] { 1, 2 }.CastOrConvert(typeof(ImageSource)));
        }

        [Fact]
        public void CastOrConvertUsesTypeConverter() {
            var pt = Assert.IsType<Pt>("3,4".CastOrConvert(typeof(Pt)));
            Assert.Equal(3, pt.X);
            Assert.Equal(4, pt.Y);
        }

        [Fact]
        public void ConvertToImageSourceNeedsBytes() {
            // A source that is not a byte array is expected to throw InvalidCastException.
            Assert.Throws<InvalidCastException>(() => "x".ConvertToImageSource());
        }

        [Fact]
        public void ToHHMMSSFormatsTimeSpan() {
            // 65 seconds gives 1:05: hours are left out when they are zero and minutes are not
            // zero-padded. One hour, two minutes and three seconds gives 1:02:03.
            Assert.Equal("1:05", TimeSpan.FromSeconds(65).ToHHMMSS());
            Assert.Equal("1:02:03", new TimeSpan(1, 2, 3).ToHHMMSS());
        }

        [Fact]
        public void CollectionsKeepOrder() {
            ObservableCollection<int> items = new[] { 3, 1, 2 }.ToObservableCollection();
            Assert.Equal(new[] { 3, 1, 2 }, items);
            // ToArray2 is expected to keep the same 3, 1, 2 order as the source.
            Assert.Equal(new[] { 3, 1, 2 }, items.ToArray2());
        }
    }
}
