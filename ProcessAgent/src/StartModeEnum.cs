namespace ProcessAgent
{
    /// <summary>
    /// Unknown is -1, so the default value 0 means ConnectDesigner, not unknown.
    /// </summary>
    public enum StartModeEnum
    {
        /// <summary>
        /// Неизвестно
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Подключение из дизайнера процессов
        /// </summary>
        ConnectDesigner = 0,

        /// <summary>
        /// Управляемый присутствующим пользователем
        /// </summary>
        Attended = 1,

        /// <summary>
        /// Неуправляемый
        /// </summary>
        Unattended = 2,

        /// <summary>
        /// RdpClient
        /// </summary>
        RdpClient = 3,

        /// <summary>
        /// Control, PiP
        /// </summary>
        PiPClient = 4,

        /// <summary>
        /// Генерация процесса
        /// </summary>
        GenerateProcess = 5
    }
}
