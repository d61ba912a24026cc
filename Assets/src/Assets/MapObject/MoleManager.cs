/*
 * Component whose StartGame method does nothing.
 */
using UnityEngine;

public class MoleManager : MonoBehaviour
{
    public void StartGame()
    {
    }
}
