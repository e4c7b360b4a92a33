/*
 * Reads a scanned passport page image into a hashtable of field values keyed in English or
 * Russian. Processed creates an OCR engine. ProcessedStep1 then rotates the image in 90° steps and
 * deskews it until two or more label words of a fixed layout template are found, derives scale and
 * offset from them, and files every recognized word into the field zones it intersects.
 * ProcessedStep2 must follow, since it crops the current image at the SeriesNumberRect that Step1
 * computed and reads series and number from it. Engine, image and template are shared fields that
 * Dispose releases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using Helpers;

namespace OCRModules
{
    public class ClassPassportRecognize : IDisposable
    {
        /// <summary>
        /// Recreated by every Processed call through ClassOCRBase.GetOCR and disposed again in its
        /// finally block.
        /// </summary>
        private ClassOCRBase cOCR;
        private ClassFileSource FileSource;
        /// <summary>
        /// Its Tag holds the path of the image file now being read; DisposeImageSource deletes that
        /// file when the path contains "[temp]".
        /// </summary>
        private SKBitmapTag ImageSource;
        /// <summary>
        /// Built once in the constructor; Reset wipes only per-attempt results, so the shifted
        /// template coordinates survive between calls.
        /// </summary>
        private PassportStructure Structure;
        //
        public bool IsError { get { return !string.IsNullOrEmpty(ErrorMessage); } }
        /// <summary>
        /// Any failure records its text here; Processed clears it at the start of each call, and
        /// IsError is true exactly when it is non-empty.
        /// </summary>
        public string ErrorMessage = "";

        //
        public ClassPassportRecognize()
        {
            FileSource = new ClassFileSource();
            Structure = new PassportStructure();
        }
        /// <summary>
        /// Returns null with ErrorMessage set when a step fails or throws. The OCR language is
        /// always "Rus"; lang only picks the result keys, "en" giving English ones and any other
        /// value Russian ones.
        /// </summary>
        public Hashtable? Processed(string fileDocument, int OCRTextScale, string lang, string OCRModule)
        {
            try
            {
                // Releases any engine or image left by an earlier call before a new engine is
                // created.
                Dispose();
                ErrorMessage = "";
                cOCR = ClassOCRBase.GetOCR(OCRModule, null, null, null, OCRTextScale, null);

                this.cOCR.Initialize();
                this.cOCR.SetLanguages("Rus");
                this.FileSource.SetNameSource(fileDocument, 1);
                // Step1 rotates this file from scratch on every attempt, so its angles are
                // absolute, not cumulative.
                string image = this.FileSource.GetFileImage(false);
                //передаем изначальный рисунок изображения паспорта и начинам поиск по якорям относительно найденных слов
                if (!ProcessedStep1(image, 0, out int fixedmashtab))
                    return null;
                if (!ProcessedStep2())
                    return null;
                // Готовим результирующий массив
                string firstName = "";
                string middleName = "";
                string lastName = "";
                RecognizeResult rz = new RecognizeResult();
                if (lang == "en")
                    rz.Append("Series", Structure.SeriesValue);
                else rz.Append("Серия паспорта", Structure.SeriesValue);
                if (lang == "en")
                    rz.Append("Number", Structure.NumberValue);
                else rz.Append("Номер", Structure.NumberValue);
                // Attributes come in template order, so several zones with one name, such as the
                // three "Паспорт выдан" lines, reach the result one after another.
                foreach (PassportAttribute attribute in Structure.Attributes)
                {
                    if (attribute.Name == "Паспорт выдан")
                    {
                        if (lang == "en")
                            rz.Append("GivenBy", attribute.Value);
                        else
                            rz.Append("Кем выдано", attribute.Value);
                    }
                    else if (attribute.Name == "Дата выдачи")
                    {
                        if (lang == "en")
                            rz.Append("GivenDate", attribute.Value);
                        else
                            rz.Append("Дата выдачи", attribute.Value);
                    }
                    else if (attribute.Name == "Код подразделения")
                    {
                        if (lang == "en")
                            rz.Append("SubdivisionCode", attribute.Value);
                        else
                            rz.Append("Код подразделения", attribute.Value);
                    }
                    else if (attribute.Name == "Фамилия")
                    {
                        // The surname has two zones; the full name takes what both hold.
                        string part = ToTitleCase(attribute.Value);
                        // Two surname zones reading "A" and "B" give "A" after the first (the Trim
                        // drops the leading space) and "A B" after the second.
                        lastName = (lastName + " " + part).Trim();
                        if (lang == "en")
                            rz.Append("LastName", part);
                        else
                            rz.Append("Фамилия", part);
                    }
                    else if (attribute.Name == "Имя")
                    {
                        // Only one zone carries this name, so plain assignment keeps its text; the
                        // same holds for the patronymic below.
                        firstName = ToTitleCase(attribute.Value);
                        if (lang == "en")
                            rz.Append("FirstName", firstName);
                        else
                            rz.Append("Имя", firstName);
                    }
                    else if (attribute.Name == "Отчество")
                    {
                        middleName = ToTitleCase(attribute.Value);
                        if (lang == "en")
                            rz.Append("MiddleName", middleName);
                        else
                            rz.Append("Отчество", middleName);
                    }
                    else if (attribute.Name == "Пол")
                    {
                        if (lang == "en")
                            rz.Append("Sex", attribute.Value);
                        else
                            rz.Append("Пол", attribute.Value);
                    }
                    else if (attribute.Name == "Дата рождения")
                    {
                        if (lang == "en")
                            rz.Add("BirthDate", attribute.Value);
                        else
                            rz.Add("Дата рождения", attribute.Value);
                    }
                    else if (attribute.Name == "Место рождения")
                    {
                        if (lang == "en")
                            rz.Add("BirthPlace", attribute.Value);
                        else
                            rz.Add("Место рождения", attribute.Value);
                    }
                }
                //
                string fullname = lastName;
                string shortname = lastName;
                if (firstName.Length > 0)
                {
                    fullname += $" {firstName}";
                    shortname += $" {firstName[0]}.";
                }
                if (middleName.Length > 0)
                {
                    fullname += $" {middleName}";
                    shortname += $" {middleName[0]}.";
                }
                if (lang == "en")
                    rz.Append("FullName", fullname);
                else rz.Append("Полное имя", fullname);
                if (lang == "en")
                    rz.Append("ShortName", shortname);
                else rz.Append("Сокращенное имя", shortname);
                return rz.ToHashtable();
            }
            catch (Exception ex)
            {
                // The finally block still disposes the engine and image after this.
                ErrorMessage = ex.Message;
                return null;
            }
            finally
            {
                Dispose();
            }
        }
        /// <summary>
        /// Lowercases first because TextInfo.ToTitleCase leaves all-uppercase words unchanged, so
        /// "ABC" becomes "Abc" only after lowering; on any exception the input comes back
        /// untouched.
        /// </summary>
        private string ToTitleCase(string str)
        {
            try
            {
                return CultureInfo.GetCultureInfo("ru-RU").TextInfo.ToTitleCase(str.ToLower());
            }
            catch
            {
                return str;
            }
        }

        //
        private bool ProcessedStep1(string filename, int angle, out int currentAngle)
        {
            currentAngle = 0;
            try
            {
                //
                int inputAngle2 = 0;
                int inputAngle = angle;
                do
                {
                    Structure.Reset();
                    DisposeImageSource();
                    string rotatedimage = cOCR.RotateBitmapEasy(filename, inputAngle);
                    // Автоматическая коррекция перекоса сканированного изображения с помощью детекции длинных горизонтальных линий
                    rotatedimage = AutoAlignmentPage(rotatedimage);
                    this.ImageSource = new SKBitmapTag(rotatedimage);
                    this.ImageSource.Tag = rotatedimage;
                    // Распознаем картинку
                    int tries = 3;
                    while (!cOCR.ParseTsv($"{this.ImageSource.Tag}"))
                    {
                        tries--;
                        if (tries <= 0)
                        {
                            ErrorMessage = cOCR.Result.ErrorValue;
                            return false;
                        }
                    }
                    cOCR.Result.TrimItems();
                    cOCR.Result.SortItems(ImageSource.Size);
                    //
                    int refreshcounter = 0;
                    // A word sets the first still-unmatched anchor whose label equals the whole
                    // trimmed, lowercased word. A repeated word therefore cannot move an anchor
                    // already found, and a two-word label such as "дата выдачи" matches only when
                    // OCR returns it as one item.
                    foreach (var item in cOCR.Result.Items)
                    {
                        string itemvalue = item.Text.Trim().ToLower();
                        foreach (PassportAnchor anchor in Structure.Anchors)
                        {
                            if (anchor.ThisRect.IsEmpty && anchor.Value.ToLower() == itemvalue)
                            {
                                //Если точка найдена - присваиваем ее координаты
                                anchor.ThisRect = item.Rect;
                                refreshcounter++;
                                break;
                            }
                        }
                    }
                    // Two matches are needed because Calculated derives the scale from distances
                    // between pairs of found anchors and divides by the number of pairs.
                    if (refreshcounter >= 2)
                        break;
                    inputAngle += 90;
                    inputAngle2++;
                } while (inputAngle2 != 4);
                // Если не нашли точки соответствия — возвращаем ошибку
                if (inputAngle2 >= 4)
                {
                    ErrorMessage = "Document recognition error. No anchors found on the document.";
                    return false;
                }
                currentAngle = inputAngle;
                // Вычисляем координаты и размер зон в распознанном изображении
                (double minx, double miny) = Structure.Calculated(ImageSource.Size); // Вычисляем зоны для сканирования
                // Пробегаем по всем словам и сортируем по соответствию с зонами распознавания
                foreach (var item in cOCR.Result.Items)
                {
                    // Shifting each word by the first anchor's image position puts it in the
                    // template's frame, where that anchor sits at the origin; the zones themselves
                    // were only scaled, not shifted.
                    Rectangle itemBounds = new Rectangle((int)(item.Rect.X - minx), (int)(item.Rect.Y - miny), item.Rect.Width, item.Rect.Height);
                    foreach (PassportAttribute attribute in Structure.Attributes)
                    {
                        // A word joins every zone it overlaps, appended in the sorted OCR order
                        // with single spaces between words.
                        if (attribute.ThisRect.IntersectsWith(itemBounds))
                        {
                            if (attribute.Value.Length > 0)
                                attribute.Value += " ";
                            attribute.Value += item.Text;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Runs up to five rounds. Each round detects horizontal lines with border 40, takes the
        /// line from GetLargeHorizLine(5), and rotates by that line's angle when the angle is not
        /// zero per CheckAngleZero and is below 20° in magnitude; otherwise the loop ends.
        /// </summary>
        private string AutoAlignmentPage(string rotatedimage)
        {
            string original = rotatedimage;
            double correctangle = 0;
            int counter = 5; // Разрешаем максимум 5 попыток коррекции
            while (counter > 0)
            {
                bool updated = false;
                int border = 40;
                using (ClassTableDetectOCR tableDetect = new ClassTableDetectOCR())
                {
                    tableDetect.Initialize();
                    if (tableDetect.HorizLinesDetect(rotatedimage, border))
                    {
                        var horizline = tableDetect.GetLargeHorizLine(5);
                        if (horizline != null)
                        {
                            var angle = horizline.GetHorizAngle();
                            // This break leaves the while loop, not just the using block, because
                            // the page already lies level.
                            if (ClassSystem.CheckAngleZero(Math.Abs(angle)))
                                break;
                            // Максимально разрешенный угол сканированного документа 20
                            if (Math.Abs(angle) < 20)
                            {
                                rotatedimage = cOCR.RotateBitmap(rotatedimage, angle);
                                updated = true;
                                // Angles add up across rounds, e.g. 3° then 0.5° give 3.5°.
                                correctangle += angle;
                            }
                        }
                    }
                    if (!updated)
                        break;
                    counter--;
                }
            }
            // The chained result is handed to the engine's temp list, and the original is rotated
            // once by the summed angle, so the returned image comes from a single rotation.
            if (correctangle != 0)
            {
                cOCR.AddListTempFiles(rotatedimage);
                rotatedimage = cOCR.RotateBitmap(original, correctangle);
            }
            return rotatedimage;
        }
        /// <summary>
        /// Needs ImageSource and Structure.SeriesNumberRect from a successful Step1. The crop reads
        /// that image's path, so it must come before DisposeImageSource releases and possibly
        /// deletes it. The strip is turned by -90° before OCR.
        /// </summary>
        private bool ProcessedStep2()
        {
            try
            {
                // Распознаем серию и номер (вынесены сбоку паспорта)
                string serienumberimage = cOCR.CropBitmap($"{this.ImageSource.Tag}", Structure.SeriesNumberRect);
                string rotatedimage = cOCR.RotateBitmapEasy(serienumberimage, -90);
                DisposeImageSource();
                //
                this.ImageSource = new SKBitmapTag(rotatedimage);
                this.ImageSource.Tag = rotatedimage;
                int tries = 3;
                while (!cOCR.ParseTsv($"{this.ImageSource.Tag}"))
                {
                    tries--;
                    if (tries <= 0)
                    {
                        ErrorMessage = cOCR.Result.ErrorValue;
                        return false;
                    }
                }
                cOCR.Result.TrimItems();
                cOCR.Result.SortItems(ImageSource.Size);
                //
                string number = cOCR.Result.ToString();
                number = number.Replace(" ", "");
                if (number.Length >= 10)
                {
                    Structure.SeriesValue = number.Substring(0, 4);
                    Structure.NumberValue = number.Substring(4, 6);
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Reads the path before disposing the bitmap; only paths containing "[temp]", in any
        /// letter case, are deleted, and a failed delete is ignored.
        /// </summary>
        private void DisposeImageSource()
        {
            if (this.ImageSource != null)
            {
                string file = $"{this.ImageSource.Tag}";
                this.ImageSource.Dispose();
                this.ImageSource = null;
                try
                {
                    if (file.Length > 0 && file.ToLower().Contains("[temp]"))
                        File.Delete(file);
                }
                catch { }
            }
        }
        //
        //IDisposable
        public void Dispose()
        {
            try
            {
                DisposeImageSource();
                if (cOCR != null)
                    cOCR.Dispose();
                cOCR = null;
            }
            catch { }
        }
        //

        private class PassportStructure
        {
            public List<PassportAnchor> Anchors = new List<PassportAnchor>();
            public List<PassportAttribute> Attributes = new List<PassportAttribute>();
            public Rectangle SeriesNumberRect = Rectangle.Empty;
            public string SeriesValue = "";
            public string NumberValue = "";
            //
            public PassportStructure()
            {
                #region Страница с фотографией
                // Anchors[0] becomes the origin: CorrectCoords subtracts (38, 86) from every
                // rectangle, so "фамилия" moves to (138, 333) and the "Дата выдачи" zone to (62,
                // 69).
                Anchors.Add(new PassportAnchor() { Rect = new Rectangle(38, 86, 58, 7), Value = "паспорт выдан" });
                Anchors.Add(new PassportAnchor() { Rect = new Rectangle(38, 169, 51, 6), Value = "дата выдачи" });
                Anchors.Add(new PassportAnchor() { Rect = new Rectangle(204, 169, 75, 6), Value = "код подразделения" });
                Anchors.Add(new PassportAnchor() { Rect = new Rectangle(176, 419, 33, 5), Value = "фамилия" });
                Anchors.Add(new PassportAnchor() { Rect = new Rectangle(176, 475, 16, 5), Value = "имя" });
                Anchors.Add(new PassportAnchor() { Rect = new Rectangle(176, 502, 33, 5), Value = "отчество" });
                Anchors.Add(new PassportAnchor() { Rect = new Rectangle(176, 547, 24, 6), Value = "место" });
                //
                Attributes.Add(new PassportAttribute() { Rect = new Rectangle(107, 72, 363, 19), Name = "Паспорт выдан" });
                Attributes.Add(new PassportAttribute() { Rect = new Rectangle(41, 99, 432, 20), Name = "Паспорт выдан" });
                Attributes.Add(new PassportAttribute() { Rect = new Rectangle(39, 125, 434, 20), Name = "Паспорт выдан" });
                Attributes.Add(new PassportAttribute() { Rect = new Rectangle(100, 155, 99, 17), Name = "Дата выдачи" });
                Attributes.Add(new PassportAttribute() { Rect = new Rectangle(293, 155, 176, 18), Name = "Код подразделения" });
                Attributes.Add(new PassportAttribute() { Rect = new Rectangle(220, 404, 250, 18), Name = "Фамилия" });
                Attributes.Add(new PassportAttribute() { Rect = new Rectangle(179, 433, 292, 19), Name = "Фамилия" });
                Attributes.Add(new PassportAttribute() { Rect = new Rectangle(204, 460, 266, 18), Name = "Имя" });
                Attributes.Add(new PassportAttribute() { Rect = new Rectangle(219, 488, 250, 18), Name = "Отчество" });
                Attributes.Add(new PassportAttribute() { Rect = new Rectangle(199, 517, 47, 17), Name = "Пол" });
                Attributes.Add(new PassportAttribute() { Rect = new Rectangle(303, 517, 164, 17), Name = "Дата рождения" });
                Attributes.Add(new PassportAttribute() { Rect = new Rectangle(222, 544, 245, 17), Name = "Место рождения" });
                Attributes.Add(new PassportAttribute() { Rect = new Rectangle(179, 570, 290, 18), Name = "Место рождения" });
                Attributes.Add(new PassportAttribute() { Rect = new Rectangle(180, 596, 290, 19), Name = "Место рождения" });
                #endregion
                CorrectCoords();
            }
            /// <summary>
            /// Clears matched positions, zone values and series/number but keeps the template
            /// Rects.
            /// </summary>
            internal void Reset()
            {
                foreach (var item in Anchors)
                    item.ThisRect = Rectangle.Empty;
                SeriesValue = "";
                NumberValue = "";
                foreach (var item in Attributes)
                {
                    item.ThisRect = Rectangle.Empty;
                    item.Value = "";
                }
            }
            /// <summary>
            /// minx and miny are read before the loops, since Anchors[0] is itself shifted to (0,
            /// 0) along with the rest; a second call would therefore shift nothing.
            /// </summary>
            private void CorrectCoords()
            {
                int minx = Anchors[0].Rect.X;
                int miny = Anchors[0].Rect.Y;
                foreach (var item in Anchors)
                    item.MoveTo(minx, miny);
                foreach (var item in Attributes)
                    item.MoveTo(minx, miny);
            }
            /// <summary>
            /// Returns the image position of the first anchor, found or estimated, and fills each
            /// zone's ThisRect and SeriesNumberRect. The scale koof is the average ratio of image
            /// distance to template distance over every pair of found anchors: a pair 100 apart in
            /// the template and 150 apart in the image gives 1.5.
            /// </summary>
            internal (double, double) Calculated(Size imageSize)
            {
                double koof = 0, minx, miny;
                int counter = 0;
                #region процент соответствия
                // Проверяем все якоря между собой и устанавливаем процент соотвсетствия масштаба к оригиналу
                for (int i = 0; i < Anchors.Count; i++)
                {
                    if (!Anchors[i].ThisRect.IsEmpty)
                    {
                        var anchorstart = Anchors[i];
                        for (int j = i + 1; j < Anchors.Count; j++)
                        {
                            if (!Anchors[j].ThisRect.IsEmpty)
                            {
                                var anchorend = Anchors[j];
                                double distE = ClassSystem.GetDistance(anchorend.ThisRect.Location, anchorstart.ThisRect.Location);
                                double distO = ClassSystem.GetDistance(anchorend.Rect.Location, anchorstart.Rect.Location);
                                koof += distE / distO;
                                counter++;
                            }
                        }
                    }
                }
                // Step1 guarantees two found anchors, so counter is at least 1 here.
                koof = koof / counter;
                #endregion
                #region Изменение масштаба
                // Вычисляем смещение по первой точке масштабным коэффициентом к оригиналу
                minx = Anchors[0].ThisRect.X;
                miny = Anchors[0].ThisRect.Y;
                counter = 0;
                // An unmatched first anchor has an empty ThisRect, read as (0, 0); its position is
                // then estimated from each other found anchor and the estimates are averaged.
                if (minx == 0 && miny == 0)
                {
                    for (int i = 1; i < Anchors.Count; i++)
                    {
                        if (!Anchors[i].ThisRect.IsEmpty)
                        {
                            var anchorstart = Anchors[0];
                            var anchorend = Anchors[i];
                            var start1 = anchorstart.Rect.Location;
                            var end1 = anchorend.Rect.Location;
                            var end2 = anchorend.ThisRect.Location;
                            double dist = ClassSystem.GetDistance(end1, start1); //Вычисляем дистанцию между точками по оригиналу
                            double distn = dist * koof; //Понижением между свежий дистанцией
                            double radius = distn; //Радиус равен дистанции, остается найти точку на радиусе, которая укажет на позицию первой точки
                            ///
                            ///Вычисляем радиус в координатах оригинального паспорта
                            int x1 = start1.X; int y1 = start1.Y;
                            int x2 = end1.X; int y2 = end1.Y;
                            int dx = x2 - x1;
                            int dy = y2 - y1;
                            double fsin = dx / dist;
                            double fcos = dy / dist;
                            fsin *= radius;
                            fcos *= radius;
                            /// 
                            double a0 = end2.X - fsin;
                            double b0 = end2.Y - fcos;
                            //
                            minx += a0;
                            miny += b0;
                            counter++;
                        }
                    }
                    // When the first anchor was not found, at least two others were, so counter is
                    // not zero.
                    minx /= counter;
                    miny /= counter;
                }
                // Корректируем все зоны распознавания
                foreach (var item in Attributes)
                {
                    // Zones are scaled by koof about the template origin only; the offset is
                    // instead subtracted from word rectangles in Step1, and no rotation is applied
                    // because deskewing happened earlier.
                    item.ThisRect = new Rectangle((int)(item.Rect.X * koof), (int)(item.Rect.Y * koof),
                        (int)(item.Rect.Width * koof), (int)(item.Rect.Height * koof));
                }
                // Вычисляем зону для серии/номера
                int miny2 = Int32.MaxValue, maxy2 = Int32.MinValue, maxx2 = Int32.MinValue;
                foreach (var item in Attributes)
                {
                    if (item.ThisRect.Top < miny2) miny2 = item.ThisRect.Top;
                    if (item.ThisRect.Bottom > maxy2) maxy2 = item.ThisRect.Bottom;
                    if (item.ThisRect.Right > maxx2) maxx2 = item.ThisRect.Right;
                }
                SeriesNumberRect = new Rectangle(maxx2 + (int)minx, miny2 + (int)miny, imageSize.Width - (maxx2 + (int)minx), maxy2 - miny2);
                //
                #endregion
                return (minx, miny);
            }
        }
        private class PassportAnchor
        {
            /// <summary>
            /// Rect is the reference position after CorrectCoords; Value is compared in lower case;
            /// ThisRect stays empty until an OCR word matches.
            /// </summary>
            public Rectangle Rect = Rectangle.Empty;
            public string Value = "";
            public Rectangle ThisRect = Rectangle.Empty;
            internal void MoveTo(int minX, int minY)
            {
                Rect.X -= minX;
                Rect.Y -= minY;
            }
        }
        private class PassportAttribute
        {
            /// <summary>
            /// Rect is the template zone, ThisRect its scaled form from Calculated, and Value the
            /// words gathered from it by Step1.
            /// </summary>
            public Rectangle Rect = Rectangle.Empty;
            public string Name = "";
            public string Value = "";
            public Rectangle ThisRect = Rectangle.Empty;
            public override string ToString()
            {
                return $"{Name} : {Value} => {ThisRect}";
            }
            internal void MoveTo(int minX, int minY)
            {
                Rect.X -= minX;
                Rect.Y -= minY;
            }
        }
    }
}
