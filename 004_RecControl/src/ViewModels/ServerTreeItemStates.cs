namespace RecControl.ViewModels
{
    /// <summary>
    /// サーバーツリー項目の接続状態
    /// </summary>
    public enum ServerTreeItemStates
    {
        //既存のサーバーノードに接続しています
        Connected = 0,
        //既存のサーバーノードに接続中です
        Connecting,
        //既存のサーバーノードに接続していません
        Disconnected,
    }
}
