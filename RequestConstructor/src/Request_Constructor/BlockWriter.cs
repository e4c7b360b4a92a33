/*
 * Builds one RestClient block from a ProgramSetting and sends it to a designer process over a
 * named pipe. The block is serialized to XML, wrapped in <blocks>, and the command and payload are
 * each Base64-encoded and joined with '|'. The pipe name comes from a hash of the current user
 * name. Sending starts the client, waits up to 4 s for a connection, pushes the message, waits 3
 * s, and checks errors reported through the client's Error event at each step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Avalonia;
using NamedPipeWrapper;
using Request_Constructor.Views;

namespace Request_Constructor
{
    public class BlockWriter
    {
        /// <summary>
        /// Null or empty input gives an empty string. The Base64 alphabet has no '|', so the
        /// separator in the payload stays unambiguous.
        /// </summary>
        private static string SToBase64(string str)
        {
            if (string.IsNullOrEmpty(str)) return string.Empty;
            return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(str));
        }

        /// <summary>
        /// Fixed polynomial hash (start 23, times 31 plus each char), so the result depends only on
        /// the user name. For "ab": 23*31+97=810, 810*31+98=25208. An empty name gives 23; long
        /// names wrap around in the default unchecked context.
        /// </summary>
        private static int GetUserSessionId()
        {
            string username = System.Environment.UserName;
            int hash = 23;
            foreach (char c in username) { hash = hash * 31 + c; }
            return hash;
        }

        public static void AddBlockToDiagramDesigner(string command, string prm)
        {
            string targetPipe = FindActiveLinuxPipe();
            string payload = SToBase64(command) + "|" + SToBase64(prm);
            
            // Set from the Error event handler; checked after connecting and again after sending.
            Exception? pipeError = null;
            var client = new NamedPipeClient<string>(targetPipe, ".");
            
            // Подписываемся на системную ошибку пайпа
            client.Error += (ex) => pipeError = ex;

            try
            {
                client.Start();
                
                // Даем 4 секунды на подключение
                if (!client.WaitForConnection(4000)) 
                {
                    // Stopped before throwing, so the client does not stay running after a
                    // timeout.
                    client.Stop();
                    string reason = pipeError != null ? pipeError.Message : "Таймаут (Дизайнер не ответил за 4 сек).";
                    throw new System.Exception($"Не удалось подключиться к сокету '{targetPipe}'.\nПричина: {reason}");
                }

                // Проверяем, не сработал ли Error по ходу подключения (например, потеряли доступ)
                if (pipeError != null) 
                {
                    client.Stop();
                    throw new System.Exception($"Ошибка соединения с сокетом '{targetPipe}':\n{pipeError.Message}");
                }

                // Отправляем
                client.PushMessage(payload);
                
                // Даем 3 секунды на обработку (Десигнер может быть занят)
                System.Threading.Thread.Sleep(3000);
                
                // Если за 3 сек дизайнер отвалился — сообщаем об этом
                if (pipeError != null) 
                {
                    // An error seen during the 3 s wait after PushMessage is reported as a write
                    // failure.
                    client.Stop();
                    throw new System.Exception($"Ошибка при записи в сокет '{targetPipe}':\n{pipeError.Message}");
                }
                
                client.Stop();
            }
            catch (System.Exception ex) 
            {
                // Exceptions thrown above land here too, so their message is wrapped again with
                // the exception type name as a prefix.
                client.Stop();
                throw new System.Exception($"Сбой при отправке: {ex.GetType().Name}\n{ex.Message}");
            }
        }

        /// <summary>
        /// Pipe name is "DiagramDesigner" plus the user hash, e.g. "DiagramDesigner25208" for user
        /// "ab".
        /// </summary>
        private static string FindActiveLinuxPipe()
        {
            int sessionId = GetUserSessionId();
            return "DiagramDesigner" + sessionId;
        }

        /// <summary>
        /// Changes pSetting.Heads in place: Content-Type and Accept are removed, so they do not
        /// appear again in ListHeaders.
        /// </summary>
        public static void WiteBlock(Program_Setting.ProgramSetting pSetting)
        {
            Block? block = new Block();
            List<string> blocksString = new List<string>();

            block.ID = Guid.NewGuid().ToString().ToLowerInvariant();

            if (pSetting.Heads != null)
            {
                // Case-insensitive match. Only the first key found is removed; the content type
                // reaches the block through contType instead.
                var contentTypeKey = pSetting.Heads.Keys
                    .FirstOrDefault(k => string.Equals(k, "Content-Type", StringComparison.OrdinalIgnoreCase));

                if (contentTypeKey != null)
                {
                    pSetting.Heads.Remove(contentTypeKey);
                }
            }

            block.InternalName = "RestClient";
            // Values are wrapped in literal double quotes, as the designer block expects quoted
            // strings.
            block.Url = $"\"" + pSetting.tbxURL_Text + "\"";
            block.TypeRequest = pSetting.SelQue;

            // Извлекаем Accept из словаря и проверяем регистронезависимо
            if (pSetting.Heads != null)
            {
                var acceptKey = pSetting.Heads.Keys
                    .FirstOrDefault(k => string.Equals(k, "Accept", StringComparison.OrdinalIgnoreCase));

                if (acceptKey != null)
                {
                    // Добавляем кавычки для вставки в XML/PowerShell блок
                    block.AcceptHeader = $"\"{pSetting.Heads[acceptKey]}\"";
                    pSetting.Heads.Remove(acceptKey);
                }
            }
            
            // A null setting becomes false, overriding the Block default of true.
            block.PreAuthenticate = pSetting.PreAuthenticate ?? false;
            
            // Blank user or password leaves the property null, and XmlSerializer then omits the
            // element.
            if (!string.IsNullOrWhiteSpace(pSetting.preUser))
            {
                block.BasicUsername = $"\"{pSetting.preUser}\"";
            }
            
            if (!string.IsNullOrWhiteSpace(pSetting.prePass))
            {
                block.BasicPassword = $"\"{pSetting.prePass}\"";
            }

            // Checked after the removals above, so a dictionary holding only Content-Type and
            // Accept gives an empty ListHeaders.
            if (pSetting.Heads != null && pSetting.Heads.Count > 0)
            {
                block.ListHeaders = Service_methods.DictToSherpaHashTable(pSetting.Heads);
            }
            else
            {
                block.ListHeaders = "";
            }
            
            block.ListCookies = "";
            block.ListFiles = "";

            block.ContentType = $"\"" + pSetting.contType + "\"";
            block.Timeout = pSetting.Timeout;

            if (pSetting.parms is string rawBody)
            {
                // Inner quotes are doubled: a body of say "hi" becomes "say ""hi""" with the outer
                // quotes added.
                block.ContentBody = $"\"" + rawBody.Replace("\"", "\"\"") + "\"";
                block.ListParams = "";
            }
            else if (pSetting.parms is Dictionary<string, string> paramsList)
            {
                // paramsList.Count is read after this call. If parms is neither a string nor this
                // dictionary type, ContentBody and ListParams keep their empty defaults.
                var filesList = Service_methods.DistributeParametrs(paramsList);

                block.ContentBody = "";
                if (paramsList.Count > 0) block.ListParams = Service_methods.DictToSherpaHashTable(paramsList);
                else block.ListParams = "";

                if (filesList != null) block.ListFiles = Service_methods.DictToSherpaHashTable(filesList);
                else block.ListFiles = "";
            }

            var serializedBlock = FenroVio.Xml.Serialize(block);
            // Lowercases the root tags <Block> and </Block> produced from the class name.
            serializedBlock = serializedBlock.Replace("Block>", "block>");
            blocksString.Add(serializedBlock);

            // The list holds this one block, so the payload is <blocks> around a single block
            // element.
            var buildingProccesForDesigner = "<blocks>" + string.Join("", blocksString) + "</blocks>";
            AddBlockToDiagramDesigner("AddBlocks", buildingProccesForDesigner);
        }
    }

    /// <summary>
    /// Designer block data; string properties left null are left out of the serialized XML.
    /// </summary>
    public class Block
    {
        [XmlElement("Url")]
        public string? Url { get; set; }

        [XmlElement("TypeRequest")]
        public string? TypeRequest { get; set; }

        [XmlElement("BasicUsername")]
        public string? BasicUsername { get; set; }

        [XmlElement("BasicPassword")]
        public string? BasicPassword { get; set; }

        [XmlElement("ID")]
        public string ID { get; set; } = "";

        [XmlElement("InternalName")]
        public string InternalName { get; set; } = "";

        [XmlElement("PreAuthenticate")]
        public bool PreAuthenticate { get; set; } = true;

        /// <summary>
        /// The default already includes the surrounding quotes.
        /// </summary>
        [XmlElement("AcceptHeader")]
        public string? AcceptHeader { get; set; } = "\"*/*\"";

        [XmlElement("ListParams")]
        public string ListParams { get; set; } = "";

        [XmlElement("ListHeaders")]
        public string ListHeaders { get; set; } = "";

        [XmlElement("ListCookies")]
        public string ListCookies { get; set; } = "";

        [XmlElement("ListFiles")]
        public string ListFiles { get; set; } = "";

        [XmlElement("ContentBody")]
        public string ContentBody { get; set; } = "";

        [XmlElement("ContentType")]
        public string ContentType { get; set; } = "";

        [XmlElement("Timeout")]
        public int Timeout { get; set; } = 5;
    }
}
