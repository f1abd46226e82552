using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace miritra.doll
{
	/// <summary>
	/// One doll of the round. The player's doll follows the game panel's controls and has the speed
	/// energy; a computer doll makes for the nearest gem in sight and shoots at dolls in reach.
	/// </summary>
	public class Personer : MonoBehaviour
	{
		public string personerName;
		public int gems;
		public int kills;
		public int bloods;
		
		private PersonersManager _manager;
		private GamePanel _gamePanel;
		private Vector3 _direction;
		private float _rotation;
		private bool _isQuick;
		private float _energy;
		private float _clipTime;
		private float _shootTime;
		
		/// <summary>
		/// A game panel makes this the player's doll, joined to its joystick and buttons.
		/// </summary>
		public void onLoad(PersonersManager manager, GamePanel gamePanel, string personerName, Sprite sprite)
		{
			_manager = manager;
			_gamePanel = gamePanel;
			this.personerName = personerName;
			GetComponent<Image>().sprite = sprite;
			bloods = 3;
			_energy = 1;
			if (!gamePanel)
			{
				_direction = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0).normalized;
				return;
			}
			gamePanel.joyStick.GetComponent<VJoyStick>().EventDelegateHandler = onJoyStick;
			gamePanel.speedupButton.GetComponent<VButton>().onPressedValue.AddListener(onSpeedup);
			VButton shootButton = gamePanel.shootButton.GetComponent<VButton>();
			shootButton.onDownValue.AddListener(onShoot);
			// GamePanel.onLoad leaves the button in Up, where a press sends 0.
			shootButton.onMessageRecive("shootIdle");
		}
		
		void Update()
		{
			if (bloods <= 0)
			{
				return;
			}
			float speed = Global.moveSpeed;
			if (_gamePanel)
			{
				speed = speedup();
			}
			else
			{
				think();
			}
			if (_clipTime > 0)
			{
				_clipTime -= Time.deltaTime;
				if (_clipTime <= 0 && _gamePanel)
				{
					_gamePanel.shootButton.GetComponent<VButton>().onMessageRecive("shootIdle");
				}
			}
			
			Vector3 position = transform.position + _direction * speed * Time.deltaTime;
			// Computer dolls turn at the map's edge; every doll stays inside it.
			if (!_gamePanel && (position.x < Global.mapMinX || position.x > Global.mapMaxX))
			{
				_direction.x = -_direction.x;
			}
			if (!_gamePanel && (position.y < Global.mapMinY || position.y > Global.mapMaxY))
			{
				_direction.y = -_direction.y;
			}
			transform.position = new Vector3(Mathf.Clamp(position.x, Global.mapMinX, Global.mapMaxX), Mathf.Clamp(position.y, Global.mapMinY, Global.mapMaxY), position.z);
			
			foreach (GameObject gem in _manager.gemStones.ToArray())
			{
				if (Vector2.Distance(gem.transform.position, transform.position) < 0.5f)
				{
					_manager.gemStones.Remove(gem);
					Destroy(gem);
					gems++;
				}
			}
		}
		
		/// <summary>
		/// Speeding drains the energy in 3 s and shows -energy on the bar; empty, it disables the
		/// speed-up button. Otherwise it refills in 10 s and, full, enables the button again.
		/// </summary>
		private float speedup()
		{
			bool quick = _isQuick && _energy > 0;
			VButton button = _gamePanel.speedupButton.GetComponent<VButton>();
			if (quick)
			{
				_energy = Mathf.Max(0, _energy - Time.deltaTime / 3);
				if (_energy <= 0)
				{
					button.onMessageRecive("speedupDisabled");
				}
			}
			else if (_energy < 1)
			{
				_energy = Mathf.Min(1, _energy + Time.deltaTime / 10);
				if (_energy >= 1)
				{
					button.SetDisabled(false);
				}
			}
			_gamePanel.progressBar.GetComponent<VProgressBar>().onMessageRecive(quick ? -_energy : _energy);
			return quick ? Global.quickMoveSpeed : Global.moveSpeed;
		}
		
		/// <summary>
		/// Shoots at the nearest doll within reach, once a second at most, and heads for the
		/// nearest gem in sight.
		/// </summary>
		private void think()
		{
			_shootTime -= Time.deltaTime;
			GameObject target = nearest(_manager.personers.Where(p => p != this).Select(p => p.gameObject), Global.shootDistance);
			if (target && _shootTime <= 0)
			{
				_rotation = Util.angle2D(target.transform.position - transform.position);
				shoot();
				_shootTime = 1;
			}
			GameObject gem = nearest(_manager.gemStones, Global.sightDistance);
			if (gem)
			{
				_direction = ((Vector2)(gem.transform.position - transform.position)).normalized;
			}
		}
		
		private GameObject nearest(IEnumerable<GameObject> objects, float distance)
		{
			return objects.Where(o => Vector2.Distance(o.transform.position, transform.position) <= distance).OrderBy(o => Vector2.Distance(o.transform.position, transform.position)).FirstOrDefault();
		}
		
		/// <summary>
		/// The clip goes along the facing to shootDistance and is back in 0.5 s; it hits the
		/// nearest other doll within half a unit of its line.
		/// </summary>
		private void shoot()
		{
			if (_clipTime > 0)
			{
				return;
			}
			_clipTime = 0.5f;
			if (_gamePanel)
			{
				_gamePanel.shootButton.GetComponent<VButton>().onMessageRecive("shooting");
			}
			Vector2 facing = new Vector2(Mathf.Cos(_rotation / Mathf.Rad2Deg), Mathf.Sin(_rotation / Mathf.Rad2Deg));
			Personer target = null;
			float best = float.MaxValue;
			foreach (Personer p in _manager.personers)
			{
				Vector2 offset = p.transform.position - transform.position;
				float along = Vector2.Dot(offset, facing);
				if (p != this && along >= 0 && along <= Global.shootDistance && (offset - facing * along).magnitude <= 0.5f && offset.magnitude < best)
				{
					target = p;
					best = offset.magnitude;
				}
			}
			if (target)
			{
				target.hit(this);
			}
		}
		
		/// <summary>
		/// A hit takes one of three bloods; at none the doll dies and the shooter gets the kill.
		/// </summary>
		private void hit(Personer shooter)
		{
			bloods--;
			if (_gamePanel)
			{
				_gamePanel.onLoadBloods(bloods > 0 ? 1 : 0, bloods > 1 ? 1 : 0, bloods > 2 ? 1 : 0);
			}
			if (bloods > 0)
			{
				return;
			}
			shooter.kills++;
			_manager.onDie(this);
		}
		
		private void onJoyStick(Vector3 direction, float rotation)
		{
			_direction = direction;
			_rotation = rotation;
		}
		
		private void onSpeedup(bool pressed)
		{
			_isQuick = pressed;
		}
		
		private void onShoot(int value)
		{
			if (value == 1)
			{
				shoot();
			}
		}
	}
}
