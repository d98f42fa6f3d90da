/*
 * View model of the dialog that picks the in and out points for transferring part of a clip. On
 * creation it asks the IngestManager for the clip's information and, when it arrives, fills both
 * timecodes with the clip's first and last frame. OkCommand checks the typed timecodes (numbers,
 * valid values, not a dropped frame, inside the clip, in before out) and, when they pass, sets
 * Output to the range in the server's frames and closes the dialog through CloseWindowAction.
 * While the clip was still being recorded when the dialog opened, the out point may lie past the
 * clip's current end.
 */
using System;
using System.Linq;
using Ingest;
using Ingest.Data;
using Ingest.Device;
using LangResource;
using RecControl.Models;
using RecControl.MVVM;
using RecControl.Utilitys;
using Utility;

namespace RecControl.ViewModels
{
    /// <summary>
    /// 部分転送ダイアログのViewModel
    /// </summary>
    public class PartialTransferDialogViewModel : DialogViewModelBase
    {
        /// <summary>
        /// 部分転送の範囲（サーバーのフレーム単位）
        /// </summary>
        public class PartialTransferRange
        {
            /// <summary>クリップ先頭からの開始フレーム</summary>
            public int StartFrame { get; set; }

            /// <summary>転送するフレーム数</summary>
            public int FrameCount { get; set; }

            /// <summary>範囲のタイムコード文字列（IN-OUT）</summary>
            public string PartialTCString { get; set; }
        }

        #region Fields

        /// <summary>
        /// Completion events for other servers are ignored by comparing against this id.
        /// </summary>
        private readonly int serverId;
        private readonly string clipName;
        /// <summary>
        /// Set to null in Dispose, which also keeps a second Dispose from unsubscribing again.
        /// </summary>
        private IngestManager ingestManager;

        private string inputTarget;
        private string caption;
        private object yesButtonContent;
        private object noButtonContent;
        private string errorMessage;
        private bool isLoading;

        /// <summary>
        /// The eight timecode parts are kept as strings so any typed text can be bound and then
        /// rejected in ToTimecode.
        /// </summary>
        private string startHour;
        private string startMinute;
        private string startSecond;
        private string startFrame;
        private string endHour;
        private string endMinute;
        private string endSecond;
        private string endFrame;

        /// <summary>クリップ先頭のタイムコード（取得できなければnull）</summary>
        private Timecode clipStartTimecode;
        /// <summary>クリップ最終フレームのタイムコード</summary>
        private Timecode clipEndTimecode;
        /// <summary>クリップのフレームレート文字列</summary>
        private string clipFrameRate;
        /// <summary>クリップのフレームレートでの計算</summary>
        private TimecodeCalculator calculator;
        /// <summary>クリップ情報の取得に失敗したかどうか</summary>
        private bool isGetClipInfoFailed;

        /// <summary>
        /// Created on first read of OkCommand, so the same command is returned every time.
        /// </summary>
        private Command okCommand;

        #endregion

        #region Construction

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="serverId">部分転送するサーバーのID</param>
        /// <param name="clipName">対象クリップの物理名</param>
        public PartialTransferDialogViewModel(int serverId, string clipName)
        {
            // The handler is attached before GetClipInfoAsync is called so the completion cannot
            // be missed; IsLoading stays true until a matching response arrives.
            this.serverId = serverId;
            this.clipName = clipName;

            this.ingestManager = ServerConnectionManager.GetInstance().GetIngestManager();
            this.ingestManager.GetClipInfoCompleted += this.OnIngestManagerGetClipInfoCompleted;
            this.IsLoading = true;
            this.ingestManager.GetClipInfoAsync(serverId, clipName);
        }

        #endregion

        #region Properties

        /// <summary>入力対象</summary>
        public string InputTarget
        {
            get { return this.inputTarget; }
            // Like the other bound properties, the setter raises change notification only when the
            // value differs.
            set { if (value != this.inputTarget) { this.inputTarget = value; this.NotifyPropertyChanged("InputTarget"); } }
        }

        /// <summary>キャプション</summary>
        public string Caption
        {
            get { return this.caption; }
            set { if (value != this.caption) { this.caption = value; this.NotifyPropertyChanged("Caption"); } }
        }

        /// <summary>YESButtonのContent</summary>
        public object YESButtonContent
        {
            get { return this.yesButtonContent; }
            set { if (value != this.yesButtonContent) { this.yesButtonContent = value; this.NotifyPropertyChanged("YESButtonContent"); } }
        }

        /// <summary>NOButtonのContent</summary>
        public object NOButtonContent
        {
            get { return this.noButtonContent; }
            set { if (value != this.noButtonContent) { this.noButtonContent = value; this.NotifyPropertyChanged("NOButtonContent"); } }
        }

        /// <summary>ダイアログを開いた時に記録中だったかどうか</summary>
        public bool IsRecordingWhenOpenedDialog { get; set; }

        /// <summary>エラーメッセージ</summary>
        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { if (value != this.errorMessage) { this.errorMessage = value; this.NotifyPropertyChanged("ErrorMessage"); } }
        }

        /// <summary>クリップ情報の取得中かどうか</summary>
        public bool IsLoading
        {
            get { return this.isLoading; }
            set { if (value != this.isLoading) { this.isLoading = value; this.NotifyPropertyChanged("IsLoading"); } }
        }

        /// <summary>IN点 時</summary>
        public string StartHour
        {
            get { return this.startHour; }
            set { if (value != this.startHour) { this.startHour = value; this.NotifyPropertyChanged("StartHour"); } }
        }

        /// <summary>IN点 分</summary>
        public string StartMinute
        {
            get { return this.startMinute; }
            set { if (value != this.startMinute) { this.startMinute = value; this.NotifyPropertyChanged("StartMinute"); } }
        }

        /// <summary>IN点 秒</summary>
        public string StartSecond
        {
            get { return this.startSecond; }
            set { if (value != this.startSecond) { this.startSecond = value; this.NotifyPropertyChanged("StartSecond"); } }
        }

        /// <summary>IN点 フレーム</summary>
        public string StartFrame
        {
            get { return this.startFrame; }
            set { if (value != this.startFrame) { this.startFrame = value; this.NotifyPropertyChanged("StartFrame"); } }
        }

        /// <summary>OUT点 時</summary>
        public string EndHour
        {
            get { return this.endHour; }
            set { if (value != this.endHour) { this.endHour = value; this.NotifyPropertyChanged("EndHour"); } }
        }

        /// <summary>OUT点 分</summary>
        public string EndMinute
        {
            get { return this.endMinute; }
            set { if (value != this.endMinute) { this.endMinute = value; this.NotifyPropertyChanged("EndMinute"); } }
        }

        /// <summary>OUT点 秒</summary>
        public string EndSecond
        {
            get { return this.endSecond; }
            set { if (value != this.endSecond) { this.endSecond = value; this.NotifyPropertyChanged("EndSecond"); } }
        }

        /// <summary>OUT点 フレーム</summary>
        public string EndFrame
        {
            get { return this.endFrame; }
            set { if (value != this.endFrame) { this.endFrame = value; this.NotifyPropertyChanged("EndFrame"); } }
        }

        /// <summary>
        /// 決定した範囲（OKで閉じるまではnull）
        /// </summary>
        public PartialTransferRange Output { get; private set; }

        /// <summary>ダイアログを閉じるアクション（結果はtrue）</summary>
        public Action CloseWindowAction { get; set; }

        /// <summary>OKボタンのコマンド</summary>
        public Command OkCommand
        {
            // The command is created on first read and calls OkAction.
            get { return this.okCommand ?? (this.okCommand = new Command(this.OkAction)); }
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            // Detaching stops a late clip-info completion from reaching a disposed dialog.
            if (disposing && this.ingestManager != null)
            {
                this.ingestManager.GetClipInfoCompleted -= this.OnIngestManagerGetClipInfoCompleted;
                this.ingestManager = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// クリップ情報取得完了時の処理
        /// </summary>
        private void OnIngestManagerGetClipInfoCompleted(object sender, GetClipInfoCompletedEventArgs e)
        {
            // A null argument or a response for another server is ignored and leaves IsLoading
            // unchanged.
            if (e == null || e.ServerId != this.serverId)
            {
                return;
            }

            // The clip is matched by name; a response carrying an exception is handled even when
            // the clip is not found.
            var clip = (e.ClipList == null) ? null : e.ClipList.FirstOrDefault(x => x.Name == this.clipName);
            if (e.Exception == null && clip == null)
            {
                // 他のクリップの応答
                return;
            }

            // Bound properties are changed on the UI thread because the completion event can be
            // raised on another thread.
            this.ExecuteUIThreadAction(() =>
            {
                this.IsLoading = false;
                if (e.Exception != null)
                {
                    Logger.WriteWarn("Get clip info failed. serverId: {0}, clip: {1}", this.serverId, this.clipName);
                    // The flag lets CheckInputValue show this same message when OK is pressed
                    // later.
                    this.isGetClipInfoFailed = true;
                    this.ErrorMessage = XmlResources.GetXmlResources().PartialTransferGetClipInfoErrorMessage;
                    return;
                }
                this.SetClipInfo(clip);
            });
        }

        /// <summary>
        /// クリップの先頭・最終フレームを入力欄に設定する
        /// </summary>
        private void SetClipInfo(ClipInfo clip)
        {
            try
            {
                // A missing start timecode is thrown so it takes the same error path as a
                // calculator failure.
                if (clip.StartTimecode == null)
                {
                    throw new InvalidOperationException("no start timecode");
                }
                var model = ServerConnectionManager.GetInstance().GetServerModel(this.serverId);
                var calc = new TimecodeCalculator(clip.Framerate, clip.StartTimecode.FrameMode, model);
                // The last frame is the start plus duration minus one; if CalcDuration gives 100,
                // last is start plus 99, and Math.Max keeps a zero duration at the start frame
                // instead of going negative.
                uint last = calc.ConvertTimecode(clip.StartTimecode) + (uint)Math.Max(0, calc.CalcDuration(clip.Duration) - 1);
                var end = calc.GetElapsedTime(last);

                this.calculator = calc;
                this.clipFrameRate = clip.Framerate;
                this.clipStartTimecode = clip.StartTimecode;
                // The hour is taken modulo 24 so a clip running past midnight shows 25 as 01.
                this.clipEndTimecode = new Timecode(end.FrameMode, end.Hour % 24, end.Minute, end.Second, end.Frame, end.Field);
            }
            catch (Exception ex)
            {
                Logger.WriteWarn("Could not get clip timecode. clip: {0}, message: {1}", this.clipName, ex.Message);
                // A null start marks the timecode failure, which CheckInputValue checks before
                // anything else.
                this.clipStartTimecode = null;
                this.ErrorMessage = XmlResources.GetXmlResources().PartialTransferCouldNotGetClipTCInfoErrorMessage;
                return;
            }

            // The input boxes are filled only when the calculation succeeded, each part as two
            // digits, so IN and OUT initially span the whole clip.
            this.StartHour = this.clipStartTimecode.Hour.ToString("00");
            this.StartMinute = this.clipStartTimecode.Minute.ToString("00");
            this.StartSecond = this.clipStartTimecode.Second.ToString("00");
            this.StartFrame = this.clipStartTimecode.Frame.ToString("00");
            this.EndHour = this.clipEndTimecode.Hour.ToString("00");
            this.EndMinute = this.clipEndTimecode.Minute.ToString("00");
            this.EndSecond = this.clipEndTimecode.Second.ToString("00");
            this.EndFrame = this.clipEndTimecode.Frame.ToString("00");
        }

        /// <summary>
        /// OKボタンをクリックしたときの処理
        /// </summary>
        private void OkAction()
        {
            Logger.WriteOperation("Clicked PartialTransferDialog OK. clip: {0}", this.clipName);
            // A null range means CheckInputValue has already set ErrorMessage, so the dialog stays
            // open.
            var range = this.CheckInputValue();
            if (range == null)
            {
                return;
            }

            this.ErrorMessage = string.Empty;
            // Output is set before CloseWindowAction so the caller can read the range once the
            // dialog closes; CloseWindowAction must be assigned before OK is pressed.
            this.Output = range;
            this.CloseWindowAction();
        }

        /// <summary>
        /// 入力値をチェックし、範囲を返す
        /// </summary>
        /// <returns>範囲。入力エラーの場合はnull（ErrorMessageを設定）</returns>
        private PartialTransferRange CheckInputValue()
        {
            var resources = XmlResources.GetXmlResources();
            // A null start means clip info or its timecode could not be obtained;
            // isGetClipInfoFailed chooses which message is shown.
            if (this.clipStartTimecode == null)
            {
                this.ErrorMessage = this.isGetClipInfoFailed
                    ? resources.PartialTransferGetClipInfoErrorMessage
                    : resources.PartialTransferCouldNotGetClipTCInfoErrorMessage;
                return null;
            }

            // Both points are parsed before any check, so one message covers non-numeric or
            // negative text in either point.
            var inTc = this.ToTimecode(this.StartHour, this.StartMinute, this.StartSecond, this.StartFrame);
            var outTc = this.ToTimecode(this.EndHour, this.EndMinute, this.EndSecond, this.EndFrame);
            if (inTc == null || outTc == null)
            {
                this.ErrorMessage = resources.PartialTransferInputTextErrorMessage;
                return null;
            }

            string frameRate = this.clipFrameRate;
            // The IN point must be valid for the clip's frame rate and must not be a drop-frame
            // timecode.
            if (!TimecodeUtil.IsValidTC(inTc, frameRate) || TimecodeUtil.IsDF(inTc))
            {
                this.ErrorMessage = resources.PartialTransferStartTCInvalidErrorMessage;
                return null;
            }
            if (!TimecodeUtil.IsValidTC(outTc, frameRate) || TimecodeUtil.IsDF(outTc))
            {
                this.ErrorMessage = resources.PartialTransferEndTCInvalidErrorMessage;
                return null;
            }

            // IN must lie within the clip; OUT is checked only when the clip was not recording at
            // open, so during recording OUT may go past the current end.
            if (!TimecodeUtil.IsInRange(this.clipStartTimecode, this.clipEndTimecode, inTc)
                || (!this.IsRecordingWhenOpenedDialog && !TimecodeUtil.IsInRange(this.clipStartTimecode, this.clipEndTimecode, outTc)))
            {
                this.ErrorMessage = resources.PartialTransferTCNotExistErrorMessage;
                return null;
            }

            // クリップ先頭からの位置（日付をまたぐクリップにも対応）
            uint inOffset = this.calculator.FrameCountBetweenTwoTC(this.clipStartTimecode, inTc, true);
            // Both offsets are counted from the clip start in the calculator's frame units, so
            // comparing them orders IN and OUT even when the clip crosses midnight.
            uint outOffset = this.calculator.FrameCountBetweenTwoTC(this.clipStartTimecode, outTc, true);
            // OUT before IN is rejected with the end-point message; equal offsets pass and give a
            // one-frame range.
            if (outOffset < inOffset)
            {
                this.ErrorMessage = resources.PartialTransferEndTCInvalidErrorMessage;
                return null;
            }

            // FrameCount includes the OUT frame; with offsets 10 and 39 it is 29 plus
            // CalcFrameCount(1).
            return new PartialTransferRange
            {
                StartFrame = (int)inOffset,
                FrameCount = (int)(outOffset - inOffset) + this.calculator.CalcFrameCount(1),
                PartialTCString = inTc.ToTimeString() + "-" + outTc.ToTimeString(),
            };
        }

        /// <summary>
        /// 入力欄の文字列からタイムコードを作成する
        /// </summary>
        /// <returns>タイムコード。数値でない場合はnull</returns>
        private Timecode ToTimecode(string hour, string minute, string second, string frame)
        {
            int h, m, s, f;
            // Any part that is not an integer, or is negative, gives null; upper limits are left
            // to IsValidTC.
            if (!int.TryParse(hour, out h) || !int.TryParse(minute, out m) || !int.TryParse(second, out s) || !int.TryParse(frame, out f)
                || h < 0 || m < 0 || s < 0 || f < 0)
            {
                return null;
            }
            // The typed timecode takes the clip start's frame mode; this is reached only after
            // CheckInputValue has confirmed clipStartTimecode is not null.
            return new Timecode(this.clipStartTimecode.FrameMode, h, m, s, f, false);
        }

        #endregion
    }
}
