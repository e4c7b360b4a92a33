/*
 * Wraps a native OCR engine loaded at run time from GarroNo.dll and turns its recognition output
 * into JSON in the Yandex Vision shape. Initialize loads the library, binds three exported
 * functions to delegates, starts the engine and loads its modules. IsInitialized becomes true only
 * if all of that succeeds. Processed recognizes one image file, rebuilds words and lines through
 * the nested RecognizedText, Line, Word and Character classes, and serializes them. Dispose
 * releases the engine, the delegates and, when the library allows it, the library itself.
 */
using GarroNo;
using MainHelpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using static OCRModules.Extensions;

namespace OCRModules
{
    public class InteropContentReader
    {
        /// <summary>
        /// Delegate shapes for the library's exports. The engine comes back through the ref
        /// parameter, and the returned int is passed to Marshal.ThrowExceptionForHR.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate int InitializeEngine(string customerProjectId, string licensePath, string licensePassword, string dataFolder, string tempFolder,
                                                                                bool isSharedCPUCoresMode, ref GarroNo.IEngine engine);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int DeinitializeEngine();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int DllCanUnloadNow();

        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibraryEx(string dllToLoad, IntPtr reserved, uint flags);
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);
        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr hModule);
        /// <summary>
        /// Tells Windows to resolve the library's own dependencies from the library's folder rather
        /// than the application's.
        /// </summary>
        private const uint LOAD_WITH_ALTERED_SEARCH_PATH = 8;

        /// <summary>
        /// Module handle from LoadLibraryEx; it is zero while nothing is loaded.
        /// </summary>
        IntPtr dllHandle = IntPtr.Zero;

        private InteropContentReader.InitializeEngine initializeEngine;
        private InteropContentReader.DeinitializeEngine deinitializeEngine;
        private InteropContentReader.DllCanUnloadNow dllCanUnloadNow;
        private IEngine engine;

        public IEngine Engine
        {
            get
            {
                return engine;
            }
        }

        /// <summary>
        /// Dropping the engine reference and forcing two collections, with finalizers run in
        /// between, releases the managed wrappers before DeinitializeEngine runs. The library is
        /// freed only when DllCanUnloadNow returns 0. A failure code from it is thrown after all
        /// fields are cleared, while a non-negative one passes silently. A second call does nothing
        /// because engine is already null.
        /// </summary>
        internal void Dispose()
        {
            if (engine == null)
                return;
            engine = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            deinitializeEngine();
            int hr2 = dllCanUnloadNow();
            if (hr2 == 0)
                FreeLibrary(dllHandle);
            dllHandle = IntPtr.Zero;
            initializeEngine = null;
            deinitializeEngine = null;
            dllCanUnloadNow = null;
            Marshal.ThrowExceptionForHR(hr2);
        }

        public bool IsInitialized
        {
            get;
            set;
        }

        [STAThread]
        internal void Initialize()
        {
            // Reset first, so a failed or repeated start-up leaves the reader marked unusable.
            IsInitialized = false;
            try
            {
                // A missing folder or library returns quietly with IsInitialized still false.
                string dllFolder = GetDllFolder();
                if (dllFolder.Length == 0)
                    return;
                string dllFile = Path.Combine(dllFolder, "GarroNo.dll");
                if (!File.Exists(dllFile))
                    return;
                string customerProjectId = "YOUR_CUSTOMER_PROJECT_ID";
                dllHandle = LoadLibraryEx(dllFile, IntPtr.Zero, LOAD_WITH_ALTERED_SEARCH_PATH);
                try
                {
                    if (dllHandle == IntPtr.Zero)
                        throw new Exception($"Can't load {dllFile}");
                    IntPtr initFuncHandle = GetProcAddress(dllHandle, "InitializeEngine");
                    if (initFuncHandle == IntPtr.Zero)
                        throw new Exception($"Can't find InitializeEngine function");
                    IntPtr deinitFuncHandle = GetProcAddress(dllHandle, "DeinitializeEngine");
                    if (deinitFuncHandle == IntPtr.Zero)
                        throw new Exception($"Can't find DeinitializeEngine function");
                    IntPtr canunloadFuncHandle = GetProcAddress(dllHandle, "DllCanUnloadNow");
                    if (canunloadFuncHandle == IntPtr.Zero)
                        throw new Exception($"Can't find DllCanUnloadNow function");
                    initializeEngine = (InitializeEngine)Marshal.GetDelegateForFunctionPointer(initFuncHandle, typeof(InitializeEngine));
                    deinitializeEngine = (DeinitializeEngine)Marshal.GetDelegateForFunctionPointer(deinitFuncHandle, typeof(DeinitializeEngine));
                    dllCanUnloadNow = (DllCanUnloadNow)Marshal.GetDelegateForFunctionPointer(canunloadFuncHandle, typeof(DllCanUnloadNow));
                    // A failure code from start-up becomes an exception and goes to the cleanup
                    // below.
                    Marshal.ThrowExceptionForHR(initializeEngine(customerProjectId, "", "", "", "", false, ref engine));
                    engine.LoadModule(GarroNoModuleEnum.CREM_Image);
                    engine.LoadModule(GarroNoModuleEnum.CREM_LayoutAnalyzer);
                    engine.LoadModule(GarroNoModuleEnum.CREM_OCR);
                    engine.LoadPredefinedProfile("TextExtraction_Accuracy");
                }
                catch (Exception e)
                {
                    // Cleanup mirrors Dispose: wrappers are collected before DeinitializeEngine,
                    // which runs only if an engine was created, and the library is always freed
                    // here. The rethrow is swallowed by the outer catch, so callers see only
                    // IsInitialized staying false.
                    Program.AddLog(e);
                    bool engineCreated = engine != null;
                    engine = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                    if (engineCreated)
                        deinitializeEngine();
                    FreeLibrary(dllHandle);
                    dllHandle = IntPtr.Zero;
                    initializeEngine = null;
                    deinitializeEngine = null;
                    dllCanUnloadNow = null;
                    throw;
                }
                IsInitialized = true;
            }
            catch
            {
            }
        }

        private string GetDllFolder()
        {
            try
            {
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Recognizes the first page of the image file and returns JSON for ParseJsonYandex, or an
        /// empty string on any exception. languageCodes is a comma-separated list such as
        /// English,Russian. The document is closed whether or not recognition succeeds.
        /// </summary>
        internal string Processed(string fileimage, string languageCodes)
        {
            CRDocument doc = null;
            try
            {
                PrepareImageMode pim = engine.CreatePrepareImageMode();
                DocumentProcessingParams docParams = engine.CreateDocumentProcessingParams();
                PageProcessingParams pageParams = docParams.PageProcessingParams;
                pageParams.RecognizerParams.SetPredefinedTextLanguage(languageCodes);
                disableAllModifications(pim, pageParams);
                doc = engine.CreateCRDocument();
                doc.AddImageFile(fileimage, pim, null);
                if (doc.Pages.Count == 0)
                    throw new Exception("No pages in a file");
                doc.Pages[0].ImageDocument.RemoveGarbage(null, -1);
                doc.Process(docParams);
                CRPage frPage = doc.Pages[0];
                frPage.Flush(false);
                int blocCount = frPage.Layout.Blocks.Count;

                // All recognized lines go into one page holding one block. The outer nesting
                // reproduces the JSON layout the parser reads and carries no data of its own.
                JsonYandexVision.RootObject irzroot = new JsonYandexVision.RootObject()
                {
                    textAngle = 0,
                    results = new List<JsonYandexVision.Result>()
                    {
                        new JsonYandexVision.Result
                        {
                            results = new List<JsonYandexVision.Result2>()
                            {
                                new JsonYandexVision.Result2
                                {
                                    textDetection = new JsonYandexVision.TextDetection()
                                    {
                                        pages = new List<JsonYandexVision.Page>()
                                        {
                                            new JsonYandexVision.Page
                                            {
                                                blocks = new List<JsonYandexVision.Block>()
                                                {
                                                    new JsonYandexVision.Block
                                                    {
                                                        lines = new List<JsonYandexVision.Line>()
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                };
                JsonYandexVision.Block blk = irzroot.results[0].results[0].textDetection.pages[0].blocks[0];
                // Lines are rebuilt from characters and sorted by mean Y before export. JSON line
                // order therefore follows vertical position rather than block order.
                RecognizedText rec = new RecognizedText(frPage);
                rec.CorrectLines();
                foreach (Line line in rec.lines)
                {
                    JsonYandexVision.Line lines = new JsonYandexVision.Line()
                    {
                        words = new List<JsonYandexVision.Word>()
                    };
                    foreach (Word word in line.words)
                    {
                        JsonYandexVision.Word wrd = new JsonYandexVision.Word()
                        {
                            boundingBox = new JsonYandexVision.BoundingBox3()
                            {
                                vertices = new List<JsonYandexVision.Vertex3>()
                            },
                            text = word.Text
                        };
                        // Four vertices in the order top-left, top-right, bottom-right,
                        // bottom-left, with coordinates stored as strings.
                        wrd.boundingBox.vertices.Add(new JsonYandexVision.Vertex3 { x = word.Polygon.TopLeft.X.ToString(), y = word.Polygon.TopLeft.Y.ToString() });
                        wrd.boundingBox.vertices.Add(new JsonYandexVision.Vertex3 { x = word.Polygon.TopRight.X.ToString(), y = word.Polygon.TopRight.Y.ToString() });
                        wrd.boundingBox.vertices.Add(new JsonYandexVision.Vertex3 { x = word.Polygon.BottomRight.X.ToString(), y = word.Polygon.BottomRight.Y.ToString() });
                        wrd.boundingBox.vertices.Add(new JsonYandexVision.Vertex3 { x = word.Polygon.BottomLeft.X.ToString(), y = word.Polygon.BottomLeft.Y.ToString() });
                        lines.words.Add(wrd);
                    }
                    blk.lines.Add(lines);
                }

                string jsonResult = Newtonsoft.Json.JsonConvert.SerializeObject(irzroot);
                return jsonResult;
            }
            catch (Exception e)
            {
                return "";
            }
            finally
            {
                if (doc != null)
                    doc.Close();
            }
        }

        /// <summary>
        /// Turns off skew, orientation, inversion, geometry and shadow/highlight correction.
        /// Resolution handling stays enabled through AutoOverwriteResolution and CorrectResolution.
        /// </summary>
        private void disableAllModifications(PrepareImageMode pim, PageProcessingParams ppp)
        {
            pim.CorrectSkew = false;
            pim.CorrectSkewMode = 0;
            pim.AutoOverwriteResolution = true;
            ppp.PagePreprocessingParams.CorrectShadowsAndHighlights = ThreeStatePropertyValueEnum.TSPV_No;
            ppp.PagePreprocessingParams.CorrectOrientation = false;
            ppp.PagePreprocessingParams.CorrectInvertedImage = false;
            ppp.PagePreprocessingParams.CorrectGeometry = ThreeStatePropertyValueEnum.TSPV_No;
            ppp.PagePreprocessingParams.CorrectResolution = ThreeStatePropertyValueEnum.TSPV_Yes;
            ppp.PagePreprocessingParams.CorrectSkew = ThreeStatePropertyValueEnum.TSPV_No;
        }

        /// <summary>
        /// One recognized non-space character, with its suspicious flag and a polygon built from
        /// the engine's left, top, right and bottom values.
        /// </summary>
        private class Character
        {
            private readonly char _ch;
            private readonly bool _isSuspicious;
            private Polygon _polygon = Polygon.Empty;

            public Character(char ch, ICharParams charParams)
            {
                _ch = ch;
                _isSuspicious = charParams.IsSuspicious;
                _polygon = new Polygon(charParams.Left, charParams.Top, charParams.Right, charParams.Bottom);
            }

            public override string ToString()
            {
                return Value.ToString();
            }

            public char Value
            {
                get
                {
                    return _ch;
                }
            }

            public bool IsSuspicious
            {
                get
                {
                    return _isSuspicious;
                }
            }

            public Polygon Polygon
            {
                get
                {
                    return _polygon;
                }
            }
        }

        /// <summary>
        /// A run of words on one text line, kept in the order they were read.
        /// </summary>
        private class Line
        {
            public System.Collections.Generic.List<Word> words = new System.Collections.Generic.List<Word>();

            private double Y;

            /// <summary>
            /// Mean of the words' centre Y, cached after the first call. The cache is used only
            /// when positive, so a mean of 0 is recomputed on every call, and words added after
            /// caching are not reflected. An empty line would give 0 divided by 0, which
            /// CorrectLines avoids by removing empty lines first.
            /// </summary>
            internal double GetY()
            {
                if (Y > 0)
                    return Y;
                Y = 0.0;
                foreach (Word word in words)
                    Y += word.Polygon.Center.Y;
                Y /= words.Count;
                return Y;
            }
        }

        private class Word
        {
            private readonly string _text;
            private readonly int _startIndex;
            private readonly int _endIndex;
            private Polygon _polygon = Polygon.Empty;

            /// <summary>
            /// startIndex and endIndex are inclusive positions in the shared character list. The
            /// text joins those characters, and each of their polygons is added to the word's
            /// polygon. Example: indexes 2 to 3 over a, b, c, d give cd.
            /// </summary>
            public Word(int startIndex, int endIndex, System.Collections.Generic.List<Character> Text)
            {
                _polygon = Polygon.Empty;
                StringBuilder sb = new StringBuilder();
                for (int i = startIndex; i <= endIndex; i++)
                {
                    sb.Append(Text[i].Value);
                    _polygon.Add(Text[i].Polygon);
                }
                _text = sb.ToString();
                _startIndex = startIndex;
                _endIndex = endIndex;
            }

            public int StartIndex
            {
                get
                {
                    return _startIndex;
                }
            }

            public int EndIndex
            {
                get
                {
                    return _endIndex;
                }
            }

            public override string ToString()
            {
                return _text;
            }

            public string Text
            {
                get
                {
                    return _text;
                }
            }

            public Polygon Polygon
            {
                get
                {
                    return _polygon;
                }
            }
        }

        /// <summary>
        /// Flattens the page into a single list of non-space characters and a list of lines whose
        /// words index into that list.
        /// </summary>
        private class RecognizedText
        {
            public System.Collections.Generic.List<Character> Text;
            public System.Collections.Generic.List<Line> lines;
            /// <summary>
            /// The line currently receiving words; null means the next word opens a new line.
            /// </summary>
            public Line ThisLine;

            public RecognizedText(ICRPage frPage)
            {
                Text = new System.Collections.Generic.List<Character>();
                lines = new System.Collections.Generic.List<Line>();
                ILayoutBlocks blocks = frPage.Layout.Blocks;
                for (int i = 0; i < blocks.Count; i++)
                {
                    IBlock block = blocks[i];
                    buildTextFromBlock(block);
                }
            }

            /// <summary>
            /// Table cells are walked recursively, so text inside tables is collected cell by cell.
            /// Blocks that are neither tables nor text add nothing.
            /// </summary>
            private void buildTextFromBlock(IBlock block)
            {
                if (block.Type == BlockTypeEnum.BT_Table)
                {
                    ITableBlock table = block.GetAsTableBlock();
                    for (int i = 0; i < table.Cells.Count; i++)
                    {
                        ITableCell cell = table.Cells[i];
                        buildTextFromBlock(cell.Block);
                    }
                }
                if (block.Type != BlockTypeEnum.BT_Text)
                    return;
                ITextBlock textBlock = block.GetAsTextBlock();
                for (int i = 0; i < textBlock.Text.Paragraphs.Count; i++)
                {
                    IParagraph par = textBlock.Text.Paragraphs[i];
                    buildTextFromParagraph(par);
                }
            }

            private void buildTextFromParagraph(IParagraph par)
            {
                // startWordIndex indexes the paragraph string, while startPosition indexes Text,
                // which skips whitespace; both move forward at each word end. Example: ab cd\nef
                // gives ab (Text 0..1) and cd (2..3) on one line, and ef (4..5) on the next.
                string parText = par.Text;
                ICharParams charParams = par.Application.CreateCharParams();
                int startWordIndex = 0;
                int startPosition = Text.Count;
                for (int i = 0; i < parText.Length; i++)
                {
                    char ch = parText[i];
                    // One reusable params object is refilled for each character, and Character
                    // copies the values it needs at construction.
                    par.GetCharParams(i, charParams);
                    if (!char.IsWhiteSpace(ch))
                        Text.Add(new Character(ch, charParams));
                    if (char.IsWhiteSpace(ch))
                    {
                        // A word is closed only if characters came since the last break, so
                        // repeated spaces create no empty words.
                        if (startWordIndex < i)
                        {
                            int endWordIndex = Text.Count - 1;
                            if (ThisLine == null)
                                AddLine();
                            ThisLine.words.Add(new Word(startPosition, endWordIndex, Text));
                        }
                        startWordIndex = i + 1;
                        startPosition = Text.Count;
                    }
                    if (ch == '\n' || ch == '\r')
                    {
                        if (startWordIndex < i)
                        {
                            int endWordIndex = Text.Count - 1;
                            if (ThisLine == null)
                                AddLine();
                            ThisLine.words.Add(new Word(startPosition, endWordIndex, Text));
                        }
                        startWordIndex = i + 1;
                        startPosition = Text.Count;
                        // A new line is opened only when the current one holds words, so \r\n
                        // produces one break rather than an empty line.
                        if (ThisLine == null || ThisLine.words.Count > 0)
                        {
                            AddLine();
                        }
                    }
                }
                // Closes a word that runs to the end of the paragraph. A trailing space leaves
                // startWordIndex at the length, so nothing is added.
                if (startWordIndex < parText.Length)
                {
                    int endWordIndex = Text.Count - 1;
                    if (ThisLine == null)
                        AddLine();
                    ThisLine.words.Add(new Word(startPosition, endWordIndex, Text));
                }
                // Each paragraph begins on a fresh line.
                ThisLine = null;
            }

            private void AddLine()
            {
                ThisLine = new Line();
                lines.Add(ThisLine);
            }

            /// <summary>
            /// Drops empty lines, then orders the rest by ascending mean Y using adjacent swaps,
            /// restarting from the first pair after every swap. Lines with equal Y keep their
            /// order.
            /// </summary>
            internal void CorrectLines()
            {
                for (int x = 0; x < lines.Count; x++)
                {
                    if (lines[x].words.Count == 0)
                    {
                        lines.RemoveAt(x);
                        x--;
                    }
                }
                for (int x = 0; x < lines.Count; x++)
                {
                    if (x + 1 >= lines.Count)
                        break;
                    Line l1 = lines[x];
                    Line l2 = lines[x + 1];
                    double y1 = l1.GetY();
                    double y2 = l2.GetY();
                    if (y2 < y1)
                    {
                        lines.Reverse(x, 2);
                        // Set to -1 so that the loop increment restarts the pass at pair 0.
                        x = -1;
                    }
                }
            }
        }
    }
}
