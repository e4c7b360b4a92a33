/*
 * Commands for a variable view built from log items: add, clear, copy and filter them, get the
 * current list or the selection, and find the last item for a message block.
 */
using ReactiveUI;
using DiagramDesigner.Models;
using System.Collections.Generic;

namespace DiagramDesigner.ViewModels;

public interface IVariableViewCommand
{
     void AddLog(LogItem item);
    bool IsLogExists();
    void LogClear();
    void CopyToClipboard();
    DiagramDesigner.Models.LogItem GetSelectedItem();
    void SetFilter(string text);
    List<LogItem> GetCurrentItems();

    DiagramDesigner.Models.LogItem FindLastItem(string messageBlock);

}
