/*
 * Drives the clip player ports: opening and closing clips, playback at a speed, cueing, frame
 * steps, loop settings, and jumps to a timecode or frame. Each player is stored by port number,
 * and on creation a capability request fills in its speed range and the server-wide
 * HasLoopRangeProperty. Commands return at once; response handlers find the port through
 * objectIdDictionary, log errors and raise completion events. Property responses and notifications
 * go through RaiseClipPlayerPropertyChanged, which forwards all known keys for displayed ports but
 * only Status for hidden ones. Frame steps are tracked with the shared isNextStepping and
 * isPreviousStepping flags.
 */
using NDCPWrapper;
using NDCPWrapper.ClipPlayer;
using NDCPWrapper.Rp;
using NDCPWrapper.Type;
using NDCPWrapper.Sys;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utility;
using NDCPWrapper.Capability;

namespace Ingest.Device
{
    internal abstract partial class IngestServer
    {
        #region Events

        /// <summary>
        /// Raised for every Open response, with the exception when the device reported one;
        /// OnRpOpen also raises it for the one Rp error code it checks.
        /// </summary>
        public event EventHandler<PortInfoEventArgs> OpenClipCompleted;

        /// <summary>
        /// Raised only for a Close response without error.
        /// </summary>
        public event EventHandler<PortInfoEventArgs> CloseClipCompleted;

        /// <summary>
        /// Raised only for a Play response without error.
        /// </summary>
        public event EventHandler<PortInfoEventArgs> StartPlaybackCompleted;

        /// <summary>
        /// Raised for every Stop response without error.
        /// </summary>
        public event EventHandler<PortInfoEventArgs> StopPlaybackCompleted;

        /// <summary>
        /// Raised through OnCueupPositionCompleted on a thread-pool task.
        /// </summary>
        public event EventHandler<PortInfoEventArgs> CueupPositionCompleted;

        /// <summary>
        /// Raised when a Step response arrives without error while isNextStepping is set.
        /// </summary>
        public event EventHandler<PortInfoEventArgs> StepNextFrameCompleted;

        /// <summary>
        /// Raised when a Step response arrives without error while isPreviousStepping is set and
        /// isNextStepping is not.
        /// </summary>
        public event EventHandler<PortInfoEventArgs> StepPreviousFrameCompleted;

        public event EventHandler<SpeedChangedEventArgs> SpeedChanged;

        public event EventHandler<CurrentFrameChangedEventArgs> CurrentFrameChanged;

        public event EventHandler<LoopChangedEventArgs> LoopChanged;

        public event EventHandler<ClipInfoChangedEventArgs> ClipInfoChanged;

        /// <summary>
        /// Raised with the Goto response's own arguments passed on as EventArgs.
        /// </summary>
        public event EventHandler GotoDone;

        /// <summary>
        /// Raised with the CheckPlayable response's own arguments passed on as EventArgs.
        /// </summary>
        public event EventHandler CheckPlayableDone;

        #endregion Events


        #region Properties

        /// <summary>
        /// Set from the LoopRange capability of a displayed player; there is one value for the
        /// whole server, so the last player to answer decides it.
        /// </summary>
        public bool HasLoopRangeProperty { get; private set; }

        #endregion Properties


        #region Public Methods

        /// <summary>
        /// Returns a new dictionary holding only the displayed players; later changes to the port
        /// set do not appear in it.
        /// </summary>
        public ConcurrentDictionary<int, ClipPlayerPortInfo> GetClipPlayerPortInfoDicitionary()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            ConcurrentDictionary<int, ClipPlayerPortInfo> dictionary = new ConcurrentDictionary<int, ClipPlayerPortInfo>();
            foreach (KeyValuePair<int, ClipPlayerPortInfo> port in clipPlayerPortInfoDictionary)
            {
                if (port.Value.IsDisplay)
                {
                    _ = dictionary.TryAdd(port.Key, port.Value);
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Requests the full property set from every player, displayed or not; from hidden players
        /// only Status is passed on.
        /// </summary>
        public void GetClipPlayerInfoAsync()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            foreach (var portId in clipPlayerPortInfoDictionary.Keys)
            {
                GetClipPlayerInfoAsync(portId);
            }
        }

        /// <summary>
        /// Requests only Source from every player; for displayed players the answer raises
        /// ClipInfoChanged and VideoChanged.
        /// </summary>
        public void GetClipPlayerSourceAsync()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            foreach (var portId in clipPlayerPortInfoDictionary.Keys)
            {
                GetClipPlayerSourceAsync(portId);
            }
        }

        /// <summary>
        /// Requests twelve properties for one port. RaiseClipPlayerPropertyChanged acts on Status,
        /// Speed, CurrentTimecode, CurrentFrame, Loop, Source, AudioLevel and GangList;
        /// Destination, Mode, SOF and EOF are only logged by key. An unknown port throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void GetClipPlayerInfoAsync(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            ClipPlayerObject player = GetClipPlayerObject(portId);
            List<string> propertyList = new List<string>
            {
                "Status",
                "Destination",
                "Speed",
                "CurrentTimecode",
                "CurrentFrame",
                "Loop",
                "Source",
                "Mode",
                "SOF",
                "EOF",
                "AudioLevel",
                "GangList"
            };
            Logger.WriteCommand("ClipPlayerObject.GetProperty(), ServerId: {0}, id: {1}, portId: {2}", ServerId, player.Id, portId);
            player.GetProperty(propertyList);
        }

        /// <summary>
        /// Requests only CurrentTimecode; for a displayed port the answer raises
        /// CurrentTimecodeChanged.
        /// </summary>
        public void GetClipPlayerCurrentTimecodeAsync(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            ClipPlayerObject player = GetClipPlayerObject(portId);
            List<string> propertyList = new List<string>
            {
                "CurrentTimecode",
            };
            Logger.WriteCommand("ClipPlayerObject.GetProperty(), ServerId: {0}, id: {1}, portId: {2}", ServerId, player.Id, portId);
            player.GetProperty(propertyList);
        }

        public void GetClipPlayerSourceAsync(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            ClipPlayerObject player = GetClipPlayerObject(portId);
            List<string> propertyList = new List<string>
            {
                "Source",
            };
            Logger.WriteCommand("ClipPlayerObject.GetProperty(), ServerId: {0}, id: {1}, portId: {2}", ServerId, player.Id, portId);
            player.GetProperty(propertyList);
        }

        /// <summary>
        /// Chooses which object opens the clip. For the HDCU models, a port with a displayed Rp
        /// entry opens it through the Rp object with "CHANGEPLAYBACK"; otherwise, and for every
        /// other model, the ClipPlayer object on that port opens it. Example: an HDCU5000 whose
        /// port 2 has a hidden Rp entry uses the ClipPlayer on port 2, which must exist or
        /// GetClipPlayerObject throws.
        /// </summary>
        public void OpenClipAsync(int portId, string storageId, string fileName, ServerModel serverModel)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, fileName: {2}, serverModel: {3}", ServerId, portId, fileName, serverModel);
            FilePath destination = new FilePath(storageId, fileName);
            switch (serverModel)
            {
                case ServerModel.HDCU3500:
                case ServerModel.HDCU5000:
                case ServerModel.HDCU5500:
                    if (RpPortInfoDictionary.TryGetValue(portId, out RpPortInfo rpPortInfo) && rpPortInfo.IsDisplay)
                    {
                        RpObject rp = GetRpObject(portId);
                        Logger.WriteCommand("RpObject.Open(), ServerId: {0}, id: {1}, portId: {2}, storageId: {3}, filePath: {4}", ServerId, rp.Id, portId, storageId, destination);
                        rp.Open(destination, "CHANGEPLAYBACK");
                    }
                    else
                    {
                        ClipPlayerObject player = GetClipPlayerObject(portId);
                        Logger.WriteCommand("ClipPlayerObject.Open(), ServerId: {0}, id: {1}, portId: {2}, storageId: {3}, filePath: {4}", ServerId, player.Id, portId, storageId, destination);
                        player.Open(destination);
                    }
                    break;

                default:
                    ClipPlayerObject player2 = GetClipPlayerObject(portId);
                    Logger.WriteCommand("ClipPlayerObject.Open(), ServerId: {0}, id: {1}, portId: {2}, storageId: {3}, filePath: {4}", ServerId, player2.Id, portId, storageId, destination);
                    player2.Open(destination);
                    break;
            }
        }

        /// <summary>
        /// Sends Close; CloseClipCompleted follows only if the response has no error.
        /// </summary>
        public void CloseClipAsync(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            ClipPlayerObject player = GetClipPlayerObject(portId);
            Logger.WriteCommand("ClipPlayerObject.Close(), ServerId: {0}, id: {1}, portId: {2}", ServerId, player.Id, portId);
            player.Close();
        }

        /// <summary>
        /// Sends Play only when speed lies within the MinSpeed to MaxSpeed range from the
        /// capability response and the player exists; any other call is dropped silently. Example:
        /// with a range of -4 to 4, speed 2 is sent, while speed 8 sends nothing and raises
        /// nothing. An unknown port throws ArgumentOutOfRangeException.
        /// </summary>
        public void StartPlaybackAsync(int portId, float speed)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, speed: {2}", ServerId, portId, speed);
            ClipPlayerPortInfo portInfo = GetClipPlayerPortInfo(portId);
            if (speed >= portInfo.MinSpeed && speed <= portInfo.MaxSpeed && portInfo.ClipPlayer != null)
            {
                Logger.WriteCommand("ClipPlayerObject.Play(), ServerId: {0}, id: {1}, portId: {2}, speed: {3}", ServerId, portInfo.ClipPlayer.Id, portId, speed);
                portInfo.ClipPlayer.Play(speed);
            }
        }

        public void StopPlaybackAsync(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            ClipPlayerObject player = GetClipPlayerObject(portId);
            Logger.WriteCommand("ClipPlayerObject.Stop(), ServerId: {0}, id: {1}, portId: {2}", ServerId, player.Id, portId);
            player.Stop();
        }

        public void CueupPositionAsync(int portId, Position position)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, position: {2}", ServerId, portId, position);
            ClipPlayerObject player = GetClipPlayerObject(portId);
            // The position name is upper-cased for the device, so a member named Start is sent as
            // "START".
            string pos = position.ToString().ToUpper();
            Logger.WriteCommand("ClipPlayerObject.GotoPosition(), ServerId: {0}, id: {1}, portId: {2}, pos: {3}", ServerId, player.Id, portId, pos);
            player.GotoPosition(pos);
        }

        /// <summary>
        /// Sets the shared isNextStepping flag and sends a Step of one frame forward;
        /// OnClipPlayerStep raises StepNextFrameCompleted when a Step response arrives while the
        /// flag is set.
        /// </summary>
        public void StepNextFrameAsync(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            ClipPlayerObject player = GetClipPlayerObject(portId);
            isNextStepping = true;
            Logger.WriteCommand("ClipPlayerObject.Step(), ServerId: {0}, id: {1}, portId: {2}", ServerId, player.Id, portId);
            player.Step(1);
        }

        /// <summary>
        /// Works like StepNextFrameAsync but sets isPreviousStepping and steps one frame back;
        /// OnClipPlayerStep checks the next flag first, so with both set, one Step response
        /// completes only the next step.
        /// </summary>
        public void StepPreviousFrameAsync(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            ClipPlayerObject player = GetClipPlayerObject(portId);
            isPreviousStepping = true;
            Logger.WriteCommand("ClipPlayerObject.Step(), ServerId: {0}, id: {1}, portId: {2}", ServerId, player.Id, portId);
            player.Step(-1);
        }

        /// <summary>
        /// Sets the Loop property; the device reports the new value through a change notification,
        /// which raises LoopChanged for a displayed port.
        /// </summary>
        public void SetLoopAsync(int portId, Boolean isLoop)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, isLoop: {2}", ServerId, portId, isLoop);
            ClipPlayerObject player = GetClipPlayerObject(portId);
            Dictionary<string, object> propertyDictionary = new Dictionary<string, object>
            {
                { "Loop", isLoop },
            };
            Logger.WriteCommand("ClipPlayerObject.SetProperty(), ServerId: {0}, id: {1}, portId: {2}", ServerId, player.Id, portId);
            player.SetProperty(propertyDictionary);
        }

        /// <summary>
        /// true sets a loop range from start of file to end of file, given as two POSITION modes;
        /// false sends a null LoopRange.
        /// </summary>
        public void SetLoopRangeAsync(int portId, Boolean isSet)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, isLoop: {2}", ServerId, portId, isSet);
            ClipPlayerObject player = GetClipPlayerObject(portId);
            LoopRange range = null;
            if (isSet)
            {
                Mode start = new Mode("POSITION", "SOF");
                Mode end = new Mode("POSITION", "EOF");
                range = new LoopRange(start, end);
            }
            Dictionary<string, object> propertyDictionary = new Dictionary<string, object>
            {
                { "LoopRange", range },
            };
            Logger.WriteCommand("ClipPlayerObject.SetProperty(), ServerId: {0}, id: {1}, portId: {2}", ServerId, player.Id, portId);
            player.SetProperty(propertyDictionary);
        }

        /// <summary>
        /// Builds a Timecode from the parts exactly as given and sends it; no range check is made
        /// here.
        /// </summary>
        public void GotoTimecode(int portId, string format, int hour, int minute, int second, int frame, bool field)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, format: {2}, hour: {3}, minute: {4}, second: {5}, frame: {6}, field: {7}", ServerId, portId, format, hour, minute, second, frame, field);
            ClipPlayerObject player = GetClipPlayerObject(portId);
            Timecode timecode = new Timecode(format, hour, minute, second, frame, field);
            Logger.WriteCommand("ClipPlayerObject.GotoTimecode(), ServerId: {0}, id: {1}, portId: {2}, timecode: {3}", ServerId, player.Id, portId, timecode);
            player.GotoTimecode(timecode);
        }

        /// <summary>
        /// Sends the frame number exactly as given; no range check is made here.
        /// </summary>
        public void GotoFrame(int portId, int frame)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, frame: {2}", ServerId, portId, frame);
            ClipPlayerObject player = GetClipPlayerObject(portId);
            Logger.WriteCommand("ClipPlayerObject.GotoFrame(), ServerId: {0}, id: {1}, portId: {2}, frame: {3}", ServerId, player.Id, portId, frame);
            player.GotoFrame(frame);
        }

        #endregion Public Methods


        #region Private Methods

        /// <summary>
        /// Wraps one player, registers it like the other port kinds, then requests its Speed and
        /// LoopRange capabilities. The request goes out after the port entry exists, because
        /// OnClipPlayerGetCapability reads that entry to store the speed range. int.Parse of the
        /// Name throws FormatException for a non-numeric name, and objectIdDictionary.Add throws
        /// for a duplicate id.
        /// </summary>
        private void CreateClipPlayerObject(string id, bool isDisplay)
        {
            Logger.WriteDebug("ServerId: {0}, id: {1}", ServerId, id);
            ClipPlayerObject obj = Connection.CreateClipPlayerObject(id);

            obj.InitializeListener();
            obj.OpenResponseReceived += OnClipPlayerOpen;
            obj.CloseResponseReceived += OnClipPlayerClose;
            obj.PlayResponseReceived += OnClipPlayerPlay;
            obj.StopResponseReceived += OnClipPlayerStop;
            obj.GotoResponseReceived += OnClipPlayerGoto;
            obj.StepResponseReceived += OnClipPlayerStep;
            obj.CheckPlayableResponseReceived += OnClipPlayerCheckPlayable;
            obj.GetPropertyResponseReceived += OnClipPlayerGetProperty;
            obj.GetCapabilityResponseReceived += OnClipPlayerGetCapability;
            obj.PropertyChangedNotifyReceived += OnClipPlayerPropertyChanged;
            obj.UnsubscribeResponseReceived += OnObjectUnsubscribe;

            Logger.WriteCommand("ClipPlayerObject.Subscribe(), ServerId: {0}, Id: {1}", ServerId, obj.Id);
            obj.Subscribe();

            ClipPlayerPortInfo portInfo = new ClipPlayerPortInfo(obj, isDisplay);
            int port = int.Parse(obj.Name);
            _ = clipPlayerPortInfoDictionary.TryAdd(port, portInfo);
            objectIdDictionary.Add(obj.Id, port);
            GetClipPlayerCapability(obj);
        }

        /// <summary>
        /// Changes IsDisplay only on entries whose ObjectId equals id; the speed range from the
        /// earlier capability response is kept.
        /// </summary>
        private void UpdateClipPlayerObject(string id, bool isDisplay)
        {
            Logger.WriteDebug("ServerId: {0}, id: {1}", ServerId, id);
            Logger.WriteCommand("ClipPlayerObject.Update(), ServerId: {0}, Id: {1}", ServerId, id);
            clipPlayerPortInfoDictionary.Values.Foreach((ClipPlayerPortInfo x) =>
            {
                if (x.ObjectId == id)
                {
                    x.IsDisplay = isDisplay;
                }
            });
        }

        /// <summary>
        /// Detaches all eleven handlers, removes each entry, asks the connection to delete the
        /// object and disposes it; keys are copied first because entries are removed inside the
        /// loop.
        /// </summary>
        private void DeleteAllClipPlayerObject()
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            foreach (int portId in clipPlayerPortInfoDictionary.Keys.ToArray())
            {
                ClipPlayerObject obj = clipPlayerPortInfoDictionary[portId].ClipPlayer;
                obj.GetPropertyResponseReceived -= OnClipPlayerGetProperty;
                obj.PropertyChangedNotifyReceived -= OnClipPlayerPropertyChanged;
                obj.GetCapabilityResponseReceived -= OnClipPlayerGetCapability;
                obj.OpenResponseReceived -= OnClipPlayerOpen;
                obj.CloseResponseReceived -= OnClipPlayerClose;
                obj.PlayResponseReceived -= OnClipPlayerPlay;
                obj.StopResponseReceived -= OnClipPlayerStop;
                obj.GotoResponseReceived -= OnClipPlayerGoto;
                obj.StepResponseReceived -= OnClipPlayerStep;
                obj.CheckPlayableResponseReceived -= OnClipPlayerCheckPlayable;
                obj.UnsubscribeResponseReceived -= OnObjectUnsubscribe;
                _ = clipPlayerPortInfoDictionary.TryRemove(portId, out ClipPlayerPortInfo info);
                Connection.DeleteClipPlayerObject(obj.Id);
                // An InvalidOperationException from Dispose is logged and the loop continues.
                try
                {
                    obj.Dispose();
                }
                catch (InvalidOperationException ex)
                {
                    Logger.WriteWarn("Release Failed. {0} : {1}", ex.Message, ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an unknown port and InvalidOperationException
        /// when the entry has no object.
        /// </summary>
        private ClipPlayerObject GetClipPlayerObject(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            ClipPlayerPortInfo portInfo = GetClipPlayerPortInfo(portId);
            if (portInfo.ClipPlayer != null)
            {
                return portInfo.ClipPlayer;
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        private ClipPlayerPortInfo GetClipPlayerPortInfo(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            if (clipPlayerPortInfoDictionary.TryGetValue(portId, out ClipPlayerPortInfo portInfo))
            {
                return portInfo;
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Handles the Open response; every response with arguments raises OpenClipCompleted,
        /// passing the exception, which is null on success.
        /// </summary>
        private void OnClipPlayerOpen(object sender, ResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is ClipPlayerObject)
            {
                string playerId = (sender as ClipPlayerObject).Id;
                Logger.WriteCommand("OpenResponseReceived, ServerId: {0}, Id: {1}", ServerId, playerId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(playerId, out portId))
                {
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(playerId, portId, e.Exception);
                    OnOpenClipCompleted(portId, e.Exception);
                }
            }
        }

        private void OnClipPlayerClose(object sender, ResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is ClipPlayerObject)
            {
                string playerId = (sender as ClipPlayerObject).Id;
                Logger.WriteCommand("CloseResponseReceived, ServerId: {0}, Id: {1}", ServerId, playerId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(playerId, out portId))
                {
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(playerId, portId, e.Exception);
                    if (e.Exception == null)
                    {
                        OnCloseClipCompleted(portId);
                    }
                }
            }
        }

        private void OnClipPlayerPlay(object sender, ResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is ClipPlayerObject)
            {
                string playerId = (sender as ClipPlayerObject).Id;
                Logger.WriteCommand("PlayResponseReceived, ServerId: {0}, Id: {1}", ServerId, playerId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(playerId, out portId))
                {
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(playerId, portId, e.Exception);
                    if (e.Exception == null)
                    {
                        OnStartPlaybackCompleted(portId);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Stop response. GetClipPlayerPortInfo throws ArgumentOutOfRangeException when
        /// the port entry is gone.
        /// </summary>
        private void OnClipPlayerStop(object sender, ResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is ClipPlayerObject)
            {
                string playerId = (sender as ClipPlayerObject).Id;
                Logger.WriteCommand("StopResponseReceived, ServerId: {0}, Id: {1}", ServerId, playerId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(playerId, out portId))
                {
                    ClipPlayerPortInfo portInfo = GetClipPlayerPortInfo(portId);
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(playerId, portId, e.Exception);
                    if (e.Exception == null)
                    {
                        OnStopPlaybackCompleted(portId);
                    }
                }
            }
        }

        /// <summary>
        /// Every Goto response without error raises GotoDone; its arguments carry no port number.
        /// </summary>
        private void OnClipPlayerGoto(object sender, ResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is ClipPlayerObject)
            {
                string playerId = (sender as ClipPlayerObject).Id;
                Logger.WriteCommand("GotoResponseReceived, ServerId: {0}, Id: {1}", ServerId, playerId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(playerId, out portId))
                {
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(playerId, portId, e.Exception);
                    if (e.Exception == null)
                    {
                        OnGotoDone(this, e);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a Step response. Only one flag is acted on per response, next before previous; a
        /// Step response with neither flag set raises nothing.
        /// </summary>
        private void OnClipPlayerStep(object sender, ResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is ClipPlayerObject)
            {
                string playerId = (sender as ClipPlayerObject).Id;
                Logger.WriteCommand("StepResponseReceived, ServerId: {0}, Id: {1}", ServerId, playerId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(playerId, out portId))
                {
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(playerId, portId, e.Exception);
                    if (e.Exception == null)
                    {
                        if (isNextStepping)
                        {
                            isNextStepping = false;
                            OnStepNextFrameCompleted(portId);
                        }
                        else if (isPreviousStepping)
                        {
                            isPreviousStepping = false;
                            OnStepPreviousFrameCompleted(portId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every CheckPlayable response without error raises CheckPlayableDone, whose arguments
        /// carry no port number.
        /// </summary>
        private void OnClipPlayerCheckPlayable(object sender, ResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is ClipPlayerObject)
            {
                string playerId = (sender as ClipPlayerObject).Id;
                Logger.WriteCommand("CheckPlayableResponseReceived, ServerId: {0}, Id: {1}", ServerId, playerId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(playerId, out portId))
                {
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(playerId, portId, e.Exception);
                    if (e.Exception == null)
                    {
                        OnCheckPlayableDone(this, e);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a property response for any player, displayed or not;
        /// RaiseClipPlayerPropertyChanged applies the display filter per key.
        /// </summary>
        private void OnClipPlayerGetProperty(object sender, GetPropertyResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is ClipPlayerObject)
            {
                string playerId = (sender as ClipPlayerObject).Id;
                Logger.WriteCommand("GetPropertyResponseReceived, ServerId: {0}, id: {1}", ServerId, playerId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(playerId, out portId))
                {
                    // && binds tighter than ||, so a response carrying an error but no result goes
                    // on to be logged.
                    if (e == null || e.Exception == null && e.Result == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(playerId, portId, e.Exception);
                    if (e.Exception == null && e.Result != null && clipPlayerPortInfoDictionary.TryGetValue(portId, out ClipPlayerPortInfo portInfo))
                    {
                        Dictionary<String, object> propertyDictionary = new Dictionary<string, object>();
                        if (e.Result.TryGetValue(playerId, out propertyDictionary))
                        {
                            RaiseClipPlayerPropertyChanged(portId, propertyDictionary);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores a displayed player's capabilities on its port entry. Speed supplies the range
        /// that StartPlaybackAsync checks, copying MinValue, MaxValue and Step; LoopRange is
        /// unboxed as a bool into the server-wide HasLoopRangeProperty. Capabilities of hidden
        /// players are not stored, so their speed range keeps ClipPlayerPortInfo's initial values.
        /// </summary>
        private void OnClipPlayerGetCapability(object sender, GetCapabilityResponseReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is ClipPlayerObject)
            {
                string playerId = (sender as ClipPlayerObject).Id;
                Logger.WriteCommand("GetCapabilityResponseReceived, ServerId: {0}, id: {1}", ServerId, playerId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(playerId, out portId))
                {
                    if (e == null || e.Exception == null && e.Result == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    WriteCommandNDCPWrapperException(playerId, portId, e.Exception);
                    if (e.Exception == null)
                    {
                        ClipPlayerPortInfo portInfo = GetClipPlayerPortInfo(portId);
                        if (portInfo.IsDisplay)
                        {
                            Dictionary<String, object> capabilityDictionary = new Dictionary<string, object>();
                            if (e.Result.TryGetValue(portInfo.ClipPlayer.Id, out capabilityDictionary))
                            {
                                foreach (var property in capabilityDictionary)
                                {
                                    Logger.WriteDebug("ServerId: {0}, capabilityDictionary.Key: {1}", ServerId, property.Key);
                                    switch (property.Key)
                                    {
                                        case "Speed":
                                            Range<float> range = property.Value as Range<float>;
                                            portInfo.MinSpeed = range.MinValue;
                                            portInfo.MaxSpeed = range.MaxValue;
                                            portInfo.SpeedStep = range.Step;
                                            break;

                                        case "LoopRange":
                                            HasLoopRangeProperty = (Boolean)property.Value;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a pushed change for any player; RaiseClipPlayerPropertyChanged applies the
        /// display filter per key.
        /// </summary>
        private void OnClipPlayerPropertyChanged(object sender, PropertyChangedNotifyReceivedEventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            if (sender is ClipPlayerObject)
            {
                string playerId = (sender as ClipPlayerObject).Id;
                Logger.WriteSense("PropertyChangedNotifyReceived, ServerId: {0}, id: {1}", ServerId, playerId);
                int portId = 0;

                if (objectIdDictionary.TryGetValue(playerId, out portId))
                {
                    if (e == null)
                    {
                        Logger.WriteWarn("EventArgs is invalid");
                        return;
                    }
                    ClipPlayerPortInfo portInfo = GetClipPlayerPortInfo(portId);
                    RaiseClipPlayerPropertyChanged(portId, e.Property);
                }
            }
        }

        /// <summary>
        /// For displayed players, turns each known key into its event; for hidden players only
        /// Status is forwarded, so their status is still reported while everything else is
        /// withheld. Throws ArgumentOutOfRangeException if the port entry is gone. Events run on
        /// separate tasks, so their order is not fixed.
        /// </summary>
        private void RaiseClipPlayerPropertyChanged(int portId, Dictionary<string, object> propertyDictionary)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            ClassType classType = ClassType.ClipPlayer;
            ClipPlayerPortInfo playerInfo = GetClipPlayerPortInfo(portId);
            foreach (KeyValuePair<String, object> property in propertyDictionary)
            {
                Logger.WriteDebug("propertyDictionary.Key: {0}", property.Key);
                if (playerInfo.IsDisplay)
                {
                    switch (property.Key)
                    {
                        case "Status":
                            if (property.Value is Status)
                            {
                                Status status = property.Value as Status;
                                OnStatusChanged(portId, classType, status);
                            }
                            break;

                        case "Speed":
                            // Speed must be a boxed float; a speed boxed as double is skipped.
                            if (property.Value is float)
                            {
                                float speed = (float)property.Value;
                                OnSpeedChanged(portId, speed);
                            }
                            break;

                        case "CurrentTimecode":
                            if (property.Value is Timecode)
                            {
                                Timecode currentTimecode = property.Value as Timecode;
                                OnCurrentTimecodeChanged(portId, classType, currentTimecode);
                            }
                            break;

                        case "CurrentFrame":
                            // CurrentFrame must be a boxed int; any other numeric type is skipped.
                            if (property.Value is int)
                            {
                                int frame = (int)property.Value;
                                OnCurrentFrameChanged(portId, frame);
                            }
                            break;

                        case "Loop":
                            if (property.Value is bool)
                            {
                                Boolean isLoop = (Boolean)property.Value;
                                OnLoopChanged(portId, classType, isLoop);
                            }
                            break;

                        case "Source":
                            if (property.Value is NDCPWrapper.Type.ClipInfo)
                            {
                                NDCPWrapper.Type.ClipInfo clipInfo = property.Value as NDCPWrapper.Type.ClipInfo;
                                OnClipInfoChanged(portId, clipInfo);
                                // One Source value raises two events: ClipInfoChanged with the
                                // whole clip info, and VideoChanged with the video part of its
                                // format.
                                OnVideoChanged(portId, clipInfo.Format.VideoInfo);
                            }
                            break;

                        case "AudioLevel":
                            if (property.Value is AudioLevel)
                            {
                                AudioLevel value = property.Value as AudioLevel;
                                if (value.Unit.Equals("dBFS"))
                                {
                                    Dictionary<int, float> audioValueList = new Dictionary<int, float>();
                                    // Keeps at most UseAudioChannel levels keyed from 1; units
                                    // other than dBFS raise nothing.
                                    value.Value.Take(UseAudioChannel).Foreach((float x, int i) => audioValueList[i + 1] = x);
                                    OnAudioLevelChanged(portId, value.Unit, audioValueList, classType);
                                }
                            }
                            break;

                        case "GangList":
                            {
                                if (property.Value is string[])
                                {
                                    // Ids missing from objectIdDictionary are dropped from the
                                    // gang list.
                                    List<int> portList = (property.Value as String[]).Where(x => objectIdDictionary.ContainsKey(x)).Select(x => objectIdDictionary[x]).ToList();
                                    OnGangListChanged(portId, portList);
                                }
                            }
                            break;
                    }
                }
                else
                {
                    switch (property.Key)
                    {
                        case "Status":
                            if (property.Value is Status)
                            {
                                Status status = property.Value as Status;
                                OnStatusChanged(portId, classType, status);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the constructor by whether an exception was passed; called from both
        /// OnClipPlayerOpen and OnRpOpen.
        /// </summary>
        private void OnOpenClipCompleted(int portId, NDCPWrapper.Exception exception = null)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            EventHandler<PortInfoEventArgs> handler = OpenClipCompleted;
            if (handler != null)
            {
                Task.Run(() =>
                {
                    PortInfoEventArgs e = exception == null ? new PortInfoEventArgs(ServerId, portId) : new PortInfoEventArgs(ServerId, portId, exception);
                    handler(this, e);
                });
            }
        }

        private void OnCloseClipCompleted(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            EventHandler<PortInfoEventArgs> handler = CloseClipCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    PortInfoEventArgs e = new PortInfoEventArgs(ServerId, portId);
                    handler(this, e);
                });
            }
        }

        private void OnStartPlaybackCompleted(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            EventHandler<PortInfoEventArgs> handler = StartPlaybackCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    PortInfoEventArgs e = new PortInfoEventArgs(ServerId, portId);
                    handler(this, e);
                });
            }
        }

        private void OnStopPlaybackCompleted(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            EventHandler<PortInfoEventArgs> handler = StopPlaybackCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    PortInfoEventArgs e = new PortInfoEventArgs(ServerId, portId);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// Raises CueupPositionCompleted on a thread-pool task.
        /// </summary>
        private void OnCueupPositionCompleted(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            EventHandler<PortInfoEventArgs> handler = CueupPositionCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    PortInfoEventArgs e = new PortInfoEventArgs(ServerId, portId);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// The handler is copied to a local before the null check, and the task is discarded, so a
        /// subscriber's exception is not seen here.
        /// </summary>
        private void OnStepNextFrameCompleted(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            EventHandler<PortInfoEventArgs> handler = StepNextFrameCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    PortInfoEventArgs e = new PortInfoEventArgs(ServerId, portId);
                    handler(this, e);
                });
            }
        }

        private void OnStepPreviousFrameCompleted(int portId)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}", ServerId, portId);
            EventHandler<PortInfoEventArgs> handler = StepPreviousFrameCompleted;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    PortInfoEventArgs e = new PortInfoEventArgs(ServerId, portId);
                    handler(this, e);
                });
            }
        }

        private void OnSpeedChanged(int portId, float speed)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, speed: {2}", ServerId, portId, speed);
            EventHandler<SpeedChangedEventArgs> handler = SpeedChanged;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    SpeedChangedEventArgs e = new SpeedChangedEventArgs(ServerId, portId, speed);
                    handler(this, e);
                });
            }
        }

        private void OnCurrentFrameChanged(int portId, int frame)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, currentFrame: {2}", ServerId, portId, frame);
            EventHandler<CurrentFrameChangedEventArgs> handler = CurrentFrameChanged;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    CurrentFrameChangedEventArgs e = new CurrentFrameChangedEventArgs(ServerId, portId, frame);
                    handler(this, e);
                });
            }
        }

        private void OnLoopChanged(int portId, ClassType classType, Boolean isLoop)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, isLoop: {2}", ServerId, portId, isLoop);
            EventHandler<LoopChangedEventArgs> handler = LoopChanged;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    LoopChangedEventArgs e = new LoopChangedEventArgs(ServerId, portId, classType, isLoop);
                    handler(this, e);
                });
            }
        }

        private void OnClipInfoChanged(int portId, NDCPWrapper.Type.ClipInfo clipInfo)
        {
            Logger.WriteDebug("ServerId: {0}, portId: {1}, clipInfo: {2}", ServerId, portId, clipInfo);
            EventHandler<ClipInfoChangedEventArgs> handler = ClipInfoChanged;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    ClipInfoChangedEventArgs e = new ClipInfoChangedEventArgs(ServerId, portId, clipInfo);
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// Asks the device for the Speed and LoopRange capabilities; OnClipPlayerGetCapability
        /// handles the answer.
        /// </summary>
        private void GetClipPlayerCapability(ClipPlayerObject clipPlayer)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            List<string> capabilityList = new List<string>
            {
                "Speed",
                "LoopRange",
            };
            Logger.WriteCommand("ClipPlayerObject.GetCapability(), ServerId: {0}, Id: {1}", ServerId, clipPlayer.Id);
            clipPlayer.GetCapability(capabilityList);
        }

        /// <summary>
        /// Passes the response arguments on unchanged; subscribers see this server as the sender,
        /// not the player.
        /// </summary>
        private void OnGotoDone(object sender, EventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            EventHandler handler = GotoDone;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    handler(this, e);
                });
            }
        }

        /// <summary>
        /// Works like OnGotoDone, but for CheckPlayableDone.
        /// </summary>
        private void OnCheckPlayableDone(object sender, EventArgs e)
        {
            Logger.WriteDebug("ServerId: {0}", ServerId);
            EventHandler handler = CheckPlayableDone;
            if (handler != null)
            {
                _ = Task.Run(() =>
                {
                    handler(this, e);
                });
            }
        }

        #endregion Private Methods


    }
}
