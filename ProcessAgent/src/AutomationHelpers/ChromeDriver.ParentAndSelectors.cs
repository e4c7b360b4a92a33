/*
 * Sends CSS-selector, scroll and parent-element queries to the browser side as named command
 * packets. Each method puts its arguments into a JObject and lets ClassNativeElement.FillJson add
 * shared fields. It then writes the JSON into MessagePacket.Data and calls SendCommand. After a
 * successful send, Result is returned as text or deserialized into a ChromeHTMLElement. A failed
 * send and a swallowed exception both yield null, so callers cannot tell them apart.
 */
using System;
using System.Threading;
using Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SherpaAXUI;
namespace ProcessAgent.AutomationHelpers;
public partial class ChromeDriver
{
	public static string Get_relativecssselector(string cssselector, string checkcssselector)
	{
		// Null inputs become empty strings, so the payload always carries both fields as strings.
		if (cssselector == null)
		{
			cssselector = "";
		}
		if (checkcssselector == null)
		{
			checkcssselector = "";
		}
		string result = null;
		try
		{
			MessagePacket messagePacket = MessagePacket.NewMessage("Get_relativecssselector");
			dynamic val = new JObject();
			val.cssselector = cssselector;
			val.checkcssselector = checkcssselector;
			ClassNativeElement.FillJson(val);
			messagePacket.Data = val.ToString();
			// Result is read only when SendCommand reports success; otherwise the method returns
			// null at once.
			if (!SendCommand(messagePacket, 0))
			{
				return null;
			}
			return messagePacket.Result;
		}
		catch (Exception)
		{
		}
		// This is reached only after an exception was swallowed, so result is still null.
		return result;
	}

	internal static void SET_ScrollIntoView(string sourceIndex)
	{
		try
		{
			MessagePacket messagePacket = MessagePacket.NewMessage("SET_ScrollIntoView");
			dynamic val = new JObject();
			val.sourceindex = sourceIndex ?? "";
			ClassNativeElement.FillJson(val);
			messagePacket.Data = val.ToString();
			// The send result is ignored here, so the pause below happens even when the send
			// failed.
			SendCommand(messagePacket, 0);
			if (ClassNativeElement.ScrollCenterInternet)
			{
				Thread.Sleep(500);
			}
		}
		catch (Exception)
		{
		}
	}

	public static string Get_anchorcssselector(string sourceIndex, string maincssselector)
	{
		if (maincssselector == null)
		{
			maincssselector = "";
		}
		string result = null;
		try
		{
			MessagePacket messagePacket = MessagePacket.NewMessage("Get_anchorcssselector");
			dynamic val = new JObject();
			val.sourceindex = sourceIndex ?? "";
			val.maincssselector = maincssselector;
			ClassNativeElement.FillJson(val);
			messagePacket.Data = val.ToString();
			if (!SendCommand(messagePacket, 0))
			{
				return null;
			}
			return messagePacket.Result;
		}
		catch (Exception)
		{
		}
		return result;
	}

	public static ChromeHTMLElement GET_parentElement(string sourceIndex)
	{
		ChromeHTMLElement result = null;
		try
		{
			MessagePacket messagePacket = MessagePacket.NewMessage("GET_parentElement");
			dynamic val = new JObject();
			val.sourceindex = sourceIndex ?? "";
			ClassNativeElement.FillJson(val);
			messagePacket.Data = val.ToString();
			if (!SendCommand(messagePacket, 0))
			{
				return null;
			}
			// A reply that is not valid JSON for ChromeHTMLElement throws, and the catch turns
			// that into null.
			return JsonConvert.DeserializeObject<ChromeHTMLElement>(messagePacket.Result);
		}
		catch (Exception)
		{
		}
		return result;
	}

	public static ChromeHTMLElement GET_parentNode(string sourceIndex)
	{
		ChromeHTMLElement result = null;
		try
		{
			// This matches GET_parentElement except for the command name, so the browser-side
			// handler decides how the two differ.
			MessagePacket messagePacket = MessagePacket.NewMessage("GET_parentNode");
			dynamic val = new JObject();
			val.sourceindex = sourceIndex ?? "";
			ClassNativeElement.FillJson(val);
			messagePacket.Data = val.ToString();
			if (!SendCommand(messagePacket, 0))
			{
				return null;
			}
			return JsonConvert.DeserializeObject<ChromeHTMLElement>(messagePacket.Result);
		}
		catch (Exception)
		{
		}
		return result;
	}
}
