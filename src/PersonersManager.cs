using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace miritra.doll
{
	/// <summary>
	/// Runs a round on the map: the player's doll, computer dolls kept at 20, a gem in each grid
	/// cell, the game panel's HUD, and the end that leads to the reward screen.
	/// </summary>
	public class PersonersManager : MonoBehaviour
	{
		public GameObject personer;
		public GameObject gemStone;
		public GameObject bafflePanel;
		public GameObject congratulationsPanel;
		public List<Sprite> dollSpriteList;
		
		public List<Personer> personers;
		public List<GameObject> gemStones;
		
		private Personer _player;
		private GamePanel _gamePanel;
		private int _count;
		
		/// <summary>
		/// While a round runs: fills the map up to 20 dolls and shows the player's score, kills and
		/// rank and the five dolls with the most gems.
		/// </summary>
		void Update()
		{
			if (!_player)
			{
				return;
			}
			while (personers.Count < 20)
			{
				generatePersoner(true);
			}
			_gamePanel.onScoreLabel(_player.gems);
			_gamePanel.onKillsLabel(_player.kills);
			_gamePanel.onRankLabel(rank(_player));
			List<Personer> top = personers.OrderByDescending(p => p.gems).Take(5).ToList();
			for (int i = 0; i < top.Count; i++)
			{
				_gamePanel.onRankAll(i + 1, top[i].personerName, top[i].gems);
			}
		}
		
		/// <summary>
		/// Puts a doll at a random spot on the map. The player's doll (computer false) starts a
		/// round: gems on the grid and the open game panel's controls joined to it.
		/// </summary>
		public void generatePersoner(bool computer)
		{
			GameObject doll = Instantiate(personer);
			doll.transform.position = new Vector3(Random.Range(Global.mapMinX, Global.mapMaxX), Random.Range(Global.mapMinY, Global.mapMaxY), Global.playerZ);
			Personer p = doll.GetComponent<Personer>();
			personers.Add(p);
			if (computer)
			{
				_count++;
				p.onLoad(this, null, "Doll " + _count, dollSpriteList[Random.Range(0, dollSpriteList.Count)]);
				return;
			}
			
			_player = p;
			_gamePanel = GameObject.FindWithTag("GamePanel").GetComponent<GamePanel>();
			p.onLoad(this, _gamePanel, PlayerPreference.GetString("PlayerName", "Player"), dollSpriteList[PlayerPreference.GetInt("Skin", 0) % dollSpriteList.Count]);
			for (int x = 0; x < Global.widthUnitNum; x++)
			{
				for (int y = 0; y < Global.heightUnitNum; y++)
				{
					addGem(Global.mapMinX + (x + 0.5f) * Global.unitLenth, Global.mapMinY + (y + 0.5f) * Global.unitLenth);
				}
			}
		}
		
		/// <summary>
		/// A dead doll's gems fall around where it stood. The player's death ends the round: the
		/// baffle panel, then the reward for its gems, kills and the dolls ranked below it.
		/// </summary>
		public void onDie(Personer p)
		{
			personers.Remove(p);
			Destroy(p.gameObject);
			if (p != _player)
			{
				for (int i = 0; i < p.gems; i++)
				{
					addGem(p.transform.position.x + Random.Range(-1f, 1f), p.transform.position.y + Random.Range(-1f, 1f));
				}
				return;
			}
			
			int bonus = 20 - rank(p);
			foreach (Personer other in personers)
			{
				Destroy(other.gameObject);
			}
			foreach (GameObject gem in gemStones)
			{
				Destroy(gem);
			}
			personers.Clear();
			gemStones.Clear();
			_player = null;
			StartCoroutine(onBaffle(Instantiate(bafflePanel, PanelsReference.Instance.transform), p.gems, p.kills, bonus));
		}
		
		private int rank(Personer p)
		{
			return 1 + personers.Count(o => o.gems > p.gems);
		}
		
		private void addGem(float x, float y)
		{
			GameObject gem = Instantiate(gemStone);
			gem.transform.position = new Vector3(Mathf.Clamp(x, Global.mapMinX, Global.mapMaxX), Mathf.Clamp(y, Global.mapMinY, Global.mapMaxY), Global.gemStoneZ);
			gemStones.Add(gem);
		}
		
		private IEnumerator onBaffle(GameObject baffle, int gems, int kills, int bonus)
		{
			while (baffle)
			{
				yield return null;
			}
			PanelsReference.Instance.openMainPanel();
			Instantiate(congratulationsPanel, Util.FindMainPanel().transform).GetComponent<CongratulationsPanel>().onLoad(gems, kills, bonus);
		}
	}
}
