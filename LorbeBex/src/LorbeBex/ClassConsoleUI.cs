using System;
using Helpers;

namespace LorbeBex
{
    public class ClassConsoleUI
    {
        private System.Threading.Thread MainThread = null;
        private UIBase CurrentElement = null;
        private UIBase LastCurrentElement = null;

        internal void Show()
        {
            MainThread = new System.Threading.Thread(Start);
            MainThread.IsBackground = true;
            MainThread.Start();
        }

        private void Start()
        {
            try
            {
                while (true)
                {
                    if (CurrentElement == null)
                        CurrentElement = new UIMenuMain();
                    //
                    ShowCaption();
                    CurrentElement.Show();

                    //Waiting for answer
                    string value = Console.ReadLine();
                    if ((value == "/") || (value == "."))
                    {
                        LastCurrentElement = null;
                        CurrentElement = new UIMenuMain();
                        continue;
                    }
                    if ((value.ToLower() == "exit") || (value.ToLower() == "quit"))
                    {
                        break;
                    }
                    var answer = CurrentElement.Processed(value);

                    //Processed answer
                    if (answer == null)
                    {
                        continue;
                    }
                    if (answer is UIExit)
                        break;
                    else if (answer is UIReturn)
                    {
                        CurrentElement = LastCurrentElement;
                        LastCurrentElement = null;
                        continue;
                    }
                    else if (answer != null)
                    {
                        LastCurrentElement = CurrentElement;
                        CurrentElement = answer;
                    }
                }
            }
            catch
            { }
            finally
            {
                App.Exit();
            }
        }

        private void ShowCaption()
        {
            Console.Clear();
            Console.WriteLine($"LorbeBex v{App.GetVersion()}");
            Console.WriteLine($"Enter / to exit the main menu or 'exit' to exit the program");
            Console.WriteLine();
        }

        public class UIRegistration : UIBase
        {
            private int Mode = 1;

            public override void Show()
            {
                string stateInfo = "";
                if (ClassRegister.RegisterStatus == ClassRegister.RegisterStatusEnum.SUCCESS_REGISTER)
                {
                    stateInfo = $"Successful registration. Expiration date: {ClassRegister.Expiring: dd.MM.yyyy HH:mm:ss}";
                }
                else
                    stateInfo = $"Registration error: {ClassRegister.RegisterStatus}";

                Console.WriteLine($"Registration");
                Console.WriteLine($"Current status: {stateInfo}");
                Console.WriteLine($"Current registration key: {MainHelpers.ClassGlobal.SerialKey}");
                Console.WriteLine();

                if (ClassRegister.RegisterStatus == ClassRegister.RegisterStatusEnum.SUCCESS_REGISTER)
                {
                    Mode = 1;
                    Console.WriteLine($"1. Remove program activation");
                }
                else if (ClassSystem.IsEmpty(MainHelpers.ClassGlobal.SerialKey))
                {
                    Mode = 2;
                    Console.WriteLine($"2. Enter the registration key");
                    Console.WriteLine($"3. Offline activation");
                }
                else
                {
                    Mode = 3;
                    Console.WriteLine($"1. Activation");
                    Console.WriteLine($"2. Enter the registration key");
                    Console.WriteLine($"3. Offline activation");
                }
                Console.WriteLine();
                Console.WriteLine($"0. Return back");
                Console.WriteLine();
                Console.Write($"Enter a menu item: ");
            }

            public override UIBase Processed(string value)
            {
                try
                {
                    var iValue = ClassSystem.ToInt32(value);
                    if (iValue == 1)
                    {
                        if (Mode == 1)
                            ClassRegister.RemoveActivation();
                        else if (Mode == 3)
                            ClassRegister.Activate(MainHelpers.ClassGlobal.SerialKey);
                        return null;
                    }
                    else if (iValue == 2)
                    {
                        goEnterSerialKey();
                        return null;
                    }
                    else if (iValue == 3)
                    {
                        goEnterOfflineActivation();
                        return null;
                    }
                    else if (iValue == 0)
                    {
                        return new UIReturn();
                    }
                }
                catch
                { }
                return null;
            }

            private void goEnterOfflineActivation()
            {
                Console.WriteLine();
                var s = ClassRegister.GetRequestCode(MainHelpers.ClassGlobal.SerialKey);
                if (ClassSystem.IsEmpty(s))
                    return;
                Console.WriteLine($"Request code: {s}");
                Console.WriteLine();
                Console.Write($"Enter the response code: ");
                var s2 = Console.ReadLine();
                s2 = s2.Trim();
                if (String.IsNullOrEmpty(s2))
                    return;
                ClassRegister.WriteResponseCode(MainHelpers.ClassGlobal.SerialKey, s2);
                ClassRegister.Verify();
            }

            private void goEnterSerialKey()
            {
                Console.WriteLine();
                Console.Write($"Enter the registration key: ");
                string value = Console.ReadLine();

                if (String.IsNullOrEmpty(value))
                    return;

                ClassRegister.Activate(value);
            }
        }

        public class UIOrchestratorSettings : UIBase
        {
            public override void Show()
            {
                string stateInfo = "";
                if (App.cOrkest.CurrentStatus == ClassOrkest.StatusOrkest.Connect)
                {
                    stateInfo = $"Successful connection";
                }
                else if (App.cOrkest.CurrentStatus == ClassOrkest.StatusOrkest.Connecting)
                {
                    stateInfo = $"Connection is underway";
                }
                else
                {
                    stateInfo = $"Not connected";
                    if (ClassSystem.IsNotEmpty(App.cOrkest.LastHeartbeat))
                    {
                        stateInfo += $". Last heartbeat: {App.cOrkest.LastHeartbeat}";
                    }
                }

                Console.WriteLine($"Orchestrator Settings");
                Console.WriteLine($"Current status: {stateInfo}");
                Console.WriteLine($"Current Orchestrator server: {App.cOrkest.OrkestrServer}");
                Console.WriteLine($"Current Orchestrator Robot GUID: {App.cOrkest.OrkestrRobotId}");
                Console.WriteLine();
                Console.WriteLine($"1. {(App.cOrkest.CurrentStatus == ClassOrkest.StatusOrkest.Connect ? "Disconnect" : "Connect")}");
                Console.WriteLine($"2. Enter the Orchestrator server");
                Console.WriteLine($"3. Enter the Orchestrator Robot GUID");
                Console.WriteLine();
                Console.WriteLine($"0. Return back");
                Console.WriteLine();
                Console.Write($"Enter a menu item: ");
            }

            public override UIBase Processed(string value)
            {
                try
                {
                    var iValue = Helpers.ClassSystem.ToInt32(value);
                    if (iValue == 1)
                    {
                        App.cOrkest.Connect();
                        return null;
                    }
                    else if (iValue == 2)
                    {
                        goEnterOrchestratorServer();
                        return null;
                    }
                    else if (iValue == 3)
                    {
                        goEnterOrchestratorRobotGUID();
                        return null;
                    }
                    else if (iValue == 0)
                    {
                        return new UIReturn();
                    }
                }
                catch
                { }
                return null;
            }

            private void goEnterOrchestratorServer()
            {
                Console.WriteLine();
                Console.Write($"Enter the orchestrator server: ");
                string value = Console.ReadLine();

                if (String.IsNullOrEmpty(value))
                    return;

                App.cSetting.SetString64("OrkestrServer", value);
                App.cSetting.SaveRobotSetting();
                App.cOrkest.Connect();
            }

            private void goEnterOrchestratorRobotGUID()
            {
                Console.WriteLine();
                Console.Write($"Enter the orchestrator robot GUID: ");
                string value = Console.ReadLine();

                if (String.IsNullOrEmpty(value))
                    return;

                App.cSetting.SetString64("OrkestrRobotId", value);
                App.cSetting.SaveRobotSetting();
                App.cOrkest.Connect();
            }
        }

        public class UIMenuMain : UIBase
        {
            public override void Show()
            {
                string stateInfo = "";
                if (ClassRegister.RegisterStatus == ClassRegister.RegisterStatusEnum.SUCCESS_REGISTER)
                {
                    stateInfo = $"Successful registration";
                }
                else
                    stateInfo = $"Registration required";

                string stateInfoOrchestrator = "";
                if (App.cOrkest.CurrentStatus == ClassOrkest.StatusOrkest.Connect)
                {
                    stateInfoOrchestrator = $"Successful connection";
                }
                else if (App.cOrkest.CurrentStatus == ClassOrkest.StatusOrkest.Connecting)
                {
                    stateInfoOrchestrator = $"Connection is underway";
                }
                else
                {
                    stateInfoOrchestrator = $"Not connected";
                }
                string stateInfoRemoteDebug = "";
                if (App.cDebugRemoteClient.IsConnected)
                {
                    stateInfoRemoteDebug = $"Connected";
                }
                else
                {
                    stateInfoRemoteDebug = $"Not connected";
                }

                Console.WriteLine($"Main Menu");
                Console.WriteLine();
                Console.WriteLine($"1. Registration ({stateInfo})");
                Console.WriteLine($"2. Orchestrator Settings ({stateInfoOrchestrator})");
                Console.WriteLine($"3. Remote Debugging Settings ({stateInfoRemoteDebug})");
                Console.WriteLine();
                Console.WriteLine($"0. Exit");
                Console.WriteLine();
                Console.Write($"Enter a menu item: ");
            }

            public override UIBase Processed(string value)
            {
                try
                {
                    var iValue = ClassSystem.ToInt32(value);
                    if (iValue == 1)
                    {
                        return new UIRegistration();
                    }
                    else if (iValue == 2)
                    {
                        return new UIOrchestratorSettings();
                    }
                    else if (iValue == 3)
                    {
                        return new UIRemoteDebuggingSettings();
                    }
                    else if (iValue == 0)
                    {
                        return new UIExit();
                    }
                }
                catch
                { }
                return null;
            }
        }

        public class UIRemoteDebuggingSettings : UIBase
        {
            public override void Show()
            {
                string stateInfo = "";
                if (App.cDebugRemoteClient.IsConnected)
                {
                    stateInfo = $"Connected";
                }
                else
                {
                    stateInfo = $"Not connected";
                }

                Console.WriteLine($"Remote Debugging Settings");
                Console.WriteLine($"Current status: {stateInfo}");
                Console.WriteLine($"Remote Debugging Server: {App.cDebugRemoteClient.DebugRemoteServer}");
                Console.WriteLine($"BelvaDor Remote Debugging Port: {App.cDebugRemoteClient.DebugRemotePortAssistant}");
                Console.WriteLine($"Sherpa Robot Remote Debugging Port: {App.cDebugRemoteClient.DebugRemotePortRobot}");
                Console.WriteLine();
                Console.WriteLine($"1. Enter the Remote Debugging Server");
                Console.WriteLine($"2. Enter the BelvaDor Remote Debugging Port");
                Console.WriteLine($"3. Enter the Sherpa Robot Remote Debugging Port");
                Console.WriteLine();
                Console.WriteLine($"0. Return back");
                Console.WriteLine();
                Console.Write($"Enter a menu item: ");
            }

            public override UIBase Processed(string value)
            {
                try
                {
                    var iValue = ClassSystem.ToInt32(value);
                    if (iValue == 1)
                    {
                        goEnterDebugRemoteServer();
                        return null;
                    }
                    else if (iValue == 2)
                    {
                        goEnterDebugRemotePortAssistant();
                        return null;
                    }
                    else if (iValue == 3)
                    {
                        goEnterDebugRemotePortRobot();
                        return null;
                    }
                    else if (iValue == 0)
                    {
                        return new UIReturn();
                    }
                }
                catch
                { }
                return null;
            }

            private void goEnterDebugRemoteServer()
            {
                Console.WriteLine();
                Console.Write($"Enter the Remote Debugging Server: ");
                string value = Console.ReadLine();

                if (String.IsNullOrEmpty(value))
                    return;

                App.cSetting.SetString("DebugRemoteServer", value);
                App.cSetting.SaveRobotSetting();
                App.CreateRemoteDebug();
            }

            private void goEnterDebugRemotePortAssistant()
            {
                Console.WriteLine();
                Console.Write($"Enter the BelvaDor Remote Debugging Port: ");
                string value = Console.ReadLine();

                if (String.IsNullOrEmpty(value))
                    return;

                int iValue = ClassSystem.ToInt32(value);
                if (iValue <= 0)
                    iValue = 18930;

                App.cSetting.SetInt32("DebugRemotePortAssistant", iValue);
                App.cSetting.SaveRobotSetting();
                App.CreateRemoteDebug();
            }

            private void goEnterDebugRemotePortRobot()
            {
                Console.WriteLine();
                Console.Write($"Enter the Sherpa Robot Remote Debugging Port: ");
                string value = Console.ReadLine();

                if (String.IsNullOrEmpty(value))
                    return;

                int iValue = ClassSystem.ToInt32(value);
                if (iValue <= 0)
                    iValue = 18931;

                App.cSetting.SetInt32("DebugRemotePortRobot", iValue);
                App.cSetting.SaveRobotSetting();
                App.CreateRemoteDebug();
            }
        }

        public class UIExit : UIBase
        {
        }

        public class UIReturn : UIBase
        {
        }

        public class UIBase
        {
            public virtual void Show()
            {
            }

            public virtual UIBase Processed(string value)
            {
                return new UIExit();
            }

        }
    }
}
