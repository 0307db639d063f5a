/*
 * Counts elapsed seconds while started and shows them as mm:ss. RecordTime saves curTime with
 * allTime, so it must run before StopTimer, which zeroes the count.
 */
using System.Collections;using System.Collections.Generic;using UnityEngine;using UnityEngine.UI;
public class SushiMakeTimer:Singleton<SushiMakeTimer>
{bool IsStart=false;public Text textTime;float curTime=0;public float allTime=60;
void Start()
{}
/// <summary>
/// Example: at 125.7 s, the whole part 125 gives min 2 and sec 5, which display as "02:05".
/// </summary>
void Update()
{if(!IsStart)
{return;}curTime+=Time.deltaTime;if(curTime<=0)
{curTime=0;}int min=(int)curTime/60;int min1=min/10;int sec=((int)curTime)-(min*60);int sec1=sec/10;min-=min1*10;sec-=sec1*10;textTime.text=min1.ToString()+min.ToString()+":"+sec1.ToString()+sec.ToString();}
public void StartTimer()
{IsStart=true;}
public void StopTimer()
{IsStart=false;curTime=0;}
public void PauseTimer()
{IsStart=false;}
public void RecordTime()
{Singleton<DataManager>.Instance.SaveMakeTimeAndAllTime(curTime,allTime);}}
