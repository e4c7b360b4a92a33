/*
 * Carries one chat message with its role, owning account and a deleted flag; Created and Updated
 * stay DateTime.MinValue until assigned.
 */
using System;

namespace BasicClasses
{
    [Serializable()]
    public class AIServerMessage
    {
        public int Id { get; set; }

        public DateTime Created { get; set; } = DateTime.MinValue;

        public DateTime Updated { get; set; } = DateTime.MinValue;

        public int ThreadId { get; set; }

        /// <summary>
        /// Read-only alias of ThreadId, so setting ThreadId changes it too.
        /// </summary>
        public int ChatID { get { return ThreadId; } }

        public string Content { get; set; } = "";

        public string Role { get; set; } = "";

        public int AccountId { get; set; }

        public bool IsDeleted { get; set; }

        public override string ToString()
        {
            return $"({Id}) {Content}";
        }
    }
}
