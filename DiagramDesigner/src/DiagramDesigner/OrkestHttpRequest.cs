/*
 * Builds an authenticated HTTP request from the Orkest server, login and password kept in the
 * "Main" section of OrkestrSetting. When the validity flag is on and its date has passed, the
 * stored values are first replaced with ClassSystem's encodings of empty strings and saved. A
 * missing server or missing credentials set ErrorMessage and stop the constructor early, which
 * leaves Server empty, so callers should check IsError before using the request.
 */
using static DiagramDesigner.Models.Globals;
using Languages.Properties;
using Newtonsoft.Json.Linq;
using Rest;
using System;
using System.Net;
using System.ServiceModel.Channels;
using System.Text;

namespace DiagramDesigner
{
	public class OrkestHttpRequest : HttpRequest
	{
		public bool IsError
		{
			get { return ErrorMessage.Length > 0; }
		}
		public string ErrorMessage { get; set; } = "";
		public string Server { get; set; } = "";

		public OrkestHttpRequest() : base()
		{
			//Защита
			bool validityEnable = ClassSystem.ToBoolean(Variables.OrkestrSetting["Main"]["OrkestrValidityPeriodEnable"]);
			DateTime validityTime = ClassSystem.ToDateTime(Variables.OrkestrSetting["Main"]["OrkestrValidityPeriod"], true);
			if (validityEnable)
			{
				// Expiry means the stored validity moment is earlier than the current local time.
				if (validityTime.Ticks < DateTime.Now.Ticks)
				{
					Variables.OrkestrSetting["Main"]["OrkestServer"] = ClassSystem.ToBase64("");
					Variables.OrkestrSetting["Main"]["OrkestLogin"] = ClassSystem.ToBase64("");
					Variables.OrkestrSetting["Main"]["OrkestPassword"] = ClassSystem.Crypt("");
					Variables.SaveOrkestrSetting();
				}
			}
			string orkestr_server = ClassSystem.FromBase64(Variables.OrkestrSetting["Main"]["OrkestServer"]);
			string orkestr_login = ClassSystem.FromBase64(Variables.OrkestrSetting["Main"]["OrkestLogin"]);
			string orkestr_pass = ClassSystem.Decrypt(Variables.OrkestrSetting["Main"]["OrkestPassword"]);

			if (orkestr_server.Length > 0)
			{
				orkestr_server = orkestr_server.TrimEnd('/');
				if (!orkestr_server.StartsWith("http"))
					orkestr_server = orkestr_server.Insert(0, "https://");
			}
			if (orkestr_server.Length == 0)
			{
				ErrorMessage = Resources.Orkest_NotSetServer;
				return;
			}
			if ((orkestr_login.Length == 0) || (orkestr_pass.Length == 0))
			{
				ErrorMessage = Resources.Orkest_NotSetAuth;
				return;
			}

			Server = orkestr_server;

			// Standard Basic scheme: the UTF-8 bytes of "login:password" in Base64.
			string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(orkestr_login + ":" + orkestr_pass));
			this.Authorization = "Basic " + encoded;
			this.ClientCertificate = ClassSystem.FindCertificate();
		}
	}
}
