/*
 * Runs a noodle-cutting minigame in which the machine armature makes a noodle, the player cuts it,
 * and the cut piece slides into the next container. After a short delay, OpenMechine spawns the
 * noodle prefab and plays the make animation while UpdateMaking stretches the noodle. Releasing
 * the mouse once it is wide enough plays the cut animation. When that animation completes, the cut
 * prefab replaces the noodle under objParent, and after another delay UpdateCutting moves and
 * shrinks it toward objContainers[curPhase]. Each arrival advances curPhase and either restarts
 * the cycle or records the time and ends the game.
 */
using UnityEngine;
using System.Collections;
using DragonBones;
[System.Serializable]
public class CutPhaseData
{public CutType cutType;public CutDirection cutDirection;public Vector2 knifePos;public Vector3 knifeAngle;public float cutLength;public float cutRange;public string cutAnimationName;public string cutOverAnimationName;public GameObject objWith;}
public class CutNoodle:MonoBehaviour
{enum CutNoodleState{wait,making,cutOff,cutting,waitToCut,}
/// <summary>
/// originDis is captured when the cut finishes, as the vector from objParent to the current
/// container; UpdateCutting divides by its magnitude, so it must be set before the state becomes
/// cutting.
/// </summary>
CutNoodleState cutNoodleState=CutNoodleState.wait;public GameObject prefNoodle,prefCutNoodle;GameObject objNoodle;public SpriteRenderer spriteRenderer;public UnityArmatureComponent mechine;int curPhase=0;public GameObject objParent;public GameObject[]objContainers;Vector2 originDis=Vector2.zero;
/// <summary>
/// The COMPLETE listener is registered before any cut can play, because the cut-to-container
/// hand-off happens only in FinishedAnimation.
/// </summary>
void Start()
{mechine.AddEventListener(EventObject.COMPLETE,FinishedAnimation);StartCoroutine(OpenMechine(0.5f));Singleton<SushiMakeTimer>.Instance.StartTimer();Singleton<SceneLoader>.Instance.ShowScene();}
void Update()
{switch(cutNoodleState)
{case CutNoodleState.making:UpdateMaking();break;case CutNoodleState.cutting:UpdateCutting();break;}}
void UpdateMaking()
{Vector3 objScale=objNoodle.transform.localScale;objScale.x+=Time.deltaTime/3;objNoodle.transform.localScale=objScale;if(objScale.x>1.5f&&!Singleton<TipsFinger>.Instance.boneFinger.gameObject.activeSelf)
{Singleton<TipsFinger>.Instance.Show(objParent.transform.position);}
// timeScale 6 speeds up the cut animation, and waitToCut runs no per-frame update until the
// COMPLETE event arrives.
if(Input.GetMouseButtonUp(0)&&objScale.x>1.5f)
{Singleton<AudioManager>.Instance.PlayEffect("通用动作2");mechine.animation.timeScale=6;mechine.animation.Play("cut",1);cutNoodleState=CutNoodleState.waitToCut;}}
void UpdateCutting()
{Vector2 originPos=objNoodle.transform.position;Vector2 nextPos=Vector2.MoveTowards(originPos,objContainers[curPhase].transform.position,Time.deltaTime*30);objNoodle.transform.position=nextPos;Vector2 dis=(Vector2)objContainers[curPhase].transform.position-originPos;float mag=dis.magnitude;float next=mag/originDis.magnitude;next=next+(1-next)*0.2f;Vector3 objScale=objNoodle.transform.localScale;objScale.y=objScale.z=objScale.x=next;objNoodle.transform.localScale=objScale;if((originPos-nextPos).magnitude<=0.01f)
{cutNoodleState=CutNoodleState.cutOff;curPhase++;if(curPhase>=objContainers.Length)
{Debug.Log("完成");Singleton<SushiMakeTimer>.Instance.RecordTime();Singleton<SushiMakeTimer>.Instance.StopTimer();Singleton<GameManager>.Instance.GameFinished();}else
{StartCoroutine(OpenMechine(0.5f));}}}
/// <summary>
/// Runs from Start and again after each container except the last, so every phase begins with a
/// fresh noodle.
/// </summary>
IEnumerator OpenMechine(float seconds)
{yield return new WaitForSeconds(seconds);CreateNoodle();Making();}
public void CreateNoodle()
{objNoodle=Instantiate(prefNoodle);}
public void Making()
{mechine.animation.Play("makenoodle",0);cutNoodleState=CutNoodleState.making;}
/// <summary>
/// On completion of "cut", swaps the stretched noodle for the cut prefab at objParent's origin and
/// restores normal animation speed.
/// </summary>
void FinishedAnimation(string type,EventObject eventObj)
{switch(type)
{case EventObject.COMPLETE:switch(eventObj.animationState.name)
{case"cut":DestroyObject(objNoodle);objNoodle=Instantiate(prefCutNoodle);objNoodle.transform.SetParent(objParent.transform,false);objNoodle.transform.localPosition=Vector3.zero;objNoodle.GetComponent<Animator>().SetInteger("state",0);originDis=objContainers[curPhase].transform.position-objParent.transform.position;mechine.animation.timeScale=1;StartCoroutine(MoveToContainer(0.5f));Singleton<TipsFinger>.Instance.Close();break;}break;}}
/// <summary>
/// The Animator is disabled before the state switches to cutting, and from then on UpdateCutting
/// sets the piece's position and scale itself.
/// </summary>
IEnumerator MoveToContainer(float seconds)
{yield return new WaitForSeconds(seconds);objNoodle.GetComponent<Animator>().enabled=false;cutNoodleState=CutNoodleState.cutting;}}
