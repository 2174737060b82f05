/*
 * Event data for asking the user to decide. Level and allowed decisions are fixed at construction,
 * message and title stay settable, and the handler writes its choice into Decision.
 */
using System;

namespace Tirescan.Core
{
    public class UserDecisionEventArgs : EventArgs
    {
        public string Message { get; set; }
        public string Title { get; set; }
        public EQLevel Level { get; }

        public EAllDecisions AllowedDecisions { get; }

        /// <summary>
        /// Die Benutzerentscheidung 
        /// </summary>
        public EDecisions Decision { get; set; }

        /// <summary>
        /// True once Decision holds anything other than EDecisions.None.
        /// </summary>
        public bool Decided
        {
            get
            {
                return Decision != EDecisions.None;
            }
        }

        public UserDecisionEventArgs(string message, EQLevel level, EAllDecisions allowedDecisions, string title = "")
        {
            this.Message = message;
            this.Title = title;
            this.Level = level;
            this.AllowedDecisions = allowedDecisions;
        }
    }
}
