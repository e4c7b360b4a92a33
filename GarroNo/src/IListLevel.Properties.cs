/*
 * Exposes a list level's settings as C# properties, each forwarding to an abstract Get or Put
 * method of IListLevel with no checks or caching. Application and LevelIndex are read-only. The
 * numbering style, start number, bullet symbol, restart setting and template text can be both read
 * and written.
 */
namespace GarroNo
{
    public unsafe abstract partial class IListLevel
    {
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// No setter: the level's index can only be read.
        /// </summary>
        public int LevelIndex
        {
            get
            {
                return GetLevelIndex();
            }
        }

        public NumberingStyleEnum NumberingStyle
        {
            get
            {
                return GetNumberingStyle();
            }
            set
            {
                PutNumberingStyle(value);
            }
        }

        public int StartNumber
        {
            get
            {
                return GetStartNumber();
            }
            set
            {
                PutStartNumber(value);
            }
        }

        public string BulletSymbol
        {
            get
            {
                return GetBulletSymbol();
            }
            set
            {
                PutBulletSymbol(value);
            }
        }

        /// <summary>
        /// Typed as int, not bool, and passed unchanged to
        /// PutRestartNumberingOnUpperListLevelOccurrence.
        /// </summary>
        public int RestartNumberingOnUpperListLevelOccurrence
        {
            get
            {
                return GetRestartNumberingOnUpperListLevelOccurrence();
            }
            set
            {
                PutRestartNumberingOnUpperListLevelOccurrence(value);
            }
        }

        public string TemplateText
        {
            get
            {
                return GetTemplateText();
            }
            set
            {
                PutTemplateText(value);
            }
        }
    }
}
