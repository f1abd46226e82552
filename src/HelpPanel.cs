/*
 * Plays a looping, scripted help animation on UI objects by advancing a frame-driven state machine
 * in Update, with _state running from 0 to 7. In states 0 to 3 the first doll walks to each blue
 * gem in turn and hides it. Near the last blue gem, the second doll appears and shoots out its
 * clip; the red gems then ease out of that gem and the clip retracts. In the later states the
 * first doll returns, the second doll moves on, particles burst and the first clip extends and
 * retracts. reset() puts every object back where Awake recorded it, so the loop can restart.
 * onCloseButton picks the next panel and destroys this one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace miritra.doll
{
	public class HelpPanel : MonoBehaviour {
		
		public GameObject doll1;
		public GameObject line1;
		public GameObject clip1;
		public GameObject shaft1;
		public GameObject doll2;
		public GameObject line2;
		public GameObject clip2;
		public GameObject shaft2;
		
		public List<GameObject> blueGemStones;
		public List<GameObject> redGemStones;

        public List<GameObject> partcles;

        /// <summary>
        /// Fixed local targets, one per particle by index, so partclesMove needs no more than
        /// twelve entries in partcles.
        /// </summary>
        private List<Vector3> _partclesTarget;
        private List<Vector3> _partclesScale;

        private Vector3 _direction1;
		private float _angle1;
		private Vector3 _direction2;
		private float _angle2;
		
		/// <summary>
		/// Start positions captured in Awake so reset() can restore them on each loop.
		/// </summary>
		private Vector3 _doll1OriLocalPosition;
		private Vector3 _doll2OriLocalPosition;
		private Vector3 _clip1OriLocalPosition;
		private Vector3 _clip2OriLocalPosition;

		/// <summary>
		/// True only from when the second doll is activated in state 3 until the switch to state 4.
		/// </summary>
		private bool _isConcurrent;
		
		/// <summary>
		/// The red gems' designed positions, which they ease back to in state 4 after starting
		/// stacked on blue gem 3.
		/// </summary>
		private List<Vector3> 	_redGemPosition;
		
		/// <summary>
		/// Time accumulated by partclesMove during states 6 and 7, not the frame delta; reset()
		/// clears it.
		/// </summary>
		private float _deltaTime;
		
		private int _state; // 控制动画
		public enum GemColor
		{
			BLUE,
			RED
		};
		// Use this for initialization
		void Awake () {
			_deltaTime = 0.0f;
			_state = 0;
			_isConcurrent = false;
			// These captures must happen before anything moves, because reset() restores exactly
			// these values.
			_doll1OriLocalPosition = doll1.transform.localPosition;
			_clip1OriLocalPosition = clip1.transform.localPosition;
			_doll2OriLocalPosition = doll2.transform.localPosition;
			_clip2OriLocalPosition = clip2.transform.localPosition;
			_direction1 = gemPosition(GemColor.BLUE, 0) - doll1.transform.localPosition;
			_angle1 = Util.angle2D(_direction1);

            _partclesTarget = new List<Vector3>();
            _partclesTarget.Add(new Vector3(135,145));
            _partclesTarget.Add(new Vector3(150, 132));
            _partclesTarget.Add(new Vector3(145, 90));
            _partclesTarget.Add(new Vector3(137, 112));
            _partclesTarget.Add(new Vector3(107, 87));
            _partclesTarget.Add(new Vector3(101, 115));
            _partclesTarget.Add(new Vector3(155, 84));
            _partclesTarget.Add(new Vector3(125, 71));
            _partclesTarget.Add(new Vector3(160, 68));
            _partclesTarget.Add(new Vector3(90, 61));
            _partclesTarget.Add(new Vector3(86, 70));
            _partclesTarget.Add(new Vector3(125, 61));

            _partclesScale = new List<Vector3>();
            for (int i = 0; i < partcles.Count; i++)
            {
                _partclesScale.Add(partcles[i].GetComponent<RectTransform>().localScale);
            }

            _redGemPosition = new List<Vector3>();

			// Each designed red position must be recorded before the gem is moved, because
			// gemPosition reads the live localPosition.
			for (int i = 0; i<redGemStones.Count; i++)
			{
				_redGemPosition.Add(gemPosition(GemColor.RED, i));
				redGemStones[i].transform.localPosition = gemPosition(GemColor.BLUE, 3);
			}
		
		}
		void Start () {
			
		}
		
		
		/// <summary>
		/// Reads the gem's current localPosition, so a gem that has moved returns its new spot. An
		/// index past the list end throws ArgumentOutOfRangeException.
		/// </summary>
		Vector3 gemPosition(GemColor type,int index)
		{
			if (type == GemColor.BLUE)
			{
				return blueGemStones[index].transform.localPosition;
			}
			return redGemStones[index].transform.localPosition;
		}
		// Update is called once per frame
		void Update () {
			
			
			// _state doubles as the blue gem index here. Because _state is incremented inside this
			// loop, the next gem's check can run in the same frame.
			for (int i = 0; i<blueGemStones.Count; i++)
			{
				if (_state == i)
				{
					// The x test stops the walk once the doll passes the gem, since a single
					// frame's step can jump over the 0.1 radius. The doll only ever approaches
					// gems that lie to its right.
					if (Vector3.Distance(gemPosition(GemColor.BLUE, i), doll1.transform.localPosition) >= 0.1f && gemPosition(GemColor.BLUE, i).x >= doll1.transform.localPosition.x)
					{
						// With a factor of 90 * Time.deltaTime, a 60 fps frame gives 1.5, which
						// Slerp clamps to 1, so the rotation snaps almost at once.
						shaft1.transform.rotation = Quaternion.Slerp(shaft1.transform.rotation, Quaternion.Euler(new Vector3(0, 0, _angle1)), 90 * Time.deltaTime);
						line1.transform.rotation = Quaternion.Slerp(line1.transform.rotation, Quaternion.Euler(new Vector3(0, 0, _angle1)), 90 * Time.deltaTime);
					
						// The step is 50 * Global.moveSpeed units per second; at moveSpeed 1 and
						// 60 fps that is about 0.83 units per frame.
						doll1.transform.localPosition = doll1.transform.localPosition + _direction1.normalized * 50* Global.moveSpeed * Time.deltaTime;
						
						
						// Once the first doll is within 120 of the last blue gem, the second doll
						// is shown, and its aim is recomputed every frame while this holds.
						if (_state == 3 && Vector3.Distance(gemPosition(GemColor.BLUE, i), doll1.transform.localPosition) <= 120)
						{
							_isConcurrent = true;
							doll2.SetActive(true);
							_direction2 = gemPosition(GemColor.BLUE, 3) -  doll2.transform.localPosition;
							_angle2 = Util.angle2D(_direction2);
							shaft2.transform.rotation = Quaternion.Slerp(shaft2.transform.rotation, Quaternion.Euler(new Vector3(0, 0, _angle2)), 90 * Time.deltaTime);
							line2.transform.rotation = Quaternion.Slerp(line2.transform.rotation, Quaternion.Euler(new Vector3(0, 0, _angle2)), 90 * Time.deltaTime);
						}
					}
					else
					{
						// On arrival the gem is hidden and the doll re-aims at the next gem. For
						// states above 3 there is no next blue gem, so no aim is computed.
						blueGemStones[_state].SetActive(false);
						_state++;
						if (_state <= 3)
						{
							_direction1 = gemPosition(GemColor.BLUE, _state) -  doll1.transform.localPosition;
							_angle1 = Util.angle2D(_direction1);
						}
					}
				}
            }
			
			if (_state == 3 && _isConcurrent)
			{
				// The second doll stops 200 units short of blue gem 3 and extends its clip
				// instead.
				if (Vector3.Distance(gemPosition(GemColor.BLUE, 3),doll2.transform.localPosition) >= 200)
				{

					doll2.transform.localPosition = doll2.transform.localPosition + _direction2.normalized * 50* Global.moveSpeed * Time.deltaTime;
				}
				else
				{
					if (clip2.transform.localPosition.magnitude <= 200)
					{
						shaft2.transform.rotation = Quaternion.Slerp(shaft2.transform.rotation, Quaternion.Euler(new Vector3(0, 0, _angle2)), 90 * Time.deltaTime);
						line2.transform.rotation = Quaternion.Slerp(line2.transform.rotation, Quaternion.Euler(new Vector3(0, 0, _angle2)), 90 * Time.deltaTime);

						// The clip moves away from its parent's origin along its own position
						// vector. The line grows by the same 100 * speed per second, because a
						// normalized non-zero vector has magnitude 1; its height stays at 6.
						clip2.transform.localPosition = clip2.transform.localPosition + clip2.transform.localPosition.normalized * 100 * Global.moveSpeed * Time.deltaTime;
						line2.GetComponent<RectTransform>().sizeDelta = new Vector2(line2.GetComponent<RectTransform>().sizeDelta.x + _direction2.normalized.magnitude * 100 * Global.moveSpeed * Time.deltaTime, 6);
					}
					else
					{
						// The handover to state 4 hides the first doll and the last blue gem, and
						// reveals the red gems still stacked on that gem.
						_state = 4;
						_isConcurrent = false;
						doll1.SetActive(false);
						blueGemStones[3].SetActive(false);
						for (int i = 0; i<redGemStones.Count; i++)
						{
							redGemStones[i].SetActive(true);
						}
					}
					
				}
			}
			
			if (_state == 4)
			{
				// The clip retracts until it lies within 66 of its origin, shrinking the line at
				// the same rate.
				if (clip2.transform.localPosition.magnitude >= 66)
				{
					clip2.transform.localPosition = clip2.transform.localPosition - clip2.transform.localPosition.normalized * 100 * Global.moveSpeed * Time.deltaTime;
					line2.GetComponent<RectTransform>().sizeDelta = new Vector2(line2.GetComponent<RectTransform>().sizeDelta.x - _direction2.normalized.magnitude * 100 * Global.moveSpeed * Time.deltaTime, 6);
				
					for (int i = 0; i<redGemStones.Count; i++)
					{
                        // Lerp from the current position with t = 15 * Time.deltaTime closes a
                        // fixed share of the gap each frame. At 60 fps that is 0.25 of the gap,
                        // which gives an easing-out motion.
                        redGemStones[i].transform.localPosition = Vector3.Lerp(gemPosition(GemColor.RED, i), _redGemPosition[i], 15 * Time.deltaTime);
					}
				}
				else
				{
					// The first doll reappears at its start point, aimed at blue gem 3.
					_state = 5;
					doll1.SetActive(true);
					doll1.transform.localPosition = _doll1OriLocalPosition;
					_direction1 = gemPosition(GemColor.BLUE, 3) - doll1.transform.localPosition;
					_angle1 = Util.angle2D(_direction1);
				}
			}
			else
			{
				if (_state == 5)
				{
					// The first doll halts 200 short of the gem. The second doll's test below is
					// independent of it, so both can move in the same frame.
					if (Vector3.Distance(gemPosition(GemColor.BLUE, 3), doll1.transform.localPosition) >= 200)
					{
						doll1.transform.localPosition = doll1.transform.localPosition + _direction1.normalized * 50* Global.moveSpeed * Time.deltaTime;
					}
					// The second doll keeps moving while the gem is still to its left, in the x
					// check's sense, following the aim set in state 3.
					if (Vector3.Distance(gemPosition(GemColor.BLUE, 3), doll2.transform.localPosition) >= 0.1f && gemPosition(GemColor.BLUE, 3).x <= doll2.transform.localPosition.x)
					{
						shaft1.transform.rotation = Quaternion.Slerp(shaft1.transform.rotation, Quaternion.Euler(new Vector3(0, 0, _angle1)), 90 * Time.deltaTime);
						line1.transform.rotation = Quaternion.Slerp(line1.transform.rotation, Quaternion.Euler(new Vector3(0, 0, _angle1)), 90 * Time.deltaTime);
						doll2.transform.localPosition = doll2.transform.localPosition + _direction2.normalized * 50* Global.moveSpeed * Time.deltaTime;
						
					}
					else
					{
						// Indices 0 to 2 are fixed here, so at least three red gems are required.
						_state = 6;
						redGemStones[0].SetActive(false);
						redGemStones[1].SetActive(false);
						redGemStones[2].SetActive(false);

						_direction2 = gemPosition(GemColor.BLUE, 1) -  doll2.transform.localPosition;
						_angle2 = Util.angle2D(_direction2);

						for (int i = 0; i < partcles.Count; i++)
                        {
                            partcles[i].SetActive(true);
                        }
                    }
				}
				else if (_state == 6)
				{
					// The first clip extends until it is more than 250 from its origin. Meanwhile
					// the second doll heads toward blue gem 1 at 75 rather than 50 units per
					// second.
					if (clip1.transform.localPosition.magnitude <= 250)
					{
						clip1.transform.localPosition = clip1.transform.localPosition + clip1.transform.localPosition.normalized * 100 * Global.moveSpeed * Time.deltaTime;
						line1.GetComponent<RectTransform>().sizeDelta = new Vector2(line1.GetComponent<RectTransform>().sizeDelta.x + _direction1.normalized.magnitude * 100 * Global.moveSpeed * Time.deltaTime, 6);
						
						shaft2.transform.rotation = Quaternion.Slerp(shaft2.transform.rotation, Quaternion.Euler(new Vector3(0, 0, _angle2)), 90 * Time.deltaTime);
						line2.transform.rotation = Quaternion.Slerp(line2.transform.rotation, Quaternion.Euler(new Vector3(0, 0, _angle2)), 90 * Time.deltaTime);
						
						doll2.transform.localPosition = doll2.transform.localPosition + _direction2.normalized * 75* Global.moveSpeed * Time.deltaTime;

                        partclesMove();
                    }
					else
					{
						_state = 7;
					}
				}
				else if (_state == 7)
				{
					// The first clip retracts below 100, and the particle effect keeps running
					// until reset() restarts the whole sequence at state 0.
					if (clip1.transform.localPosition.magnitude >= 100)
					{
						clip1.transform.localPosition = clip1.transform.localPosition - clip1.transform.localPosition.normalized * 100 * Global.moveSpeed * Time.deltaTime;
						line1.GetComponent<RectTransform>().sizeDelta = new Vector2(line1.GetComponent<RectTransform>().sizeDelta.x - _direction1.normalized.magnitude * 100 * Global.moveSpeed * Time.deltaTime, 6);
                        partclesMove();
                    }
					else
					{
						reset();
					}

				}
			}
			
		}

        /// <summary>
        /// For the first 0.8 s of accumulated time, each particle eases toward its target at 70% of
        /// its recorded scale; after that, every particle is hidden.
        /// </summary>
        private void partclesMove() {
            _deltaTime += Time.deltaTime;
            for (int i = 0; i < partcles.Count; i++)
            {
                if (_deltaTime <= 0.8f)
                {
                    partcles[i].transform.localPosition = Vector3.Slerp(partcles[i].transform.localPosition, _partclesTarget[i], 2 * Time.deltaTime);
                    partcles[i].GetComponent<RectTransform>().localScale = _partclesScale[i] * 0.7f;
                }
                else {
                    partcles[i].SetActive(false);
                }
            }
        }

		/// <summary>
		/// Also called at the end of state 7. It returns every object to its Awake state: red gems
		/// and particles are stacked on blue gem 3 and hidden, and the line sizes drop to 1 by 1.
		/// </summary>
		public void reset()
		{
			doll1.transform.localPosition = _doll1OriLocalPosition;
				doll2.transform.localPosition = _doll2OriLocalPosition;
				clip1.transform.localPosition = _clip1OriLocalPosition;
				clip2.transform.localPosition = _clip2OriLocalPosition;
				line1.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
				line2.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
				doll1.SetActive(true);
				doll2.SetActive(false);
				for (int i = 0; i<blueGemStones.Count; i++)
				{
					blueGemStones[i].SetActive(true);
				}
				for (int i = 0; i<redGemStones.Count; i++)
				{
					redGemStones[i].SetActive(false);
					redGemStones[i].transform.localPosition = blueGemStones[3].transform.localPosition;
				}
				
				// The first doll is aimed at blue gem 0 again, so that state 0 can restart the
				// walk.
				_direction1 = blueGemStones[0].transform.localPosition - doll1.transform.localPosition;
				_angle1 = Util.angle2D(_direction1);
				
				_state = 0;
				_deltaTime = 0.0f;
			
                for (int i = 0; i < partcles.Count; i++) {
                    partcles[i].GetComponent<RectTransform>().localScale = _partclesScale[i];
                    partcles[i].transform.localPosition = blueGemStones[3].transform.localPosition;
                    partcles[i].SetActive(false);
                }

			    
		}
		
		/// <summary>
		/// A stored "First" value of 0, which is also the default, opens the first panel; any other
		/// value opens the main panel. The help panel then destroys itself.
		/// </summary>
		public void onCloseButton()
		{
			if (PlayerPreference.GetInt("First", 0) == 0)
			{
				PanelsReference.Instance.openFirstPanel();
			}
			else
			{
				PanelsReference.Instance.openMainPanel();
			}
			
			Destroy (gameObject);
		}
	}
}
