/*
 * Peels a crab in three taps. Each left click whose raycast hits this object advances a step
 * counter and fades in the matching step animation, whose name is built from the object's tag and
 * the step number. The third tap reports to CrabManager and locks out further input.
 */
using DragonBones;
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class Crab : MonoBehaviour {
    private int touchNum;
    private bool finished = false;

    public UnityArmatureComponent crabAnimation;

    void Start()
    {
        crabAnimation.animation.Play("Idle", 1);
    }
    void Update()
    {
        if(finished == true)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D mouseHit = Physics2D.Raycast(mouseRay.origin, mouseRay.direction);//获取射线碰撞信息
            if (mouseHit)
            {
                if (mouseHit.collider.gameObject == this.gameObject)
                {
                    Debug.Log("点中" + this.gameObject.name);

                    touchNum++;
                    PlayAnimation("PeelOff" + this.gameObject.tag + "_Step" + touchNum);
                    Debug.Log("PeelOff" + this.gameObject.tag + "_Step" + touchNum);
                    Singleton<AudioManager>.Instance.PlayEffect("摆2");
                    // The counter reaches 3 on the third tap, and finished then blocks Update, so
                    // CrabManager hears from each crab once.
                    if (touchNum >= 3)
                    {
                        Singleton<CrabManager>.Instance.FinishedCrab();
                        Singleton<AudioManager>.Instance.PlayEffect("通用动作1");
                        finished = true;
                    }
                }
            }
        }
    }

    private void PlayAnimation(String animName)
    {
        // Plays the clip once on layer 0, in a group named after it, with the default fade-in
        // time, fading out what plays in the same layer and group.
        crabAnimation.animation.FadeIn(animName, -1f, 1, 0, animName, AnimationFadeOutMode.SameLayerAndGroup);
    }
}
