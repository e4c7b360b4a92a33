/*
 * Run and control mode codes, grouped by number range: from 0 for starting, stopping and
 * debugging, from 101 for capture and selector checks, and from 200 for operations run inside the
 * application, so new members must keep to their group's range.
 */
namespace DiagramDesigner.Models
{
    public enum CurrentRunMode
    {
        // Стартовые
        CR_IDLE = 0,
        CR_RUN,
        CR_PAUSED,
        CR_STOP,
        CR_RUNDEBUG,
        CR_RUNSTEPINTO,
        CR_RUNSTEPOVER,
        CR_SETBREAKPOINTS,
        // Запуск захвата 
        CR_STARTCAPTURE = 101,
        CR_STARTIMAGECAPTURE = 103,
        CR_STARTOCRCAPTURE = 104,
        CR_HIGHLIGHTSELECTOR = 107,
        CR_VERIFYSELECTOR = 108,
        CR_HIGHLIGHTSELECTORFAST = 109,
        // Выполнение операций внутри приложения
        CR_INVOKEPSCOMMAND = 200, // Выполнить PowerShell команду
        CR_GETINTELLISENCE = 201  // Получить intellisense 
    }
}
