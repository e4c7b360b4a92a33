/*
 * Registers this robot with an orchestrator server over HTTP and copies the server's answer into
 * local state. Initialize reads the server address, robot id, client certificate and timeout from
 * settings, then starts a background thread that posts one heartbeat with machine and license
 * details. That thread parses the JSON reply into HeartbeatData, copies its policy flags into
 * ClassRegister and moves CurrentStatus to Connect, WrongRobotID or Error. CurrentStatus is shared
 * by that thread and callers, and each change of it raises Status and is logged. Stop posts a
 * Disconnected status only when the state is Connect.
 */
using MainHelpers;
using BelvaDor.Enums;
using Newtonsoft.Json;
using Rest;
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace BelvaDor
{
	public class ClassOrkest
	{
		public enum StatusOrkest
		{
			None,
			/// <summary>
			/// робот добавлен в Ораторист
			/// </summary>
			Connect,
			/// <summary>
			/// робот запущен, но пока нет ответа от Ораторист
			/// </summary>
			Connecting,
			/// <summary>
			/// Set when a heartbeat request or its parsing throws.
			/// </summary>
			Error,
			/// <summary>
			/// Set when the server address or robot id is empty, or when the server answers with
			/// HeartbeatErrorCodeEnum.WrongRobotGUID.
			/// </summary>
			WrongRobotID
		}

		/// <summary>
		/// Sent as the integer "Status" form field: a heartbeat reports Ready (2) and a disconnect
		/// reports Disconnected (0).
		/// </summary>
		public enum RobotStatusesEnum
		{
			Disconnected = 0,
			Unlicensed = 1,
			Ready = 2,
			Working = 3
		}

		/// <summary>
		/// Heartbeat reply from the server; JSON keys missing from the reply keep the defaults
		/// below, so an empty object reads as not disabled, designer and local robots allowed.
		/// </summary>
		public class HeartbeatData
		{
			[JsonProperty("HeartbeatErrorCode")]
			public int _HeartbeatErrorCode { get; set; }

			[JsonProperty("HasNewJob")]
			public int _HasNewJob { get; set; }

			[JsonProperty("NoFreeLicense")]
			public string _NoFreeLicense { get; set; } = "0";

			[JsonProperty("ErrorText")]
			public string ErrorText { get; set; } = "";

			[JsonProperty("OrchestratorV")]
			public string OrchestratorV { get; set; } = "0";

			[JsonProperty("login")]
			public string OrchestratorLogin { get; set; } = "";

			[JsonProperty("LicenseString")]
			public string LicenseString { get; set; } = null;

			[JsonProperty("ResponseCode")]
			public string ResponseCode { get; set; } = null;

			[JsonProperty("AllowAttendedJobs")]
			public string _AllowAttendedJobs { get; set; } = "0";

			[JsonProperty("IsDisabled")]
			public string _IsDisabled { get; set; } = "0";

			[JsonProperty("DesignerAllowed")]
			public string _DesignerAllowed { get; set; } = "1";

			[JsonProperty("LocalRobotsAllowed")]
			public string _LocalRobotsAllowed { get; set; } = "1";

			[JsonProperty("DenyCodeExecution")]
			public string _DenyCodeExecution { get; set; } = "0";

			[JsonProperty("ForceLog")]
			public string _ForceLog { get; set; } = "0";

			[JsonProperty("ForceLogLevel")]
			public string _ForceLogLevel { get; set; } = "0";

			[JsonIgnore]
			public HeartbeatErrorCodeEnum HeartbeatErrorCode
			{
				// Plain cast with no range check, so a code outside the enum yields an unnamed
				// enum value.
				get { return (HeartbeatErrorCodeEnum)_HeartbeatErrorCode; }
			}


			[JsonIgnore]
			public bool HasNewJob
			{
				get { return _HasNewJob == 1; }
			}


			[JsonIgnore]
			public bool NoFreeLicense
			{
				// Flags read this way are true only for exactly "1": "2" or null reads as false.
				get { return _NoFreeLicense == "1"; }
			}

			[JsonIgnore]
			public bool AllowAttendedJobs
			{
				get { return _AllowAttendedJobs == "1"; }
			}

			[JsonIgnore]
			public bool IsDisabled
			{
				get { return _IsDisabled == "1"; }
			}

			[JsonIgnore]
			public bool DesignerAllowed
			{
				// Flags read this way are true for anything but "0", so "2" or a null value reads
				// as true.
				get { return _DesignerAllowed != "0"; }
			}

			[JsonIgnore]
			public bool LocalRobotsAllowed
			{
				get { return _LocalRobotsAllowed != "0"; }
			}

			[JsonIgnore]
			public bool DenyCodeExecution
			{
				get { return _DenyCodeExecution != "0"; }
			}

			[JsonIgnore]
			public bool ForceLog
			{
				get { return _ForceLog != "0"; }
			}

			[JsonIgnore]
			public int ForceLogLevel
			{
				get { return ClassSystem.ToInt32(_ForceLogLevel); }
			}
		}

		private HeartbeatErrorCodeEnum _HeartbeatError = HeartbeatErrorCodeEnum.WrongRobotGUID;

		public HeartbeatErrorCodeEnum HeartbeatError
		{
			get { return _HeartbeatError; }
			set { _HeartbeatError = value; }
		}


		public string OrchestratorV { get; set; } = "0";

		public string OrchestratorLogin { get; set; }

		public string GetOrkestrServer { get { return OrkestrServer; } }

		public string GetAuthorizationBasic { get { return AuthorizationBasic; } }

		private string OrkestrServer { get; set; } = "";

		public string OrkestrRobotId = "";

		public StatusOrkest _CurrentStatus = StatusOrkest.None;

		private string AuthorizationBasic = "";

		/// <summary>
		/// Stays null when no certificate file is set or loading it fails; requests are then sent
		/// without a client certificate.
		/// </summary>
		public X509Certificate2 ClientCertificate = null;

		/// <summary>
		/// Seconds; the requests multiply it by 1000 because their timeouts are in milliseconds.
		/// </summary>
		public int Timeout = 30;

		private Thread ThreadOrkestReconnect;

		public StatusOrkest CurrentStatus
		{
			get { return _CurrentStatus; }
			set
			{
				StatusOrkest tmpVal = _CurrentStatus;

				_CurrentStatus = value;

				// Status and the log fire only on a real change, so setting the same value twice
				// raises nothing; the handler runs on whichever thread sets the value, including
				// the heartbeat thread.
				if (tmpVal != _CurrentStatus)
				{
					Status?.Invoke(this, _CurrentStatus);

					Program.cLog.WriteProcessLog($"Orkestr status: {_CurrentStatus}");
				}
			}
		}

		public event EventHandler<StatusOrkest> Status;

		internal void Initialize()
		{
			// Resets first so a later WrongRobotID or Connecting counts as a change and raises
			// Status.
			CurrentStatus = StatusOrkest.None;

			OrkestrServer = Program.cSetting.GetString64("OrkestrServer");

			OrkestrRobotId = Program.cSetting.GetString64("OrkestrRobotId");

			string CertificateFile = Program.cSetting.GetString64("CertificateFile");

			string CertificatePassword = Program.cSetting.Decrypt("CertificatePassword", "");

			if (ClassSystem.IsNotEmpty(CertificateFile))
			{
				try
				{
					ClientCertificate = new X509Certificate2(CertificateFile, CertificatePassword);
				}
				catch (Exception ex)
				{
					Program.cLog.WriteProcessLog(ex);
				}
			}

			Timeout = Program.cSetting.GetInt32("OrkestrTimeout", 300);

			// Enforces a floor of 300 seconds and saves it back: a stored 60 becomes 300, giving
			// 300000 ms per request.
			if (Timeout < 300)
			{
				Timeout = 300;

				Program.cSetting.SetInt32("OrkestrTimeout", 300);

				Program.cSetting.SaveRobotSetting();
			}

			if (OrkestrServer.Length > 0)
			{
				OrkestrServer = OrkestrServer.TrimEnd('/');

				if (!OrkestrServer.StartsWith("http"))
				{
					OrkestrServer = OrkestrServer.Insert(0, "https://");
				}
			}

			if (OrkestrRobotId.Length > 0) AuthorizationBasic = "Basic " + ClassSystem.ToBase64(OrkestrRobotId);

			// Without either value no request can be addressed, so no thread is started and the
			// status stays WrongRobotID.
			if (OrkestrServer.Length == 0 || OrkestrRobotId.Length == 0)
			{
				Program.cLog.WriteProcessLog("OrkestrServer and OrkestrRobotId is empty");

				CurrentStatus = StatusOrkest.WrongRobotID;

				return;
			}

			ThreadOrkestReconnect = new Thread(ThreadOrkestReconnectProcessed);

			ThreadOrkestReconnect.IsBackground = true;
			ThreadOrkestReconnect.Start();
		}

		

		/// <summary>
		/// Runs once per Initialize: one heartbeat, no retry loop.
		/// </summary>
		private void ThreadOrkestReconnectProcessed()
		{
			// A robot already in Connect keeps that state instead of dropping back to Connecting
			// during the request.
			if (CurrentStatus != StatusOrkest.Connect)
			{
				CurrentStatus = StatusOrkest.Connecting;
			}

			try
			{
				using (HttpRequest http = new HttpRequest())
				{
					http.ConnectTimeout = Timeout * 1000;
					http.ReadWriteTimeout = Timeout * 1000;
					http.ClientCertificate = ClientCertificate;

					http.Authorization = AuthorizationBasic;

					http.AddParam("RobotGUID", OrkestrRobotId);
					http.AddParam("Machine", Environment.MachineName);
					http.AddParam("IP", ClassSystem.GetIP());
					http.AddParam("MAC", ClassSystem.GetMAC());
					http.AddParam("Timezone", ClassSystem.GetTimezone());
					http.AddParam("Status", (int)RobotStatusesEnum.Ready);
					http.AddParam("JobGUID", "");
					http.AddParam("LicenseString", GetLicenseString());
					http.AddParam("LicenseExpiration", GetLicenseExpiration());
					http.AddParam("JobName", "");
					http.AddParam("JobType", 0);
					http.AddParam("OrchestratorIP", GetOrchestratorIP());
					http.AddParam("CInfo", GetCInfo());
					string str_data = http.Post(OrkestrServer + "/api/robot/heartbeat").ToString();

					Program.cLog.WriteProcessLog(str_data);

					HeartbeatData hb = JsonConvert.DeserializeObject<HeartbeatData>(str_data);

					// Server version and login are taken only from the first reply; later replies
					// do not overwrite them.
					if (OrchestratorV == "0")
						OrchestratorV = hb.OrchestratorV;

					if (ClassSystem.IsEmpty(OrchestratorLogin))
						OrchestratorLogin = hb.OrchestratorLogin;

					ClassRegister.IsDisabled = hb.IsDisabled;

					ClassRegister.AllowAttendedJobs = hb.AllowAttendedJobs;

					ClassRegister.DesignerAllowed = hb.DesignerAllowed;

					ClassRegister.LocalRobotsAllowed = hb.LocalRobotsAllowed;

					ClassRegister.DenyCodeExecution = hb.DenyCodeExecution;

					ClassRegister.ForceLog = hb.ForceLog;

					ClassRegister.ForceLogLevel = hb.ForceLogLevel;

					// WrongRobotID set here is kept, because the check below only promotes
					// Connecting to Connect.
					if (hb.HeartbeatErrorCode == HeartbeatErrorCodeEnum.WrongRobotGUID)
					{
						CurrentStatus = StatusOrkest.WrongRobotID;
					}

					// An offline activation is written only when the reply carries both a license
					// string and a response code.
					if (!string.IsNullOrEmpty(hb.LicenseString) && !string.IsNullOrEmpty(hb.ResponseCode))
					{
						ClassRegister.WriteOfflineActivate(hb.LicenseString, hb.ResponseCode);
					}
				}

				if (CurrentStatus == StatusOrkest.Connecting)
					CurrentStatus = StatusOrkest.Connect;
			}
			catch (Exception e)
			{
				Program.cLog.WriteProcessLog(e.Message);

				// Any failure, from network, timeout or JSON parsing, ends in Error; the flags
				// copied into ClassRegister before the throw stay as they are.
				CurrentStatus = StatusOrkest.Error;
			}
		}

		private string _OrchestratorIP = null;

		private string GetOrchestratorIP()
		{
			// Caches the first resolved address; a failed lookup leaves the field null, so the
			// next heartbeat tries again and meanwhile sends "".
			if (_OrchestratorIP != null) return _OrchestratorIP ?? "";

			try
			{
				System.Uri tmpuri = new System.Uri(OrkestrServer);
				IPHostEntry IPHost = System.Net.Dns.GetHostEntry(tmpuri.Host);

				if (IPHost != null && IPHost.AddressList.Length > 0)
					_OrchestratorIP = IPHost.AddressList[0].ToString();
			}
			catch { }

			return _OrchestratorIP ?? "";
		}

		private string GetCInfo()
		{
			string cinfo = ClassGlobal.ComputerInfo ?? "";

			if (ClassSystem.IsEmpty(cinfo))
			{
				// The computer info is logged only in the test mode, otherwise only its absence is
				// logged.
				Program.cLog.WriteProcessLog("CInfo is empty");
			}
			else if (Paths.IsLorrotixTest)
			{
				Program.cLog.WriteProcessLog("CInfo: " + cinfo);
			}

			return cinfo;
		}

		private string GetLicenseExpiration()
		{
			try
			{
				Int64 expyr = ClassSystem.ToUnixTimestamp(ClassRegister.Expiring);

				return expyr.ToString();
			}
			catch
			{
				// Any failure converting ClassRegister.Expiring is sent as "0".
				return "0";
			}
		}

		private string GetLicenseString()
		{
			if (ClassGlobal.SerialKey == null || ClassGlobal.SerialKey.Length == 0)
			{
				return "";
			}

			try
			{
				// Sends only the first 16 characters; a key shorter than 16 makes Substring throw,
				// so a 10-character key sends "".
				return ClassGlobal.SerialKey.Substring(0, 16);
			}
			catch
			{
				return "";
			}
		}

		internal void Stop()
		{
			DisconnectOrkest();
		}


		private void DisconnectOrkest()
		{
			try
			{
				// Only a Connect state is reported as disconnected; from Connecting, Error or
				// WrongRobotID nothing is sent.
				if (CurrentStatus != StatusOrkest.Connect)
					return;

				// Set to None before the request, so a second Stop sends nothing even if this
				// request fails.
				CurrentStatus = StatusOrkest.None;

				RobotStatusUpdate(RobotStatusesEnum.Disconnected);
			}
			catch
			{
			}
		}

		private void RobotStatusUpdate(RobotStatusesEnum robotStatus)
		{
			try
			{
				using (HttpRequest http = new HttpRequest())
				{
					http.ConnectTimeout = Timeout * 1000;
					http.ReadWriteTimeout = Timeout * 1000;
					http.ClientCertificate = ClientCertificate;

					http.Authorization = AuthorizationBasic;

					http.AddParam("RobotGUID", OrkestrRobotId);
					http.AddParam("Status", (int)robotStatus);

					// Uses the heartbeat endpoint with only the robot id and status; the reply is
					// discarded and any error is swallowed by the catch.
					http.Post(OrkestrServer + "/api/robot/heartbeat").None();
				}
			}
			catch
			{
			}
		}

		public void Connect()
		{
			// Toggles: a connected robot is only marked None here, with no Disconnected request
			// sent; any other state reloads settings and starts a new heartbeat thread.
			if (CurrentStatus == StatusOrkest.Connect)
			{
				CurrentStatus = StatusOrkest.None;

				return;
			}

			Initialize();
		}
	}
}
