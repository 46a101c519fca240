/*
 * Runs a keycard-driven mystery box screen. A single tap is raycast from MysteryBoxCamera, and
 * hitting a box collider spends one keycard and starts a coroutine. The coroutine animates the
 * box, rolls a random prize, grows the prize model above the box and credits the prize to
 * SessionManager. isBoxOpenning blocks any other box while one is opening, and OnDisable refunds
 * the keycard if the screen closes before the prize is credited. Taps that begin over a UI element
 * are ignored, so buttons on the screen don't also open boxes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Mysterybox : MonoBehaviour
{
    public Camera MysteryBoxCamera;
    public GameObject[] MysteryBoxes;
    /// <summary>
    /// _animators, Sparkles and RevealEffects are indexed by the box number from GetBoxByName, 0 to
    /// 2.
    /// </summary>
    public Animator[] _animators;
    public GameObject[] Sparkles;
    public GameObject[] RevealEffects;

    /// <summary>
    /// Set when a touch begins over UI and kept until the next touch begins, so the end of that
    /// touch is not treated as a box tap.
    /// </summary>
    private bool _CancelTap;

    public Text KeycardCount;
    /// <summary>
    /// True from spending the keycard until the prize is credited; OnDisable also uses it to decide
    /// on a refund.
    /// </summary>
    bool isBoxOpenning;

    /// <summary>
    /// Prefabs are matched by GameObject name against the prize strings in _OpenMysteryBox, so
    /// their names must equal those strings exactly.
    /// </summary>
    public GameObject[] PrizesPrefabs;
    public Text TapToUnlock;
    public GameObject KeycardIcon;
    public Text PrizeText;

    public GameObject RateWindow;

    /// <summary>
    /// Resets the screen each time it is shown; clearing PrizeText stops the previous prize message
    /// from staying visible.
    /// </summary>
    void OnEnable()
    {
        KeycardCount.text = "x " + SessionManager.current.KeyCards.ToString();
        TapToUnlock.gameObject.SetActive(true);
        KeycardCount.gameObject.SetActive(true);
        KeycardIcon.SetActive(true);
        PrizeText.gameObject.SetActive(true);
        PrizeText.text = string.Empty;
        for (int i = 0; i < Sparkles.Length; i++)
            Sparkles[i].SetActive(true);
    }

    // a box left while opening gives its keycard back
    void OnDisable()
    {
        // When the GameObject is deactivated, Unity stops its coroutines, so _OpenMysteryBox never
        // reaches OnPrizeWin; adding the card back stops the player losing it.
        if (isBoxOpenning)
        {
            isBoxOpenning = false;
            SessionManager.current.KeyCards = SessionManager.current.KeyCards + 1;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // Only single-finger touches count; frames with more than one touch are ignored entirely.
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                _CancelTap = false;
                if (EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                {
                    _CancelTap = true;
                }
            }
            if (touch.phase == TouchPhase.Ended && !_CancelTap)
            {
                OnScreenTap(touch.position);
            }
        }
    }

    void OnScreenTap(Vector2 _pos)
    {
        // Box taps are only accepted while KeycardIcon is active.
        if (!KeycardIcon.activeSelf)
            return;

        RaycastHit hit;
        Ray ray = MysteryBoxCamera.ScreenPointToRay(_pos);

        if (Physics.Raycast(ray, out hit))
        {
            // Any collider whose name contains "MysteryBox" counts as a box; other hits are
            // ignored.
            if (hit.collider.name.Contains("MysteryBox"))
            {
                OpenMysteryBox(hit.collider); 
            }
        }
    }

    private void OpenMysteryBox(Collider box)
    {
        // The busy and already-opened checks come before the keycard check, so tapping a busy or
        // opened box neither spends a card nor shows the warning.
        if (isBoxOpenning)
            return;

        if (box.enabled == false)
            return;

        PrizeText.text = string.Empty;
        if (SessionManager.current.KeyCards <= 0)
        {
            TapToUnlock.text = "Need more Keycards!";
            TapToUnlock.gameObject.SetActive(true);
            return;
        }
            
        TapToUnlock.gameObject.SetActive(false);
        isBoxOpenning = true;
        // The collider is disabled before the coroutine starts, so a repeat tap on this box stops
        // at the enabled check.
        box.enabled = false;
        SessionManager.current.KeyCards = SessionManager.current.KeyCards - 1;
        KeycardCount.text = "x " + SessionManager.current.KeyCards.ToString();
        StartCoroutine(_OpenMysteryBox(box));

    }

    IEnumerator _OpenMysteryBox(Collider box)
    {
        box.enabled = false;
        int _boxNumber = GetBoxByName(box.name);

        SoundManager.current.PlayMysteryBoxOpenSound();

        _animators [_boxNumber].SetTrigger ("Unlock");

        // Integer Random.Range excludes its maximum, so the roll is 0 to 100 inclusive, 101
        // outcomes. The chain picks the first band whose upper bound the roll does not exceed: 52
        // gives 1 Head Start, 62 gives 5 Head Starts, and 100 gives 10000 coins.
        int _rndPrize = Random.Range(0, 101);
        int _prizeAmount = 0;
        string _prize = string.Empty;

        if (_rndPrize <= 17)
        {
            _prize = "Money Bag";
            _prizeAmount = 100; // common 34%
        } else if (_rndPrize <= 34)
        {
            _prize = "Money Bag";
            _prizeAmount = 250; // common 34%
        }
        else if (_rndPrize <= 50)
        {
            _prize = "Money Bag";
            _prizeAmount = 500; //uncommon 17%
        }
        else if (_rndPrize <= 54)
        {
            _prize = "Head Start";
            _prizeAmount = 1; //uncommon 4% 
        }
        else if (_rndPrize <= 58)
        {
            _prize = "Head Start";
            _prizeAmount = 3; //rare 4%
        }
        else if (_rndPrize <= 64)
        {
            _prize = "Head Start";
            _prizeAmount = 5; //rare 6%
        }
        else if (_rndPrize <= 68)
        {
            _prize = "Instarage";
            _prizeAmount = 1; //uncommon 4%     
        }
        else if (_rndPrize <= 72)
        {
            _prize = "Instarage";
            _prizeAmount = 3; //rare 4%
        }
        else if (_rndPrize <= 76)
        {
            _prize = "Instarage";
            _prizeAmount = 5; //rare 4%
        }
        else if (_rndPrize <= 80)
        {
            _prize = "Money Bag";
            _prizeAmount = 1000; //uncommon 4%
        }
        else if (_rndPrize <= 84)
        {
            _prize = "Money Bag";
            _prizeAmount = 1750; //rare 4%
        }
        else if (_rndPrize <= 86)
        {
            _prize = "Money Bag";
            _prizeAmount = 2500; //epic 2%
        }
        else if (_rndPrize <= 88)
        {
            _prize = "Big Bucks";
            _prizeAmount = 1; //epic 2% 
        }
        else if (_rndPrize <= 90)
        {
            _prize = "Big Bucks";
            _prizeAmount = 3; //epic 2%
        }
        else if (_rndPrize <= 91)
        {
            _prize = "Big Bucks";
            _prizeAmount = 5; //epic 1%
        }
        else if (_rndPrize <= 93)
        {
            _prize = "Score Booster";
            _prizeAmount = 1; // epic 2%
        }
        else if (_rndPrize <= 95)
        {
            _prize = "Score Booster";
            _prizeAmount = 3; //epic 2%
        }
        else if (_rndPrize <= 97)
        {
            _prize = "Score Booster";
            _prizeAmount = 5; //epic 2%
        }
        else if (_rndPrize <= 99)
        {
            _prize = "Money Bag";
            _prizeAmount = 5000; //MAGIC 2%
        } else if (_rndPrize == 100)
        {
            _prize = "Money Bag";
            _prizeAmount = 10000; // MAGIC 1%
        } else
        {
            _prize = "Money Bag";
            _prizeAmount = 100;
        }

        // Waits 1.2 seconds after triggering Unlock before the prize is spawned.
        yield return new WaitForSeconds(1.2f);

        GameObject _prizePrefab = GetPrefabByName(_prize);
        // Spawned 2.5 units above the box and 2 units toward negative Z in world space, then
        // parented to the box.
        GameObject prize = Instantiate(_prizePrefab, box.transform.position + (Vector3.up * 2.5f) + (Vector3.forward * -2f), Quaternion.identity) as GameObject;
        // Instantiate adds "(Clone)" to the name, and OnPrizeWin compares this name with the prize
        // strings, so it is reset to the prefab's name.
        prize.name = _prizePrefab.name;
        prize.transform.parent = box.transform;
        prize.transform.localScale = (Vector3.one * 0.1f);

        // Eleven frames of +0.1 grow the prize from 0.1 to 1.2 in local scale.
        for (int i = 0; i <= 10; i++)
        {
            prize.transform.localScale += (Vector3.one * 0.1f);
            yield return null;
        }

        Sparkles[_boxNumber].SetActive(false);
        RevealEffects[_boxNumber].SetActive(true);

        OnPrizeWin(prize.name, _prizeAmount);

        // Cleared only after the prize is credited, so a deactivation before this point still
        // triggers the refund.
        isBoxOpenning = false;
        yield return null;
    }


    /// <summary>
    /// Adds amount to the SessionManager counter that matches the prize name and writes a singular
    /// or plural message; the mission hook runs for every opened box, whatever the name.
    /// </summary>
    void OnPrizeWin(string prize, int amount)
    {
        if (prize == "Money Bag")
        {
            SessionManager.current.Coins = SessionManager.current.Coins + amount;
            PrizeText.text = "You got " + amount + " coins!";
        }

        if (prize == "Score Booster")
        {
            SessionManager.current.ScoreBoosters = SessionManager.current.ScoreBoosters + amount;
            if (amount > 1)
                PrizeText.text = "You got " + amount + " Score Boosters!";
            else
                PrizeText.text = "You got " + amount + " Score Booster!";
        }

        if (prize == "Big Bucks")
        {
            SessionManager.current.Bucks = SessionManager.current.Bucks + amount;
            if (amount > 1)
                PrizeText.text = "You got " + amount + " Big Bucks!";
            else
                PrizeText.text = "You got " + amount + " Big Buck!";
        }

        if (prize == "Instarage")
        {
            SessionManager.current.InstaRages = SessionManager.current.InstaRages + amount;
            if (amount > 1)
                PrizeText.text = "You got " + amount + " Insta-Rages!";
            else
                PrizeText.text = "You got " + amount + " Insta-Rage!";
        }

        if (prize == "Head Start")
        {
            SessionManager.current.HeadStarts = SessionManager.current.HeadStarts + amount;
            if (amount > 1)
                PrizeText.text = "You got " + amount + " Headstarts!";
            else
                PrizeText.text = "You got " + amount + " Headstart!";
        }

        MissionManager.current.OnMysterBoxOpen();
    }

    private GameObject GetPrefabByName(string _name)
    {
        for (int i = 0; i < PrizesPrefabs.Length; i++)
        {
            if (PrizesPrefabs[i].name == _name)
                return PrizesPrefabs[i];
        }
        return null;
    }

    /// <summary>
    /// Gets the box number from the collider name: a name containing "1" gives 0, otherwise one
    /// containing "2" gives 1, and anything else gives 2. The "1" test runs first, so
    /// "MysteryBox12" maps to 0.
    /// </summary>
    private int GetBoxByName(string name)
    {
        if (name.Contains("1"))
            return 0;

        if (name.Contains("2"))
            return 1;

        return 2;
    }


}
