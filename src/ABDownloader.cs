/*
 * Downloads one file over HTTP on a background thread, resuming into any partial file already at
 * the destination. DownloadABFileASync stores the source and destination, then starts a new thread
 * running StartDownload. StartDownload reads the full length from a first request, compares it
 * with the local file size, and fetches the rest through ranged requests of up to 1 MB each,
 * appending them to the file. The outcome is left in bDownloadError and bDownloadInProgress, which
 * the thread writes and Update reads on the main thread.
 */
using System;
using System.Net;
using System.IO;
using System.Threading;
using UnityEngine;

public class ABDownloader : MonoBehaviour 
{
    private Thread downloadThread;
    public string sSourceURL = string.Empty;
    public string sDestinationPath = string.Empty;
    private bool bDownloadError = false;
    private bool bDownloadStarted = false;
    private bool bDownloadInProgress = false;

    void Start()
    {

    }

    /// <summary>
    /// Clears bDownloadStarted once the worker has reported an error or is no longer marked in
    /// progress.
    /// </summary>
    private void Update()
    {
        if (bDownloadStarted)
        {
            if (bDownloadError == true || bDownloadInProgress == false)
            {
                bDownloadStarted = false;
            }
        }
    }

    public void DownloadABFileASync(string source, string destination)
    {
        sDestinationPath = destination;
        sSourceURL = source;
        if (downloadThread != null)
            downloadThread = null;
        downloadThread = new Thread(this.StartDownload);
        downloadThread.Start();
    }

    /// <summary>
    /// Runs on the worker thread. A file of length 0 (or no file) is created fresh, while a
    /// non-empty file is opened for appending.
    /// </summary>
    public void StartDownload()
    {
        long existLen = 0;
        // 1 MB per read: the buffer below is allocated at this full size for every download.
        int tempSize = (1024 * 1024);//1MB chunk
        long localLength = 0;
        HttpWebRequest httpReq;
        HttpWebResponse httpRes = null;
        FileStream saveFileStream = null;

        try
        {
        if (File.Exists(sDestinationPath))
        {
            FileInfo fileInf = new FileInfo(sDestinationPath);
            localLength = fileInf.Length;
        }

        if (localLength > 0)
        {
            saveFileStream = new FileStream(sDestinationPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
        }
        else
        {
            saveFileStream = new FileStream(sDestinationPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
        }

            httpReq = (HttpWebRequest)WebRequest.Create(sSourceURL);
            httpRes = (HttpWebResponse)httpReq.GetResponse();
            Stream responseStream = httpRes.GetResponseStream();
            // ContentLength is read from a plain request; only its headers are used before the
            // response is closed.
            existLen = httpRes.ContentLength;
            httpRes.Close();

            // The full length comes from the first response. Equal sizes are treated as complete.
            if (existLen == localLength)
            {
                if (Debug.isDebugBuild) Debug.Log("Download is complete : " + sSourceURL);
                saveFileStream.Close();
                bDownloadInProgress = false;
                return;
            }
            else if (existLen < localLength)
            {
                if (Debug.isDebugBuild) Debug.Log("Download is corrupted : " + sSourceURL);
                saveFileStream.Close();
                saveFileStream.Dispose();
                localLength = 0;
                File.Delete(sDestinationPath);
                saveFileStream = new FileStream(sDestinationPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            }
            else
            {
                if (Debug.isDebugBuild) Debug.Log("Download is incomplete : " + localLength + " : " + sSourceURL);
            }

            int bytesRead = -1;
            byte[] buffer = new byte[tempSize];
            // The loop continues only while bytes are still missing.
            bool hasAlreadyDownload = (localLength < existLen);

            while (hasAlreadyDownload)
            {
                httpReq = (HttpWebRequest)WebRequest.Create(sSourceURL);
                // Each pass requests the inclusive range from localLength to localLength+1 MB,
                // then reads once into the 1,048,576-byte buffer. From 0, for example, a read of
                // 1,048,576 bytes moves localLength there, and the next request starts at that
                // offset. A shorter read simply resumes from wherever it stopped.
                httpReq.AddRange((int)localLength, (int)(localLength + tempSize));
                httpRes = (HttpWebResponse)httpReq.GetResponse();
                responseStream = httpRes.GetResponseStream();
                bytesRead = responseStream.Read(buffer, 0, buffer.Length);
                httpRes.Close();
                if (bytesRead > 0)
                {
                    saveFileStream.Write(buffer, 0, bytesRead);
                    localLength += bytesRead;
                    hasAlreadyDownload = localLength < existLen;
                }
                else
                {
                    // A zero-byte read ends the loop. The length check below then flags the
                    // download as failed.
                    hasAlreadyDownload = false;
                }
            }

            saveFileStream.Close();
            saveFileStream.Dispose();
            // Only an exact match with the server length counts as success.
            if (localLength == existLen)
            {
                bDownloadInProgress = false;
                if (Debug.isDebugBuild) Debug.Log("Download is complete SUCCESS: " + sSourceURL);
            }
            else
            {
                bDownloadInProgress = false;
                bDownloadError = true;
                if (Debug.isDebugBuild) Debug.Log("Download is complete FAILURE: " + sSourceURL);
            }


        }
        catch (Exception ex)
        {
            // Handle error
            if (httpRes != null) httpRes.Close();
            if (saveFileStream != null)
            {
                saveFileStream.Close();
                saveFileStream.Dispose();
            }
            bDownloadError = true;
            if (Debug.isDebugBuild) Debug.Log("Download error : " + sSourceURL + " : " + ex.ToString());
            bDownloadInProgress = false;
        }

    }

}
