using System;
using System.Collections.Concurrent;
using System.Threading;
using NamedPipeWrapper;
using Newtonsoft.Json;
using ZenmeNix;

namespace ZenmeNixHost
{
    /// <summary>
    /// Takes the clients' messages, "command|||param" where param is a DataRequest in JSON, and
    /// runs them one at a time through ClassR7. The answer goes back on the client's connection as
    /// command, ESC, the DataRequest in JSON, which is how ZenmeNix's ClassPipeClient matches it.
    /// </summary>
    public class ClassWork
    {
        private readonly BlockingCollection<OfficeDocument> Messages = new BlockingCollection<OfficeDocument>();
        private ClassR7 cR7;

        public void Start()
        {
            cR7 = new ClassR7();
            new Thread(Work) { IsBackground = true, Name = "ClassWork" }.Start();
        }

        public void Stop()
        {
            Messages.CompleteAdding();
        }

        public void AddClientMessage(NamedPipeConnection<string, string> connection, string message)
        {
            Messages.Add(new OfficeDocument { Command = message, Connection = connection });
        }

        private void Work()
        {
            foreach (var document in Messages.GetConsumingEnumerable())
            {
                string[] vals = document.Command.Split("|||");
                var request = new DataRequest();
                try
                {
                    if (vals.Length > 1 && vals[1].Length > 0)
                        request = JsonConvert.DeserializeObject<DataRequest>(vals[1]);
                    request.Command = vals[0];

                    switch (vals[0])
                    {
                        case "R7DocumentCreate":
                            cR7.R7DocumentCreate(ref request);
                            break;
                        case "R7DocumentOpen":
                            cR7.R7DocumentOpen(ref request);
                            break;
                        default:
                            request.IsError = true;
                            request.ErrorMessage = $"Unknown command: {vals[0]}";
                            break;
                    }
                }
                catch (Exception ex)
                {
                    request.IsError = true;
                    request.ErrorMessage = ex.Message;
                }

                App.Logger.Write($"{vals[0]}: {request.FileName}, PID {request.ProcessId}, {request.ErrorMessage}");
                document.Id = request.Id;
                document.ProcessId = request.ProcessId;
                document.FileName = request.FileName;
                document.Answer = vals[0] + (char)27 + JsonConvert.SerializeObject(request);
                try
                {
                    document.Connection.PushMessage(document.Answer);
                    document.IsSendAnswer = true;
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                }
            }
        }
    }
}
