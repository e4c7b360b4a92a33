namespace ProcessAgent
{
    /// <summary>
    /// Codes fall into ranges: below 100 control execution, from 101 handle selectors, 200 runs a
    /// command, and 1000 is a fallback. New members must stay inside their range.
    /// </summary>
    public enum RunModeEnum
    {
        CR_IDLE = 0,                        // Чиста создана, ничего не выполняем
        CR_RUN,                             // запустить процесс
        CR_PAUSE,                           // процесс пауза
        CR_STOP,                            // остановить процесс
        CR_RUNDEBUG = 4,                    // Запустить с отладкой - генерирование locators
        CR_RUNSTEPINTO,                     // Шаг с входом (STEP INTO)
        CR_RUNSTEPOVER,                     // Шаг без входа (STEP OVER)
        CR_SETBREAKPOINTS,                  // Установить/снять точку останова
        CR_PAUSEBREAKPOINT,                 // Пауза на точке останова

        CR_STARTCAPTURE = 101,              // Запуск захвата селекторов, оверлей на основном окне
        /// <summary>
        /// Fixed at 107; values 102 to 106 are unassigned, so do not reuse them without agreeing on
        /// that with the other side.
        /// </summary>
        CR_HIGHLIGHTSELECTOR = 107,         // Подсветить селектор на экране
        CR_VERIFYSELECTOR,                  // верификация селектора

        CR_HIGHLIGHTSELECTORFAST = 109,     // Быстрая подсветка селектора, без ожидания результата

        CR_INVOKEPSCOMMAND = 200,           // Вызов команда PS

        CR_UNKNOWN = 1000                   // Неизвестно
    }
}
