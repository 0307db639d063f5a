/*
 * Drives a draggable seasoning brush whose behaviour depends on seasonBrushType. Init arms it only
 * from blank: the soy brush first plays a dip animation and reaches wait when that completes,
 * while salt and pepper go straight to wait. In wait, a click on the brush's own collider starts
 * move, where the brush follows the pointer. DoSomething receives a touched object and its Fork:
 * the soy brush spawns a Soy at once while being dragged, while salt and pepper sprinkle beside
 * the fork's roast and spawn a Soy a second later before returning home. listTouch lets each
 * object be seasoned once, and listSeason keeps the spawned Soy instances for RemoveSeason.
 */
using System.Collections;using System.Collections.Generic;using UnityEngine;using DragonBones;
public class SeasonBrush:MonoBehaviour
{SeasonBrushState seasonBrushState=SeasonBrushState.blank;Vector2 originPos=Vector2.zero;public SeasonBrushType seasonBrushType;public GameObject objBrush;public UnityArmatureComponent brush;List<GameObject>listTouch=new List<GameObject>();public GameObject prefSeason;List<Soy>listSeason=new List<Soy>();public ParticleSystem ps;public Animator animator;public BoxCollider2D box;
enum SeasonBrushState{blank,wait,move,touch,back,}
/// <summary>
/// Home position for Back, captured once at start.
/// </summary>
void Start()
{originPos=objBrush.transform.position;}
/// <summary>
/// Every type also sets the animator to state 2 after 0.5 s through WaitToIdle.
/// </summary>
public void Init()
{if(seasonBrushState!=SeasonBrushState.blank)return;switch(seasonBrushType){case SeasonBrushType.soyBrush:brush.AddEventListener(EventObject.COMPLETE,FinishedAnimation);brush.animation.Play("dip",1);break;case SeasonBrushType.saltBrush:seasonBrushState=SeasonBrushState.wait;break;case SeasonBrushType.pepperBrush:seasonBrushState=SeasonBrushState.wait;break;}StartCoroutine(WaitToIdle(0.5f));}
void Update()
{switch(seasonBrushState){case SeasonBrushState.wait:UpdateWait();break;case SeasonBrushState.move:UpdateMove();break;}}
void UpdateWait()
{if(Input.GetMouseButtonDown(0))
{Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);RaycastHit2D hit=Physics2D.Raycast(ray.origin,ray.direction);if(hit&&hit.collider.gameObject==this.gameObject)
{switch(seasonBrushType)
{case SeasonBrushType.soyBrush:break;case SeasonBrushType.saltBrush:animator.SetInteger("state",3);break;case SeasonBrushType.pepperBrush:animator.SetInteger("state",3);break;}Singleton<AudioManager>.Instance.PlayEffect("按钮");
seasonBrushState=SeasonBrushState.move;}}}
void UpdateMove()
{objBrush.transform.position=(Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);if(Input.GetMouseButtonUp(0))
{Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);RaycastHit2D hit=Physics2D.Raycast(ray.origin,ray.direction);if(hit&&hit.collider.gameObject==this.gameObject)
{Back();}}}
/// <summary>
/// For salt and pepper, the collider object is hidden and the touch state stops all per-frame
/// updates until WaitToDrop re-enables the collider and calls Back. The brush is placed 1.5 units
/// right of and above the roast.
/// </summary>
public void DoSomething(GameObject obj,Fork fork)
{switch(seasonBrushType)
{case SeasonBrushType.saltBrush:if(listTouch.Contains(obj))return;box.gameObject.SetActive(false);listTouch.Add(obj);ps.Play();animator.SetInteger("state",1);objBrush.transform.position=fork.objCollisionRoast.transform.position+new Vector3(1.5f,1.5f,0);Singleton<AudioManager>.Instance.PlayEffect("加粉末");
StartCoroutine(WaitToDrop(1f,obj,fork));
seasonBrushState=SeasonBrushState.touch;
break;case SeasonBrushType.pepperBrush:if(listTouch.Contains(obj))return;box.gameObject.SetActive(false);listTouch.Add(obj);ps.Play();animator.SetInteger("state",1);objBrush.transform.position=fork.objCollisionRoast.transform.position+new Vector3(1.5f,1.5f,0);Singleton<AudioManager>.Instance.PlayEffect("加粉末");
StartCoroutine(WaitToDrop(1f,obj,fork));
seasonBrushState=SeasonBrushState.touch;
// The sound plays on every call, even when MakeSeason then ignores the object because the brush is
// not moving or the object was already touched.
break;case SeasonBrushType.soyBrush:Singleton<AudioManager>.Instance.PlayEffect("刷1");
MakeSeason(obj,fork);
break;}}
IEnumerator WaitToIdle(float seconds)
{yield return new WaitForSeconds(seconds);animator.SetInteger("state",2);}
/// <summary>
/// The new Soy is parented at the object's origin and given the fork, which it notifies once fully
/// opaque.
/// </summary>
IEnumerator WaitToDrop(float seconds,GameObject obj,Fork fork)
{yield return new WaitForSeconds(seconds);GameObject objSeason=Instantiate(prefSeason);objSeason.transform.SetParent(obj.transform,false);objSeason.transform.localPosition=Vector3.zero;Soy soy=objSeason.GetComponent<Soy>();listSeason.Add(soy);soy.Grow(fork);box.gameObject.SetActive(true);ps.Stop();Back();}
/// <summary>
/// Resets the animator's rotation and returns the brush to wait, so it can be picked up again.
/// </summary>
void Back()
{animator.SetInteger("state",2);objBrush.transform.position=originPos;animator.transform.localRotation=Quaternion.Euler(new Vector3(0,0,0));seasonBrushState=SeasonBrushState.wait;}
public void RemoveBrush()
{DestroyObject(this.gameObject);}
public void RemoveSeason()
{foreach(Soy soy in listSeason)
{soy.StartRemove();}}
/// <summary>
/// Seasoning counts only while dragging; the object is recorded after spawning, so each target gets
/// one Soy and one brush animation.
/// </summary>
void MakeSeason(GameObject obj,Fork fork)
{if(seasonBrushState!=SeasonBrushState.move)return;if(listTouch.Contains(obj))return;GameObject objSeason=Instantiate(prefSeason);objSeason.transform.SetParent(obj.transform,false);objSeason.transform.localPosition=Vector3.zero;Soy soy=objSeason.GetComponent<Soy>();listSeason.Add(soy);soy.Grow(fork);switch(seasonBrushType)
{case SeasonBrushType.soyBrush:brush.animation.Play("brush",1);break;}listTouch.Add(obj);}
/// <summary>
/// Completing "dip" is the only path by which the soy brush leaves blank.
/// </summary>
void FinishedAnimation(string type,EventObject eventObj)
{switch(type)
{case EventObject.COMPLETE:switch(eventObj.animationState.name)
{case"dip":seasonBrushState=SeasonBrushState.wait;break;}break;}}}
