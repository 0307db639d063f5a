/*
 * Runs a drag-to-cut minigame as a per-frame state machine over the phases in cutPhaseData. Init
 * calls ReadyToCut, which places the phase's tool, resets the progress bar and direction arrow,
 * and enters wait; until then the state is disable, which Update has no case for. A press on the
 * tool (or on the food for peel phases) enters cutting, where accepted pointer motion moves the
 * tool and adds to cutLength, which scrubs a DragonBones animation and the progress bar. Reaching
 * the phase's length plays the cut-over animation and switches to cutOver; that animation's
 * complete event advances curPhase and readies the next phase or ends the sequence.
 */
using UnityEngine;
using DragonBones;

public class CutFood : MonoBehaviour 
{
	public Animator animator;
	public UnityArmatureComponent food;
	/// <summary>
	/// Ordered cut steps; curPhase indexes into it, so an empty array throws on the first
	/// ReadyToCut.
	/// </summary>
	public CutPhaseData[] cutPhaseData;
	/// <summary>
	/// Index of the active phase; after the last phase it is pinned to cutPhaseData.Length.
	/// </summary>
	private int curPhase;
	/// <summary>
	/// Distance dragged in world units during the current phase, capped at the phase's cutLength
	/// and reset to 0 when a phase completes.
	/// </summary>
	private float cutLength;

	/// <summary>
	/// Object the press landed on; the grab offset and the hit test in IsOutControlArea are
	/// measured against it.
	/// </summary>
	private GameObject objTouch;
	/// <summary>
	/// Tool of the current phase; ReadyToCut hides the previous one before swapping this in.
	/// </summary>
	private GameObject objWith;
	
	/// <summary>
	/// Pointer minus objTouch position at grab time, so the dragged object keeps its offset instead
	/// of snapping to the pointer.
	/// </summary>
	private Vector2 disToObjTouch=Vector2.zero;
	/// <summary>
	/// Pointer position of the previous frame; Vector2.zero means none yet, so the first frame
	/// after a reset yields a zero delta.
	/// </summary>
	private Vector2 lastCutPos=Vector2.zero;

	/// <summary>
	/// wait and cutOverWait both wait for a press; a press in cutOverWait resumes cutOver instead
	/// of cutting.
	/// </summary>
	enum CutState
	{
		wait,
		cutting,
		cutOver,
		finished,
		disable,
		cutOverWait
	}
	private CutState cutState=CutState.disable;

	void Start ()
	{
		animator.SetInteger ("state", 0);
	}

	public void Init()
	{
		ReadyToCut ();
	}

	void Update()
	{
		switch (cutState) 
		{
		case CutState.wait:
		case CutState.cutOverWait:
			UpdateWait();
			break;
		case CutState.cutting:
			UpdateCutting();
			break;
		case CutState.cutOver:
			UpdateKnife();
			break;
		case CutState.finished:
			//do nothing
			break;
		}
	}

	/// <summary>
	/// Raycasts on a fresh press and grabs the object the phase expects: the tool for fromTo, the
	/// food for peel; a press anywhere else leaves the state unchanged.
	/// </summary>
	private void UpdateWait()
	{
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit2D hit=Physics2D.Raycast(ray.origin,ray.direction);
			if(hit)
			{
				CutPhaseData phaseData=cutPhaseData[curPhase];
				switch(phaseData.cutType)
				{
				case CutType.fromTo:
				{
					if(hit.collider.gameObject == objWith.gameObject)
					{
						Debug.Log("点中"+objWith.gameObject.name);
						objTouch=objWith;
						disToObjTouch=(Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition)-(Vector2)objTouch.transform.position;
						// A press in cutOverWait returns to cutOver, any other press to cutting.
						cutState=cutState==CutState.cutOverWait?CutState.cutOver:CutState.cutting;
					}
				}
				break;
				case CutType.peel:
				{
					if(hit.collider.gameObject == food.gameObject)
					{
						Debug.Log("点中"+food.gameObject.name);
						objTouch=food.gameObject;
						disToObjTouch=(Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition)-(Vector2)objTouch.transform.position;
						cutState=cutState==CutState.cutOverWait?CutState.cutOver:CutState.cutting;
					}
				}
				break;
				}
						
			}
		}
	}

	/// <summary>
	/// Per-frame drag handling while cutting: moves the tool along the phase's axis or direction,
	/// adds accepted pointer motion to cutLength, scrubs the cut animation to match, and on release
	/// or completion leaves the state.
	/// </summary>
	private void UpdateCutting()
	{
		CutPhaseData phaseData=cutPhaseData[curPhase];

		Vector2 curCutPos=(Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if(lastCutPos==Vector2.zero)
		{
			lastCutPos=curCutPos;
		}
		Vector2 dis=curCutPos-lastCutPos;
		lastCutPos=curCutPos;
		switch(phaseData.cutDirection)
		{
		// Both directions count, but only while the tool is within cutRange of the knife point on
		// x; beyond it no length is added and the grab offset is re-taken from the current
		// positions.
		case CutDirection.leftRight:
		{
			Vector2 moveToPos=(Vector2)objTouch.transform.position;
			moveToPos.x=curCutPos.x-disToObjTouch.x;
			objWith.transform.position=moveToPos;
			Vector2 knifePos=phaseData.knifePos+(Vector2)transform.position;
			if(Mathf.Abs((moveToPos-knifePos).x)>=phaseData.cutRange)
			{
				disToObjTouch=(Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition)-(Vector2)objTouch.transform.position;
			}
			else
			{
				cutLength+=Mathf.Abs(dis.x);
			}
		}
			break;
		// Same rule as leftRight, on the y axis.
		case CutDirection.upDown:
		{
			Vector2 moveToPos=(Vector2)objWith.transform.position;
			moveToPos.y=curCutPos.y-disToObjTouch.y;
			objWith.transform.position=moveToPos;
			Vector2 knifePos=phaseData.knifePos+(Vector2)transform.position;
			if(Mathf.Abs((moveToPos-knifePos).y)>=phaseData.cutRange)
			{
				disToObjTouch=(Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition)-(Vector2)objTouch.transform.position;
			}
			else
			{
				cutLength+=Mathf.Abs(dis.y);
			}
		}
			break;
		// One-way cases: only motion in the allowed direction moves the tool and counts; any other
		// frame, including one with no motion, goes to IsOutControlArea, which may end the drag.
		case CutDirection.up:
		{
			if(dis.y>0)
			{
				Vector2 moveToPos=(Vector2)objTouch.transform.position;
				moveToPos.y=curCutPos.y-disToObjTouch.y;
				objWith.transform.position=moveToPos;
				cutLength+=Mathf.Abs(dis.y);
			}
			else
			{
				IsOutControlArea();
			}
		}
		break;
		case CutDirection.down:
		{
			if(dis.y<0)
			{
				Vector2 moveToPos=(Vector2)objTouch.transform.position;
				moveToPos.y=curCutPos.y-disToObjTouch.y;
				objWith.transform.position=moveToPos;
				cutLength+=Mathf.Abs(dis.y);
			}
			else
			{
				IsOutControlArea();
			}
		}
		break;
		case CutDirection.left:
		{
			if(dis.x<0)
			{
				Vector2 moveToPos=(Vector2)objTouch.transform.position;
				moveToPos.x=curCutPos.x-disToObjTouch.x;
				objWith.transform.position=moveToPos;
				cutLength+=Mathf.Abs(dis.x);
			}
			else
			{
				IsOutControlArea();
			}
		}
		break;
		case CutDirection.right:
		{
			if(dis.x>0)
			{
				Vector2 moveToPos=(Vector2)objTouch.transform.position;
				moveToPos.x=curCutPos.x-disToObjTouch.x;
				objWith.transform.position=moveToPos;
				cutLength+=Mathf.Abs(dis.x);
			}
			else
			{
				IsOutControlArea();
			}
		}
		break;
		// Adds nothing here; unlimited progress and animation come from the angle branch below.
		case CutDirection.unlimited:
		break;
		}
		// Caps cutLength so the animation time never passes its end.
		cutLength=cutLength>=phaseData.cutLength?phaseData.cutLength:cutLength;

		if(phaseData.cutDirection!=CutDirection.unlimited)
		{
			// Play is called to get the AnimationState and its totalTime, then the animation is
			// frozen at the fraction done; e.g. 1.5 of a 3-unit cut with a 2 s animation stops at
			// 1 s.
			DragonBones.AnimationState animState=food.animation.Play(phaseData.cutAnimationName,1);
			float normalizedTime=cutLength/phaseData.cutLength*animState.totalTime;
			food.animation.GotoAndStopByTime(phaseData.cutAnimationName,normalizedTime);
		}
		else
		{
			// For unlimited, the frame shown follows the pointer's angle around the knife point,
			// and only while the pointer is left of it.
			Vector2 knifePos=phaseData.knifePos+(Vector2)transform.position;
			Vector2 cutDis=curCutPos-knifePos;
			if(cutDis.x<0)
			{
				// Atan of y/x in degrees, clamped to [-45,45] and shifted to [-90,0], so abs/90
				// lies in [0,1]: cutDis (-1,1) gives -45, then -90, then 1.0; (-1,0) gives 0.5;
				// (-1,-1) gives 0.
				float angle=Mathf.Atan(cutDis.y/cutDis.x)*180/Mathf.PI;
				angle=angle<-45?-45:angle;
				angle=angle>45?45:angle;
				angle-=45;
				float normalizedTime=Mathf.Abs(angle/90);
				DragonBones.AnimationState animState=food.animation.Play(phaseData.cutAnimationName,1);
				normalizedTime=normalizedTime*animState.totalTime;
				food.animation.GotoAndStopByTime(phaseData.cutAnimationName,normalizedTime);
				// Progress still grows with the pointer's vertical movement.
				cutLength+=Mathf.Abs(dis.y);
			}
			else
			{
				// Pointer at or right of the knife point: check whether the drag is lost.
				IsOutControlArea();
			}
		}

		// Release ends the drag, but the completion check below still runs this frame.
		if(Input.GetMouseButtonUp(0))
		{
			lastCutPos=Vector2.zero;
			cutState=CutState.wait;
		}
		// The progress bar follows the capped length on every frame of the drag.
		Singleton<CutFoodCharge>.Instance.SetValue(cutLength,phaseData.cutLength);
		// Phase done: hide the arrow, play the sound (the same for both cut types), reset the
		// length for the next phase, and play the cut-over animation once; its complete event
		// drives FinishedAnimation.
		if(cutLength>=phaseData.cutLength)
		{
			Debug.Log("切完");
			Singleton<TipsDirection>.Instance.Close();
			switch(phaseData.cutType)
			{
			case CutType.fromTo:
				Singleton<AudioManager>.Instance.PlayEffect("切");
				break;
			case CutType.peel:
				Singleton<AudioManager>.Instance.PlayEffect("切");
				break;
			}
			cutLength=0;
			// Removed in FinishedAnimation, and cutting is not re-entered before then, so one
			// listener is attached per phase.
			food.AddEventListener("complete", this.FinishedAnimation);
			food.animation.Play(phaseData.cutOverAnimationName,1);
			cutState=CutState.cutOver;
		}
	}

	/// <summary>
	/// Runs during cutOver: the tool can still be dragged under the same per-direction rules, but
	/// no length, animation or completion is tracked; release goes to cutOverWait.
	/// </summary>
	public void UpdateKnife()
	{
		CutPhaseData phaseData=cutPhaseData[curPhase];
		
		Vector2 curCutPos=(Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if(lastCutPos==Vector2.zero)
		{
			lastCutPos=curCutPos;
		}
		Vector2 dis=curCutPos-lastCutPos;
		lastCutPos=curCutPos;
		switch(phaseData.cutDirection)
		{
		case CutDirection.leftRight:
		{
			Vector2 moveToPos=(Vector2)objTouch.transform.position;
			moveToPos.x=curCutPos.x-disToObjTouch.x;
			objWith.transform.position=moveToPos;
			if(Mathf.Abs((moveToPos-(phaseData.knifePos+(Vector2)transform.position)).x)>=phaseData.cutRange)
			{
				disToObjTouch=(Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition)-(Vector2)objTouch.transform.position;
			}
			else
			{
				
			}
		}
			break;
		case CutDirection.upDown:
		{
			Vector2 moveToPos=(Vector2)objWith.transform.position;
			moveToPos.y=curCutPos.y-disToObjTouch.y;
			objWith.transform.position=moveToPos;
			
			if(Mathf.Abs((moveToPos-(phaseData.knifePos+(Vector2)transform.position)).y)>=phaseData.cutRange)
			{
				disToObjTouch=(Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition)-(Vector2)objTouch.transform.position;
			}
			else
			{
				
			}
		}
			break;
		case CutDirection.up:
		{
			if(dis.y>0)
			{
				Vector2 moveToPos=(Vector2)objTouch.transform.position;
				moveToPos.y=curCutPos.y-disToObjTouch.y;
				objWith.transform.position=moveToPos;
			}
			else
			{
				IsOutControlArea();
			}
		}
		break;
		case CutDirection.down:
		{
			if(dis.y<0)
			{
				Vector2 moveToPos=(Vector2)objTouch.transform.position;
				moveToPos.y=curCutPos.y-disToObjTouch.y;
				objWith.transform.position=moveToPos;
			}
			else
			{
				IsOutControlArea();
			}
		}
		break;
		case CutDirection.left:
		{
			if(dis.x<0)
			{
				Vector2 moveToPos=(Vector2)objTouch.transform.position;
				moveToPos.x=curCutPos.x-disToObjTouch.x;
				objWith.transform.position=moveToPos;
			}
			else
			{
				IsOutControlArea();
			}
		}
		break;
		case CutDirection.right:
		{
			if(dis.x>0)
			{
				Vector2 moveToPos=(Vector2)objTouch.transform.position;
				moveToPos.x=curCutPos.x-disToObjTouch.x;
				objWith.transform.position=moveToPos;
			}
			else
			{
				IsOutControlArea();
			}
		}
		break;
		case CutDirection.unlimited:
		break;
		}

		if(Input.GetMouseButtonUp(0))
		{
			lastCutPos=Vector2.zero;
			cutState=CutState.cutOverWait;
		}
	}

	/// <summary>
	/// Re-takes the grab offset, then drops back to wait (cutOverWait once the cut is done) when the
	/// pointer is no longer over the touched object.
	/// </summary>
	public void IsOutControlArea()
	{
		// The offset is re-taken even when the drag goes on, so later motion resumes from where
		// the object is now; a raycast miss ends the drag just like a hit on another object.
		disToObjTouch=(Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition)-(Vector2)objTouch.transform.position;
		
		Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit2D hit=Physics2D.Raycast(ray.origin,ray.direction);
		if(hit)
		{
			if(hit.collider.gameObject!=objTouch)
			{
				lastCutPos=Vector2.zero;
				cutState=cutState==CutState.cutOver?CutState.cutOverWait:CutState.wait;
			}
		}
		else
		{
			lastCutPos=Vector2.zero;
			cutState=cutState==CutState.cutOver?CutState.cutOverWait:CutState.wait;
		}
	}

	/// <summary>
	/// Sets up the phase at curPhase: swaps in its tool at knifePos and knifeAngle in local space,
	/// redraws the progress bar from the current cutLength, shows the direction arrow at the knife
	/// point, and resets to wait.
	/// </summary>
	public void ReadyToCut()
	{
		CutPhaseData phaseData=cutPhaseData[curPhase];
		
		if(objWith!=null)
		{
			objWith.SetActive(false);
		}
		objWith=phaseData.objWith;
		objWith.SetActive(true);
		objWith.transform.localRotation=Quaternion.Euler(phaseData.knifeAngle);
		objWith.transform.localPosition=phaseData.knifePos;
		
		Singleton<CutFoodCharge>.Instance.SetValue(cutLength,phaseData.cutLength);
		
		//显示滑动箭头
		switch(phaseData.cutDirection)
		{
		case CutDirection.upDown:
			Vector2 showUpDownPos=phaseData.knifePos+(Vector2)transform.position;
			Singleton<TipsDirection>.Instance.Show(showUpDownPos,TipsDirectionType.upDown);
			break;
		case CutDirection.leftRight:
			Vector2 showLeftRightPos=phaseData.knifePos+(Vector2)transform.position;
			Singleton<TipsDirection>.Instance.Show(showLeftRightPos,TipsDirectionType.leftRight);
			break;
		case CutDirection.up:
			Vector2 showUpPos=phaseData.knifePos+(Vector2)transform.position;
			Singleton<TipsDirection>.Instance.Show(showUpPos,TipsDirectionType.up);
			break;
		case CutDirection.down:
			Vector2 showDownPos=phaseData.knifePos+(Vector2)transform.position;
			Singleton<TipsDirection>.Instance.Show(showDownPos,TipsDirectionType.down);
			break;
		case CutDirection.left:
			Vector2 showLeftPos=phaseData.knifePos+(Vector2)transform.position;
			Singleton<TipsDirection>.Instance.Show(showLeftPos,TipsDirectionType.left);
			break;
		case CutDirection.right:
			Vector2 showRightPos=phaseData.knifePos+(Vector2)transform.position;
			Singleton<TipsDirection>.Instance.Show(showRightPos,TipsDirectionType.right);
			break;
		case CutDirection.unlimited:
			// unlimited reuses the upDown arrow, shifted 2 world units left, the side where the
			// angle-driven cut is accepted.
			Vector2 showAllPos=phaseData.knifePos+(Vector2)transform.position+(Vector2.left*2);
			Singleton<TipsDirection>.Instance.Show(showAllPos,TipsDirectionType.upDown);
			break;
		}

		// Clears any earlier drag so the next press starts with a zero delta.
		lastCutPos=Vector2.zero;
		cutState=CutState.wait;
	}

	/// <summary>
	/// Hands over to CutFoodData for the next dish step and destroys this object.
	/// </summary>
	public void FinishedCut()
	{
		Singleton<CutFoodData>.Instance.NextCutPhase();
		DestroyObject(gameObject);
	}

	/// <summary>
	/// complete handler for the cut-over animation: it unhooks itself, advances curPhase, and
	/// either readies the next phase or finishes.
	/// </summary>
	void FinishedAnimation(string type, EventObject eventObj)
	{
		switch(type)
		{
		case "complete":
			Debug.Log("完成");
			food.RemoveEventListener("complete", this.FinishedAnimation);
			curPhase++;
			// All phases done: if CutFoodData has more steps, animator state 1 is set; at its last
			// step NextCutPhase is called directly, which then ends the game.
			if(curPhase>=cutPhaseData.Length)
			{
				if(Singleton<CutFoodData>.Instance.IsTheLast()==false)
				{
					animator.SetInteger("state", 1);
				}
				else
				{
					Singleton<CutFoodData>.Instance.NextCutPhase();
				}
				// Pinned to Length; finished has no update work, so nothing indexes with it
				// afterwards.
				curPhase=cutPhaseData.Length;
				cutState=CutState.finished;
			}
			else
			{
				ReadyToCut();
			}
			break;
		}
	}
}
