/*
 * Holds an error flag with its message and caption. ErrorDataTable pairs such an error with a
 * DataTable result. The table is set only by the DataTable constructor, whose error is marked as
 * no error.
 */
using System;
using System.Data;

namespace OCRModules
{
    public struct Error
    {
        private bool _YesError;
        public string Value;
        public string Caption;
        public string Tag;

        public bool YesError { get { return _YesError; } }

        public Error(bool error)
        {
            Tag = "";
            Value = "";
            Caption = "ProcessAgent";
            _YesError = error;
        }
        public Error(string _Value)
        {
            Tag = "";
            Value = _Value;
            Caption = "ProcessAgent";
            // Any non-empty text counts as an error, and a null argument throws on Length.
            _YesError = (_Value.Length == 0 ? false : true);
        }
        public Error(Exception ex)
        {
            Tag = "";
            // The message is the exception's full ToString, then " ::: ", then its stack trace.
            Value = ex.ToString() + " ::: " + ex.StackTrace;
            Caption = "ProcessAgent";
            _YesError = true;
        }
    }

    public struct ErrorDataTable
    {
        public Error error;
        public DataTable table;

        public ErrorDataTable(string strerror)
        {
            error = new Error(strerror);
            this.table = null;
        }

        public ErrorDataTable(Exception ex)
        {
            error = new Error(ex);
            this.table = null;
        }

        public ErrorDataTable(DataTable _table)
        {
            error = new Error(false);
            this.table = _table;
        }
    }
}
