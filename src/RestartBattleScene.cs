/*
 * A button handler that loads the scene at build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartBattleScene : MonoBehaviour
{
    public void RestartBattle()
    {
        SceneManager.LoadScene(0);
    }
}
