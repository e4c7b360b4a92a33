/*
 * Checks diagram blocks, and only those whose InternalName is "ProcessContainer" get any check.
 * For such a block it reads the nested diagram name and looks for a project diagram file with that
 * name. When no file matches, it writes a red log entry tagged with the block ID and raises the
 * main model's not-found counter.
 */
using Avalonia.Media;
using DiagramDesigner.Functionality;
using DiagramDesigner.Models;
using DiagramDesigner.ViewModels;
using System;
using Languages.Properties;
using System.IO;

namespace DiagramDesigner
{
    public class ClassBlockVerified
    {
        internal void Verify(DesignerItem block)
        {
            try
            {
                if (block == null) { return; }
                // Blocks of any other type pass without a check, and a null block returns at once.
                if(block.InternalName == "ProcessContainer") { this.Verify_ProcessContainer(block); }
            }
            catch { }
        }

        /// <summary>
        /// This method is async void, so Verify returns before the lookup finishes and any
        /// exception ends here silently. An empty name or the "{{{IsExpression}}}" marker skips the
        /// check entirely.
        /// </summary>
        private async void Verify_ProcessContainer(DesignerItem block)
        {
            try
            {
                string NestedDiagramName = await block.ToolboxItemSettings.GetNestedDiagramName(true);
                if (string.IsNullOrEmpty(NestedDiagramName)) { return; }
                if (NestedDiagramName == "{{{IsExpression}}}") { return; }
                FileInfo findfile = null;
                foreach (ProjectFileItem file in App.MainModel.Project.Diagrams)
                {
                    // The match ignores case and compares against FileInfo.Name, which includes
                    // the extension, so a nested name given without its extension matches no file.
                    if (file.Diagram.ThisPath.Name.ToLower() == NestedDiagramName.ToLower())
                    {
                        findfile = file.Diagram.ThisPath;
                        break;
                    }
                }
                if (findfile == null)
                {
                    LogItem log = new LogItem();
                    log.ForegroundColor = Colors.Red;
                    log.Text = Resources.ProcessDiagramNotFound;
                    log.ID = block.ID.ToString();
                    App.MainModel.AddLogMessage(log);
                    App.MainModel.CountDiagramNotFoundError += 1;
                }
            }
            catch { }
        }
    }
}
