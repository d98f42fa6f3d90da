/*
 * Wraps a native clip player object: opening and closing a clip, play at a speed, stop, frame steps,
 * and seeking to a position ("SOF"/"EOF"), a timecode or a frame, with one event for each kind of
 * answer (all seeks answer through GotoResponseReceived), plus the common Object members (Loop and
 * LoopRange are set through SetProperty). Disposal releases the listener and then the native object.
 */
using ms.ndcp;
namespace NDCPWrapper.ClipPlayer
{
    using System;
    using System.Collections.Generic;
    using NDCPWrapper.Type;

    public unsafe partial class ClipPlayerObject : NDCPWrapper.Object
    {
        /// <summary>
        /// The base Object keeps the native clip player pointer as object_impl_. No events are
        /// raised until InitializeListener installs the listener block.
        /// </summary>
        public ClipPlayerObject (ms.ndcp.clipplayer.Object* _object)
            : base ((ms.ndcp.Object*)_object)
        {
            Utils.DebugLogger.WriteLine ();
        }

        public event EventHandler<ResponseReceivedEventArgs> OpenResponseReceived;
        public event EventHandler<ResponseReceivedEventArgs> CloseResponseReceived;
        public event EventHandler<ResponseReceivedEventArgs> PlayResponseReceived;
        public event EventHandler<ResponseReceivedEventArgs> StopResponseReceived;
        public event EventHandler<ResponseReceivedEventArgs> GotoResponseReceived;
        public event EventHandler<ResponseReceivedEventArgs> StepResponseReceived;
        public event EventHandler<ResponseReceivedEventArgs> CheckPlayableResponseReceived;

        /// <summary>
        /// Null until InitializeListener succeeds, and again after DisposeUnmanaged. It is also
        /// null when AllocateBlock returned null; the base is then handed a null listener.
        /// </summary>
        private ClipPlayerObjectListener* listener;

        /// <summary>
        /// Native re-casts object_impl_ on every access, so every command follows whatever pointer
        /// the base currently holds.
        /// </summary>
        private ms.ndcp.clipplayer.Object* Native
        {
            get { return (ms.ndcp.clipplayer.Object*)object_impl_; }
        }

        public void InitializeListener ()
        {
            ClipPlayerObjectListener* allocated = (ClipPlayerObjectListener*)Module1.AllocateBlock (16ul);
            ClipPlayerObjectListener* created = null;
            bool completed = false;
            // completed is set only after SetClipPlayerObjectListener returns, so the finally
            // frees the 16-byte block only when that call throws. Otherwise the block is owned
            // through listener and freed by DeleteListener.
            try
            {
                if (allocated != null)
                {
                    created = Module1.SetClipPlayerObjectListener (allocated, this);
                }
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    Module1.delete ((void*)allocated, 16ul);
                }
            }
            listener = created;
            base.InitializeListener ((ms.ndcp.ObjectListener*)listener);
        }

        public uint Open (FilePath filePath)
        {
            // The path goes through PropertyConverter.ToWire, as in the capturer's Open. Each
            // command returns the native call's uint at once, and its answer arrives later on the
            // matching event.
            return Module1.ClipPlayerOpen (Native, (Dictionary<string, object>)PropertyConverter.ToWire (filePath));
        }

        public uint Close ()
        {
            return Module1.ClipPlayerClose (Native);
        }

        /// <summary>
        /// speed is passed to the native call unchanged, with no range check here.
        /// </summary>
        public uint Play (float speed)
        {
            return Module1.ClipPlayerPlay (Native, speed);
        }

        public uint Stop ()
        {
            return Module1.ClipPlayerStop (Native);
        }

        /// <summary>
        /// Moves the given number of frames from the current one, backwards when negative.
        /// </summary>
        public uint Step (int step)
        {
            return Module1.ClipPlayerStep (Native, step);
        }

        /// <summary>
        /// Every Goto method answers through GotoResponseReceived, so a caller running several
        /// seeks cannot tell from the event alone which seek it answers.
        /// </summary>
        public uint GotoPosition (string position)
        {
            return Module1.ClipPlayerGotoPosition (Native, position);
        }

        public uint GotoTimecode (Timecode timecode)
        {
            // The timecode is converted to its wire dictionary before it is sent, like the file
            // path in Open.
            return Module1.ClipPlayerGotoTimecode (Native, (Dictionary<string, object>)PropertyConverter.ToWire (timecode));
        }

        public uint GotoFrame (int frame)
        {
            return Module1.ClipPlayerGotoFrame (Native, frame);
        }

        /// <summary>
        /// A shared helper for the seven Raise methods. The handler is read when the Raise method
        /// is called, so a handler added after the call misses that answer. The args are built even
        /// with no subscriber.
        /// </summary>
        private void Raise (EventHandler<ResponseReceivedEventArgs> handler, ms.ndcp.Response* response)
        {
            ResponseReceivedEventArgs eventArg = GetResponseEventArgs (response);
            if (handler != null)
            {
                handler (this, eventArg);
            }
        }

        /// <summary>
        /// Each Raise method is reached from the matching slot of the clip-player listener vtable.
        /// Every slot hands over a plain ms.ndcp.Response pointer, so one helper fits all seven.
        /// </summary>
        internal void RaiseOpenResponseReceived (ms.ndcp.Response* response) { Raise (OpenResponseReceived, response); }
        internal void RaiseCloseResponseReceived (ms.ndcp.Response* response) { Raise (CloseResponseReceived, response); }
        internal void RaisePlayResponseReceived (ms.ndcp.Response* response) { Raise (PlayResponseReceived, response); }
        internal void RaiseStopResponseReceived (ms.ndcp.Response* response) { Raise (StopResponseReceived, response); }
        internal void RaiseGotoResponseReceived (ms.ndcp.Response* response) { Raise (GotoResponseReceived, response); }
        internal void RaiseStepResponseReceived (ms.ndcp.Response* response) { Raise (StepResponseReceived, response); }
        internal void RaiseCheckPlayableResponseReceived (ms.ndcp.Response* response) { Raise (CheckPlayableResponseReceived, response); }

        private void DisposeUnmanaged ()
        {
            if (listener != null)
            {
                // Unregistering comes before DeleteListener, so that no callback reaches a freed
                // block. Nulling listener lets a repeated Dispose skip this step.
                Module1.RegisterObjectListener (object_impl_, null);
                Module1.DeleteListener (listener);
                listener = null;
            }
        }

        protected override void Dispose (bool disposing)
        {
            try
            {
                // The finally makes base.Dispose, which releases the native object, run even if
                // the listener teardown throws.
                DisposeUnmanaged ();
            }
            finally
            {
                base.Dispose (disposing);
            }
        }
    }
}
