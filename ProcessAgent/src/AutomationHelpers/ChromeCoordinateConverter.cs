using System;
using System.Drawing;

namespace ProcessAgent.AutomationHelpers
{
    /// <summary>
    /// Converts Chrome extension viewport coordinates toward native desktop coordinates.
    /// </summary>
    /// <remarks>
    /// Chrome exposes extension geometry in CSS pixels with the origin of the inner viewport.
    /// Native drawing APIs use device pixels, while AutomationElement coordinates use screen points.
    /// The viewport origin is already in screen points and is therefore not multiplied by the scale factor.
    /// </remarks>
    public static class ChromeCoordinateConverter
    {
        /// <summary>
        /// Converts an extension-view point to the equivalent point in the last captured screenshot.
        /// </summary>
        /// <param name="viewportPoint">Point relative to the extension's inner viewport in CSS pixels.</param>
        /// <param name="backingScaleFactor">
        /// Device pixels per point of the captured display. Values above one are used by Retina displays.
        /// </param>
        /// <param name="requestScale">
        /// Implementation scaling requested from the extension APIs.
        /// </param>
        /// <returns>Point coordinates in the captured image's device-pixel space.</returns>
        public static PointF ToExtensionPoint(PointF viewportPoint, double backingScaleFactor, double requestScale = 1)
        {
            ValidateFinite(viewportPoint.X, nameof(viewportPoint));
            ValidateFinite(viewportPoint.Y, nameof(viewportPoint));
            ValidatePositive(backingScaleFactor, nameof(backingScaleFactor));
            ValidatePositive(requestScale, nameof(requestScale));

            // Example: backing scale 2 and request scale 1 give a multiplier of 2, so a viewport
            // point (10, 5) becomes (20, 10) in the screenshot.
            double multiplier = backingScaleFactor / requestScale;

            // The checked block does not trap floating-point overflow; ToFloat enforces the range
            // instead.
            checked
            {
                return new PointF(
                    ToFloat(viewportPoint.X * multiplier),
                    ToFloat(viewportPoint.Y * multiplier));
            }
        }

        /// <summary>
        /// Offsets an extension-view rectangle by the browser viewport origin returned in screen points.
        /// </summary>
        public static RectangleF ToScreenPoints(
            RectangleF extensionBounds,
            PointF viewportOriginPoints,
            double backingScaleFactor,
            double requestScale = 1)
        {
            ValidateFinite(extensionBounds.X, nameof(extensionBounds));
            ValidateFinite(extensionBounds.Y, nameof(extensionBounds));
            ValidateNonNegative(extensionBounds.Width, nameof(extensionBounds));
            ValidateNonNegative(extensionBounds.Height, nameof(extensionBounds));
            ValidateFinite(viewportOriginPoints.X, nameof(viewportOriginPoints));
            ValidateFinite(viewportOriginPoints.Y, nameof(viewportOriginPoints));
            ValidatePositive(backingScaleFactor, nameof(backingScaleFactor));
            ValidatePositive(requestScale, nameof(requestScale));

            // This is the inverse of the screenshot multiplier; only the extension offset is
            // scaled, because the origin is already in screen points. Example: origin (100, 50),
            // scale 0.5, and bounds at (40, 20) give (120, 60).
            double scale = requestScale / backingScaleFactor;

            checked
            {
                return new RectangleF(
                    ToFloat(viewportOriginPoints.X + extensionBounds.X * scale),
                    ToFloat(viewportOriginPoints.Y + extensionBounds.Y * scale),
                    ToFloat(extensionBounds.Width * scale),
                    ToFloat(extensionBounds.Height * scale));
            }
        }

        /// <summary>
        /// Converts viewport-relative geometry to integer coordinates for an overlay window.
        /// Width and height are rounded outward so a fractional source edge is not clipped.
        /// </summary>
        public static Rectangle ToOverlayRectangle(
            RectangleF extensionBounds,
            PointF viewportOriginPoints,
            double backingScaleFactor,
            double requestScale = 1)
        {
            RectangleF screenBounds = ToScreenPoints(
                extensionBounds,
                viewportOriginPoints,
                backingScaleFactor,
                requestScale);

            checked
            {
                // Floor on the left and top edges combined with ceiling on the right and bottom
                // edges makes the integer rectangle cover the whole fractional one, e.g. X 10.4
                // and width 5.2 give left 10 and right 16.
                int left = (int)Math.Floor(screenBounds.X);
                int top = (int)Math.Floor(screenBounds.Y);
                // A zero width stays zero rather than growing to one pixel from ceiling rounding
                // of a fractional left edge.
                int right = screenBounds.Width == 0
                    ? left
                    : (int)Math.Ceiling(screenBounds.X + screenBounds.Width);
                int bottom = screenBounds.Height == 0
                    ? top
                    : (int)Math.Ceiling(screenBounds.Y + screenBounds.Height);

                // Under checked, an edge outside the int range throws OverflowException, and so
                // does a width or height that overflows when subtracted.
                return new Rectangle(left, top, right - left, bottom - top);
            }
        }

        private static void ValidateFinite(double value, string name)
        {
            if (!double.IsFinite(value))
                throw new ArgumentOutOfRangeException(name, "Value must be finite.");
        }

        private static void ValidatePositive(double value, string name)
        {
            ValidateFinite(value, name);
            if (value <= 0)
                throw new ArgumentOutOfRangeException(name, "Scale must be greater than zero.");
        }

        private static void ValidateNonNegative(double value, string name)
        {
            ValidateFinite(value, name);
            if (value < 0)
                throw new ArgumentOutOfRangeException(name, "Size must not be negative.");
        }

        private static float ToFloat(double value)
        {
            // Rejects results that overflowed to infinity or exceed the float range, since an
            // unchecked double-to-float cast would give infinity.
            if (!double.IsFinite(value) || value is < float.MinValue or > float.MaxValue)
                throw new OverflowException("Converted coordinate is outside the supported range.");
            return (float)value;
        }
    }
}
