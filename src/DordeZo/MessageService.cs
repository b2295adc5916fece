/*
 * Routes user-facing messages from the static helpers through one viewer callback, which the
 * static constructor sets to show a UIMessager page. Error and Warning messages get a masked page
 * with an OK button that closes the page and then runs the caller's callback. Other levels show
 * without buttons and close themselves after two seconds. shownVersion is raised for each page
 * shown, both here and in Confirm, so a pending two-second timer can tell whether its message has
 * since been replaced.
 */
using System;
using System.Collections;
using UnityEngine;

namespace DordeZo
{
    public class MessageService
    {
        /// <summary>
        /// The static constructor installs the default viewer before any static member runs; each
        /// later non-null registration replaces it.
        /// </summary>
        private static Action<string, MessageType, Action> MessageViewer;

        /// <summary>
        /// A counter of pages shown; DelayAndClose compares a saved copy against it to decide
        /// whether its page is still the current one.
        /// </summary>
        private static int shownVersion;
        
        public static void Error(string message) { Message(message, MessageType.Error, null); }

        public static void Error(string message, Action callback) { Message(message, MessageType.Error, callback); }

        public static void Info(string message) { Message(message, MessageType.Info, null); }

        public static void Success(string message) { Message(message, MessageType.Success, null); }

        public static void Warning(string message) { Message(message, MessageType.Warning, null); }

        public static void Warning(string message, Action callback) { Message(message, MessageType.Warning, callback); }
        
        /// <summary>
        /// Hands the message to whatever viewer is currently registered.
        /// </summary>
        public static void Message(string message, MessageType level, Action callback)
        {
            if (MessageViewer != null) MessageViewer(message, level, callback);
        }
        
        /// <summary>
        /// A null callback is ignored, so the existing viewer stays in place.
        /// </summary>
        public static void RegistorMessageViewer(Action<string, MessageType, Action> callback)
        {
            if (callback != null) MessageViewer = callback;
        }

        /// <summary>
        /// Example: an Info message raises the counter to 5 and starts this timer, then an Error is
        /// shown within two seconds and raises it to 6; the timer sees 5 != 6 and leaves the Error
        /// page open.
        /// </summary>
        private static IEnumerator DelayAndClose()
        {
            int version = shownVersion;
            yield return new WaitForSeconds(2f);
            if (version == shownVersion) TTUIPage.ClosePage<UIMessager>();
        }

        static MessageService()
        {
            RegistorMessageViewer((content, type, cb) =>
            {
                // Raised before anything is shown, so timers from earlier messages stop matching.
                shownVersion++;
                var msg = new UIMessager.Message()
                {
                    Content = content,
                    MessageType = type
                };

                switch (type)
                {
                    case MessageType.Error:
                    case MessageType.Warning:
                        // The OK button closes the page first and then runs the optional callback.
                        msg.Buttons = new System.Collections.Generic.List<UIMessager.MessageButton>()
                        {
                            new UIMessager.MessageButton()
                            {
                                Text = "OK",
                                Color = Color.gray,
                                Callback = () =>
                                {
                                    TTUIPage.ClosePage<UIMessager>();
                                    if (cb != null) cb();
                                }
                            },
                        };
                        // Error and Warning pages stay open with a mask until OK is pressed; they
                        // never get the timer.
                        msg.ShowMask = true;
                        break;
                    default:
                        // The two-second timer is tied to this message. It closes the page only
                        // if no other message has been shown since.
                        UnityMainThreadDispatcher.Instance().StartCoroutine(DelayAndClose());
                        break;
                }

                TTUIPage.ShowPage<UIMessager>(msg);
                    });
        }

        /// <summary>
        /// Both buttons close the page before running their optional action, and the default button
        /// labels are used when none are passed.
        /// </summary>
        public static void Confirm(string content, Action ok, Action cancel = null, string okText = "好的", string cancelText = "取消")
        {
            var msg = new UIMessager.Message()
            {
                Content = content,
                MessageType = MessageType.Info,
                ShowMask = true,
                Buttons = new System.Collections.Generic.List<UIMessager.MessageButton>()
                {
                    new UIMessager.MessageButton()
                    {
                        Text = okText,
                        Color = new Color(0.137f, 0.609f, 0.348f),
                        Callback = () =>
                        {
                            TTUIPage.ClosePage<UIMessager>();
                            if (ok != null) ok();
                        }
                    },
                    new UIMessager.MessageButton()
                    {
                        Text = cancelText,
                        Color = Color.gray,
                        Callback = () =>
                        {
                            TTUIPage.ClosePage<UIMessager>();
                            if (cancel != null) cancel();
                        }
                    },
                }
            };
            // Raising the counter here keeps a pending timer from an earlier Info or Success
            // message from closing this dialog.
            shownVersion++;
            TTUIPage.ShowPage<UIMessager>(msg);
        }
    }
}
