/*
 * Queues the messages, and the head of the queue is the one on screen, shown by logging its text.
 * DisplayMessage adds to the tail and logs a message only when it becomes the head. Close removes
 * the head, runs its callback, then logs the new head, if there is one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// A message with one button. Messages show one at a time, in order; closing one runs its
    /// callback and shows the next.
    /// </summary>
    public static class DPPopup
    {
        private class Message
        {
            public string title;
            public string content;
            public string confirm;
            public Action onClosed;
        }

        private static readonly Queue<Message> messages = new Queue<Message>();

        public static bool IsShowing {
            get { return messages.Count > 0; }
        }

        public static string CurrentText {
            get {
                if (!IsShowing) {
                    return string.Empty;
                }
                Message shown = messages.Peek();
                // For title "Hi", content "Saved" and confirm "OK", this gives Hi, Saved and [OK]
                // on three lines.
                return shown.title + "\n" + shown.content + "\n[" + shown.confirm + "]";
            }
        }

        public static void DisplayMessage(string title, string content, string confirm, Action onClosed)
        {
            messages.Enqueue(new Message { title = title, content = content, confirm = confirm, onClosed = onClosed });
            if (messages.Count == 1) {
                Debug.Log("Popup: " + CurrentText);
            }
        }

        /// <summary>
        /// The player taps the message's button.
        /// </summary>
        public static void Close()
        {
            if (!IsShowing) {
                return;
            }

            // The message leaves the queue before its callback runs, so inside the callback
            // IsShowing and CurrentText already refer to the next message.
            Message closed = messages.Dequeue();
            if (closed.onClosed != null) {
                closed.onClosed();
            }
            if (IsShowing) {
                Debug.Log("Popup: " + CurrentText);
            }
        }
    }
}
