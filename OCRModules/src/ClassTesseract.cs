/*
 * Runs the Tesseract command-line engine as an external process for OCR and page orientation work.
 * Recognition goes image → ScaleBitmap → temporary PNG → ProcessedTesseract → text or TSV read
 * back from disk → Result, and the temporary files are deleted afterwards; the file-path overloads
 * only load a bitmap and delegate. Initialize must run first, because it sets TesseractPath and
 * TessdataPath, which every process launch uses. DetectAngle runs orientation detection,
 * AutoRotateImage uses it to turn a page upright, and AutoAlignmentPage straightens small skews
 * measured from horizontal lines. Intermediate images are handed to the inherited temp-file list
 * through AddListTempFiles.
 */
using System.Diagnostics;
using SkiaSharp;
using MainHelpers;
using static MainHelpers.ImageExtensions;
using static MainHelpers.Paths;
using System.Collections.Generic;

namespace OCRModules
{
    public class ClassTesseract : ClassOCRBase
    {
        private string TesseractPath = "";
        private string TessdataPath = "";

        public ClassTesseract()
        {
            Logger = MegaLogger.Logger.InitializeFiles(PathLog, "Tesseract", 20000000L, 3);
            Logger.IsWriteLog = IsLorrotixTest || IsLorrotix;
        }

        /// <summary>
        /// Succeeds only when the bin directory exists; the tessdata directory is not checked here.
        /// </summary>
        public override bool Initialize()
        {
            PathWorkData = Paths.PathWorkData;
            FindTesseractPath();
            Logger.WriteLog("TesseractPath = " + TesseractPath);
            if (!Directory.Exists(TesseractPath)) return false;
            return true;
        }

        void FindTesseractPath()
        {
            // Both paths are fixed subfolders of PathRobot; nothing is searched for.
            TesseractPath = Path.Combine(PathRobot, "tesseract", "bin");
            TessdataPath = Path.Combine(PathRobot, "tesseract", "tessdata");
        }

        /// <summary>
        /// Any exception from Load or from the delegated call is caught here and written to Result
        /// as an Error status with its message; the loaded bitmap is disposed after the inner
        /// overload returns.
        /// </summary>
        public override bool ParseText(string fileName)
        {
            try
            {
                Result.Dispose();
                using (var bitmap = Load(fileName))
                {
                    return ParseText(bitmap);
                }
            }
            catch (Exception e)
            {
                Result.ErrorValue = e.Message;
                Result.Status = OCRStatus.Error;
                return false;
            }
        }

        public override bool ParseText(SKBitmap image)
        {
            // Both temp names are created before the try, so the finally block can delete them on
            // every exit path.
            var newFileName = GetTempFile(".png");
            var resultFileName = GetTempFile(".txt");
            try
            {
                Result.Dispose();
                using (var bitmap = ScaleBitmap(image))
                {
                    // The PNG written here is the input file handed to the tesseract process.
                    bitmap.Save(newFileName, SkiaSharp.SKEncodedImageFormat.Png, 100);

                    // Tesseract writes its text to resultFileName with ".txt" appended. Bare "\n"
                    // breaks become "\r\n" and the outer whitespace is trimmed. A failed run
                    // yields "", which is still passed to Result.ParseText.
                    var resultValue = ProcessedTesseract(newFileName, resultFileName).Replace('\n'.ToString(), "\r\n").Trim();

                    return Result.ParseText(resultValue);
                }
            }
            catch (Exception e)
            {
                Result.ErrorValue = e.Message;
                Result.Status = OCRStatus.Error;
                return false;
            }
            finally
            {
                try { File.Delete(newFileName); } catch { }
                // The file tesseract created is the base name plus ".txt", which is why the suffix
                // is added here; delete errors are swallowed so that cleanup never replaces the
                // returned result.
                try { File.Delete(resultFileName + ".txt"); } catch { }
            }
        }

        public override bool ParseTsv(string fileName)
        {
            try
            {
                Result.Dispose();
                using (var bitmap = Load(fileName))
                {
                    return ParseTsv(bitmap);
                }
            }
            catch (Exception e)
            {
                Result.ErrorValue = e.Message;
                Result.Status = OCRStatus.Error;
                return false;
            }
        }

        public override bool ParseTsv(SkiaSharp.SKBitmap image)
        {
            var newFileName = GetTempFile(".png");
            var resultFileName = GetTempFile(".tsv");
            try
            {
                Result.Dispose();
                using (var bitmap = ScaleBitmap(image))
                {
                    bitmap.Save(newFileName, SkiaSharp.SKEncodedImageFormat.Png, 100);


                    // The ".tsv" extension of resultFileName is what makes ProcessedTesseract add
                    // the tsv config; the raw TSV text goes to Result.ParseTsv without any
                    // line-break changes.
                    var resultValue = ProcessedTesseract(newFileName, resultFileName);

                    return Result.ParseTsv(resultValue);
                }
            }
            catch (Exception e)
            {
                Result.ErrorValue = e.Message;
                Result.Status = OCRStatus.Error;
                return false;
            }
            finally
            {
                try { File.Delete(newFileName); } catch { }
                // Tesseract appends ".tsv" to the output base it was given, so that is the file
                // removed.
                try { File.Delete(resultFileName + ".tsv"); } catch { }
            }
        }

        /// <summary>
        /// Builds the command line, waits up to 300000 ms (five minutes) and returns the content of
        /// the file tesseract wrote. A non-zero exit code, a timeout or any exception produces an
        /// empty string, and exceptions are logged. The output kind is chosen only from the
        /// extension of fileresult.
        /// </summary>
        string ProcessedTesseract(string fileimage, string fileresult)
        {
            try
            {
                bool isTsv = Path.GetExtension(fileresult) == ".tsv";
                // When OnlyDigits is set, the outputbase and digits config names are passed to
                // tesseract; otherwise this part of the arguments stays empty.
                string outputbase = OnlyDigits ? "outputbase digits" : "";
                // Empty optional parts only leave extra spaces in Arguments. The -l value is
                // whatever Languages.ToSym3 yields with '+' as separator, the form tesseract uses
                // to combine languages.
                var startInfo = new ProcessStartInfo()
                {
                    WorkingDirectory = TesseractPath,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    FileName = Path.Combine(TesseractPath, "tesseract"),
                    Arguments = $" \"{fileimage}\" \"{fileresult}\" --tessdata-dir \"{TessdataPath}\" -l {Languages.ToSym3('+')} {outputbase} {(isTsv ? "tsv" : "")}",
                };
                var p = Process.Start(startInfo);
                if (p.WaitForExit(300000))
                {
                    if (p.ExitCode != 0)
                        return "";
                    // Tesseract treats fileresult as a base name and adds the extension itself, so
                    // the read path gets ".tsv" or ".txt" appended.
                    return File.ReadAllText(fileresult + (isTsv ? ".tsv" : ".txt"));
                }
                else
                {
                    return "";
                }
            }
            catch (Exception e)
            {
                Logger.WriteLog(e);
                return "";
            }
        }


        /// <summary>
        /// Runs tesseract in orientation-detection mode (--psm 0) and returns the value from its
        /// "Rotate:" line; it returns 0 when no attempt succeeds or when anything throws.
        /// </summary>
        public int DetectAngle(string fileimage, string language)
        {
            try
            {
                var templang = "eng";
                if (language.Contains("rus", StringComparison.CurrentCultureIgnoreCase))
                    templang = "rus";
                templang = "osd";
                // min_characters_to_try starts at 50 and drops by 10 after each failed or
                // timed-out run. That gives at most five tries (50, 40, 30, 20, 10); if none
                // succeeds, the loop ends with readValue still empty.
                var minchar = 50;
                string resultFile = string.Empty,
                    readValue = "";
                while (minchar > 0)
                {
                    resultFile = GetTempFile("txt");
                    var p = Process.Start(new ProcessStartInfo()
                    {
                        WorkingDirectory = TesseractPath,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        FileName = Path.Combine(TesseractPath, "tesseract"),
                        Arguments = $" \"{fileimage}\" \"{resultFile}\" --psm 0 --tessdata-dir \"{TessdataPath}\" -l {templang} -c min_characters_to_try={minchar}",
                    });
                    if (p.WaitForExit(300000) && p.ExitCode == 0)
                    {
                        // The orientation report is written to the output base plus ".osd". The
                        // file is queued as a temp file, and the first successful run ends the
                        // loop.
                        readValue = File.ReadAllText(resultFile + ".osd");
                        AddListTempFiles(resultFile + ".osd");
                        break;
                    }
                    minchar -= 10;
                }
                if (readValue.Length == 0) return 0;

                // Takes the text after "Rotate:" and after "Orientation in degrees:" up to the
                // line end. When both read 0, or both read 180, that number is returned; otherwise
                // the Rotate value is parsed, so Rotate 90 with Orientation 270 returns 90. A
                // non-numeric Rotate value makes int.Parse throw, and the catch turns that into 0.
                string Orientationdegrees = ClassSystem.GetSubString(readValue, "Rotate:", "\n").Trim(),
                    Orientationconfi = ClassSystem.GetSubString(readValue, "Orientation in degrees:", "\n").Trim();
                if (Orientationdegrees == Orientationconfi && Orientationdegrees == "0")
                    return 0;
                if (Orientationdegrees == Orientationconfi && Orientationdegrees == "180")
                    return 180;
                else
                    return int.Parse(Orientationdegrees);
            }
            catch (Exception e)
            {
                Logger.WriteLog(e);
                return 0;
            }
        }

        /// <summary>
        /// Returns the path of an upright copy of the page and reports the turn through angle. The
        /// original path comes back when the angle is 0 or when anything throws.
        /// </summary>
        public string AutoRotateImage(string oldimage, string language, out int angle)
        {
            angle = 0;
            try
            {
                if (string.IsNullOrEmpty(language))
                    language = "rus";
                string newFileImage = GetTempFile(".png");
                
                angle = DetectAngle(oldimage, language);
                if (angle == 0) return oldimage;

                using (var bitmap = Load(oldimage))
                {
                    // Angles other than 90, 180 and 270 match no branch, so the image is saved
                    // unrotated under the new name.
                    if (angle == 90)
                        bitmap.RotateFlip(RotateType.Rotate90CW);
                    else if (angle == 180)
                        bitmap.RotateFlip(RotateType.Rotate180CW);
                    else if (angle == 270)
                        bitmap.RotateFlip(RotateType.Rotate270CW);
                    bitmap.Save(newFileImage, SkiaSharp.SKEncodedImageFormat.Png, 100);
                }
                // After a quarter turn, detection is repeated on the result. If it still reports
                // 180, the image is rotated a further 180 degrees into a second file, and angle is
                // reported as 90.
                if (angle == 90 || angle == 270)
                {
                    var osdangle = DetectAngle(newFileImage, language);
                    if (osdangle == 180)
                    {
                        angle = 90;
                        string newFileImage2 = GetTempFile(".png");
                        using (var bitmap = Load(newFileImage))
                        {
                            if (osdangle == 180)
                                bitmap.RotateFlip(RotateType.Rotate180CW);
                            bitmap.Save(newFileImage2, SkiaSharp.SKEncodedImageFormat.Png, 100);
                            newFileImage = newFileImage2;
                        }
                    }
                }
                // The input path is added to the temp-file list; the returned file is not.
                AddListTempFiles(oldimage);
                return newFileImage;
            }
            catch
            {
                return oldimage;
            }
        }

        /// <summary>
        /// Deskews a page by adding up small rotation angles measured from its horizontal lines,
        /// then applying that sum to the original file in one rotation.
        /// </summary>
        public string AutoAlignmentPage(string oldimage, int oCRHorizCellScale, int autoAlignmentPageValue)
        {
            var InputFile = oldimage;
            try
            {
                double sumRotate = 0;
                // Множество полученных углов (выбираем общий)
                for (int n = 5; n > 0; n--)
                {
                    bool isRotate = false;
                    // A value of oCRHorizCellScale below 1 falls back to 40 for line detection.
                    int horizLineSize = oCRHorizCellScale;
                    if (horizLineSize < 1)
                        horizLineSize = 40;
                    using (ClassTableDetectOCR analize = new ClassTableDetectOCR())
                    {
                        analize.Initialize();

                        if (analize.HorizLinesDetect(oldimage, horizLineSize))
                        {
                            var sumgarph = analize.GetLargeHorizLine(autoAlignmentPageValue);

                            // Поворачиваем только в том случае если получили значение
                            if (sumgarph != null)
                            {
                                var rotateValue = sumgarph.GetHorizAngle();
                                if (ClassSystem.CheckAngleZero(Math.Abs(rotateValue)))
                                    break;

                                // Поворачиваем только если угол не очень большой
                                if (Math.Abs(rotateValue) < 20)
                                {
                                    // oldimage now points at the rotated copy, so the next pass
                                    // measures the corrected image. For example, passes giving 3.0
                                    // and then 0.4 degrees leave sumRotate at 3.4 if the third
                                    // pass is accepted as zero.
                                    oldimage = RotateBitmap(oldimage, rotateValue);
                                    isRotate = true;
                                    sumRotate += rotateValue;
                                }

                            }
                        }

                        if (isRotate == false)
                            break;

                    }
                }

                // The last intermediate image is queued as a temp file, and InputFile is rotated
                // once by the total, so the output comes from a single rotation of the input.
                if (sumRotate != 0)
                {
                    AddListTempFiles(oldimage);
                    return RotateBitmap(InputFile, sumRotate);
                }

                return InputFile;
            }
            catch (Exception e)
            {
                Logger.Log(e);
                return InputFile;
            }
        }

        internal void RemoveFromTempFiles(string file)
        {
            // Takes a path out of the inherited temp-file list, so the base class no longer tracks
            // it.
            listTempFiles.Remove(file);
        }
    }
}
