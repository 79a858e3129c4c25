// Stand-in for DevExpress Utils, Images and LookAndFeel (not available here): appearance settings, image collections and placeholder gallery images.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }

    public enum WordWrap { Default, NoWrap, Wrap }

    public class AppearanceOptions
    {
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        private readonly AppearanceObject _owner;
        private HorzAlignment _hAlignment;
        private WordWrap _wordWrap;

        public TextOptions(AppearanceObject owner)
        {
            _owner = owner;
        }

        public HorzAlignment HAlignment
        {
            get { return _hAlignment; }
            set { _hAlignment = value; _owner.OnChanged(); }
        }

        public WordWrap WordWrap
        {
            get { return _wordWrap; }
            set { _wordWrap = value; _owner.OnChanged(); }
        }
    }

    /// <summary>Font, colours and text options; Changed lets the owning control apply them.</summary>
    public class AppearanceObject
    {
        private Font _font;
        private Color _foreColor;
        private Color _backColor;

        public AppearanceObject()
        {
            TextOptions = new TextOptions(this);
        }

        public event EventHandler Changed;

        public TextOptions TextOptions { get; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public Font Font
        {
            get { return _font; }
            set { _font = value; Options.UseFont = value != null; OnChanged(); }
        }

        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); }
        }

        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); }
        }

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>A colour drawn over a base colour (WinForms cells take no transparency).</summary>
        internal static Color Blend(Color top, Color bottom)
        {
            var a = top.A / 255.0;
            return Color.FromArgb((int)(top.R * a + bottom.R * (1 - a)), (int)(top.G * a + bottom.G * (1 - a)), (int)(top.B * a + bottom.B * (1 - a)));
        }
    }

    public class ImageCollectionStreamer
    {
        public List<Image> Images { get; } = new List<Image>();
    }

    /// <summary>The images of an ImageCollection, reachable by index or key.</summary>
    public class ImageCollectionImages
    {
        private readonly List<Image> _images = new List<Image>();
        private readonly List<string> _keys = new List<string>();

        public int Count => _images.Count;

        public Image this[int index] => _images[index];

        public Image this[string key]
        {
            get
            {
                var index = _keys.IndexOf(key);
                return index < 0 ? null : _images[index];
            }
        }

        public void Insert(int index, string key, Image image)
        {
            index = Math.Max(0, Math.Min(index, _images.Count));
            _images.Insert(index, image);
            _keys.Insert(index, key ?? string.Empty);
        }

        public void SetKeyName(int index, string key)
        {
            _keys[index] = key;
        }
    }

    /// <summary>Images by index and key. Initialisation defers nothing: images are kept as they are added.</summary>
    public class ImageCollection : Component, ISupportInitialize
    {
        private ImageCollectionStreamer _imageStream;

        public ImageCollection()
        {
        }

        public ImageCollection(IContainer container)
        {
            container.Add(this);
        }

        public ImageCollectionImages Images { get; } = new ImageCollectionImages();

        public ImageCollectionStreamer ImageStream
        {
            get { return _imageStream; }
            set
            {
                _imageStream = value;
                if (value == null) return;
                foreach (var image in value.Images)
                    Images.Insert(Images.Count, string.Empty, image);
            }
        }

        public void InsertGalleryImage(string imageName, string galleryPath, Image image, int index)
        {
            Images.Insert(index, imageName, image);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.Images
{
    public class ImageResourceCache
    {
        public static ImageResourceCache Default { get; } = new ImageResourceCache();

        /// <summary>The gallery's art is not here: every path gives a blank 16x16 placeholder.</summary>
        public Image GetImage(string path)
        {
            return new Bitmap(16, 16);
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public bool UseWindowsXPTheme { get; set; }
    }
}
