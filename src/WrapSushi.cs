/*
 * Turns a circular drag around the sushi into rolling progress, one phase per entry in phaseNames.
 * In wait a hint animation plays for the current side, and a press on this object starts wrapping
 * if it lands on the side the phase expects. Each wrapping frame adds the angle swept in the
 * accepted sense to angleMove, which scrubs the phase animation, and at 90 degrees the phase ends.
 * After the last phase, a coroutine targets WrapSushiManager's current container, and finished
 * slides and shrinks the roll there before advancing the manager.
 */
using UnityEngine;
using System.Collections;
using DragonBones;

public class WrapSushi : MonoBehaviour 
{
	public float moveSpeed=10;
	public UnityArmatureComponent tips;
	public UnityArmatureComponent sushi;
	public string leftRotateName;
	public string rightRotateName;
	public string[] phaseNames;
	public Animator animator;

	private float touchAngle;
	/// <summary>
	/// Degrees swept in the current phase; 90 completes it.
	/// </summary>
	private float angleMove=0;
	private int curPhase=0;
	private GameObject objParent;
	/// <summary>
	/// Offset to the target container when the slide starts, used as the reference for scaling.
	/// </summary>
	private Vector2 originDis=Vector2.zero;	//原始距离

	private enum WrapSushiState
	{
		wait,
		wrapping,
		finished,
		waitToUse,
		waitForAnimation
	}
	private WrapSushiState wrapSushiState=WrapSushiState.wait;

	void Start () 
	{
		tips.animation.Stop();
	}

	void Update () 
	{
		switch (wrapSushiState) 
		{
		case WrapSushiState.wait:
			UpdateWait();
			break;
		case WrapSushiState.wrapping:
			UpdateWrapping();
			break;
		case WrapSushiState.finished:
			UpdateFinished();
			break;
		}
	}

	private void UpdateWait()
	{
		// Only phases 0 and 1 have a hint, placed left and right of the sushi.
		switch(curPhase)
		{
		case 0:
			if(tips.animation.isPlaying==false)
			{
				tips.animation.Play(leftRotateName,0);
				tips.transform.position=new Vector3(-5.8f,-3.3f,0);
			}
			break;
		case 1:
			if(tips.animation.isPlaying==false)
			{
				tips.animation.Play(rightRotateName,0);
				tips.transform.position=new Vector3(5.8f,-3.3f,0);
			}
			break;
		}

		//鼠标点击计算角度
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit2D hit=Physics2D.Raycast(ray.origin,ray.direction);
			if(hit)
			{
				if(hit.collider.gameObject == gameObject)
				{
					Debug.Log("点中"+this.gameObject.name);

					Vector2 curSwipePos=(Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
					Vector2 dir=curSwipePos-(Vector2)sushi.transform.position;
					//计算角度
					touchAngle=Mathf.Atan(dir.y/dir.x)*180/Mathf.PI;

					switch(curPhase)
					{
					case 0:
						// Phase 0 accepts a press left of the sushi, phase 1 one right of it.
						if(dir.x<0)
						{
							animator.SetInteger("state",2);
							wrapSushiState=WrapSushiState.wrapping;
						}
						break;
					case 1:
						if(dir.x>0)
						{
							animator.SetInteger("state",2);
							wrapSushiState=WrapSushiState.wrapping;
						}
						break;
					}
				}
			}
		}
	}

	private void UpdateWrapping()
	{
		Vector2 curSwipePos=(Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Vector2 dir=curSwipePos-(Vector2)sushi.transform.position;
		float angle=Mathf.Atan(dir.y/dir.x)*180/Mathf.PI;
		switch(curPhase)
		{
		case 0:
			if(dir.x<0)
			{
				// In phase 0 only a growing angle counts (in phase 1 a falling one), and both
				// branches add the same positive delta; e.g. moving from 10 to 40 degrees adds 30.
				if(touchAngle>0 && angle>touchAngle)
				{
					angleMove+=(angle-touchAngle);
				}
				else if(touchAngle<=0 && touchAngle<angle)
				{
					angleMove+=Mathf.Abs(angle-touchAngle);
				}
				CalcMoveAngle(angle);
			}
			break;
		case 1:
			if(dir.x>0)
			{
				if(touchAngle>0 && angle<touchAngle)
				{
					angleMove+=(touchAngle-angle);
				}
				else if(touchAngle<=0 && touchAngle>angle)
				{
					angleMove+=Mathf.Abs(touchAngle-angle);
				}
				CalcMoveAngle(angle);
			}
			break;
		}
		// Release pauses the phase; angleMove is kept, so the next press continues it.
		if (Input.GetMouseButtonUp (0))
		{
			wrapSushiState=WrapSushiState.wait;
		}
	}

	/// <summary>
	/// Slides toward the container at moveSpeed and scales down: scale is the remaining fraction of
	/// originDis eased 20% toward 1, so 1 at the start, 0.6 halfway and about 0.2 on arrival.
	/// </summary>
	private void UpdateFinished()
	{
		Vector2 mlSushiPos=transform.position;
		Vector2 nextPos=Vector2.MoveTowards(mlSushiPos,objParent.transform.position,Time.deltaTime*moveSpeed);
		transform.position=nextPos;
		Vector2 moveDis=(Vector2)objParent.transform.position-mlSushiPos;
		float curDis=moveDis.magnitude;
		float scale=curDis/originDis.magnitude;
		scale+=(1-scale)*0.2f;
		Vector3 localScale=transform.localScale;
		localScale.y=localScale.z=localScale.x=scale;
		transform.localScale=localScale;
		// Arrival is a frame that moves 0.01 or less; the manager then advances once and this roll
		// stops updating.
		if((mlSushiPos-nextPos).magnitude<=0.01f)
		{
			Singleton<WrapSushiManager>.Instance.NextPhase();
			wrapSushiState=WrapSushiState.waitToUse;
		}
	}

	/// <summary>
	/// After the delay, disables the animator, takes the current container and the offset to it,
	/// and starts the slide.
	/// </summary>
	private System.Collections.IEnumerator Finished(float seconds)
	{
		yield return new WaitForSeconds (seconds);

		animator.enabled = false;
		objParent=Singleton<WrapSushiManager>.Instance.GetCurPhaseContainer();
		originDis=(Vector2)(objParent.transform.position-transform.position);
		wrapSushiState = WrapSushiState.finished;
	}

	/// <summary>
	/// Stores angle for the next delta, snaps 70 degrees or more to 90, and shows the phase
	/// animation at angleMove/90 of its length; at 90 it stops the hint, plays the sound, and
	/// either resets for the next phase or, after the last, hides the hint and starts Finished
	/// after 0.5 s.
	/// </summary>
	public void CalcMoveAngle(float angle)
	{
		touchAngle=angle;
		angleMove=angleMove>=70?90:angleMove;
		DragonBones.AnimationState animState=sushi.animation.Play(phaseNames[curPhase],1);
		float normalizedTime=angleMove/90*animState.totalTime;
		sushi.animation.GotoAndStopByTime(phaseNames[curPhase],normalizedTime);
		if(angleMove>=90)
		{
			curPhase++;
			Debug.Log("完成当前阶段"+curPhase);
			animator.SetInteger("state",0);

			tips.animation.Stop();
			Singleton<AudioManager>.Instance.PlayEffect("刷东西");
			if(curPhase>=phaseNames.Length)
			{
				animator.SetInteger("state",0);
				wrapSushiState=WrapSushiState.waitForAnimation;

				tips.gameObject.SetActive(false);

				StartCoroutine(Finished(0.5f));
			}
			else
			{
				angleMove=0;
				wrapSushiState=WrapSushiState.wait;
			}
		}
	}

}
