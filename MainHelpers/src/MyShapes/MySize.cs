/*
 * Holds a width and height as doubles and converts implicitly to and from System.Drawing.Size and
 * Avalonia.Size. Equality compares both fields, and IsEmpty means equal to (0, 0).
 */
using System;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace MyShapes
{
    public struct MySize
    {
        public double Width { get; set; }
		public double Height { get; set; }

		public bool IsEmpty
		{
			get { return Equals(Empty); }
		}
		public MySize(double width, double height)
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

			if (other.GetType() != this.GetType())
				return false;

			return Equals((MySize)other);
		}
		public bool Equals(MySize other)
		{
			return this.Width.Equals(other.Width) && this.Height.Equals(other.Height);
		}

		public static implicit operator System.Drawing.Size(MySize p)
		{
			// The casts truncate toward zero, so 3.7 becomes 3; the conversion back to MySize
			// loses nothing.
			return new System.Drawing.Size((int)p.Width, (int)p.Height);
		}
		public static implicit operator MySize(System.Drawing.Size p)
		{
			return new MySize(p.Width, p.Height);
		}

		public static implicit operator Avalonia.Size(MySize p)
		{
			return new Avalonia.Size(p.Width, p.Height);
		}
		public static implicit operator MySize(Avalonia.Size p)
		{
			return new MySize(p.Width, p.Height);
		}


		public override string ToString()
		{
			return $"Width={Width},Height={Height}";
		}


		public static MySize Empty = new MySize(0, 0);
    }
}
