using UnityEngine;

public class ManagerMultiEndlessRun : MonoBehaviour
{
    public void PlayerEnd(int playerNr, float scoreTime, string timeText)
    {
    }
}
