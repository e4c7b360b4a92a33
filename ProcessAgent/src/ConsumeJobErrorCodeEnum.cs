namespace ProcessAgent
{
    /// <summary>
    /// Values are sent by the server, so the gaps between codes must stay as they are; renumbering
    /// breaks the protocol.
    /// </summary>
    public enum ConsumeJobErrorCodeEnum
    {
        /// <summary>
        /// Нет ошибки
        /// </summary>
        NotError = 0,

        /// <summary>
        /// Неправильный GUID робота
        /// </summary>
        WrongRobotGUID = 101,

        /// <summary>
        /// Нет новых задач в очереди на выполнение
        /// </summary>
        NotNewWork = 102,

        /// <summary>
        /// Не найдена указанная версия процесса
        /// </summary>
        NotFoundProcessVersion = 105
    }
}
