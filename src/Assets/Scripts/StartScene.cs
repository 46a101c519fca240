using System.Collections;
using UnityEngine;

// The opening of the game's first run (until the tutorial is done); its children are the opening's props
public class StartScene : MonoBehaviour
{
    public static StartScene current;
    public float OpeningTime = 1.5f;

    void Awake()
    {
        current = this;
        if (SessionManager.current.IsTutorialCompleted)
            gameObject.SetActive(false);
    }

    public void OnScreenTap()
    {
        StartCoroutine(_OnScreenTap());
    }

    IEnumerator _OnScreenTap()
    {
        UIManager.current.MainCamera.GetComponent<Animator>().SetTrigger("MoveCamera");
        SoundManager.current.PlayCharge();
        yield return new WaitForSeconds(OpeningTime);
        Rhinbo.current.StartRun();
        gameObject.SetActive(false);
    }
}
