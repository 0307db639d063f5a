/*
 * A seasoning overlay that fades in and later fades out. Grow zeroes alpha and raises it by one
 * per second, then calls AddRoast on its fork once. StartRemove fades it at removeSpeed and
 * reports to ForkManager when clear.
 */
using System.Collections;using System.Collections.Generic;using UnityEngine;
public class Soy:MonoBehaviour
{SoyState soyState=SoyState.wait;public SpriteRenderer spriteRenderer;Fork toFork;public float removeSpeed=1f;public ParticleSystem ps;enum SoyState{wait,grow,finished,removeStart,remove,}
void Start()
{}
void Update()
{switch(soyState)
{case SoyState.grow:UpdateGrow();break;case SoyState.removeStart:UpdateStartRemove();break;}}
void UpdateGrow()
{Color color=spriteRenderer.color;color.a+=Time.deltaTime;spriteRenderer.color=color;if(color.a>=1f)
{Debug.Log("当前酱完毕");toFork.AddRoast();soyState=SoyState.finished;}}
/// <summary>
/// Particle start alpha tracks the sprite's alpha; with removeSpeed 2, a fully opaque soy clears in
/// 0.5 s.
/// </summary>
void UpdateStartRemove()
{Color color=spriteRenderer.color;color.a-=Time.deltaTime*removeSpeed;spriteRenderer.color=color;Color pColor=ps.startColor;pColor.a=color.a;ps.startColor=pColor;if(color.a<=0f)
{ps.Stop();Debug.Log("移除soy完毕，通知");Singleton<ForkManager>.Instance.SoyRemoveOver(this);soyState=SoyState.remove;}}
public void Grow(Fork fork)
{Color color=spriteRenderer.color;color.a=0;spriteRenderer.color=color;toFork=fork;soyState=SoyState.grow;}
public void StartRemove()
{Debug.Log("开始移除soy");soyState=SoyState.removeStart;}}
