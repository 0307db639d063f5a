/*
 * Shows a guide arrow in one of two ways. The two-point Show switches to the free mode, in which
 * Update slides the object from startPos to endPos and jumps back to repeat. The typed Show places
 * and rotates the object by direction and either plays a bone animation or shows the animator's
 * object. Close hides both.
 */
using UnityEngine;
using DragonBones;

public class TipsDirection:Singleton<TipsDirection> {
	//骨骼
	public UnityArmatureComponent boneTips;
	public Animator animator;
	//方向
	TipsDirectionType type = TipsDirectionType.down;

	Vector2 startPos = Vector2.zero;
	Vector2 endPos = Vector2.zero;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		if(type == TipsDirectionType.free) {
			Vector2 thisPos = transform.position;
			// At 5 units per second, a trip from (0,0) to (1,0) takes about 0.2 seconds.
			var tempPos = Vector2.MoveTowards(thisPos,endPos,Time.deltaTime*5);
			transform.position = tempPos;
			//循环
			var disNow = thisPos - endPos;
			// The distance is measured from the position before this frame's move, so the arrow
			// rests at endPos for one frame before snapping back to startPos.
			if(disNow.magnitude < 0.01f) {
				transform.position = startPos;
			}
		}
	}

	public void Show(Vector2 pos1,Vector2 pos2) {
		type = TipsDirectionType.free;

		startPos = pos1;
		endPos = pos2;

		// The animator stays off in this mode; the typed Show re-enables it.
		animator.enabled = false;
		transform.position = startPos;
		animator.gameObject.SetActive(true);
	}

//提示方向
	public void Show(Vector2 pos,TipsDirectionType type) {
		// Storing the type ends a slide shown before, so Update leaves the fixed arrow in place.
		this.type = type;
		animator.enabled = true;
		//调整角度
		if(type == TipsDirectionType.upDown) {
			boneTips.gameObject.SetActive(true);
			transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
			transform.position = pos;
			boneTips.animation.Play("upNdown");
		}else if(type == TipsDirectionType.leftRight) {
			boneTips.gameObject.SetActive(true);
			transform.rotation = Quaternion.Euler(new Vector3(0,0,90));
			transform.position = pos;
			boneTips.animation.Play("upNdown");
		}else if(type == TipsDirectionType.rotate) {
			boneTips.gameObject.SetActive(true);
			transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
			transform.position = pos;
			boneTips.animation.Play("Clockwise");
		}else if(type == TipsDirectionType.up) {
			animator.gameObject.SetActive(true);
			transform.rotation = Quaternion.Euler(new Vector3(0,0,-90));
			transform.position = pos;
		}else if(type == TipsDirectionType.down) {
			animator.gameObject.SetActive(true);
			transform.rotation = Quaternion.Euler(new Vector3(0,0,90));
			transform.position = pos;
		}else if(type == TipsDirectionType.left) {
			animator.gameObject.SetActive(true);
			transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
			transform.position = pos;
		}else if(type == TipsDirectionType.right) {
			animator.gameObject.SetActive(true);
			transform.rotation = Quaternion.Euler(new Vector3(0,0,180));
			transform.position = pos;
		}
	}

	//关闭引导
	public void Close() {
		// Only the bone object is checked; the animator's object is hidden either way.
		if(boneTips.gameObject.activeSelf) {
			boneTips.animation.Stop();
			boneTips.gameObject.SetActive(false);
		}
		animator.gameObject.SetActive(false);
	}
}
