/*
 * Backs a timecode display of hours, minutes, seconds and frames that can switch into a keypad
 * jump mode for typing a new value. Turning IsJumpMode on copies the four stored fields into a
 * JumpModeBuffer of eight digit characters. The number, Backspace and Delete commands then edit
 * that buffer. While IsEditable and IsJumpMode are both true, the Hour, Minute, Second and Frame
 * getters read from the buffer instead of the fields. Each key command changes state, raises
 * change notices for the four parts where it edits digits, and then reports the key through
 * KeyPressed; Escape leaves jump mode, so the getters fall back to the stored fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Ingest.Data;
using RecControl.MVVM;
using Utility;

namespace RecControl.ViewModels
{
    public class TimecodeViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds a timecode as eight digit characters, least significant first. Index 0 and 1 are
        /// the frame ones and tens, 2 and 3 the seconds, 4 and 5 the minutes, and 6 and 7 the
        /// hours. Every slot holds a character from '0' to '9', because Clear writes '0' and
        /// SetValue only writes digits, so the getters can always parse a pair.
        /// </summary>
        protected class JumpModeBuffer
        {
            private const int Capacity = 8;

            private List<char> buffer;

            public JumpModeBuffer(int hour, int minute, int second, int frame)
            {
                // Clear must run before the setters: SetValue writes by index and needs all eight
                // slots to exist, and an empty list would throw on the first write.
                buffer = new List<char>();
                Clear();

                // A part below 0 or above 99 is skipped by SetValue, so its two slots stay '0';
                // for example, hour 100 shows as 00.
                SetHour(hour);
                SetMinute(minute);
                SetSecond(second);
                SetFrame(frame);
            }

            /// <summary>
            /// Types a digit in at the frame end. Every digit moves one slot toward the hours, the
            /// hour tens digit is dropped, and val becomes the frame ones digit. Example:
            /// 01:02:03:04 followed by 5 gives 10:20:30:45.
            /// </summary>
            public void EnqueueFromRight(int val)
            {
                for (int i = Capacity - 1; i > 0; i--)
                {
                    buffer[i] = buffer[i - 1];
                }
                SetValue(val, 0);
            }

            /// <summary>
            /// Performs the reverse shift, used by Backspace. Every digit moves one slot toward the
            /// frames, the frame ones digit is dropped, and val fills the hour tens. Example:
            /// 10:20:30:45 with 0 gives 01:02:03:04.
            /// </summary>
            public void EnqueueFromLeft(int val)
            {
                for (int i = 0; i < Capacity - 1; i++)
                {
                    buffer[i] = buffer[i + 1];
                }
                SetValue(val, Capacity - 1);
            }


            public int GetHour()
            {
                // Reads index 7 as the tens and index 6 as the ones, so the result is 0..99. No
                // 24-hour or 60-minute limit is applied: typed digits such as 99 come back as 99,
                // and the other getters work the same way.
                return int.Parse(new string(new[] { buffer[7], buffer[6] }));
            }

            public void SetHour(int hour)
            {
                SetValue(hour, 6, 7);
            }

            public int GetMinute()
            {
                return int.Parse(new string(new[] { buffer[5], buffer[4] }));
            }

            public void SetMinute(int minute)
            {
                SetValue(minute, 4, 5);
            }

            public int GetSecond()
            {
                return int.Parse(new string(new[] { buffer[3], buffer[2] }));
            }

            public void SetSecond(int second)
            {
                SetValue(second, 2, 3);
            }

            public int GetFrame()
            {
                return int.Parse(new string(new[] { buffer[1], buffer[0] }));
            }

            public void SetFrame(int frame)
            {
                SetValue(frame, 0, 1);
            }

            public void Clear()
            {
                buffer.Clear();
                for (int i = 0; i < Capacity; i++)
                {
                    buffer.Add('0');
                }
            }

            /// <summary>
            /// Format D1 gives the decimal text of val. Only a one-character result (0..9) is
            /// written, so 10 or any negative value leaves the slot unchanged.
            /// </summary>
            private void SetValue(int val, int index)
            {
                string value = string.Format("{0:D1}", val);
                if (value.Length == 1)
                {
                    buffer[index] = value[0];
                }
            }

            /// <summary>
            /// Format D2 pads to two digits, for example 7 becomes "07". The tens digit goes to
            /// upper and the ones digit to lower. Values over 99 or below 0 produce three or more
            /// characters and are skipped.
            /// </summary>
            private void SetValue(int val, int lower, int upper)
            {
                string value = string.Format("{0:D2}", val);
                if (value.Length == 2)
                {
                    buffer[lower] = value[1];
                    buffer[upper] = value[0];
                }
            }
        }

        private bool isEditable = false;
        private bool isJumpMode = false;
        /// <summary>
        /// Set when jump mode starts. The first digit typed then clears the buffer, so entry starts
        /// from zeros instead of shifting into the old timecode. Delete and Backspace reset the
        /// flag, so later digits build on what remains.
        /// </summary>
        private bool isFirstInput = false;
        private string format;
        /// <summary>
        /// These are the stored timecode parts. Hour, Minute, Second and Frame show them outside
        /// jump mode, and they seed the buffer when jump mode starts.
        /// </summary>
        private int hour = 0;
        private int minute = 0;
        private int second = 0;
        private int frame = 0;
        private bool field = false;
        private TimecodeTypes timecodeType = TimecodeTypes.LTC;
        /// <summary>
        /// Null until IsJumpMode is first set true. Each later switch to true replaces it;
        /// switching to false keeps it, but the getters then ignore it.
        /// </summary>
        private JumpModeBuffer jumpModeTmpBuffer;

        private Command enterKeyCommand;
        private Command escapeKeyCommand;
        private Command deleteKeyCommand;
        private Command backspaceKeyCommand;
        private Command num1KeyCommand;
        private Command num2KeyCommand;
        private Command num3KeyCommand;
        private Command num4KeyCommand;
        private Command num5KeyCommand;
        private Command num6KeyCommand;
        private Command num7KeyCommand;
        private Command num8KeyCommand;
        private Command num9KeyCommand;
        private Command num0KeyCommand;

        public event EventHandler<KeyEventArgs> KeyPressed;

        public string Format
        {
            get { return format; }
            set { if (value != format) { format = value; NotifyPropertyChanged("Format"); } }
        }

        public bool IsEditable
        {
            get { return isEditable; }
            set { if (value != isEditable) { isEditable = value; NotifyPropertyChanged("IsEditable"); } }
        }

        public bool IsJumpMode
        {
            get { return isJumpMode; }
            // A fresh buffer is built from the stored fields on every switch to true. Switching to
            // false copies nothing back, so this class does not write typed digits into the hour
            // to frame fields.
            set
            {
                if (value != isJumpMode)
                {
                    isJumpMode = value;
                    NotifyPropertyChanged("IsJumpMode");

                    if (isJumpMode == true)
                    {
                        InitializeJumpMode();
                    }
                }
            }
        }

        public int Hour
        {
            // The buffer is returned only when all three conditions hold; otherwise the stored
            // field is returned.
            get { return (IsEditable == true && IsJumpMode == true && jumpModeTmpBuffer != null) ? jumpModeTmpBuffer.GetHour() : hour; }
            // Writes the field and notifies even when the value is unchanged. While jump mode is
            // on, the getter still shows the buffer, so the new value appears after leaving jump
            // mode or seeds the next jump-mode buffer.
            set { hour = value; NotifyPropertyChanged("Hour"); }
        }

        public int Minute
        {
            get { return (IsEditable == true && IsJumpMode == true && jumpModeTmpBuffer != null) ? jumpModeTmpBuffer.GetMinute() : minute; }
            set { minute = value; NotifyPropertyChanged("Minute"); }
        }

        public int Second
        {
            get { return (IsEditable == true && IsJumpMode == true && jumpModeTmpBuffer != null) ? jumpModeTmpBuffer.GetSecond() : second; }
            set { second = value; NotifyPropertyChanged("Second"); }
        }

        public int Frame
        {
            get { return (IsEditable == true && IsJumpMode == true && jumpModeTmpBuffer != null) ? jumpModeTmpBuffer.GetFrame() : frame; }
            set { frame = value; NotifyPropertyChanged("Frame"); }
        }

        public bool Field
        {
            get { return field; }
            set { field = value; NotifyPropertyChanged("Field"); }
        }

        public TimecodeTypes TimecodeType
        {
            get { return timecodeType; }
            set { if (timecodeType != value) { timecodeType = value; NotifyPropertyChanged("TimecodeType"); } }
        }

        public bool CanChangeFormat { get; private set; }

        public string HashCode
        {
            get
            {
                // Exposes the object's GetHashCode result as text.
                return GetHashCode().ToString();
            }
        }

        public Command EnterKeyCommand
        {
            // Each command is created on its first read and then cached, so every binding gets the
            // same instance; the other command properties follow this pattern.
            get { return enterKeyCommand = enterKeyCommand ?? new Command(EnterKeyAction); }
        }

        public Command EscapeKeyCommand
        {
            get { return escapeKeyCommand = escapeKeyCommand ?? new Command(EscapeKeyAction); }
        }

        public Command DeleteKeyCommand
        {
            get { return deleteKeyCommand = deleteKeyCommand ?? new Command(DeleteKeyAction); }
        }

        public Command BackSpaceKeyCommand
        {
            get { return backspaceKeyCommand = backspaceKeyCommand ?? new Command(BackSpaceKeyAction); }
        }

        public Command Num1KeyCommand
        {
            get { return num1KeyCommand = num1KeyCommand ?? new Command(Num1KeyAction); }
        }

        public Command Num2KeyCommand
        {
            get { return num2KeyCommand = num2KeyCommand ?? new Command(Num2KeyAction); }
        }

        public Command Num3KeyCommand
        {
            get { return num3KeyCommand = num3KeyCommand ?? new Command(Num3KeyAction); }
        }

        public Command Num4KeyCommand
        {
            get { return num4KeyCommand = num4KeyCommand ?? new Command(Num4KeyAction); }
        }

        public Command Num5KeyCommand
        {
            get { return num5KeyCommand = num5KeyCommand ?? new Command(Num5KeyAction); }
        }

        public Command Num6KeyCommand
        {
            get { return num6KeyCommand = num6KeyCommand ?? new Command(Num6KeyAction); }
        }

        public Command Num7KeyCommand
        {
            get { return num7KeyCommand = num7KeyCommand ?? new Command(Num7KeyAction); }
        }

        public Command Num8KeyCommand
        {
            get { return num8KeyCommand = num8KeyCommand ?? new Command(Num8KeyAction); }
        }

        public Command Num9KeyCommand
        {
            get { return num9KeyCommand = num9KeyCommand ?? new Command(Num9KeyAction); }
        }

        public Command Num0KeyCommand
        {
            get { return num0KeyCommand = num0KeyCommand ?? new Command(Num0KeyAction); }
        }

        public TimecodeViewModel(bool canChangeFormat = false)
        {
            CanChangeFormat = canChangeFormat;
        }

        private void EnterKeyAction()
        {
            Logger.WriteDebug("Pressed: {0}", Key.Return);
            OnKeyPressed(Key.Return);
        }

        private void EscapeKeyAction()
        {
            Logger.WriteDebug("Pressed: {0}", Key.Escape);
            // Jump mode is left before the event is raised, so KeyPressed handlers reading Hour
            // and the other parts see the stored fields.
            IsJumpMode = false;
            OnKeyPressed(Key.Escape);
        }

        private void DeleteKeyAction()
        {
            Logger.WriteDebug("Pressed: {0}", Key.Delete);
            // Needs the buffer, which exists only after IsJumpMode has been set true at least
            // once. Clear resets all eight digits to '0'.
            isFirstInput = false;
            jumpModeTmpBuffer.Clear();
            RaiseTimecodePropertyChanged();
            OnKeyPressed(Key.Delete);
        }

        private void BackSpaceKeyAction()
        {
            Logger.WriteDebug("Pressed: {0}", Key.Back);
            isFirstInput = false;
            // Drops the last typed digit. For example, 00:00:01:23 becomes 00:00:00:12.
            jumpModeTmpBuffer.EnqueueFromLeft(0);
            RaiseTimecodePropertyChanged();
            OnKeyPressed(Key.Back);
        }

        private void Num1KeyAction()
        {
            Logger.WriteDebug("Pressed: {0}", Key.D1);
            // Every digit action follows the same order: change the buffer, notify, then report
            // the key.
            InputNumberKey(1);
            OnKeyPressed(Key.D1);
        }

        private void Num2KeyAction()
        {
            Logger.WriteDebug("Pressed: {0}", Key.D2);
            InputNumberKey(2);
            OnKeyPressed(Key.D2);
        }

        private void Num3KeyAction()
        {
            Logger.WriteDebug("Pressed: {0}", Key.D3);
            InputNumberKey(3);
            OnKeyPressed(Key.D3);
        }

        private void Num4KeyAction()
        {
            Logger.WriteDebug("Pressed: {0}", Key.D4);
            InputNumberKey(4);
            OnKeyPressed(Key.D4);
        }

        private void Num5KeyAction()
        {
            Logger.WriteDebug("Pressed: {0}", Key.D5);
            InputNumberKey(5);
            OnKeyPressed(Key.D5);
        }

        private void Num6KeyAction()
        {
            Logger.WriteDebug("Pressed: {0}", Key.D6);
            InputNumberKey(6);
            OnKeyPressed(Key.D6);
        }

        private void Num7KeyAction()
        {
            Logger.WriteDebug("Pressed: {0}", Key.D7);
            InputNumberKey(7);
            OnKeyPressed(Key.D7);
        }

        private void Num8KeyAction()
        {
            Logger.WriteDebug("Pressed: {0}", Key.D8);
            InputNumberKey(8);
            OnKeyPressed(Key.D8);
        }

        private void Num9KeyAction()
        {
            Logger.WriteDebug("Pressed: {0}", Key.D9);
            InputNumberKey(9);
            OnKeyPressed(Key.D9);
        }

        private void Num0KeyAction()
        {
            Logger.WriteDebug("Pressed: {0}", Key.D0);
            InputNumberKey(0);
            OnKeyPressed(Key.D0);
        }

        /// <summary>
        /// Example: enter jump mode at 01:02:03:04 and type 1 then 2. The first digit clears the
        /// buffer and gives 00:00:00:01; the second gives 00:00:00:12.
        /// </summary>
        private void InputNumberKey(int val)
        {
            if (isFirstInput)
            {
                jumpModeTmpBuffer.Clear();
                isFirstInput = false;
            }

            jumpModeTmpBuffer.EnqueueFromRight(val);
            RaiseTimecodePropertyChanged();
        }

        private void InitializeJumpMode()
        {
            // Seeds from the backing fields, not the getters, which may still be reading an older
            // buffer at this point.
            jumpModeTmpBuffer = new JumpModeBuffer(hour, minute, second, frame);
            isFirstInput = true;
        }

        /// <summary>
        /// All four parts are notified because one shift can change every one of them.
        /// </summary>
        private void RaiseTimecodePropertyChanged()
        {
            RaisePropertyChanged("Hour");
            RaisePropertyChanged("Minute");
            RaisePropertyChanged("Second");
            RaisePropertyChanged("Frame");
        }

        private void OnKeyPressed(Key key)
        {
            var handler = KeyPressed;
            if (handler != null)
            {
                // The event is raised only when a handler is attached and keyboard focus is on a
                // UIElement; otherwise the key goes unreported, although its state change has
                // already happened. The args carry the primary keyboard device, the presentation
                // source of the focused element, and timestamp 0.
                var keyBord = Keyboard.FocusedElement as UIElement;

                if (keyBord != null)
                {
                    handler(this, new KeyEventArgs(InputManager.Current.PrimaryKeyboardDevice, PresentationSource.FromVisual(keyBord), 0, key));
                }
            }
        }
    }
}
