using UnityEngine;

public class ManagerMultiEndlessCoop : MonoBehaviour
{
    public void PlayerEnd(int playerNr)
    {
    }
}
