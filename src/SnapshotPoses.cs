/*
 * Maps custom robot slot indices to snapshot poses, and poses to a camera position and field of
 * view, each read once from a text file. The static lists start null, and the first getter call
 * fills its list. Because the list then exists even when the file gives no rows, the file is not
 * read again. Lookups return the first matching row and fall back to STANCE_1, Vector3.zero or 28
 * when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class SnapshotPoses
{
    #region MAIN

    class Snapshots
    {
        public int m_iSlotIndex;
        public eSnapshotPos m_eSnapshotPose;
    }
    class CameraPos
    {
        public eSnapshotPos m_eSnapshotPose;
        public Vector3 m_vPositon;
        public float m_fFov;
    }
    static List<Snapshots> m_lSnapshotPoses = null;
    static List<CameraPos> m_lCameraPoses = null;
    public SnapshotPoses()
    {
    }

    /// <summary>
    /// Rows are "slot index, pose name"; rows with fewer than two fields are ignored.
    /// </summary>
    static void ReadDataFromTextFile()
    {
        if (m_lSnapshotPoses == null)
        {
            m_lSnapshotPoses = new List<Snapshots>();
        }

        string strFileData = Utility.GetFileData("byor/byor_snapshot_poses.txt");

        string[] m_strLines = Globals.Split(strFileData, '\n', false);
        
        for (int i = 0; i < m_strLines.Length; i++)
        {
            // Skips any line containing '#' anywhere, not only lines that start with it.
            if (!string.IsNullOrEmpty(m_strLines[i]) && !m_strLines[i].Contains("#"))
            {
                string[] m_strValues = m_strLines[i].Split(',');

                if (m_strValues.Length >= 2)
                {
                    Snapshots snapShotObj = new Snapshots();
                    snapShotObj.m_iSlotIndex = System.Convert.ToInt32(m_strValues[0]);
                    // Enum.Parse here is case-sensitive and throws on a name not in eSnapshotPos.
                    snapShotObj.m_eSnapshotPose = (eSnapshotPos) System.Enum.Parse(typeof(eSnapshotPos), m_strValues[1]);
                    m_lSnapshotPoses.Add(snapShotObj);
                }
            }
        }
    }
    /// <summary>
    /// Rows are "pose, x, y, z, fov". GetCameraPositon and GetCameraFOV share this list, so
    /// whichever runs first loads it.
    /// </summary>
    static void ReadCameraPosFromTextFile()
    {
        if (m_lCameraPoses == null)
        {
            m_lCameraPoses = new List<CameraPos>();
        }

        string strFileData = Utility.GetFileData("byor/camera_positon.txt");

        string[] m_strLines = Globals.Split(strFileData, '\n', false);


        for (int i = 0; i < m_strLines.Length; i++)
        {
            if (!string.IsNullOrEmpty(m_strLines[i]) && !m_strLines[i].Contains("#"))
            {
                string[] m_strValues = m_strLines[i].Split(',');

                if (m_strValues.Length >= 5)
                {   
                    CameraPos cameraPos = new CameraPos();
                    cameraPos.m_eSnapshotPose = (eSnapshotPos)System.Enum.Parse(typeof(eSnapshotPos), m_strValues[0]);
                    // Invariant culture makes a '.' decimal separator parse the same under any
                    // device locale.
                    float x = System.Convert.ToSingle(m_strValues[1], System.Globalization.CultureInfo.InvariantCulture);
                    float y = System.Convert.ToSingle(m_strValues[2], System.Globalization.CultureInfo.InvariantCulture);
                    float z = System.Convert.ToSingle(m_strValues[3], System.Globalization.CultureInfo.InvariantCulture);
                    cameraPos.m_vPositon = new Vector3(x, y,z);
                    cameraPos.m_fFov = System.Convert.ToSingle(m_strValues[4], System.Globalization.CultureInfo.InvariantCulture);
                    m_lCameraPoses.Add(cameraPos);
                }
            }
        }
    }

    /// <summary>
    /// If one slot appears in several rows, the first row wins.
    /// </summary>
    static public eSnapshotPos GetSnapshotPose(int slotIndex) {

        if (m_lSnapshotPoses == null)
        {
            ReadDataFromTextFile();
        }

        {
            if (m_lSnapshotPoses != null)
            {
                foreach (Snapshots snapShot in m_lSnapshotPoses )
                {
                    if (slotIndex == snapShot.m_iSlotIndex)
                    {
                        return snapShot.m_eSnapshotPose;
                    }   
                }
            }   
        }
        return eSnapshotPos.STANCE_1;
    }

    static public Vector3 GetCameraPositon(eSnapshotPos ePos)
    {
        if (m_lCameraPoses == null)
        {
            ReadCameraPosFromTextFile();
        }
        
        Vector3 vrPos = Vector3.zero;
        {
            if (m_lCameraPoses != null)
            {
                foreach (CameraPos cameraPos in m_lCameraPoses)
                {
                    if (ePos == cameraPos.m_eSnapshotPose)
                    {
                        return cameraPos.m_vPositon ;
                    }
                }
            }
        }
        return vrPos;
    }

    static public float GetCameraFOV(eSnapshotPos ePos)
    {
        float defaultFov = 28;
        if (m_lCameraPoses == null)
        {
            ReadCameraPosFromTextFile();
        }

        {
            if (m_lCameraPoses != null)
            {
                foreach (CameraPos cameraPos in m_lCameraPoses)
                {
                    if (ePos == cameraPos.m_eSnapshotPose)
                    {
                        return cameraPos.m_fFov;
                    }
                }
            }
        }
        return defaultFov;
    }
    #endregion
    }
