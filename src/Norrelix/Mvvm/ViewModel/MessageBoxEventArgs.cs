/*
 * Carries what a message box needs: its type, icon, title, message and the callbacks for OK or
 * yes/no. The button captions are looked up from resources on every read, and each falls back to
 * its key name.
 */
using System;

namespace Norrelix.Mvvm.ViewModel
{
    public class MessageBoxEventArgs : EventArgs
    {
        public MessageBoxEventArgs()
        {
        }

        public MessageBoxTypes MessageBoxType { get; set; }
        public MessageBoxIconTypes MessageBoxIconType { get; set; }
        public string OkText => Ioc.GetStringFromResx("ButtonOk");
        public string YesText => Ioc.GetStringFromResx("ButtonYes");
        public string NoText => Ioc.GetStringFromResx("ButtonNo");

        public string Title { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Receives the user's yes/no choice as a bool.
        /// </summary>
        public Action<bool> YesNoAction { get; set; }
        public Action OkAction { get; set; }
    }
}
