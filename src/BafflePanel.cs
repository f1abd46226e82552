/*
 * Destroys its own game object once frame time added up since Awake reaches three seconds.
 */
using UnityEngine;

namespace miritra.doll
{
	public class BafflePanel : MonoBehaviour
	{
		private float _deltaTime;
		
		void Awake()
		{
			_deltaTime = 0;
		}
	
		void Update ()
		{
			_deltaTime += Time.deltaTime;
			
			if (_deltaTime >= 3)
			{
				Destroy(gameObject);
			}
		}
	}
}
