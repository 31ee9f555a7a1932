using UnityEngine;

/// <summary>
/// Time trial picker; the menu reads its StageIndex.
/// </summary>
public class TimeTrialScript : MonoBehaviour
{
    public int StageIndex;
}
