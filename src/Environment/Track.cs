/*
 * Turns a hand-built track segment into stored data and rebuilds it from pooled objects each time
 * the segment is enabled. Awake reads the Level0–Level2 children, the shared Environment, and each
 * level's Environment, Coins and Items. It records names, local positions and rotations, generates
 * extra coin positions along numbered S/M/E paths, and then destroys the authored children.
 * OnEnable takes decorations, coins and items from PoolManager and places them at the recorded
 * positions for whichever levels are active, keeping a reference to each one. OnDisable
 * deactivates those objects and forgets them, and Unity runs Awake before a component's first
 * OnEnable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

    public class Track : MonoBehaviour
    {
        /// <summary>
        /// Indexed by level number 0 to 2. An entry stays null when the matching "LevelN" child is
        /// absent, so every loop below checks it before use.
        /// </summary>
        private Transform[] Levels = new Transform[3];
        private Transform Environments;
        private Transform _myTransform;
        /// <summary>
        /// Each level's "Coins" child. Spawned coins are parented here so they keep the same local
        /// positions the authored coins had.
        /// </summary>
        private Transform[] LevelCoinPlaceHolders= new Transform[3];
        /// <summary>
        /// Set in OnEnable to the index of the last active level it visits.
        /// </summary>
        private int CurrentLevel = 0;

        /// <summary>
        /// Set by OnApplicationQuit so that OnDisable does nothing while the application shuts
        /// down.
        /// </summary>
        private bool isApplicationQuitting = false;

        /// <summary>
        /// Shared decorations recorded from the top-level Environment, spawned no matter which
        /// level is active.
        /// </summary>
        private List<Decoration> environmentsDecors = new List<Decoration>();

        private Transform[] LevelEnvironments = new Transform[3];

        /// <summary>
        /// Only levels 1 and 2 get decoration, coin and item lists. Level 0's authored children are
        /// still destroyed, but nothing is stored for it.
        /// </summary>
        private List<Decoration> level1EnvironmentsDecors = new List<Decoration>();
        private List<Decoration> level2EnvironmentsDecors = new List<Decoration>();

        private List<Vector3> level1CoinPositions = new List<Vector3>();
        private List<Vector3> level2CoinPositions = new List<Vector3>();

        /// <summary>
        /// Pooled decorations spawned by SpawnBuildings and deactivated in OnDisable.
        /// </summary>
        private List<GameObject> _houses = new List<GameObject>();
        /// <summary>
        /// Target spacing in local units between generated coins. See _fillCoins for how a path
        /// length is divided by it.
        /// </summary>
        private float CoinInterval = 5.5f;

        private List<Vector3> level1ItemLocations = new List<Vector3>();
        private List<Vector3> level2ItemLocations = new List<Vector3>();

        /// <summary>
        /// Coins and items spawned in OnEnable share this one list so OnDisable can release them
        /// together.
        /// </summary>
        private List<GameObject> _items = new List<GameObject>();


        void Awake()
        {
            _myTransform = transform;

            for (int i = 0; i <= 2; i++)
            {
                Levels[i] = _myTransform.Find("Level" + i);
            }

            Environments = _myTransform.Find("Environment");
            if (Environments)
            {
                foreach (Transform child in Environments)
                {
                    // Only children tagged Decorations are recorded and removed; other children of
                    // Environment stay in the scene.
                    if (child.CompareTag("Decorations"))
                    {
                        Decoration d = new Decoration();
                        d.name = child.name;
                        d.position = child.localPosition;
                        d.rotation = child.localRotation;
                        environmentsDecors.Add(d);
                        // Destroy is deferred to the end of the frame, so removing children inside
                        // this foreach does not disturb the iteration.
                        Destroy(child.gameObject);
                    }
                }
            }

            for (int i = 0; i <= 2; i++)
            {
                if (Levels[i])
                {
                    LevelEnvironments[i] = Levels[i].Find("Environment");

                    // A level without a Coins child leaves this entry null.
                    LevelCoinPlaceHolders[i] = _myTransform.Find("Level" + i).Find("Coins");
                    // Coin path nodes are read, converted to positions and destroyed inside this
                    // call.
                    CalculateCoinPositions(i);
                }
            }

            for (int i = 0; i < LevelEnvironments.Length; i++)
            {
                if (LevelEnvironments[i])
                {
                    foreach (Transform child in LevelEnvironments[i])
                    {
                        Decoration d = new Decoration();
                        d.name = child.name;
                        d.position = child.localPosition;
                        d.rotation = child.localRotation;

                        if (i == 1)
                        {
                            level1EnvironmentsDecors.Add(d);
                        }
                        if (i == 2)
                        {
                            level2EnvironmentsDecors.Add(d);
                        }
                        Destroy(child.gameObject);
                    }
                }
            }

            for (int i = 0; i <= 2; i++)
            {

                // Only positions are kept for items; the object to spawn is whatever the pool
                // returns in OnEnable.
                if (Levels[i] && Levels[i].Find("Items"))
                {
                    foreach (Transform child in Levels[i].Find("Items"))
                    {
                        if (i == 1)
                        {
                            level1ItemLocations.Add(child.localPosition);
                        }

                        if (i == 2)
                        {
                            level2ItemLocations.Add(child.localPosition);
                        }

                        Destroy(child.gameObject);
                    }
                }
            }
            GC.Collect(); //Keeps memory consumption low
        }

        /// <summary>
        /// Reads every Coin-tagged child of the level's Coins node, stores its local position as a
        /// coin and hides it. It then treats nodes named "N-S", "N-M" and "N-E" as the start,
        /// middle waypoints and end of path N, and fills coins along each consecutive pair through
        /// _fillCoins. For example, nodes 0-S, 0-M and 0-E produce coins between 0-S and 0-M and
        /// between 0-M and 0-E.
        /// </summary>
        private void CalculateCoinPositions(int level)
        {
            List<Transform> nodes = new List<Transform>();

            if (_myTransform.Find("Level" + level))
            {

                if (_myTransform.Find("Level" + level).Find("Coins"))
                {
                    foreach (Transform child in _myTransform.Find("Level" + level).Find("Coins"))
                    {
                        if (child.tag == "Coin")
                        {
                            if (level == 1)
                            { level1CoinPositions.Add(child.localPosition); }
                            else if (level == 2)
                            { level2CoinPositions.Add(child.localPosition); }
                            nodes.Add(child);
                            child.gameObject.SetActive(false); //Hide the coins
                        }
                    }
                }
            }
            // s is the lowest path number still searched for, and it only moves forward. Nodes
            // must therefore appear in the hierarchy in non-decreasing path number; a node
            // numbered below an earlier matched node is never paired.
            int s = 0;
            Transform _s = null;
            for (int i = 0; i < nodes.Count; i++)
            {
                // The window from s to s+Count-1 limits how far a number can jump. With 6 nodes
                // and s = 0, a node named "7-S" is never matched.
                for (int j = s; j < nodes.Count + s; j++)
                {
                    // The trailing "-" keeps "1-" from matching "11-S".
                    if (nodes[i].name.StartsWith(j + "-"))
                    {
                        if (nodes[i].name == j + "-S")
                        {
                            _s = nodes[i];
                        }
                        // A middle node both ends one stretch and starts the next, so the path
                        // bends through it.
                        if (nodes[i].name == j + "-M" && _s != null)
                        {
                            _fillCoins(level, _s.parent, _s, nodes[i]);
                            _s = nodes[i];

                        }
                        // A middle or end node seen while no start is pending is ignored.
                        if (nodes[i].name == j + "-E" && _s != null)
                        {
                            _fillCoins(level, _s.parent, _s, nodes[i]);
                            _s = null;
                        }
                        s = j;
                    }

                }
            }
            // The positions are already copied into the level lists, so the authored nodes can go.
            for (int i = 0; i < nodes.Count; i++)
            {
                Destroy(nodes[i].gameObject);
            }

        }

        /// <summary>
        /// Adds the coin positions strictly between two path nodes, evenly spaced. The count comes
        /// from the floored distance divided by CoinInterval. A distance of 20 gives 20 / 5.5 =
        /// 3.63, floored to 3, so i runs 1 and 2 and coins go at fractions 1/3 and 2/3. Any
        /// distance under 11 gives fewer than two intervals and adds nothing. The endpoints are
        /// skipped because CalculateCoinPositions already stored them as coins.
        /// </summary>
        private void _fillCoins(int level, Transform _placeHolder, Transform _start, Transform _end)
        {
            float distanceBetweenStartAndEnd = Vector3.Distance(_start.localPosition, _end.localPosition);
            float intervals = Mathf.Floor(distanceBetweenStartAndEnd / CoinInterval);
            for (int i = 1; i < intervals; i++)
            {

                // i / intervals is float division because intervals is a float.
                Vector3 position = Vector3.Lerp(_start.transform.localPosition, _end.transform.localPosition, i / intervals);
                // When the two nodes differ in height by more than 0.5, the coins follow an arc.
                // sin(t·π) is 0 at both ends and 1 at t = 0.5, so with Vector3.up the middle coin
                // rises one unit above the straight line. At t = 1/3 it rises about 0.87.
                if (Mathf.Abs(_start.localPosition.y - _end.localPosition.y) > 0.5f)
                {
                    //Jump height
                    Vector3 heightPoint = Vector3.up;
                    position.x += heightPoint.x * Mathf.Sin((Mathf.Clamp01(i / intervals) * Mathf.PI));
                    position.y += heightPoint.y * Mathf.Sin((Mathf.Clamp01(i / intervals) * Mathf.PI));
                    position.z += heightPoint.z * Mathf.Sin((Mathf.Clamp01(i / intervals) * Mathf.PI));

                }

                if (level == 1)
                {
                    level1CoinPositions.Add(position);
                }
                else if (level == 2)
                {
                    level2CoinPositions.Add(position);
                }
            }

        }

        /// <summary>
        /// Rebuilds the segment from pools every time the object is enabled. Shared decorations
        /// always spawn. A level's decorations, coins and items spawn only when that level's object
        /// is active in the hierarchy, so which levels are switched on before enabling decides what
        /// appears.
        /// </summary>
        void OnEnable()
        {
            SpawnBuildings(environmentsDecors);
            for (int i = 0; i < LevelEnvironments.Length; i++)
            {
                if (LevelEnvironments[i] && LevelEnvironments[i].gameObject.activeInHierarchy)
                {
                    if (i == 1)
                    {
                        SpawnBuildings(level1EnvironmentsDecors);
                    }
                    if (i == 2)
                    {
                        SpawnBuildings(level2EnvironmentsDecors);
                    }
                }
            }

            for (int i = 0; i <= 2; i++)
            {
                if (Levels[i] && Levels[i].gameObject.activeInHierarchy)
                {
                    CurrentLevel = i;
                    if (CurrentLevel == 1)
                    {
                        for (int l = 0; l < level1CoinPositions.Count; l++)
                        {
                            // Coins go under the level's Coins holder and items under the track
                            // itself; both keep their recorded local positions.
                            GameObject g = PoolManager.current.GetCachedCoin();
                            g.transform.parent = LevelCoinPlaceHolders[i];
                            g.transform.localPosition = level1CoinPositions[l];
                            g.SetActive(true);
                            _items.Add(g);
                        }

                        for (int j = 0; j < level1ItemLocations.Count; j++)
                        {
                            GameObject _item = PoolManager.current.GetGameItem();

                            // An item is skipped when the pool returns none.
                            if (_item)
                            {
                                _item.transform.parent = _myTransform;
                                _item.transform.localPosition = level1ItemLocations[j];
                                _item.SetActive(true);
                                _items.Add(_item);
                            }
                        }
                    }
                    if (CurrentLevel == 2)
                    {
                        for (int l = 0; l < level2CoinPositions.Count; l++)
                        {
                            GameObject g = PoolManager.current.GetCachedCoin();
                            g.transform.parent = LevelCoinPlaceHolders[i];
                            g.transform.localPosition = level2CoinPositions[l];
                            g.SetActive(true);
                            _items.Add(g);
                        }

                        for (int j = 0; j < level2ItemLocations.Count; j++)
                        {
                            GameObject _item = PoolManager.current.GetGameItem();

                            if (_item)
                            {
                                _item.transform.parent = _myTransform;
                                _item.transform.localPosition = level2ItemLocations[j];
                                _item.SetActive(true);
                                _items.Add(_item);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Picks a pooled decoration by whether the recorded name contains "100" or "50". "100" is
        /// tested first, so a name containing both gets the 100 variant. The object is placed under
        /// the track at the recorded local pose and given the recorded name.
        /// </summary>
        void SpawnBuildings(List<Decoration> items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                Decoration tempDecor = items[i];

                // Sub Transforms
                GameObject subDecoration = null;
                if (tempDecor.name.Contains("100"))
                {
                    subDecoration = PoolManager.current.GetDecoration(100);
                }
                else if (tempDecor.name.Contains("50"))
                {
                    subDecoration = PoolManager.current.GetDecoration(50);
                }

                var subTransform = subDecoration.transform;
                subTransform.parent = _myTransform;
                subTransform.localPosition = tempDecor.position;
                subTransform.localRotation = tempDecor.rotation;
                subDecoration.SetActive(true);
                subDecoration.name = tempDecor.name;

                _houses.Add(subDecoration);
            }
        }
        
        /// <summary>
        /// Deactivates what this section spawned and drops the references, so the next OnEnable
        /// starts from empty lists.
        /// </summary>
        void OnDisable()
        {

            // Unity still calls OnDisable during shutdown; this flag makes it return before
            // touching other objects.
            if (isApplicationQuitting)
                return;

            for (int i = 0; i < _houses.Count; i++)
            {
                if (_houses[i])
                {
                    _houses[i].SetActive(false);
                }
            }
            _houses = new List<GameObject>();

            for (int i = 0; i < _items.Count; i++)
            {
                if (_items[i] && _myTransform)
                {
                    // check if the gameobject belongs to this track section, 
                    // track segments get disabled and re-enabled after and distance equal zero since segments are reused 
                    // chek if the gameobject's root is the track section's transform before disabling them 
                    // that way we are not disabling oher gameobjects with the same counterparts that are still not destroyed 
                    if (_items[i].transform.root.GetInstanceID() == _myTransform.GetInstanceID())
                    {
                        _items[i].SetActive(false);
                    }
                }

            }
            // A fresh list replaces the old one, and it also drops items that were skipped by the
            // root check.
            _items = new List<GameObject>();
        }

        void OnApplicationQuit()
        {
            isApplicationQuitting = true;
        }
    }
