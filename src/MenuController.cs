/*
 * Button handlers for the main menu: Play loads scene 1, Credits and How To Play each swap the
 * menu panel for their own, Back hides both and restores the menu, and Quit exits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    [SerializeField]
    private GameObject credit, menu, how;

    public void OnPlayClick()
    {
        SceneManager.LoadSceneAsync(1);
    }

    public void OnCreditClick()
    {
        credit.SetActive(true);

        menu.SetActive(false);
    }

    public void OnbackClick()
    {
        credit.SetActive(false);

        how.SetActive(false);

        menu.SetActive(true);
    }

    public void OnHowToPlayClick()
    {
        how.SetActive(true);

        menu.SetActive(false);
    }

    public void OnQuitClick()
    {
        Application.Quit();
    }
}
