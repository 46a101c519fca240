/*
 * Creates disabled copies of effect, decoration, coin, item and siren prefabs once in Awake, then
 * hands them out on request through the static current instance. Each getter scans its list for an
 * inactive object and returns it without activating it, so the caller must activate it before
 * asking again, or the same object comes back. Objects return to a pool simply by being
 * deactivated. When a pool is exhausted, the collect-star, decoration and coin getters create and
 * add a new object; the other getters return null.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so callers can reach the pools only after this component has awoken.
	/// </summary>
	public static PoolManager current;
	public GameObject CollectStarEffectPrefab, HighJumpCarSmashEffectPrefab, CarSmashEffect, SmokeTrail;
	public GameObject[] Decorations100MeterPrefabs, Decorations50MeterPrefabs;
	public GameObject CoinPrefab, RedCoinPrefab, BlueCoinPrefab;
	public GameObject[] CommonGameItemPrefabs, RareGameItemPrefabs, EpicGameItemPrefabs;
	public GameObject SirenPrefab;
	public GameObject[] SirenLightEffectPrefabs;

	/// <summary>
	/// Each list is a pool; an object in it counts as free while it is inactive.
	/// </summary>
	List<GameObject> _collectStarEffects = new List<GameObject>();
	List<GameObject> _highJumpCarSmashEffects = new List<GameObject>();
	List<GameObject> _smashEffects = new List<GameObject>();
	List<GameObject> _smokeTrails = new List<GameObject>();


	List<GameObject> _decorations100M = new List<GameObject>();
	List<GameObject> _decorations50M = new List<GameObject>();
	List<GameObject> _coins = new List<GameObject>();
	List<GameObject> _redcoins = new List<GameObject>();
	List<GameObject> _bluecoins = new List<GameObject>();
	List<GameObject> gameItems = new List<GameObject>();
	List<GameObject> sirens = new List<GameObject>();
	List<GameObject> _blueSirens = new List<GameObject>();
	List<GameObject> _redSirens = new List<GameObject>();
	/// <summary>
	/// Rotating position into the coin-colour list that GetCachedCoin builds on each call; it
	/// persists between calls.
	/// </summary>
	int _lastCoinIndex;

	private void Awake()
	{
		// Assigned first, so the instance is reachable even if a later prefab loop throws.
		current = this;

		for (int i = 0; i < 10; i++)
		{
			GameObject obj = Instantiate(CollectStarEffectPrefab, transform.position, Quaternion.identity);
			obj.SetActive(false);
			_collectStarEffects.Add(obj);
		}

		// Coins are renamed so the clone suffix Unity adds does not stay in the name.
		for (int i = 0; i < 400; i++)
		{
			GameObject obj = Instantiate(CoinPrefab);
			obj.name = "yellowcoin";
			obj.SetActive(false);
			_coins.Add(obj);
		}

		// Each pass fills both lists, giving 100 blue and 100 red coins.
		for (int i = 0; i < 100; i++)
		{
			GameObject obj = Instantiate(BlueCoinPrefab);
			obj.name = "bluecoin";
			obj.SetActive(false);
			_bluecoins.Add(obj);
			obj = Instantiate(RedCoinPrefab);
			obj.name = "redcoin";
			obj.SetActive(false);
			_redcoins.Add(obj);
		}

		for (int i = 0; i < 4; i++)
		{
			GameObject obj = Instantiate(HighJumpCarSmashEffectPrefab, transform.position, Quaternion.identity);
			obj.SetActive(false);
			_highJumpCarSmashEffects.Add(obj);
		}

		for (int i = 0; i < 10; i++)
		{
			GameObject obj = Instantiate(CarSmashEffect, transform.position, Quaternion.identity);
			obj.SetActive(false);
			_smashEffects.Add(obj);
		}

		for (int i = 0; i < 10; i++)
		{
			GameObject obj = Instantiate(SmokeTrail, transform.position, Quaternion.identity);
			obj.SetActive(false);
			_smokeTrails.Add(obj);
		}

		// Twenty copies of every 100 m prefab; with 3 prefabs the pool starts at 60 objects.
		for (int j = 0; j < 20; j++)
		{
			for (int i = 0; i < Decorations100MeterPrefabs.Length; i++)
			{
				var _obj = Instantiate(Decorations100MeterPrefabs[i]);
				_decorations100M.Add(_obj);
				_obj.SetActive(false);
			}
		}

		_decorations100M.Sort(delegate (GameObject a, GameObject b) { return 1 - 2 * Random.Range(0, 1); });

		for (int j = 0; j < 6; j++)
		{
			for (int i = 0; i < Decorations50MeterPrefabs.Length; i++)
			{
				var _obj = Instantiate(Decorations50MeterPrefabs[i]);
				_decorations50M.Add(_obj);
				_obj.SetActive(false);
			}
		}

		_decorations50M.Sort(delegate (GameObject a, GameObject b) { return 1 - 2 * Random.Range(0, 1); });

		// Item clones keep their prefab's exact name, because GetGameItem finds items by name.
		// Each item prefab is cloned twice.
		for (int k = 0; k < 2; k++)
		{
			for (int i = 0; i < CommonGameItemPrefabs.Length; i++)
			{
				GameObject obj = Instantiate(CommonGameItemPrefabs[i]);
				obj.name = CommonGameItemPrefabs[i].name;
				obj.SetActive(false);
				gameItems.Add(obj);
			}
		}

		for (int k = 0; k < 2; k++)
		{
			for (int i = 0; i < RareGameItemPrefabs.Length; i++)
			{
				GameObject obj = Instantiate(RareGameItemPrefabs[i]);
				obj.name = RareGameItemPrefabs[i].name;
				obj.SetActive(false);
				gameItems.Add(obj);
			}
		}

		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < EpicGameItemPrefabs.Length; j++)
			{
				GameObject obj = Instantiate(EpicGameItemPrefabs[j]);
				obj.name = EpicGameItemPrefabs[j].name;
				obj.SetActive(false);
				gameItems.Add(obj);
			}
		}

		for (int i = 0; i < 20; i++)
		{
			GameObject obj = Instantiate(SirenPrefab);
			obj.SetActive(false);
			sirens.Add(obj);
		}

		// SirenLightEffectPrefabs needs at least two entries: index 0 fills the blue pool and
		// index 1 the red pool, with 30 of each.
		for (int i = 0; i < 30; i++)
		{
			GameObject obj = Instantiate(SirenLightEffectPrefabs[0]);
			obj.SetActive(false);
			_blueSirens.Add(obj);
			obj = Instantiate(SirenLightEffectPrefabs[1]);
			obj.SetActive(false);
			_redSirens.Add(obj);
		}
	}

	/// <summary>
	/// Never returns null: if all pooled effects are busy, it creates another one disabled, at this
	/// object's position, and adds it to the pool.
	/// </summary>
	public GameObject GetCollectStartEffect()
	{
		for (int i = 0; i < _collectStarEffects.Count; i++)
		{
			if (_collectStarEffects[i].activeInHierarchy == false)
			{
				return _collectStarEffects[i];
			}
		}

		// The new effect is added to the list, so the pool grows for good.
		GameObject obj = Instantiate(CollectStarEffectPrefab, transform.position, Quaternion.identity);
		obj.SetActive(false);
		_collectStarEffects.Add(obj);
		return obj;
	}

	/// <summary>
	/// Returns null once all 4 pooled effects are active, so callers must handle null.
	/// </summary>
	public GameObject GetHighJumpCarSmashEffect()
	{
		for (int i = 0; i < _highJumpCarSmashEffects.Count; i++)
		{
			if (_highJumpCarSmashEffects[i].activeInHierarchy == false)
			{
				return _highJumpCarSmashEffects[i];
			}
		}

		return null;
	}

	public GameObject GetSmashEffect()
	{
		for (int i = 0; i < _smashEffects.Count; i++)
		{
			if (_smashEffects[i].activeInHierarchy == false)
			{
				return _smashEffects[i];
			}
		}

		return null;
	}

	public GameObject GetSmokeTrail()
	{
		for (int i = 0; i < _smokeTrails.Count; i++)
		{
			if (_smokeTrails[i].activeInHierarchy == false)
			{
				return _smokeTrails[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Only widths 100 and 50 are known; any other width returns null.
	/// </summary>
	public GameObject GetDecoration(int width)
	{
		if (width == 100)
		{
			for (int i = 0; i < _decorations100M.Count; i++)
			{
				if (_decorations100M[i].activeInHierarchy == false)
				{
					return _decorations100M[i];
				}
			}

			// When the pool grows, it clones a random prefab from the list, since Random.Range
			// with int bounds excludes the upper bound.
			var _obj = Instantiate(Decorations100MeterPrefabs[Random.Range(0, Decorations100MeterPrefabs.Length)]);
			_decorations100M.Add(_obj);
			_obj.SetActive(false);
			return _obj;
		}
		else if (width == 50)
		{
			for (int i = 0; i < _decorations50M.Count; i++)
			{
				if (_decorations50M[i].activeInHierarchy == false)
				{
					return _decorations50M[i];
				}
			}

			var _obj = Instantiate(Decorations50MeterPrefabs[Random.Range(0, Decorations50MeterPrefabs.Length)]);
			_decorations50M.Add(_obj);
			_obj.SetActive(false);
			return _obj;
		}

		return null;
	}

	/// <summary>
	/// Chooses a coin colour by taking turns among the colours allowed at the current run distance,
	/// and falls back to yellow when the chosen colour's pool has no free coin.
	/// </summary>
	public GameObject GetCachedCoin()
	{
		string[] requiredCoinNames = new[] { "yellow" };
		// Up to 3000 only yellow is allowed, above 3000 yellow and red, and above 5000 all three
		// colours.
		if(Rhinbo.current.Distance > 5000f){ requiredCoinNames = new[] { "yellow", "red", "blue" }; }
		else if(Rhinbo.current.Distance > 3000f){ requiredCoinNames = new[] { "yellow", "red" }; }
		string coinName = "yellow";
		// The index is advanced before it is used. With three colours and an index of 2, it moves
		// to 3, wraps to 0 and picks yellow. With only yellow allowed, it always resets to 0.
		_lastCoinIndex++;

		if(_lastCoinIndex >= requiredCoinNames.Length){ _lastCoinIndex = 0; }
		
		coinName = requiredCoinNames[_lastCoinIndex];
		
		// If every blue coin is busy, the code runs on into the yellow search below rather than
		// returning null.
		if(coinName == "blue"){
			for (int i = 0; i < _bluecoins.Count; i++)
			{				
				if (_bluecoins[i].activeInHierarchy == false)
				{
					return _bluecoins[i];
				}					
			}
		}

		if(coinName == "red"){
			for (int i = 0; i < _redcoins.Count; i++)
			{				
				if (_redcoins[i].activeInHierarchy == false)
				{
					return _redcoins[i];
				}					
			}
		}
		
		// Yellow is the fallback for every colour, so the pool only grows with yellow coins.
		for (int i = 0; i < _coins.Count; i++)
		{
			if (_coins[i].activeInHierarchy == false)
			{
				return _coins[i];
			}
		}

		// The new coin is added to the yellow pool and returned.
		GameObject obj = Instantiate(CoinPrefab);
		_coins.Add(obj);
		return obj;
	}

	public GameObject GetPooledSiren()
	{
		for (int i = 0; i < sirens.Count; i++)
		{
			if (sirens[i].activeInHierarchy == false)
			{
				return sirens[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Only "blue" and "red" are recognised; any other colour returns null. The check uses
	/// activeSelf, so a light whose parent is inactive still counts as busy only when it is itself
	/// active.
	/// </summary>
	public GameObject GetPooledSirenLight(string _color)
	{
		if (_color == "blue")
		{
			for (int i = 0; i < _blueSirens.Count; i++)
			{
				if (_blueSirens[i].activeSelf == false)
				{
					return _blueSirens[i];
				}
			}
		}
		else if (_color == "red")
		{
			for (int i = 0; i < _redSirens.Count; i++)
			{
				if (_redSirens[i].activeSelf == false)
				{
					return _redSirens[i];
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Picks an item name by weighted roll and returns a free pooled clone with that name, or null.
	/// </summary>
	public GameObject GetGameItem()
	{
		// Values run 0 to 199. For example, 0–29 gives Magnet (15%), 30–79 Money Bag (25%) and
		// 98–99 Big Bucks (1%). Rolls of 100 or more leave s empty.
		int rand = Random.Range(0, 200);
		string s = string.Empty;

		if (rand < 30)
		{
			s = "Magnet";
		}
		else if (rand < 80)
		{
			s = "Money Bag";
		}
		else if (rand < 85)
		{
			s = "Instarage";
		}
		else if (rand < 89)
		{
			s = "Score Multiplayer";
		}
		else if (rand < 93)
		{
			s = "Head Start";
		}
		else if (rand < 96)
		{
			s = "Key Card";
		}
		else if (rand < 98)
		{
			s = "Coin Multiplayer";
		}
		else if (rand < 100)
		{
			s = "Big Bucks";
		}

		// Matching is by exact name, so the strings above must equal the item prefab names.
		// Returns null when every clone of the chosen item is active.
		for (int i = 0; i < gameItems.Count; i++)
		{
			if (gameItems[i].activeSelf == false && gameItems[i].name == s)
			{
				return gameItems[i];
			}
		}

		return null;
	}

}
