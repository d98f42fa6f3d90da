using System.Collections.Generic;

namespace Ingest.Device {
    /// <summary>
    /// ポートごとのビデオの情報を含むイベント引数を表します。
    /// </summary>
    public class VideoChangedEventArgs : PortInfoEventArgs {
        /// <summary>
        /// 指定した値を使用して、VideoChangedEventArgsクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="serverId">サーバID</param>
        /// <param name="portId">ポートID</param>
        /// <param name="video">ビデオ情報</param>
        public VideoChangedEventArgs(int serverId, int portId, NDCPWrapper.Type.Video video) : base(serverId, portId) {
            BitDepth = video.BitDepth;
            Codec = video.Codec;
            CodecRate = video.CodecRate;
            ColorSpace = video.ColorSpace;
            Framerate = video.Framerate;
            Height = video.Height;
            Option = video.Option;
            Width = video.Width;
        }

        /// <summary>
        /// ビット深度を取得します。
        /// </summary>
        public int BitDepth { get; private set; }

        /// <summary>
        /// コーデックを取得します。
        /// </summary>
        public string Codec { get; private set; }

        /// <summary>
        /// コーデックレートを取得します。
        /// </summary>
        public int CodecRate { get; private set; }

        /// <summary>
        /// 色空間を取得します。
        /// </summary>
        public string ColorSpace { get; private set; }

        /// <summary>
        /// フレームレートを取得します。
        /// </summary>
        public string Framerate { get; private set; }

        /// <summary>
        /// 高さを取得します。
        /// </summary>
        public int Height { get; private set; }

        /// <summary>
        /// オプションを取得します。
        /// </summary>
        public Dictionary<string, object> Option { get; private set; }

        /// <summary>
        /// 幅を取得します。
        /// </summary>
        public int Width { get; private set; }
    }
}
