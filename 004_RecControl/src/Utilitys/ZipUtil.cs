/*
 * Builds zip archives for transfer. Compress moves the listed files into a temporary directory,
 * copying when a move fails, zips that directory and optionally deletes it. AddFileList appends
 * existing files to an archive one entry at a time, optionally deleting each source once written.
 * Both make the destination end in .zip, and most failures are logged and swallowed, but a failure
 * to create the temporary directory is rethrown out of Compress.
 */
using RecControl.Models;
using RecControl.ViewModels;
using System.IO.Compression;
using System.Collections.Generic;
using System.IO;
using System;
using Utility;

namespace RecControl.Utilitys
{
    /// <summary>
    /// 転送サービスのZip圧縮
    /// </summary>
    public static class ZipUtil
    {

        public static readonly string ZipExtension = ".zip";

        /// <summary>
        /// 指定したディレクトリ path から新しい ZIP アーカイブを作成する
        /// </summary>
        /// <param name="filePathList"> リストドロップされたファイルのパスリスト</param>
        /// <param name="tempDir">一時ディレクトリ</param>
        /// <param name="dstFile">出力先zipファイルパス</param>
        /// <param name="tempDirDelete">いちじディレクトリを削除するかどうかのフラグ</param>
        public static void Compress(List<string> filePathList, string tempDir,string dstFile, bool tempDirDelete)
        {
            dstFile = AddExtension(dstFile);
            // Runs outside the try, so a directory-creation failure reaches the caller; per-file
            // move and copy failures are only logged, and the archive holds whatever arrived.
            MoveFilesToDirectory(filePathList, tempDir);
            try
            {

                // Zips everything in the temporary directory, with entry names relative to it.
                // CreateFromDirectory fails when dstFile already exists; that is logged and the
                // temporary directory with the moved files is kept.
                ZipFile.CreateFromDirectory(tempDir, dstFile);
                if (tempDirDelete)
                {
                    Directory.Delete(tempDir, true);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError("Error :{0},DetailMessage{1}", ex, ex.Message);
            }
        }

        /// <summary>
        /// 指定したzipファイルにファイルを追加する
        /// </summary>
        /// <param name="fileList"></param>
        /// <param name="dstFile"></param>
        /// <param name="srcFileDelete"></param>
        public static void AddFileList(List<string> fileList, string dstFile, bool srcFileDelete)
        {
            foreach (var file in fileList)
            {
                // Missing files are skipped silently, and each remaining file reopens the archive
                // separately.
                if (System.IO.File.Exists(file))
                {
                    AddFile(file, dstFile, srcFileDelete);
                }
            }
        }
        /// <summary>
        /// 指定したzipファイルにファイルを追加する
        /// </summary>
        /// <param name="srcFile"></param>
        /// <param name="dstFile"></param>
        /// <param name="srcFileDelete"></param>
        private static void AddFile(string srcFile, string dstFile, bool srcFileDelete)
        {
            dstFile = AddExtension(dstFile);
            try
            {
                // Update mode opens the archive or creates it when missing. Entries are named by
                // file name only, and CreateEntry does not reject an existing name, so adding the
                // same name twice gives two entries.
                using (ZipArchive zipArchive = ZipFile.Open(dstFile, ZipArchiveMode.Update))
                {
                    using (Stream dstStream = zipArchive.CreateEntry(Path.GetFileName(srcFile)).Open())
                    {
                        using (FileStream srcStream = new FileStream(srcFile, FileMode.Open, FileAccess.Read))
                        {
                            srcStream.CopyTo(dstStream);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError("Error :{0},DetailMessage{1}", ex, ex.Message);
                // アーカイブ失敗なら、ステータスなどの更新は失敗時のメソッドで行うので何もしない
                return;
            }

            // The source is deleted only after its entry was written and the archive closed, so a
            // failed archive never costs the source.
            if (srcFileDelete)
            {
                try
                {
                    File.Delete(srcFile);
                }
                catch (Exception ex)
                {
                    Logger.WriteError("Error :{0},DetailMessage{1}", ex, ex.Message);
                    //ファイルの削除に失敗しても処理は継続
                }
            }
        }


        #region helper
        /// <summary>
        /// パスの末尾に".zip"がなければ追加する
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static string AddExtension(string path)
        {
            var ext = System.IO.Path.GetExtension(path);
            // Example: out becomes out.zip, out.ZIP is left unchanged, and out.tar becomes
            // out.tar.zip.
            if (string.IsNullOrEmpty(ext) || !ext.ToLower().Equals(ZipExtension))
            {
                path += ZipExtension;
            }
            return path;
        }

        /// <summary>
        /// 移動させたいファイルの一覧にあるファイルを指定したディレクトリに移す
        /// </summary>
        /// <param name="srcFileList"></param>
        /// <param name="dstDir"></param>
        private static void MoveFilesToDirectory(List<string> srcFileList, string dstDir)
        {
            //Createしたディレクトリは返り値を使用しないので、返り値を無視している
            try
            {
                // An already existing directory is accepted as it is, together with its current
                // contents.
                System.IO.Directory.CreateDirectory(dstDir);
            }
            catch (Exception ex)
            {
                Logger.WriteError("Error :{0},DetailMessage{1}", ex, ex.Message);
                //テンポラリディレクトリ作成失敗なので再スロー
                throw;
            }
            foreach (var src in srcFileList)
            {
                // Files are placed flat by name, so two sources sharing a file name collide; the
                // second one's move and copy then fail and are only logged.
                var dstFilePath = Path.Combine(dstDir, Path.GetFileName(src));
                MoveFileToDirectory(src, dstFilePath);
            }
        }

        /// <summary>
        /// 指定したディレクトリからファイルを移動するメソッド
        /// </summary>
        /// <param name="srcFilePath"></param>
        /// <param name="dstFilePath"></param>
        private static void MoveFileToDirectory(string srcFilePath, string dstFilePath)
        {
            var isCopy = false;
            try
            {
                System.IO.File.Move(srcFilePath, dstFilePath);
            }
            catch (Exception ex)
            {
                Logger.WriteError("Error :{0},DetailMessage{1}", ex, ex.Message);
                //ドライブを跨いでいる時などは動かせなかったので、そのときはコピーする作戦に
                isCopy = true;
            }

            // After a copy the source stays where it was, unlike after a successful move.
            if (isCopy)
            {
                try
                {
                    // File.Copy without overwrite also fails when the destination exists; that is
                    // logged and the file is left out.
                    System.IO.File.Copy(srcFilePath, dstFilePath);
                }
                catch(Exception ex)
                {
                    Logger.WriteError("Error :{0},DetailMessage{1}", ex, ex.Message);
                    //  無理なので、何もしない
                }

            }
        }
        #endregion
        
    }
}
