/*
 * Keeps a list of status messages in which the last entry is the one currently shown, and Message
 * returns it, or null when the list is empty. Every change raises PropertyChanged for Message and
 * then StatusChanged. Add, Set, SetLast and Remove pass the resulting current message, while
 * RemoveLast and Clear send event data with a null Message. Add returns its argument so the caller
 * can later hand it back to Set or Remove as a reference.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Tirescan.Core
{
    /// <summary>
    /// Collection of all messages that should be displayed currently
    /// </summary>
    public class Status
    {
        #region Public properties
        /// <summary>
        /// The currently active message
        /// </summary>
        public string Message
        {
            get
            {
                if (_messageList.Count > 0)
                {
                    return _messageList[_messageList.Count - 1];
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

        #region PropertyChanged event
        public virtual event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region StatusChanged event
        public virtual event StatusChangedEventHandler StatusChanged;
        #endregion

        #region Private fields
        /// <summary>
        /// Holds the oldest message first and the current one last.
        /// </summary>
        private List<string> _messageList;
        #endregion

        #region Constructors
        public Status()
        {
            _messageList = new List<string>();
        }
        #endregion

        #region Add
        /// <summary>
        /// Add message to the list of active messages
        /// </summary>
        /// <param name="message">Message to add</param>
        /// <returns>Added message as reference</returns>
        public string Add(string message)
        {
            // Ensure that the older messages are removed
            if (_messageList.Count >= 100)
            {
                // When 100 messages are already held, the oldest is dropped before adding, so Add
                // never grows the count past 100.
                _messageList.RemoveAt(0);
            }

            _messageList.Add(message);

            OnPropertyChanged("Message");
            StatusChanged?.Invoke(this, new StatusChangedEventArgs(Message));

            return message;
        }
        #endregion

        #region AddOrUpdate
        /// <summary>
        /// Matches by string value, not identity, so every entry equal to reference is replaced,
        /// and each replacement raises its own pair of events; e.g. with A, B, A held, Set(A, C)
        /// gives C, B, C and two notifications. With no match nothing changes and no event fires,
        /// yet message is still returned.
        /// </summary>
        public string Set(string reference, string message)
        {
            for (int i = 0; i < this._messageList.Count; i++)
            {
                if (this._messageList[i] == reference)
                {
                    this._messageList[i] = message;
                    OnPropertyChanged("Message");
                    StatusChanged?.Invoke(this, new StatusChangedEventArgs(Message));
                }
            }
            return message;
        }
        /// <summary>
        /// On an empty list the message is added; otherwise it overwrites the current one, so the
        /// count stays the same.
        /// </summary>
        public string SetLast(string message)
        {
            if (this._messageList.Count == 0)
            {
                this._messageList.Add(message);
            }
            else
            {
                this._messageList[_messageList.Count - 1] = message;
            }
            OnPropertyChanged("Message");
            StatusChanged?.Invoke(this, new StatusChangedEventArgs(Message));
            return message;
        }
        #endregion

        #region Remove
        /// <summary>
        /// Remove message from the list of active messages
        /// </summary>
        /// <param name="message">Message to remove</param>
        public void Remove(string message)
        {
            // List.Remove drops only the first equal entry, so the loop repeats until none remain.
            // It raises events once per removed copy, and none if the message was absent.
            while (_messageList.Remove(message))
            {
                OnPropertyChanged("Message");
                StatusChanged?.Invoke(this, new StatusChangedEventArgs(Message));
            }
        }
        #endregion

        #region RemoveLast
        /// <summary>
        /// Remove the currently active message from the list of active messages
        /// </summary>
        public void RemoveLast()
        {
            if (_messageList.Count > 0)
            {
                _messageList.RemoveAt(_messageList.Count - 1);
                OnPropertyChanged("Message");
                // The event data carries a null Message here even when an earlier message becomes
                // current.
                StatusChanged?.Invoke(this, new StatusChangedEventArgs());
            }
        }
        #endregion

        #region Clear
        /// <summary>
        /// Remove all messages
        /// </summary>
        public void Clear()
        {
            _messageList.Clear();
            OnPropertyChanged("Message");
            // Events fire even if the list was already empty.
            StatusChanged?.Invoke(this, new StatusChangedEventArgs());
        }
        #endregion
    }
}
