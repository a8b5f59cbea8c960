/*
 * Wraps a single WWW text download and, once it finishes without error, writes the text to a file
 * and stores its version in PlayerPrefs under the file name. Callers create an instance, call
 * InitilizeDownload, poll IsDoneStatus and ErrorStatus, then call CreateAndSaveXMLResource (or
 * CreateAndSaveTextResource for plain text) to persist the result. The finalizer disposes the WWW
 * if it is still held.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;

public class ABTextFileCreator 
{
    public ABTextFileCreator()
    {
    }
    ~ABTextFileCreator()
    {
        if (m_www != null)
        {
            m_www.Dispose();
            m_www = null;
        }
    }

    private string m_url;
    private string m_directory;
    private string m_fileName;
    private WWW m_www;
    private string m_version = string.Empty;

    public void InitilizeDownload(string a_directory, string a_fileName, string a_url, string a_version)
    {
        m_url = a_url;
        m_directory = a_directory;
        m_fileName = a_fileName;
        m_version = a_version;
        m_www = new WWW(m_url);
    }

    /// <summary>
    /// This and ErrorStatus require InitilizeDownload first; until then m_www is null and they
    /// throw.
    /// </summary>
    public bool IsDoneStatus()
    {
        return m_www.isDone;
    }

    public string ErrorStatus()
    {
        return m_www.error;
    }

    public string GetURL()
    {
        return m_url;
    }

    /// <summary>
    /// The version key is set before the file is written. Exceptions are logged and swallowed, so
    /// callers get no result.
    /// </summary>
    public void CreateAndSaveTextResource()
    {
        if (Debug.isDebugBuild) Debug.Log("###########################################################################");
        if (Debug.isDebugBuild) Debug.Log(m_directory + m_fileName);
        if (Debug.isDebugBuild) Debug.Log("###########################################################################");
        if (m_www != null && m_www.isDone && string.IsNullOrEmpty(m_www.error))
        {
            try
            {
                // Set the xmlVersion PlayerPref
                if (!string.IsNullOrEmpty(m_version))
                {
                    ABUtility.SetStringPlayerPrefs(m_fileName, m_version);
                }
                if (!Directory.Exists(m_directory))
                    CreateDirectory(m_directory);
                CreateFile(m_directory + m_fileName, m_www.text);
            }
            catch (Exception w)
            {
                if (Debug.isDebugBuild) Debug.Log("##### aaaaaaa" + w.ToString());
            }
        }
        else
            if (Debug.isDebugBuild) Debug.Log("#####Null Text: " + m_www.text);
    }

    /// <summary>
    /// The text is parsed first. If parsing throws, neither the version nor the file is written and
    /// the result is false. CreateFile handles its own write errors, so true means the text parsed
    /// as XML.
    /// </summary>
    public bool CreateAndSaveXMLResource()
    {
        bool a_result = false;
        if (Debug.isDebugBuild) Debug.Log("###########################################################################");
        if (Debug.isDebugBuild) Debug.Log(m_directory + m_fileName);
        if (Debug.isDebugBuild) Debug.Log("###########################################################################");
        if (m_www != null && m_www.isDone && string.IsNullOrEmpty(m_www.error))
        {
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.LoadXml(m_www.text);
                // Set the xmlVersion PlayerPref
                if (!string.IsNullOrEmpty(m_version))
                {
                    ABUtility.SetStringPlayerPrefs(m_fileName, m_version);
                }
                if (!Directory.Exists(m_directory))
                    CreateDirectory(m_directory);
                CreateFile(m_directory + m_fileName, m_www.text);
                a_result = true;
            }
            catch (Exception xe)
            {
                if (Debug.isDebugBuild) Debug.Log("##### " + xe.ToString());
            }
            xmlDoc = null;
        }
        else
            if (Debug.isDebugBuild) Debug.Log("#####Null Text: " + m_www.text);

        return a_result;
    }

    private void CreateDirectory(string a_path)
    {
        Directory.CreateDirectory(a_path);
    }

    /// <summary>
    /// WriteAllText replaces any existing file. Write exceptions are logged here and not passed on.
    /// </summary>
    private void CreateFile(string a_path, string a_text)
    {
        try
        {
            if (Debug.isDebugBuild) Debug.Log("########" + a_path);
            File.WriteAllText(a_path, a_text);
            if (!File.Exists(a_path))
            {
                if (Debug.isDebugBuild) Debug.Log("##### ERROR");
            }
        }
        catch (Exception e)
        {
            if (Debug.isDebugBuild) Debug.Log("##### 1" + e.ToString());
        }
    }
}
