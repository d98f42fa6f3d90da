/*
 * A view model raises a Message through a Messenger; the view's trigger actions that listen to
 * its Raised event (for example through an EventTrigger whose SourceObject is the Messenger) get
 * it wrapped in MessageEventArgs and answer by setting Response and calling Callback. The
 * listeners run inside Raise, so the reply has arrived when Raise returns.
 */
using System;

namespace RecControl.Behaviors
{
    public class Message
    {
        public Message()
        {
        }

        public Message(object body)
        {
            this.Body = body;
        }

        /// <summary>What the view model sends, for example the text a dialog shows.</summary>
        public object Body { get; set; }

        /// <summary>The listener's answer, for example a dialog's result.</summary>
        public object Response { get; set; }
    }

    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(Message message)
        {
            this.Message = message;
        }

        public Message Message { get; private set; }

        /// <summary>Hands the answered message back to the view model; null when no reply is wanted.</summary>
        public Action<Message> Callback { get; set; }
    }

    public class Messenger
    {
        public event EventHandler<MessageEventArgs> Raised;

        public void Raise()
        {
            this.Raise(new Message(), null);
        }

        public void Raise(Message message)
        {
            this.Raise(message, null);
        }

        public void Raise(Message message, Action<Message> callback)
        {
            var handler = this.Raised;
            if (handler != null)
            {
                handler(this, new MessageEventArgs(message) { Callback = callback });
            }
        }
    }
}
