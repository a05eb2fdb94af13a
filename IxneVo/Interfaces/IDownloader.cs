/*
 * Declares a file download into a folder and a completion event.
 */
using System;
namespace IxneVo.Interfaces
{
    public interface IDownloader
    {
        void DownloadFile(string url, string folder);
        event EventHandler OnFileDownloaded;
    }
}
