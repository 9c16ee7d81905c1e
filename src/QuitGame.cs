/*
 * Backs the quit prompt panel. OnConfirm closes the application, and OnCancel only hides the panel
 * and leaves the menu as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitGame : MonoBehaviour {

    public Text Caption;

    // Use this for initialization
    void Awake () {
        Caption.text = "QUIT GAME?";
	}

    public void OnConfirm()
    {
        Application.Quit();
    }

    public void OnCancel()
    {
        this.gameObject.SetActive(false);
    }

    public void OnMoreGame()
    {
    }
}
