/*
 * Shows the current and new version, and on request downloads a new build to "install" under the
 * application root, showing percent progress. When the download finishes it marks the file
 * executable, starts it and shuts the desktop application down. The window is its own DataContext,
 * and CurVer, NewVer and ProgressValue raise PropertyChanged so bindings refresh. The click
 * handler sets Url and TempFile before StartDownload reads them. WebClient events can fire off the
 * UI thread, so their UI changes go through Dispatcher.UIThread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using ReactiveUI;

namespace BelvaDor;

public partial class WindowShowUpdate : Window, INotifyPropertyChanged
{
	public WindowShowUpdate()
	{
		InitializeComponent();
		// In the designer, returning here skips the self-binding and the Loaded handler.
		if (Avalonia.Controls.Design.IsDesignMode)
			return;
		this.DataContext = this;
		Loaded += Window_Loaded;
	}

	string _CurVer = "";
	public string CurVer
	{
		get { return _CurVer; }
		set
		{
			_CurVer = value;
			OnPropertyChanged(nameof(CurVer) );
		}
	}
	string _NewVer = "";
	public string NewVer
	{
		get { return _NewVer; }
		set
		{
			_NewVer = value;
			OnPropertyChanged(nameof(NewVer) );
		}
	}

	int _ProgressValue;
	public int ProgressValue
	{
		get { return _ProgressValue; }
		set
		{
			_ProgressValue = value;
			OnPropertyChanged(nameof(ProgressValue) );
		}
	}

	public event PropertyChangedEventHandler? PropertyChanged;
	protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
	{
		PropertyChanged?.Invoke(this,
			new PropertyChangedEventArgs(propertyName) );
	}
	protected virtual void OnContextChanged([CallerMemberName] string? propertyName = null)
	{
		PropertyChanged?.Invoke(this,
			new PropertyChangedEventArgs(propertyName) );
	}

	bool Equals<T>(T obj1, T obj2) 
	{
		return EqualityComparer<T>.Default.Equals(obj1, obj2);
	}

	private void Window_Loaded(object? sender, RoutedEventArgs e)
	{
	}

	string Url = "";
	string TempFile = "";
	private void but_start_Click(object? sender, RoutedEventArgs e)
	{
		Url = ServiceSetting.Url("UpdateServer", "https://updates.example/downloads/linux/DalroNo");
		TempFile = Path.Combine(
			Path.Combine(MainHelpers.Paths.PathRoot,
			"install"),"DalroNo");
		Directory.CreateDirectory(Path.Combine(
			MainHelpers.Paths.PathRoot, "install"));
		// Removes a file left by an earlier attempt. The directory is created first, and
		// File.Delete does not throw when the file is absent.
		File.Delete(TempFile);
		// Stays disabled for the whole download. It is re-enabled only when the download is
		// cancelled or fails.
		but_start.IsEnabled = false;
		StartDownload();
	}

	void StartDownload()
	{
		// The worker thread only queues DownloadFileAsync and then ends. Progress and completion
		// arrive later through the two handlers.
		Thread thr = new(() => {
			try 
			{
				WebClient cl = new();
				cl.DownloadProgressChanged += client_DownloadProgressChanged;
				cl.DownloadFileCompleted += client_DownloadFileCompleted;
				cl.DownloadFileAsync(new Uri(Url), TempFile);
			}
			catch { }
		});
		thr.Start();
	}

	private void client_DownloadProgressChanged(object? sender, DownloadProgressChangedEventArgs e)
	{
		try
		{
			Dispatcher.UIThread.InvokeAsync(() => 
			{
				double bytesIn = double.Parse(e.BytesReceived.ToString());
				double sizeIn = double.Parse(e.TotalBytesToReceive.ToString());
				// For example, 512 of 2048 bytes gives 25. Truncation means 99.9 shows as 99.
				double percentage = bytesIn / sizeIn * 100;
				ProgressValue = int.Parse(Math.Truncate(percentage).ToString());
			});
		}
		catch {}
	}
	
	private void client_DownloadFileCompleted(object? sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// A cancelled or failed download logs any error and re-enables the start button, so
			// the user can retry.
			if (e.Cancelled || e.Error != null)
			{
				if (e.Error != null)
					Program.cLog.WriteProcessLog(e.Error);
				Dispatcher.UIThread.InvokeAsync(() =>
				{
					but_start.IsEnabled = true;
				});
				return;
			}
			Dispatcher.UIThread.InvokeAsync(() => 
			{
				StartApp();
			});
		}
		catch {}
	}

	async void StartApp()
	{
		// Pauses three seconds before touching the downloaded file.
		await Task.Delay(3000);
		try
		{
			// chmod +x makes the download executable. Waiting for chmod to exit ensures the mode
			// is set before launch.
			Process.Start(new ProcessStartInfo("chmod")
					{
						ArgumentList = { "+x", TempFile }
					})?.WaitForExit();
		}
		catch(Exception ex)
		{
			Program.cLog.WriteProcessLog(ex);
		}
		try
		{
			Process.Start(new ProcessStartInfo()
					{
						FileName = TempFile, 
						WorkingDirectory = Path.GetDirectoryName(TempFile)
					}).WaitForInputIdle();
		}
		catch(Exception ex) 
		{
			Program.cLog.WriteProcessLog(ex);
		}
		try
		{
			// Shutdown is attempted only under the classic desktop lifetime. Other lifetimes leave
			// the application running.
			if (Avalonia.Application.Current!.ApplicationLifetime
				is IClassicDesktopStyleApplicationLifetime){
				(Avalonia.Application.Current!.ApplicationLifetime
					as IClassicDesktopStyleApplicationLifetime)!.Shutdown();}
			}
		catch {}
	}
}
