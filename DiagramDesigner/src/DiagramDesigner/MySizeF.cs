/*
 * Holds a width and height as floats and converts implicitly to and from the System.Drawing,
 * Avalonia and SkiaSharp size types. Equality compares both fields, and IsEmpty means equal to (0,
 * 0).
 */
using System;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace DiagramDesigner
{
    public struct MySizeF
    {
        public float Width { get; set; }
		public float Height { get; set; }

		public bool IsEmpty
		{
			get { return Equals(Empty); }
		}
		public MySizeF(float width, float height)
		{
			this.Width = width;
			this.Height = height;
		}

		public override int GetHashCode()
		{
			// Multiplication binds before XOR, so this is (Width hash times 397) XOR Height hash.
			return Width.GetHashCode() * 397 ^ Height.GetHashCode();
		}
		public override bool Equals(object other)
		{
			if (other is null)
				return false;

			// Requires the exact MySizeF type, so a boxed size of any other type is never equal.
			if (other.GetType() != this.GetType())
				return false;

			return Equals((MySizeF)other);
		}
		public bool Equals(MySizeF other)
		{
			return Width.Equals(other.Width) && Height.Equals(other.Height);
		}


		public static implicit operator System.Drawing.Size(MySizeF p)
		{
			// The casts truncate toward zero, so 2.9 becomes 2 and -1.5 becomes -1.
			return new System.Drawing.Size((int)p.Width, (int)p.Height);
		}
		public static implicit operator MySizeF(System.Drawing.Size p)
		{
			return new MySizeF(p.Width, p.Height);
		}

		public static implicit operator Avalonia.Size(MySizeF p)
		{
			return new Avalonia.Size((double) p.Width, (double) p.Height);
		}
		public static implicit operator MySizeF(Avalonia.Size p)
		{
			// Narrowing from double to float may lose precision.
			return new MySizeF((float)p.Width, (float)p.Height);
		}


		public static implicit operator SkiaSharp.SKSize(MySizeF p)
		{
			return new SkiaSharp.SKSize(p.Width, p.Height);
		}
		public static implicit operator MySizeF(SkiaSharp.SKSize p)
		{
			return new MySizeF((float)p.Width, (float)p.Height);
		}


		public override string ToString()
		{
			return $"Width={Width},Height={Height}";
		}


		public static MySizeF Empty = new MySizeF(0, 0);
    }
}
