// Stand-in for DevExpress WinForms (DevExpress.Utils, DevExpress.Data, DevExpress.Images): the small
// shared types this project uses, built on System.Drawing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

// The platform stand-in reads the grid's bound rows and columns (check-box selection, Excel export).
[assembly: InternalsVisibleTo("LorvavexPlatform")]

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }

    public enum FormatType { None, Numeric, DateTime, Custom }

    public enum HorzAlignment { Default, Near, Center, Far }

    /// <summary>How a column shows its values: FormatString is a .NET format string (e.g. "yyyy/MM/dd").</summary>
    public class FormatInfo
    {
        private readonly Action changed;
        private string formatString = "";
        private FormatType formatType;

        internal FormatInfo(Action changed) { this.changed = changed; }

        public string FormatString { get => formatString; set { formatString = value ?? ""; changed?.Invoke(); } }
        public FormatType FormatType { get => formatType; set { formatType = value; changed?.Invoke(); } }
    }

    /// <summary>Serialized image list of a designer resource. The stand-in carries no images.</summary>
    public class ImageCollectionStreamer
    {
    }

    /// <summary>A list of images that ribbons and buttons pick by index.</summary>
    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection() { Images = new ImageItems(this); }

        public ImageCollection(IContainer container) : this() { container?.Add(this); }

        public ImageItems Images { get; }

        public Size ImageSize { get; set; } = new Size(16, 16);

        /// <summary>The designer's serialized images: the stand-in has none to read; the names given
        /// afterwards with SetKeyName get blank placeholders.</summary>
        public ImageCollectionStreamer ImageStream { get; set; }

        public void InsertImage(Image image, string name, Type resourceType, int index)
        {
            Images.Pad(index);
            Images.List.Insert(index, image ?? Images.Blank());
            Images.Keys.Insert(index, name);
        }

        /// <summary>The image at index, or null when the collection has none there.</summary>
        internal Image Get(int index) => index >= 0 && index < Images.List.Count ? Images.List[index] : null;

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        public class ImageItems
        {
            private readonly ImageCollection owner;
            internal readonly List<Image> List = new List<Image>();
            internal readonly List<string> Keys = new List<string>();

            internal ImageItems(ImageCollection owner) { this.owner = owner; }

            public void SetKeyName(int index, string name)
            {
                Pad(index + 1);
                Keys[index] = name;
            }

            internal void Pad(int count)
            {
                while (List.Count < count) { List.Add(Blank()); Keys.Add(""); }
            }

            internal Image Blank() => new Bitmap(owner.ImageSize.Width, owner.ImageSize.Height);
        }
    }
}

namespace DevExpress.Data
{
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
}

namespace DevExpress.Images
{
    /// <summary>Library of stock icons by path. The stand-in ships no icons: it answers with a blank image.</summary>
    public class ImageResourceCache
    {
        public static ImageResourceCache Default { get; } = new ImageResourceCache();

        public Image GetImage(string path)
        {
            int size = path != null && path.Contains("16x16") ? 16 : 32;
            return new Bitmap(size, size);
        }
    }
}
