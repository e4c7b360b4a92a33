/*
 * Carries the outcome of an operation as a value: an error flag, a message and a caption. Building
 * one from a non-empty message or from an exception also writes the text to the WriteLog sink when
 * one is set. ErrorDataTable pairs such an outcome with the DataTable an operation produced,
 * leaving the table null on failure.
 */
using System;
using System.Data;

namespace MainHelpers
{
    public struct Error
    {
        /// <summary>
        /// Where errors are logged: the program sets it to its log (the agent: App.cLog.WriteLog);
        /// while it is null nothing is logged.
        /// </summary>
        public static Action<string> WriteLog;

        /// <summary>
        /// Exposed read-only through YesError, so a value's error state is fixed once it is built;
        /// default(Error) reports no error and has null strings.
        /// </summary>
        private bool _YesError;
        public Boolean YesError
        {
            get
            {
                return _YesError;
            }
        }

        public String Value;

        public String Caption;

        public String Tag;

        public Error(bool error)
        {
            Tag = "";
            Value = "";
            Caption = "ProcessAgent";
            _YesError = error;
        }

        /// <summary>
        /// An empty message means success and is not logged. The message must not be null, since
        /// its Length decides the flag.
        /// </summary>
        public Error(String _Value)
        {
            Tag = "";
            Value = _Value;
            Caption = "ProcessAgent";
            _YesError = _Value.Length > 0 ? true : false;
            if (YesError && WriteLog != null)
            {
                WriteLog(Caption+", "+Value);
            }
        }

        /// <summary>
        /// Always an error, and always logged when WriteLog is set. The message is a fixed prefix,
        /// a line break and the exception's full ToString text, stack trace included.
        /// </summary>
        public Error(Exception ex)
        {
            Tag = "";
            Value = "Ошибка: "+Environment.NewLine+ex.ToString();
            Caption = "ProcessAgent";
            _YesError = true;
            if (WriteLog != null)
            {
                WriteLog(Caption+", "+Value);
            }
        }

        public static void Log(String caption, String value)
        {
            if (WriteLog != null)
            {
                WriteLog(caption+", "+value);
            }
        }

        public static void Log(Exception ex)
        {
            if (WriteLog != null)
            {
                WriteLog(ex.ToString());
            }
        }

        internal void Log()
        {
            if (WriteLog != null)
            {
                WriteLog(Caption + ", " + Value);
            }
        }
    }

    public struct ErrorDataTable
    {
        public Error error;
        public DataTable table;

        public ErrorDataTable(string strerror)
        {
            error = new Error(strerror);
            table = null;
        }

        public ErrorDataTable(Exception ex)
        {
            error = new Error(ex);
            table = null;
        }

        /// <summary>
        /// Success: the table is kept as given, even when it is null.
        /// </summary>
        public ErrorDataTable(DataTable _table)
        {
            error = new Error(false);            
            table = _table;
        }
    }
}
