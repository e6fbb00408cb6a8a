/*
 * Describes one downloadable file: its URL, local path, expected size, whether fetching is needed
 * and whether errors are logged. It adds hooks for progress, removing the old file, validating
 * received bytes and reporting the result, and declares a byte-parse callback.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Ixberex
{
    public delegate void DTableOnParse(byte[] data);

    public interface IDownloadTask
    {
        string localResPath { get; }
        bool needDownload { get; }
        string url { get; }

        int fileSize { get; }

        bool logError { get; }

        void SetDownloadProgress(int totalSize, int download);

        /// <summary>
        /// 在下载原数据覆盖之前了；需要把本地数据删除了；否则还会存在
        /// </summary>
        void DeleteOldResFile();

        void OnDownLoadResult(bool result);

        /// <summary>
        /// 下载完成后数据的校验; 不需要处理的时候，直接返回true
        /// </summary>
        /// <param name="raw"></param>
        /// <returns></returns>
        bool OnValidCheck(byte[] raw);
    }
}
