/*
 * Lets the user edit the selector of the automation element behind the selected structure-tree
 * node: clone and reorder its blocks, verify or highlight it on screen, and write grid edits back
 * onto block properties. Each row in Selectors carries its block object in Tag, so handlers go
 * from the list's selected index to the row and then to the block. After a clone or move,
 * FillSelectors rebuilds the list from the tree node. Verify and highlight run a throwaway
 * ClassClickUI between ShowHideForm(true) and ShowHideForm(false), then show the result in status
 * flags and per-row IsBad marks. Most methods swallow every exception.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Platform.Storage;
using MsBox.Avalonia.Enums;
using ProcessAgent;
using ProcessAgent.AutomationHelpers;
using ProcessAgent.ClassTools;
using System;
using System.Reflection;

namespace ValvaRio;

public partial class MainWindow
{
    private async void tool_selector_clonerow_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if (this.list_selector.SelectedItem == null) return;
            ProcessAgent.Automation.AutomationElement? element = this.tree_structures.SelectedNode().ToElement();
            if (element == null) return;
            if (element.ValvaRioData == null) return;
            if (element.ValvaRioData.Selector == null) return;
            // The list position is used directly as an index into Selectors, so the two must stay
            // in the same order.
            int index = this.list_selector.SelectedIndex;
            object? tag = this.Selectors[index].Tag;
            BlockBaseElement? node = tag as BlockBaseElement;
            if (node == null) return;
            // Nothing is copied unless the user answers Yes; closing the dialog or answering No
            // leaves the selector unchanged.
            ButtonResult dialog = await MessageBox.MessageQuestion(this, Properties.Resources.CloneRowText, "ValvaRio");
            if (dialog != ButtonResult.Yes) return;
            element.ValvaRioData.Selector.CopyElement(node);
            // The list is rebuilt from the tree node, not patched, so the new row appears wherever
            // CopyElement placed it.
            this.FillSelectors(this.tree_structures.SelectedNode());
        }
        catch { }
    }
    private void tool_selector_uprow_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if (this.list_selector.SelectedItem == null) return;
            ProcessAgent.Automation.AutomationElement? element = this.tree_structures.SelectedNode().ToElement();
            if (element == null) return;
            if (element.ValvaRioData == null) return;
            if (element.ValvaRioData.Selector == null) return;
            int index = this.list_selector.SelectedIndex;
            BlockBaseElement? node = this.Selectors[index].Tag as BlockBaseElement;
            if (node == null) return;
            // Passing true asks the selector to move the block one step toward the start; the
            // returned flag says whether it actually moved.
            bool result = element.ValvaRioData.Selector.MoveElement(node, true);
            // FillSelectors runs before the selection is reset, so the new index refers to the
            // rebuilt order.
            this.FillSelectors(this.tree_structures.SelectedNode());
            // Selection follows the block only when the move succeeded, e.g. a block at index 3
            // moved up ends up selected at index 2.
            if (result) this.list_selector.SelectedIndex = index - 1;
        }
        catch { }
    }

    private void tool_selector_downrow_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if (this.list_selector.SelectedItem == null) return;
            ProcessAgent.Automation.AutomationElement? element = this.tree_structures.SelectedNode().ToElement();
            if (element == null) return;
            if (element.ValvaRioData == null) return;
            if (element.ValvaRioData.Selector == null) return;
            int index = this.list_selector.SelectedIndex;
            BlockBaseElement? node = this.Selectors[index].Tag as BlockBaseElement;
            if (node == null) return;
            // Passing false moves the block one step toward the end.
            bool result = element.ValvaRioData.Selector.MoveElement(node, false);
            this.FillSelectors(this.tree_structures.SelectedNode());
            // On success the selection follows the block down, e.g. from index 3 to 4.
            if (result) this.list_selector.SelectedIndex = index + 1;
        }
        catch { }
    }

    private void tool_control_Verify_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // The early returns also pass through the finally block, so ShowHideForm(false) runs
            // even when ShowHideForm(true) was never called.
            if (this.tree_structures.SelectedNode() == null) return;
            ProcessAgent.Automation.AutomationElement? element = this.tree_structures.SelectedNode().ToElement();
            if (element == null) return;
            if (element.ValvaRioData == null) return;
            if (element.ValvaRioData.Selector == null) return;
            this.ShowHideForm(true);
            ClassClickUI uitest = new ClassClickUI();
            // The test object is initialized with an empty Command and used for a single call.
            uitest.Initialize(new ProcessAgent.Command() { });
            BaseUIBlock block = new BaseUIBlock()
            {
                Selector = element.ValvaRioData.Selector,
            };
            // Verify works on a BaseUIBlock that wraps the element's selector.
            bool result = uitest.Verify(block);
            this.SetStatusVerify(result);
            uitest.Dispose();
            // Runs after the test so that each row picks up the IsBad flag left on its block by
            // this run.
            this.SetStatusBadElement();
        }
        catch { }
        finally { this.ShowHideForm(false); }
    }
    /// <summary>
    /// Maps a tri-state result onto two flags: null clears both, true sets only success, false sets
    /// only error, so both are never true together.
    /// </summary>
    private void SetStatusVerify(bool? value)
    {
        try
        {
            if (!value.HasValue)
            {
                this.IsVerifyError = false;
                this.IsVerifySuccess = false;
                return;
            }
            else if (value.Value)
            {
                this.IsVerifyError = false;
                this.IsVerifySuccess = true;
                return;
            }
            else
            {
                this.IsVerifyError = true;
                this.IsVerifySuccess = false;
                return;
            }
        }
        catch { }
    }
    private void SetStatusBadElement()
    {
        try
        {
            // Rows whose Tag is not a BlockBaseElement keep their current IsBad value.
            for (int i = 0; i < this.Selectors.Count; i++)
            {
                BlockBaseElement? node = this.Selectors[i].Tag as BlockBaseElement;
                if (node != null)
                {
                    if (node.IsBad) this.Selectors[i].IsBad = true;
                    else this.Selectors[i].IsBad = false;
                }
            }
        }
        catch { }
    }
    private void tool_control_Highlight_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if (this.tree_structures.SelectedNode() == null) return;
            ProcessAgent.Automation.AutomationElement? element = this.tree_structures.SelectedNode().ToElement();
            if (element == null) return;
            if (element.ValvaRioData == null) return;
            if (element.ValvaRioData.Selector == null) return;
            this.ShowHideForm(true);
            ClassClickUI uitest = new ClassClickUI();
            uitest.Initialize(new ProcessAgent.Command() { });
            // The only difference from the path variant is CanUsedFast, which is true here and
            // false there.
            BaseUIBlock block = new BaseUIBlock()
            {
                Selector = element.ValvaRioData.Selector,
                CanUsedFast = true
            };
            bool result = uitest.Highlight(block);
            this.SetStatusVerify(result);
            uitest.Dispose();
            this.SetStatusBadElement();
        }
        catch { }
        finally { this.ShowHideForm(false); }
    }
    private void tool_control_HighlightPath_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if (this.tree_structures.SelectedNode() == null) return;
            ProcessAgent.Automation.AutomationElement? element = this.tree_structures.SelectedNode().ToElement();
            if (element == null) return;
            if (element.ValvaRioData == null) return;
            if (element.ValvaRioData.Selector == null) return;
            this.ShowHideForm(true);
            ClassClickUI uitest = new ClassClickUI();
            uitest.Initialize(new ProcessAgent.Command() { });
            BaseUIBlock block = new BaseUIBlock()
            {
                Selector = element.ValvaRioData.Selector,
                CanUsedFast = false
            };
            bool result = uitest.Highlight(block);
            this.SetStatusVerify(result);
            uitest.Dispose();
            this.SetStatusBadElement();
        }
        catch { }
        finally { this.ShowHideForm(false); }
    }

    private void data_selectorvalues_CellEditEnded(object sender, DataGridCellEditEndedEventArgs e)
    {
        try
        {
            // Edits from rows whose DataContext is not a SelectorValueItem are ignored.
            SelectorValueItem? item = (e.Row as DataGridRow)?.DataContext as SelectorValueItem;
            if (item == null) return;
            string? propname = item.Name;
            // Only column 0 (the enabled flag) and column 2 (the value) are handled; edits in any
            // other column change nothing.
            int index = this.data_selectorvalues.Columns.IndexOf(e.Column);
            if (index == 0)
            {
                // Toggling the flag rewrites the stored value with or without the "disabled:"
                // prefix, so the flag is kept inside the value string itself.
                item.Value = this.SetEnabled(item.Value, item.IsEnabled);
                this.SetPropValue(item.Tag, propname, item.Value);
                this.UpdateListSelectorItem(item.Tag, false);
            }
            if (index == 2)
            {
                this.SetPropValue(item.Tag, propname, item.Value);
                // After a direct value edit, the flag is recomputed from the new text so it
                // matches any prefix the user typed or removed.
                item.IsEnabled = CheckEnabled(item.Value);
                this.UpdateListSelectorItem(item.Tag, false);
            }
        }
        catch { }
    }
    /// <summary>
    /// Finds the row whose Tag is the same object by reference and stores the block, serialized as
    /// XML, as that row's display value. When isReselect is true, the selection handler is then
    /// re-run with null arguments.
    /// </summary>
    private void UpdateListSelectorItem(object? obj, bool isReselect = true)
    {
        try
        {
            if (obj == null) return;
            for (int i = 0; i < Selectors.Count; i++)
            {
                if (Selectors[i].Tag == obj)
                {
                    string? value = Serializer.Xml.Serialize(obj);
                    Selectors[i].Value = value;
                    if (!isReselect) break;
                    this.list_selector_SelectionChanged(null, null);
                    break;
                }
            }
        }
        catch { }
    }
    private void SetPropValue(object? obj, string? propName, string? newValue)
    {
        try
        {
            if (obj == null) return;
            // An empty string is stored as null, so clearing a cell clears the property.
            if (string.IsNullOrEmpty(newValue)) newValue = null;
            // Only public instance properties are searched, and the name match is case-sensitive;
            // an unknown name changes nothing, and a type mismatch on SetValue is swallowed by the
            // catch.
            PropertyInfo[] infos = obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo info in infos)
                if (info.Name == propName)
                {
                    info.SetValue(obj, newValue);
                    break;
                }
        }
        catch { }
    }
    /// <summary>
    /// Adds or removes the "disabled:" prefix and never doubles it: disabling "Name" gives
    /// "disabled:Name", enabling that gives "Name" again, and applying either action twice gives
    /// the same result. Null or empty input is returned unchanged.
    /// </summary>
    private string? SetEnabled(string? value, bool enabled)
    {
        if (string.IsNullOrEmpty(value)) return value;
        if (enabled)
        {
            if (value.StartsWith("disabled:"))
                value = value.Substring("disabled:".Length);
            return value;
        }
        else
        {
            if (value.StartsWith("disabled:"))
                return value;
            else return "disabled:" + value;
        }
    }
    private void tool_structures_Capture_Click(object sender, RoutedEventArgs e)
    {
        this.ShowHideForm(true);
        // The find flag is a static setting, so it is reset to None before the capture starts.
        ClassNativeElement.FindElementFlag = FindElementEnum.None;
        // ShowHideForm(false) is not called in this handler, so the form stays in its capture
        // state after Capture returns.
        Program.cWork.Capture();
    }
}
