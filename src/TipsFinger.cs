using UnityEngine;

/// <summary>
/// Singleton tapping-finger hint played at a world position.
/// </summary>
public class TipsFinger:Singleton<TipsFinger> {
	//骨骼
	public DragonBones.UnityArmatureComponent boneFinger;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//提示点击
	public void Show(Vector2 pos) {
		transform.position = pos;
		boneFinger.gameObject.SetActive(true);
		// A play count of 0 loops the click until Close is called.
		boneFinger.animation.Play("click", 0);
	}

	//关闭引导
	public void Close() {
		if(boneFinger.gameObject.activeSelf) {
			boneFinger.animation.Stop();
			boneFinger.gameObject.SetActive(false);
		}
	}
}
