/*
 * Shows one MissionStatus value from MissionManager. It polls every frame but updates the display
 * only when the value differs from the last one shown.
 */
using UnityEngine;
public class UIMissionStatus : MonoBehaviour {

	public MissionStatus status;

	private bool isIniting;
	object oVal;

	void Start(){
		isIniting = true;
		Refresh();
		isIniting = false;
	}

	void Update () {
		Refresh();
	}

	void Refresh() {
		if(MissionManager.Singleton != null) {

			var val = MissionManager.Singleton.GetMissionStatus( status );


			// A null value is ignored; oVal starts as null, so the first non-null value is always
			// drawn.
			if( val!= null && !val.Equals(this.oVal) ){
				this.oVal = val;

				// The casts unbox, so the manager must return a boxed int for the count states and
				// a boxed float for LevelProgress.
				switch(status) {
					case MissionStatus.TotalComplete:
					case MissionStatus.NormalComplete:
					case MissionStatus.DailyComplete:
						this.transform.FindChild("!").gameObject.SetActive((int)val > 0);
                        break;
					case MissionStatus.DailyRemain:
						this.GetComponent<UILabel>().text = ((int)val == 0) ? string.Format("[FF0000]{0}[-]", val) : string.Format("[0000FF]{0}[-]", val) ;
						break;
					case MissionStatus.LevelTag:
						this.GetComponent<UILabel>().text = val.ToString();
						break;
					case MissionStatus.LevelProgress:
						UISlider slider = this.GetComponent<UISlider>();
						float newVal = (float)val ;  
						// On the first draw only the fractional part is kept, so 2.4 sets the
						// slider to 0.4; later changes animate through DynamicValue.
						if(this.isIniting) {
							while( newVal >= 1 ) {
								newVal --;
							}
							slider.sliderValue = newVal;
			            }
			            else
			                slider.DynamicValue(newVal);
						break;
					default: //impossible
						break;
				}
			}
		}
	}


}
