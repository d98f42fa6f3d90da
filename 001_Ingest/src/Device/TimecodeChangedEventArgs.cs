using NDCPWrapper;

namespace Ingest.Device {
    /// <summary>
    /// ポートごとのタイムコードの情報を含むイベント引数を表します。
    /// </summary>
    public class TimecodeChangedEventArgs : PortInfoEventArgs {
        /// <summary>
        /// 指定した値を使用して、TimecodeChangedEventArgsクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="portId">ポートID</param>
        /// <param name="classType">クラスのタイプ</param>
        /// <param name="format">フォーマット</param>
        /// <param name="hour">時</param>
        /// <param name="minute">分</param>
        /// <param name="second">秒</param>
        /// <param name="frame">フレーム</param>
        /// <param name="field">フィールド</param>
        public TimecodeChangedEventArgs(int serverId, int portId, ClassType classType, string format, int hour, int minute, int second, int frame, bool field) : base(serverId, portId) {
            ClassType = classType;
            Format = format;
            Hour = hour;
            Minute = minute;
            Second = second;
            Frame = frame;
            Field = field;
        }

        /// <summary>
        /// 指定した値を使用して、TimecodeChangedEventArgsクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="portId">ポートID</param>
        /// <param name="classType">クラスのタイプ</param>
        /// <param name="format">フォーマット</param>
        /// <param name="hour">時</param>
        /// <param name="minute">分</param>
        /// <param name="second">秒</param>
        /// <param name="frame">フレーム</param>
        /// <param name="field">フィールド</param>
        /// <param name="exception">例外情報</param>
        public TimecodeChangedEventArgs(int serverId, int portId, ClassType classType, string format, int hour, int minute, int second, int frame, bool field, Exception exception) : base(serverId, portId, exception) {
            ClassType = classType;
            Format = format;
            Hour = hour;
            Minute = minute;
            Second = second;
            Frame = frame;
            Field = field;
        }

        /// <summary>
        /// 現在のクラス情報を取得します。
        /// </summary>
        public ClassType ClassType { get; private set; }

        /// <summary>
        /// フォーマットを取得します。
        /// </summary>
        public string Format { get; private set; }

        /// <summary>
        /// 時を取得します。
        /// </summary>
        public int Hour { get; private set; }

        /// <summary>
        /// 分を取得します。
        /// </summary>
        public int Minute { get; private set; }

        /// <summary>
        /// 秒を取得します。
        /// </summary>
        public int Second { get; private set; }

        /// <summary>
        /// フレームを取得します。
        /// </summary>
        public int Frame { get; private set; }

        /// <summary>
        /// フィールドを取得します。
        /// </summary>
        public bool Field { get; private set; }
    }
}
