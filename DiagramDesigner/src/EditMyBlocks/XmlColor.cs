/*
 * Wraps a System.Drawing.Color so XmlSerializer can store it as two attributes: Web holds the HTML
 * colour text and Alpha holds the opacity. Implicit conversions let it stand in for Color in
 * either direction.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;

namespace EditMyBlocks
{
    public class XmlColor
    {
        /// <summary>
        /// Defaults to black, so an element with no attributes deserializes as opaque black.
        /// </summary>
        Color color_ = Color.Black;

        public XmlColor()
        {
        }

        public XmlColor(Color c)
        {
            color_ = c;
        }

        public Color ToColor()
        {
            return color_;
        }

        public void FromColor(Color c)
        {
            color_ = c;
        }

        public static implicit operator Color(XmlColor x)
        {
            return x.ToColor();
        }

        public static implicit operator XmlColor(Color c)
        {
            return new XmlColor(c);
        }

        [XmlAttribute]

        public string Web
        {
            get
            {
                return ColorTranslator.ToHtml(color_);
            }
            set
            {
                try
                {
                    // Keeps the current alpha, so the result is the same whichever order Alpha and
                    // Web are read in. For example, Alpha 128 followed by Web "#FF0000" gives
                    // half-transparent red.
                    if (Alpha == 255)
                    {
                        color_ = ColorTranslator.FromHtml(value);
                    }
                    else
                    {
                        color_ = Color.FromArgb(Alpha, ColorTranslator.FromHtml(value));
                    }
                }
                catch (Exception)
                {
                    // An unparsable value falls back to opaque black, which drops any alpha that
                    // was already set.
                    color_ = Color.Black;
                }
            }
        }

        [XmlAttribute]
        public byte Alpha
        {
            get
            {
                return color_.A;
            }
            set
            {
                if (value != color_.A)
                {
                    color_ = Color.FromArgb(value, color_);
                }
            }
        }

        /// <summary>
        /// XmlSerializer calls this by naming convention and leaves out the Alpha attribute for
        /// fully opaque colours, since Web alone then restores the colour.
        /// </summary>
        public bool ShouldSerializeAlpha()
        {
            return Alpha < 255;
        }
    }
}
