/*
 * Declares the handler signatures for the dialog closing and opened events, each taking the sender
 * and its matching event arguments.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Presenters;
using Avalonia.Input;

namespace DialogHostAvalonia;

public delegate void DialogClosingEventHandler(object sender, DialogClosingEventArgs eventArgs);

public delegate void DialogOpenedEventHandler(object sender, DialogOpenedEventArgs eventArgs);
