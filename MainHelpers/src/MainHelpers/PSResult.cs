/*
 * Carries the outcome of a step: an error flag and message, up to four string results, and
 * matching raw objects for in-process use. Static factories build each outcome. Complex values are
 * packed into Result by Serializer.Binary, or by Serializer.Xml for a TaskItem. Serialize and
 * Deserialize move the attribute-mapped strings through XML. Deserialize returns null when the
 * text cannot be read.
 */
using System;
using System.Text.Json.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace MainHelpers
{
    /// <summary>
    /// Only the attribute-mapped strings survive XML serialization; the Raw values and
    /// IsContextLengthExceeded are lost.
    /// </summary>
    [XmlRoot("PSResult")]
    public class PSResult
    {
        #region Public Properties

        /// <summary>
        /// Starts empty rather than null, so a success result carries an empty message.
        /// </summary>
        [XmlAttribute("ErrorMessage")]
        public string ErrorMessage { get; set; } = "";
        /// <summary>
        /// Only the error factories set this, so check it before trusting Result.
        /// </summary>
        [XmlAttribute("IsError")]
        public bool IsError { get; set; } = false;

		/// <summary>
		/// Result starts empty while Result2 to Result4 start null, and none of the factories here
		/// fill those three.
		/// </summary>
		[XmlAttribute("Result")]
        public string Result { get; set; } = "";
        [XmlAttribute("Result2")]
        public string Result2 { get; set; }
		[XmlAttribute("Result3")]
		public string Result3 { get; set; }
		[XmlAttribute("Result4")]
		public string Result4 { get; set; }

        /// <summary>
        /// Only SuccessRaw and the TaskItem and ProcessID factories set this.
        /// </summary>
        [XmlIgnore]
        public object RawResult { get; set; } = null;
        [XmlIgnore]
        public object RawResult2 { get; set; } = null;
        [XmlIgnore]
        public object RawResult3 { get; set; } = null;
		[XmlIgnore]
		public object RawResult4 { get; set; } = null;
        [XmlIgnore]
        public bool IsContextLengthExceeded { get; set; } = false;
        #endregion


        #region Public Methods

        public static PSResult Error(string message)
        {
            return new PSResult() { IsError = true, ErrorMessage = message };
        }
		public static PSResult InternalError(string message)
		{
			// The fixed prefix marks the message, so "timeout" becomes
			// "ERRORCONST_INTERNALBLOCKERROR: timeout".
			return new PSResult() { IsError = true, ErrorMessage = "ERRORCONST_INTERNALBLOCKERROR: " + message };
		}
		public static PSResult Error(Exception ex, string extraData = null)
		{
			// Only one level of inner exception is added, so deeper causes are dropped. With extra
			// data the result reads "(step) : outer : inner".
			string message = ex.Message;
			if (ex.InnerException != null)
				message += " : " + ex.InnerException.Message;
			if (!string.IsNullOrEmpty(extraData))
				message = "(" + extraData + ") : " + message;
			return new PSResult() { IsError = true, ErrorMessage = message };
		}

        public static PSResult Success()
        {
            // Not an error, with an empty Result and empty ErrorMessage.
            return new PSResult();
        }
        public static PSResult SuccessRaw(object obj)
        {
            // Result stays empty, so the object exists only in memory and is dropped by Serialize.
            return new PSResult() { RawResult = obj };
        }
        public static PSResult Success(string value)
        {
            return new PSResult() { Result = value };
        }
		public static PSResult Success(int value)
		{
			return new PSResult() { Result = value.ToString() };
		}
		/// <summary>
		/// Complex values are packed into Result as a serialized string, so the reader must
		/// deserialize it with the matching type.
		/// </summary>
		public static PSResult Success(System.Data.DataTable value)
        {
            return new PSResult() { Result = Serializer.Binary.Serialize(value) };
        }
        public static PSResult Success(System.Collections.Hashtable value)
        {
            return new PSResult() { Result = Serializer.Binary.Serialize(value) };
        }
        public static PSResult Success(System.Collections.Generic.Dictionary<string, string> value)
        {
            return new PSResult() { Result = Serializer.Binary.Serialize(value) };
        }
        public static PSResult Success(ClassOrchestrator.AssetItem value)
        {
            return new PSResult() { Result = Serializer.Binary.Serialize(value) };
        }
        public static PSResult Success(System.Collections.Generic.List<string> value)
        {
            return new PSResult() { Result = Serializer.Binary.Serialize(value) };
        }
        public static PSResult Success(bool r)
        {
            // Lowercased to "true" or "false", unlike the "True" that bool.ToString gives.
            return new PSResult() { Result = r.ToString().ToLower() };
        }
		public static PSResult Success(ClassOrchestrator.TaskItem value)
		{
			// Fills both Result and RawResult, so an in-process caller can use the object without
			// deserializing the text.
			return new PSResult() { Result = Serializer.Xml.Serialize(value), RawResult = value };
		}
		public static PSResult Success(ProcessID value)
		{
			// A null ProcessID leaves Result null through the null-conditional call, not the empty
			// default.
			return new PSResult() { Result = value?.Serialize(), RawResult = value };
		}
		public static PSResult Success(System.Drawing.Rectangle rect)
		{
			return new PSResult() { Result = Serializer.Binary.Serialize((object)rect) };
		}


        public string Serialize()
        {
            // Writes only the XML-attribute properties, so an object set through SuccessRaw is not
            // written.
            return Serializer.Xml.Serialize<PSResult>(this);
        }
        public static PSResult Deserialize(string value)
        {
			try
            {
                // Any failure, including malformed text, gives null, so callers must check for
                // null before reading IsError.
                return Serializer.Xml.Deserialize<PSResult>(value);
            }
			catch
            {
                return null;
            }
        }
        public override string ToString()
        {
            // A SuccessRaw result gives an empty string here, not the raw object.
            if (IsError)
                return "ERROR: " + ErrorMessage;
            // For an error with message "bad", this returns "ERROR: bad" instead.
            return Result;
        }
        #endregion
    }
}
