/*
 * Cross-fades a ring of TweenAlpha tweens. Start shows only the first element. Then, every
 * switchTime seconds, Update plays one index forward and the next in reverse, and advances both
 * indices with wraparound.
 */
using UnityEngine;

public class TweenSwitcher : MonoBehaviour
{
    public TweenAlpha[] twnArr;
    public float switchTime = 10f;
    private float tempSwichTime = 10f;
    private int indexPlayforward;
    private int indexPlayReverse;
    // Use this for initialization
    void Start()
    {
        tempSwichTime = switchTime;
        for (int i = 0; i < twnArr.Length; i++)
        {
            if (i == 0)
            {
                twnArr[i].value = 1f;
            }
            else
            {
                twnArr[i].value = 0f;
            }
        }
        indexPlayforward = 0;
        indexPlayReverse = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (tempSwichTime > 0f)
        {
            tempSwichTime -= Time.deltaTime;
            // The countdown is refilled after each switch, so with switchTime 10 a switch fires
            // about every 10 seconds; if switchTime is 0 or less, no switch ever happens.
            if (tempSwichTime <= 0f)
            {
                twnArr[indexPlayforward].PlayForward();
                twnArr[indexPlayReverse].PlayReverse();
                tempSwichTime = switchTime;
                indexPlayforward++;
                indexPlayReverse++;
                indexPlayforward = indexPlayforward >= twnArr.Length ? 0 : indexPlayforward;
                indexPlayReverse = indexPlayReverse >= twnArr.Length ? 0 : indexPlayReverse;
            }
        }
    }
}
