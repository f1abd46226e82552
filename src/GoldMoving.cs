/*
 * Flies its object toward the target set by onLoad and destroys it within two units.
 */
using UnityEngine;

namespace miritra.doll
{
	public class GoldMoving : MonoBehaviour 
	{
		
		private Vector3 _targetPosition;
		
		public void onLoad(Vector3 targetPostion)
		{
			_targetPosition.x = targetPostion.x;
			_targetPosition.y = targetPostion.y;
			_targetPosition.z = targetPostion.z;
		}
		
		
		void Awake()
		{
			_targetPosition = Vector3.zero;
		}
		// Use this for initialization
		void Start () 
		{
			
		}
		
		// Update is called once per frame
		void Update () 
		{
			// Each frame moves a share of the remaining gap, which never quite closes, so the
			// two-unit cutoff ends the flight.
			transform.position = Vector3.Slerp(transform.position, _targetPosition, 6 * Time.deltaTime);
			if (Vector3.Distance(transform.position, _targetPosition) <= 2)
			{
				Destroy(gameObject);
			}
		}
	}
}
