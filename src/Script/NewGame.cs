/*
 * Shows a promotion button for another game when the ad rotator supplies a title and an icon, and
 * hides it once the player taps it. The tap is saved in PlayerPrefs under "NewGameClick" plus the
 * promotion code, so a different code shows the button again.
 */
using UnityEngine;
using Elreno.Adrotator;

public class NewGame : MonoBehaviour
{
    public static NewGame current;
    public GameObject NewGameObject;
    public UnityEngine.UI.Image NewGameIcon;

    public bool IsLoaded;

    void Awake()
    {
        current = this;
    }

    // Use this for initialization
    void Start () {
        IsLoaded = false;
        bool free = false;
        if (MyAdRotator.current != null)
        {

            // An empty code always counts as never clicked, and no tap is saved for it, so such a
            // promotion keeps reappearing.
            if (MyAdRotator.current.NewGameCode == string.Empty || PlayerPrefs.GetString("NewGameClick" + MyAdRotator.current.NewGameCode, "no") == "no")
                free = true;

            if (MyAdRotator.current.NewGameTitle != string.Empty && MyAdRotator.current.NewGameIcon != null && free)
            {
                NewGameIcon.sprite = MyAdRotator.current.NewGameIcon;
                NewGameObject.SetActive(true);
                IsLoaded = true;
            }
        }
    }

    public void NewGameDownload()
    {
        string url = MyAdRotator.current.NewGameURL;

        if (MyAdRotator.current.NewGameCode != string.Empty)
        {
            PlayerPrefs.SetString("NewGameClick" + MyAdRotator.current.NewGameCode, "yes");
            PlayerPrefs.Save();
            NewGameObject.SetActive(false);
        }

        Application.OpenURL(url);
    }

}
