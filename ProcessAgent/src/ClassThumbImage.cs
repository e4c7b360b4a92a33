/*
 * Cuts a fixed 640×480 region out of a full-screen capture around either a point or a rectangle,
 * marks it in red, and saves it as a PNG. Both public Capture overloads compute ImageRect in
 * screen coordinates, slide it back inside the virtual screen, and move the marker (ImageCursor or
 * ImageSelectRect) by the opposite amount so it stays on the same screen pixel. CaptureProcessed
 * then does the cropping. It uses BackImage once if one was set beforehand, and otherwise takes a
 * fresh screenshot. Save writes ThisImage under a new GUID name.
 */
using MyShapes;
using SkiaSharp;

using System;
using System.IO;

using MainHelpers;
using Helpers;

namespace ProcessAgent
{
    public class ClassThumbImage
    {

        /// <summary>
        /// After CaptureProcessed runs, this holds the crop in bitmap coordinates, not screen
        /// coordinates.
        /// </summary>
        public MyRect ImageRect = MyRect.Empty;
        /// <summary>
        /// Cursor position relative to the crop's top-left corner. When it is empty, no crosshair
        /// is drawn.
        /// </summary>
        public MyPoint ImageCursor = MyPoint.Empty;
        /// <summary>
        /// Selection rectangle relative to the crop. When it is empty, no rectangle is drawn.
        /// </summary>
        public MyRect ImageSelectRect = MyRect.Empty;


        public const int MaxWidth = 640;
        public const int MaxHeight= 480;

        /// <summary>
        /// Optional screenshot to crop from instead of taking a new one. CaptureProcessed disposes
        /// it and clears it, so each screenshot serves only one capture.
        /// </summary>
        public SKBitmap BackImage = null;
        /// <summary>
        /// Result of the last capture. It is owned here and freed by Dispose or by the next
        /// capture.
        /// </summary>
        public SKBitmap ThisImage = null;

        SKPaint PaintRed = new SKPaint() { Color = SKColors.Red, Style = SKPaintStyle.Stroke };


        public void Capture()
        {
            App.ShowTextOverlay.Close();
            Capture(App.helpers.GetCursor());
        }

        public void Capture(MyPoint center)
        {
            // Centres a 640×480 box on the point. For a point at (100, 300), the box starts at
            // (-220, 60).
            ImageRect = new MyRect() { X = center.X - (MaxWidth/2), Y = center.Y - (MaxHeight / 2), Width = MaxWidth, Height = MaxHeight };

            ImageCursor.X = ImageRect.Width / 2;
            ImageCursor.Y = ImageRect.Height / 2;
            ImageSelectRect = MyRect.Empty;


            if (Paths.IsLorrotixTest)
                App.cLog.WriteProcessLog($"CapturePoint ImageRect: {ImageRect}");//test


            // Each edge check shifts the box back onto the screen and moves the cursor by the
            // opposite amount. For the example above with the left edge at 0, the shift is 220, so
            // X becomes 0 and the cursor X becomes 320 − 220 = 100, which is still over the
            // original screen point.
            if (ImageRect.X < SystemInformation.VirtualScreen.Left)
            {
                var offsetX = SystemInformation.VirtualScreen.Left - ImageRect.X;
                ImageCursor.X -= offsetX;
                ImageRect.X += offsetX;
            }


            if (ImageRect.Y < SystemInformation.VirtualScreen.Top)
            {
                var offsetY = SystemInformation.VirtualScreen.Top - ImageRect.Y;
                ImageCursor.Y -= offsetY;
                ImageRect.Y += offsetY;
            }


            // The right and bottom checks run after the left and top checks. If the screen is
            // smaller than the box, these later checks win and the box can extend past the left or
            // top edge.
            if (ImageRect.Right > SystemInformation.VirtualScreen.Right)
            {
                var offsetX = ImageRect.Right - SystemInformation.VirtualScreen.Right;
                ImageCursor.X += offsetX;
                ImageRect.X -= offsetX;
            }


            if (ImageRect.Bottom > SystemInformation.VirtualScreen.Bottom)
            {
                var offsetY = ImageRect.Bottom - SystemInformation.VirtualScreen.Bottom;
                ImageCursor.Y += offsetY;
                ImageRect.Y -= offsetY;
            }


            if (Paths.IsLorrotixTest)
                App.cLog.WriteProcessLog($"CapturePoint NormalizedImageRect: {ImageRect}");//test


            CaptureProcessed();
        }

        internal void Capture(MyRect rect)
        {

            ImageCursor = MyPoint.Empty;

            var center = rect.Center;
            ImageRect = new MyRect()
            {
                X = center.X - (MaxWidth / 2),
                Y = center.Y - (MaxHeight / 2),
                Width = MaxWidth,
                Height = MaxHeight
            };

            var imageCenter = new MyPoint(0, 0);
            imageCenter.X = ImageRect.Width / 2f;
            imageCenter.Y = ImageRect.Height / 2f;

            // Centres the selection in the crop. A 100×50 rectangle lands at (270, 215).
            ImageSelectRect = new MyRect(imageCenter.X - (rect.Width / 2), imageCenter.Y - (rect.Height / 2), rect.Width, rect.Height);


            if (Paths.IsLorrotixTest)
                App.cLog.WriteProcessLog($"CaptureRectangle ImageRect: {ImageRect}");


            if (ImageRect.X < SystemInformation.VirtualScreen.Left)
            {
                var moveRight = SystemInformation.VirtualScreen.Left - ImageRect.X;
                // The selection moves against the box shift so it keeps framing the same screen
                // area.
                ImageSelectRect.X -= moveRight;
                ImageRect.X += moveRight;
            }


            if (ImageRect.Y < SystemInformation.VirtualScreen.Top)
            {
                var moveDown = SystemInformation.VirtualScreen.Top - ImageRect.Y;
                ImageSelectRect.Y -= moveDown;
                ImageRect.Y += moveDown;
            }


            if (ImageRect.Right > SystemInformation.VirtualScreen.Right)
            {
                var moveLeft = ImageRect.Right - SystemInformation.VirtualScreen.Right;
                ImageSelectRect.X += moveLeft;
                ImageRect.X -= moveLeft;
            }


            if (ImageRect.Bottom > SystemInformation.VirtualScreen.Bottom)
            {
                var moveUp = ImageRect.Bottom - SystemInformation.VirtualScreen.Bottom;
                ImageSelectRect.Y += moveUp;
                ImageRect.Y -= moveUp;
            }



            if (Paths.IsLorrotixTest)
                App.cLog.WriteProcessLog($"CaptureRectangle NormalizedImageRect: {ImageRect}");//test


            CaptureProcessed();
        }

        private void CaptureProcessed()
        {
            // Frees the previous ThisImage before a new one is allocated.
            Dispose();

            try
            {

                // Adds the magnitude of a negative virtual-screen origin, so the crop indexes a
                // screenshot whose 0,0 is the virtual screen's top-left corner. For example, a
                // left edge of -1920 and an X of -1000 give X = 920.
                if (SystemInformation.VirtualScreen.Left < 0)
                    ImageRect.X = System.Math.Abs(SystemInformation.VirtualScreen.Left) + ImageRect.X;

                if (SystemInformation.VirtualScreen.Top < 0)
                    ImageRect.Y = System.Math.Abs(SystemInformation.VirtualScreen.Top) + ImageRect.Y;


                if (Paths.IsLorrotixTest)
                    App.cLog.WriteProcessLog($"CaptureProcessed NormalizedImageRect: {ImageRect}");//test


                ThisImage = new SKBitmap((int)ImageRect.Width, (int)ImageRect.Height, false);
                ThisImage.SetResolution(App.DpiX, App.DpiY);


                using (SKCanvas shotCanvas = new SKCanvas(ThisImage))
                {

                    // Uses the preloaded screenshot when one was set. Either way, the screenshot
                    // is disposed after cropping.
                    var backImage = BackImage is not null ? BackImage : App.helpers.CaptureScreen();
                    if (Paths.IsLorrotixTest)
                    {
                        var i = System.Environment.TickCount;
                        App.cLog.WriteProcessLog($"CaptureProcessed backImage: {i}");//test
                        App.cLog.WriteProcessLog(backImage, "CaptureProcessed", i.ToString());//test
                    }


                    var crop = ImageRect;
                    var sourceRect = new SKRect((float)crop.X, (float)crop.Y, (float)(crop.X + crop.Width), (float)(crop.Y + crop.Height));
                    // The destination is the whole new bitmap, so the crop is copied at 1:1 scale.
                    var destRect = new SKRect(0, 0, (int)ImageRect.Width, (int)ImageRect.Height);

                    shotCanvas.DrawImage(ClassSystem.ToImage(backImage), sourceRect, destRect);

                    backImage.Dispose();
                    BackImage = null;


                    if (!ImageCursor.IsEmpty)
                    {
                        // Draws an 8-pixel red crosshair centred on the cursor.
                        shotCanvas.DrawLine((float)ImageCursor.X - 4, (float)ImageCursor.Y, (float)ImageCursor.X + 4, (float)ImageCursor.Y, PaintRed);
                        shotCanvas.DrawLine((float)ImageCursor.X, (float)ImageCursor.Y - 4, (float)ImageCursor.X, (float)ImageCursor.Y + 4, PaintRed);
                    }

                    if (!ImageSelectRect.IsEmpty)
                        shotCanvas.DrawRect(ImageSelectRect, PaintRed);

                }//dispose shotCanvas here
            }
            catch
            {
            }
        }


        public void Dispose()
        {
            ThisImage?.Dispose();
            ThisImage = null;
        }


        internal string Save()
        {
            // Returns null when there is nothing to save or when writing fails.
            if (ThisImage == null) return null;
            try
            {
                var filename = $"{Guid.NewGuid()}.png";
                filename = Path.Combine(App.cSetting.Paths.PathImages, filename);
                ThisImage.Save(filename, 100);
                if (Paths.IsLorrotix) App.cLog.WriteProcessLog(filename);//test
                // Returns only the GUID part of the name, without the folder or the .png
                // extension.
                return Path.GetFileNameWithoutExtension(filename);
            }
            catch
            {
                return null;
            }
        }


        internal string Save(SKBitmap thumbImage)
        {
            // Replaces ThisImage with the given bitmap before saving. The bitmap stays referenced
            // afterwards and is freed by the next Dispose.
            ThisImage = thumbImage;
            return Save();
        }
    }


}
