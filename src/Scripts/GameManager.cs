using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager current;

    // Track pieces of the scene, kept inactive until spawned; Tracks[0] is the piece the run starts on.
    // A piece's name carries its exit (S, L or R), it runs along its forward and its position is its far end.
    public GameObject[] Tracks;
    public float TrackLength = 500f;
    public float RoadWidth = 10f;
    public float Level2Distance = 2000f;

    GameObject _currentTrack;
    GameObject _nextTrack;

    void Awake()
    {
        current = this;
    }

    void Start()
    {
        _currentTrack = Tracks[0];
        ShowLevel(_currentTrack);
        _currentTrack.SetActive(true);
    }

    public void SpawnTrack(GameObject track, string tag)
    {
        if (_nextTrack)
            return;

        List<GameObject> pool = new List<GameObject>();
        for (int i = 0; i < Tracks.Length; i++)
        {
            if (!Tracks[i].activeSelf)
                pool.Add(Tracks[i]);
        }
        GameObject next = pool[Random.Range(0, pool.Count)];

        float turn = 0f;
        if (tag == "L-Spawn")
            turn = -90f;
        if (tag == "R-Spawn")
            turn = 90f;

        // A turned piece starts at the side of the junction square that ends the current piece
        Transform from = track.transform;
        next.transform.rotation = Quaternion.Euler(from.rotation.eulerAngles + new Vector3(0f, turn, 0f));
        next.transform.position = from.position + (next.transform.forward - from.forward) * (RoadWidth / 2f) + next.transform.forward * TrackLength;

        ShowLevel(next);
        next.SetActive(true);
        _nextTrack = next;
    }

    void ShowLevel(GameObject track)
    {
        int level = GetCurrentLevel();
        for (int i = 0; i <= 2; i++)
        {
            Transform child = track.transform.Find("Level" + i);
            if (child)
                child.gameObject.SetActive(i == level);
        }
    }

    public void OnTrackEnter(GameObject track)
    {
        if (track == _currentTrack)
            return;

        _currentTrack.SetActive(false);
        _currentTrack = track;
        _nextTrack = null;
    }

    public GameObject GetCurrentTrack()
    {
        return _currentTrack;
    }

    public GameObject GetNextSpawnedTrack()
    {
        return _nextTrack;
    }

    public int GetCurrentLevel()
    {
        if (!SessionManager.current.IsTutorialCompleted)
            return 0;
        if (Rhinbo.current.Distance < Level2Distance)
            return 1;
        return 2;
    }

    public void OnDeath()
    {
        UIManager.current.ShowSaveMeWindow();
    }

    public void LoadMenu()
    {
        MissionManager.current.OnGameOver();
        SaveMe.Attempts = 0;
        ReloadGame();
    }

    public void OnRetry()
    {
        ReloadGame();
    }

    void ReloadGame()
    {
        Time.timeScale = 1f;
        MissionManager.current.SaveData();
        SessionManager.current.SaveData();
        SceneManager.LoadScene("Game");
    }
}
