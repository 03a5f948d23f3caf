using System;
using System.Collections.Generic;
using UnityEngine;

namespace DPParentsLock
{
    /// <summary>
    /// The parents' gate: a sum that a grown-up answers before the player leaves the game. The
    /// callback gets whether the answer was right, once it is answered or the gate is closed.
    /// </summary>
    public static class DPParentsLockManager
    {
        private static Action<bool, Dictionary<string, object>> callback;
        private static Dictionary<string, object> arguments;
        private static bool stayOpenOnSuccess;
        private static int answer;

        public static bool IsActiveAndVisible { get; private set; }
        public static string Question { get; private set; }

        public static void Show(Action<bool> onAnswered, bool keepOpenOnSuccess, bool showCloseButton)
        {
            Show((success, args) => onAnswered(success), keepOpenOnSuccess, showCloseButton, null);
        }

        public static void Show(Action<bool, Dictionary<string, object>> onAnswered, bool keepOpenOnSuccess, bool showCloseButton, Dictionary<string, object> customArguments)
        {
            callback = onAnswered;
            arguments = customArguments ?? new Dictionary<string, object>();
            stayOpenOnSuccess = keepOpenOnSuccess;

            int first = UnityEngine.Random.Range(11, 20);
            int second = UnityEngine.Random.Range(3, 10);
            answer = first + second;
            Question = first + " + " + second + " = ?";
            IsActiveAndVisible = true;
            Debug.Log("Parents' gate: " + Question);
        }

        /// <summary>
        /// The grown-up's answer. A wrong one closes the gate.
        /// </summary>
        public static void Answer(int value)
        {
            if (!IsActiveAndVisible) {
                return;
            }

            bool success = value == answer;
            if (!success || !stayOpenOnSuccess) {
                IsActiveAndVisible = false;
            }
            Respond(success);
        }

        /// <summary>
        /// The gate's close button.
        /// </summary>
        public static void Close()
        {
            if (IsActiveAndVisible) {
                IsActiveAndVisible = false;
                Respond(false);
            }
        }

        public static void ForceParentLockToClose()
        {
            IsActiveAndVisible = false;
        }

        private static void Respond(bool success)
        {
            Action<bool, Dictionary<string, object>> answered = callback;
            callback = null;
            if (answered != null) {
                answered(success, arguments);
            }
        }
    }
}
