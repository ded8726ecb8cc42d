/*
 * Starts pop and unpop transitions from this object through Transition with its transitionLabel,
 * from button methods or the P and U keys; its own pop callbacks only log when debug is set.
 */
using UnityEngine;

public class PopperHelper : BasePopper {
	[Buttons("Pop", "SendPop", "Unpop", "SendUnpop")]
	public Nothing popButtons;

	public bool listen_U_P_Keys;

	private void Update() {
		if(listen_U_P_Keys){
			// Keys are read only in the editor or a debug build; GetKeyUp fires on release, and if
			// both keys are released in one frame the unpop goes before the pop.
			if(Application.isEditor || Debug.isDebugBuild){
				if(Input.GetKeyUp(KeyCode.U)){
					SendUnpop();
				}
				if(Input.GetKeyUp(KeyCode.P)){
					SendPop();
				}
			}
		}
	}

	public void SendPop(){
		Transition.Pop(this, transitionLabel);
	}

	public void SendUnpop(){
		Transition.Unpop(this, transitionLabel);
	}

	//When pop is popped
	public override void DoPop(){
		if(debug){
			Debug.Log("PopperHelper.OnPop()");
		}
	}

	public override void DoUnpop(){
		if(debug){
			Debug.Log("PopperHelper.DoUnpop()");
		}
	}

	public override void SetPopping(float percent){
		if(debug){
			Debug.Log("PopperHelper.SetPopping("+percent+");");
		}
	}

	public override void SetUnpopping(float percent){
		if(debug){
			Debug.Log("PopperHelper.SetUnpopping("+percent+");");
		}
	}
}
