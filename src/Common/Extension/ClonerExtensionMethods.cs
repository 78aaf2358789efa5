/*
 * Holds two static helpers: a recursive directory copy and a WebRequest extension that returns
 * error responses instead of throwing. DirectoryCopy creates the destination, copies each file of
 * the source without overwriting, and then, when asked, calls itself for each subdirectory with
 * the matching destination path. BetterGetResponse lets callers read the status code and body of
 * an HTTP error reply through the same WebResponse they get on success.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;

namespace ClonerMetro.Common.Extension
{
    /// <summary>
    /// 拡張メソッド用のstaticクラスです。
    /// </summary>
    public static class ClonerExtensionMethods
    {
        /// <summary>
        /// ディレクトリを一個ずつコピー
        /// </summary>
        /// <param name="sourceDirName"></param>
        /// <param name="destDirName"></param>
        /// <param name="copySubDirs"></param>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // sourceDirName で指定したフォルダのDirectoryInfoオブジェクトを作る
            DirectoryInfo sourceDir = new DirectoryInfo(sourceDirName);

            // sourceDirName で指定したフォルダ内のすべてのサブフォルダを取得する
            DirectoryInfo[] arSourceSubDirs = sourceDir.GetDirectories();

            // sourceDirName で指定したフォルダは存在するか調べる
            if (sourceDir.Exists == false)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
            }

            // destDirName で指定したフォルダが無かったら作成する
            if (Directory.Exists(destDirName) == false)
            {
                Directory.CreateDirectory(destDirName);
            }

            // sourceDirName で指定したフォルダ内のすべてのファイルを取得する
            FileInfo[] arFiles = sourceDir.GetFiles();

            // Because overwrite is false, a file that already exists at the destination makes
            // CopyTo throw IOException, which stops the copy midway and leaves the files copied so
            // far in place.
            string destinationFileName;
            // foreach でファイルを1つずつコピーしていく
            foreach (FileInfo copyFile in arFiles)
            {
                // コピー先のファイル名はコピー元ファイル名を destDirName に結合する
                destinationFileName = Path.Combine(destDirName, copyFile.Name);

                // ファイルを別のファイルにコピーします。 第 3 引数で上書きの可/不可を指定できます。
                copyFile.CopyTo(destinationFileName, false);
            }

            string destinationSubDirName;
            // The recursive call passes copySubDirs on, so true copies the whole tree. For
            // example, src\a\b.txt goes to dest\a\b.txt, and the nested call creates dest\a. False
            // copies only the top-level files.
            if (copySubDirs)    // サブディレクトリもコピー
            {
                // ディテクトリ内のすべてのサブディレクトリに対して処理を行う
                foreach (DirectoryInfo SubDir in arSourceSubDirs)
                {
                    // サブディレクトリのコピー先のディレクトリ名の作成
                    destinationSubDirName = Path.Combine(destDirName, SubDir.Name);

                    // サブディレクトリをコピー (再帰を使用)
                    DirectoryCopy(SubDir.FullName, destinationSubDirName, copySubDirs);
                }
            }
        }


        /// <summary>
        /// HTTPステータスコードが200以外でもレスポンス取得します。
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static WebResponse BetterGetResponse(this WebRequest request)
        {
            // For an HTTP error status such as 404 or 500, GetResponse throws a WebException that
            // carries the server's reply. That reply is returned as if the call had succeeded, and
            // the caller must close it like any response.
            try
            {
                return request.GetResponse();
            }

            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    return ex.Response;
                }
                else
                {
                    // Failures that have no response, such as timeouts or name resolution errors,
                    // are rethrown with their original stack trace.
                    throw;
                }

            }
        }
    }
}
