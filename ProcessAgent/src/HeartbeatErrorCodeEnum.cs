namespace ProcessAgent
{
    /// <summary>
    /// Codes below 100 are commands to the local robot, while 101 and 201 report errors; the
    /// numeric values are shared with the server.
    /// </summary>
    public enum HeartbeatErrorCodeEnum
    {
        /// <summary>
        /// Ошибки нет
        /// </summary>
        NotError = 0,

        /// <summary>
        /// Робот запущван на выполнение
        /// Робот будет остановлен на сервере
        /// Робот должен быть остановлен локально
        /// Статус робота на сервере будет переведен в статус Прерван (Aborted)
        /// </summary>
        Aborting = 10,

        /// <summary>
        /// Робот запуден на выполнение
        /// Робот будет остановлен на сервере
        /// Робот должен быть остановлен локально
        /// Статус робота на сервере будет переведен в статус Остановлен (Stopped)
        /// </summary>
        Stopping = 20,

        /// <summary>
        /// Дыбаггер и производится отладка
        /// Заведение в очередь на выполнение будет запрещено
        /// Робот продолжит выполнение до завершения задачи
        /// Статус робота на сервере будет оставаться в статусе Работает (Working)
        /// </summary>
        RemoteDebugging = 30,

        /// <summary>
        /// Неправильный GUID робота
        /// </summary>
        WrongRobotGUID = 101,

        /// <summary>
        /// Не установлена лицензия
        /// Статус робота на сервере будет переведен в статус Не лицензирован (Unlicensed)
        /// </summary>
        NotSetLicense = 201
    }
}
