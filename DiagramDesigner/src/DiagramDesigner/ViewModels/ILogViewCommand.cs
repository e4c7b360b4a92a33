/*
 * Commands a log view exposes: add entries, check whether any exist, clear, copy, save, and read
 * the selected entry.
 */
using ReactiveUI;
using DiagramDesigner.Models;

namespace DiagramDesigner.ViewModels;

public interface ILogViewCommand
{
    void AddLog(LogItem item);
    bool IsLogExists();
    void LogClear();
    void CopyToClipboard();
    void LogSave();
    DiagramDesigner.Models.LogItem GetSelectedItem();
}
