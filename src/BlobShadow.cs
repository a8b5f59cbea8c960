/*
 * Keeps a flat blob shadow under a foot, at a ground height read per robot from a config file, and
 * fades it out as the foot rises.
 */
using UnityEngine;

public class BlobShadow : MonoBehaviour
{
  public Transform footTransform;
  public float fadeStartDist;
  public float fadeEndDist = 0.1f;
  float shadowYPosDelta;
  Vector3 pos;
  Vector3 dirx;
  Vector3 diry;
  Vector3 dirz;
  Vector3 upDirn;
  Vector3 fwdDirn;
  Vector3 rtDirn;
  public Transform RobotTrans;
  public float ShadowYPos;
  float RobotYOffset;

  void Start()
  {
    // Offset from this transform down to its first child, the rendered shadow, plus a 0.02 lift.
    shadowYPosDelta = transform.position.y - transform.GetChild(0).position.y + 0.02f;

    ShadowYPos = RobotTrans.position.y;
    string filename;
    if(RobotTrans.name.Contains("custom_robot"))
      filename = "CustomRobot";
    else filename = RobotTrans.name;
        
    // The last underscore-separated part of the name is matched against config lines that also
    // contain ShadowY and don't start with #. The first match adds its third field to the robot's
    // base height.
    string[] robotNameArray = filename.Split('_');
    string txtFile = Utility.GetFileData(@"robot_info/RobotsPosRot.txt");
    string[] Lines = Globals.Split(txtFile, '\n', false);
    for (int i = 0; i < Lines.Length; i++)
    {
      if (!string.IsNullOrEmpty(Lines[i]))
      {
        string[] robInfo = Lines[i].Split(',');
        if (!Lines[i].StartsWith("#") && Globals.Contains(Lines[i], robotNameArray[robotNameArray.Length-1]) && Globals.Contains(Lines[i], "ShadowY"))
        {
          ShadowYPos += float.Parse(robInfo[2].Trim());
          break;
        }
      }
    }
  }

  void LateUpdate()
  {
    if (footTransform == null)
      return;

    dirz = Vector3.up;
    // The shadow's right axis is perpendicular to both world up and the foot's up, so the shadow
    // lies flat and turns with the foot.
    dirx = Vector3.Cross(footTransform.transform.up, Vector3.up);
    dirx.Normalize();

    diry = Vector3.Cross(dirz, dirx);

    transform.rotation = Quaternion.LookRotation(diry, dirz);

    pos = footTransform.position;
    pos.y = ShadowYPos + shadowYPosDelta;

    transform.position = pos;

    
    float distFactor = 1;

    float dist = footTransform.position.y - pos.y;
    if (dist > fadeEndDist)
    {
      transform.GetChild(0).GetComponent<Renderer>().enabled = false;
      return;
    }
    else
    {
      transform.GetChild(0).GetComponent<Renderer>().enabled = true;

      // Alpha fades linearly: with fadeStartDist 0 and fadeEndDist 0.1, a foot 0.05 above the
      // shadow gives (0.1 - 0.05) / 0.1 = 0.5. Above 0.1 the renderer is switched off.
      distFactor = (fadeEndDist - dist) / (fadeEndDist - fadeStartDist);
      transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(0, 0, 0, distFactor);
    }
  }
}
