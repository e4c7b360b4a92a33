/*
 * Ties together the settings, the block data and the editor window. Initialize must run first: it
 * derives the settings file name from the blocks file and creates ClassSetting, which loads at
 * once, and ClassData, each given a back-reference to this object. ShowForm reuses the window
 * while it is open, creates a new one after it has closed, and relays the window's change event
 * outward as MyBlocksChanged carrying FileMyBlocks.
 */
using System;
using System.Globalization;
using System.IO;

namespace EditMyBlocks
{
    public class ClassMain
    {
        #region Публичные переменные

        public CultureInfo CurrentCulture;

        public ClassSetting cSetting;
        public ClassData cData;
        public EditMyBlocksWindow fEditMyBlocks;
        #endregion

        public event EventHandler<string> MyBlocksChanged;

        /// <summary>
        /// Init program
        /// </summary>
        public void Initialize(string pathSetting, string fileMyBlocks)
        {
            this.FileMyBlocks = fileMyBlocks;
            // The settings file takes the blocks file's base name with ".ini" in the settings
            // folder. For example, "cfg" and "data/MyBlocks.xml" give "cfg/MyBlocks.ini".
            this.FileSetting = Path.Combine(pathSetting, Path.GetFileNameWithoutExtension(fileMyBlocks) + ".ini");

            this.cSetting = new ClassSetting();
            this.cSetting.Program = this;
            // FileSetting and the Program link are both set before loading.
            this.cSetting.LoadSetting();

            this.cData = new ClassData();
            this.cData.Program = this;
        }

        /// <summary>
        /// Показать окно программы
        /// </summary>
        public void ShowForm()
        {
            // A closed window is replaced rather than shown again. The change handler is attached
            // only to a newly created instance, so an open window is never subscribed twice.
            if (this.fEditMyBlocks == null || this.fEditMyBlocks.IsClosed)
            {
                this.fEditMyBlocks = new EditMyBlocksWindow();
                this.fEditMyBlocks.Program = this;
                this.fEditMyBlocks.MyBlocksChanged += FEditMyBlocks_MyBlocksChanged;
            }

            this.fEditMyBlocks.Show();
            this.fEditMyBlocks.Activate();
        }

        /// <summary>
        /// Обработка изменений в панели ToolBox
        /// </summary>
        private void FEditMyBlocks_MyBlocksChanged(object sender, EventArgs e) => this.MyBlocksChanged?.Invoke(this, this.FileMyBlocks);
        
        /// <summary>
        /// Имя файла настроек 
        /// </summary>
        public string FileSetting = "";

        /// <summary>
        /// Имя файла с блоками
        /// </summary>
        public string FileMyBlocks = "";

        /// <summary>
        /// Путь создания резервных копий файла с блоками
        /// </summary>
        public string BackupPath = "";
    }
}
